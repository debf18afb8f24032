using UnityEngine;
using System.Collections;
using Assets.Scripts.Xiaochu;
using DG.Tweening;

/// <summary>
/// Line drawing, skill previews, scoring, sounds, effects and pets.
/// </summary>
public partial class XiaochuControler : MonoBehaviour
{
    private SkillManager skillManager = new SkillManager();
    // Length of the line being drawn, kept for comboManager, which runs after playMouseUp has
    // already emptied choseIndex.
    private int lineCount;
    private int comboCount;
    // Original kind of each piece that a spread preview has recoloured, so removeKuosan can undo it.
    private Hashtable kuosanType = new Hashtable();

    public ScoleManager ScoleManger
    {
        get { return scoleManger; }
    }

    #region 连线
    /// <summary>
    /// Runs after Update, which sets mouseonclick on the press. While the button is held, the cell
    /// under the pointer is offered to the line.
    /// </summary>
    void LateUpdate()
    {
        if (!mouseonclick || !Input.GetMouseButton(0))
        {
            return;
        }
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        hit = Physics2D.Raycast(new Vector2(pos.x, pos.y), Vector2.zero);
        if (hit.collider == null || hit.collider.GetComponent<TouchItem>() == null)
        {
            return;
        }
        QipanCell cell = hit.collider.GetComponent<TouchItem>().getContainer();
        choseObject(cell.getX(), cell.getY());
    }

    /// <summary>
    /// The first piece starts a line. Later a piece joins when it is of the line's kind and touches
    /// the last piece across an edge with no bar. Going back onto the piece before the last takes
    /// the last one off.
    /// </summary>
    void choseObject(int x, int y)
    {
        if (!ifCanbeLianxian(x, y))
        {
            return;
        }
        XiaochuObject obj = middleObjects[x, y] as XiaochuObject;
        if (choseIndex.Count == 0)
        {
            kuosanType.Clear();
            despawnItem(pointAni);
            // Other kinds are dimmed to 0.7; playMouseUp brings them back with the rate 1 / 0.35 / 2.
            lianxianChangeObjectAlpha(obj.getXiaochuType(), 0.35f * 2, 1.0f);
            addObjectToChose(obj);
            return;
        }
        XiaochuObject last = choseIndex[choseIndex.Count - 1] as XiaochuObject;
        if (obj == last)
        {
            return;
        }
        if (choseIndex.Count >= 2 && obj == choseIndex[choseIndex.Count - 2])
        {
            removeObjectFromchose(last, choseIndex.Count);
            removePointLine();
            lastPointIndex = new Vector2(x, y);
            obj.preSkill();
            updateLianxian();
            return;
        }
        if (choseIndex.Contains(obj) || obj.getXiaochuType() != (choseIndex[0] as XiaochuObject).getXiaochuType() || !ifLianjie(last, obj))
        {
            return;
        }
        addObjectToChose(obj);
    }

    void addObjectToChose(XiaochuObject obj)
    {
        choseIndex.Add(obj);
        obj.item.GetComponent<SpriteRenderer>().sprite = obj.chosed;
        if (choseIndex.Count >= 2)
        {
            addPointLine(choseIndex[choseIndex.Count - 2] as XiaochuObject, obj);
        }
        lastPointIndex = new Vector2(obj.getX(), obj.getY());
        obj.preSkill();
        updateLianxian();
    }

    /// <summary>
    /// Cells touch up, down, left or right, with no bar on the edge between them.
    /// </summary>
    bool ifLianjie(XiaochuObject a, XiaochuObject b)
    {
        int dx = b.getX() - a.getX();
        int dy = b.getY() - a.getY();
        if (Mathf.Abs(dx) + Mathf.Abs(dy) != 1)
        {
            return false;
        }
        LianxianZhangai bar;
        if (dx != 0)
        {
            bar = lianxianZhangaiColumn[Mathf.Max(a.getX(), b.getX()), a.getY()];
        }
        else
        {
            bar = lianxianZhangaiRow[a.getX(), Mathf.Max(a.getY(), b.getY())];
        }
        return bar.getLianxianZhangaiType() == LianxianZhangaiType.none;
    }

    /// <summary>
    /// After each change of the line: basket numbers, pet charge and the compose prompt follow it.
    /// </summary>
    void updateLianxian()
    {
        lineCount = choseIndex.Count;
        changeObjectNumBuLianxian(choseIndex.Count);
        updatePetBar((choseIndex[0] as XiaochuObject).getTileType(), choseIndex.Count);
        // A line long enough to compose shows the prompt on its last piece.
        if (choseIndex.Count >= ScoleManager.comble1RequireNum)
        {
            if (pointAni == null || !pointAni.activeSelf)
            {
                pointAni = spawnItem("pointAni", Vector3.zero);
            }
            pointAni.transform.localPosition = indexToLocalPositionXiaochu((int)lastPointIndex.x, (int)lastPointIndex.y);
        }
    }

    /// <summary>
    /// A pet's bar shows its charge plus the pieces of the line being drawn.
    /// </summary>
    void updatePetBar(DataManager.TiledType kind, int count)
    {
        if (gameCtr.petManager.HaveTypePet(kind))
        {
            float per = ((int)trigerSkillNum[kind.ToString()] + count) / (float)DataManager.PetSkillMaxNum;
            gameCtr.petManager.UpdateProgress(kind, Mathf.Min(per, 1));
        }
    }

    /// <summary>
    /// Once a line is let go (taken or refused), each bar shows the charge it holds, with what the
    /// line and its blasts added.
    /// </summary>
    void showPetCharge()
    {
        foreach (DataManager.TiledType kind in new[] { DataManager.TiledType.Flower, DataManager.TiledType.Leave,
            DataManager.TiledType.Mush, DataManager.TiledType.Strawberry, DataManager.TiledType.Water })
        {
            updatePetBar(kind, 0);
        }
    }

    void addPointLine(XiaochuObject from, XiaochuObject to)
    {
        Vector3 pos = (indexToLocalPositionXiaochu(from.getX(), from.getY()) + indexToLocalPositionXiaochu(to.getX(), to.getY())) / 2;
        GameObject line = spawnItem("pointLine", pos);
        line.transform.localRotation = Quaternion.Euler(0, 0, from.getY() == to.getY() ? 0 : 90);
        pointLine.Add(line);
    }

    void removePointLine()
    {
        despawnItem(pointLine[pointLine.Count - 1] as GameObject);
        pointLine.RemoveAt(pointLine.Count - 1);
    }

    void removeObjectFromchose(XiaochuObject obj, int originalCount)
    {
        choseIndex.Remove(obj);
        obj.item.GetComponent<SpriteRenderer>().sprite = obj.unchosed;
        if (choseIndex.Count < ScoleManager.comble1RequireNum)
        {
            despawnItem(pointAni);
        }
    }

    /// <summary>
    /// A basket under the line shows its count minus the line length (the pieces it will take);
    /// count 0 puts every basket back to its own count, as when a line is dropped.
    /// </summary>
    void changeObjectNumBuLianxian(int count)
    {
        for (int i = 0; i < maxColumn; i++)
        {
            for (int j = 0; j < maxRow; j++)
            {
                FruitBasket basket = topObjects[i, j] as FruitBasket;
                if (basket == null)
                {
                    continue;
                }
                int num = basket.getDestoryCount();
                if (choseIndex.Contains(middleObjects[i, j]))
                {
                    num = Mathf.Max(0, num - count);
                }
                basket.TextNum = num;
                addNumToObject.setNum(basket.item.transform, num, 0);
            }
        }
    }

    /// <summary>
    /// Multiplies the alpha of every piece not of this kind by rate, up to alpha.
    /// </summary>
    void lianxianChangeObjectAlpha(XiaochuType type, float rate, float alpha)
    {
        for (int i = 0; i < maxColumn; i++)
        {
            for (int j = 0; j < maxRow; j++)
            {
                XiaochuObject obj = middleObjects[i, j] as XiaochuObject;
                if (obj == null || obj.getXiaochuType() == type)
                {
                    continue;
                }
                SpriteRenderer sprite = obj.item.GetComponent<SpriteRenderer>();
                Color color = sprite.color;
                color.a = Mathf.Min(color.a * rate, alpha);
                sprite.color = color;
            }
        }
    }

    /// <summary>
    /// A piece of one of the five kinds, open or under a basket or web (those covers take the line).
    /// </summary>
    public bool ifCanbeLianxian(int x, int y)
    {
        XiaochuObject obj = middleObjects[x, y] as XiaochuObject;
        if (obj == null || (int)obj.getXiaochuType() > (int)XiaochuType.mush)
        {
            return false;
        }
        TopObjectType top = topObjects[x, y].getTopObjectType();
        return top == TopObjectType.none || top == TopObjectType.fruitBsket || top == TopObjectType.zhizhuwang;
    }

    public ArrayList getChosedObject()
    {
        return choseIndex;
    }

    /// <summary>
    /// A long line without a blast leaves a skill piece of its kind at its last cell: a line up to
    /// comble2RequireNum gives a row or column blast along its last step, then a cross, and from
    /// comble3RequireNum a spread. With a blast the cell would be hit by it, so nothing is composed.
    /// </summary>
    void composeSkillObjcect(XiaochuObject flyObject, Vector2 index)
    {
        despawnItem(pointAni);
        if (!canCompose || expFlyObject.Count > 0)
        {
            return;
        }
        int x = (int)index.x;
        int y = (int)index.y;
        int count = choseFlyObject.Count;
        SkillType skill;
        if (count >= ScoleManager.comble3RequireNum)
        {
            skill = SkillType.kuoshan;
        }
        else if (count >= ScoleManager.comble2RequireNum)
        {
            skill = SkillType.shizi;
        }
        else if ((choseFlyObject[count - 2] as XiaochuObject).getY() == y)
        {
            skill = SkillType.hengxiao;
        }
        else
        {
            skill = SkillType.zhongxiao;
        }
        XiaochuType type = flyObject.getXiaochuType();
        middleObjects[x, y] = creatXiaochuObjectFromPool(type.ToString() + skill.ToString(), x, y, type, skill, indexToLocalPositionXiaochu(x, y));
    }
    #endregion

    #region 技能预览
    public ArrayList getSkillObject()
    {
        return tiggerSkillObject;
    }

    public void addSkillObject(int x, int y)
    {
        tiggerSkillObject.Add(middleObjects[x, y]);
    }

    public ArrayList getExpSkillObject()
    {
        return expTriggerExpSkillObject;
    }

    public ArrayList getExpFlyObject()
    {
        return expFlyObject;
    }

    public bool getTriggerExp()
    {
        return tiggerExp;
    }

    public void setTriggerSkill(bool trigger)
    {
        tiggerExp = trigger;
    }

    public int getHengExpPower()
    {
        return hengExpPower;
    }

    public int getShuExpPower()
    {
        return shuExpPower;
    }

    public int getShiziExpPower()
    {
        return shiziExpPower;
    }

    public void addHengExpCircle(int x, int y, int power, bool combo)
    {
        addExpCircle(x, y, power, SkillType.hengxiao, combo);
    }

    public void addZhongExpCircle(int x, int y, int power, bool combo)
    {
        addExpCircle(x, y, power, SkillType.zhongxiao, combo);
    }

    public void addShiziExpCircle(int x, int y, int power, bool combo)
    {
        addExpCircle(x, y, power, SkillType.shizi, combo);
    }

    /// <summary>
    /// Marks the cells a blast of this shape covers. With combo the caller has queued the chain
    /// already; without it the blast's own chain is queued here, in the form flyObject reads:
    /// [Vector3(x, y, shape), then one batch of Vector2 cells per distance 0..power].
    /// </summary>
    void addExpCircle(int x, int y, int power, SkillType shape, bool combo)
    {
        ArrayList chain = new ArrayList();
        chain.Add(new Vector3(x, y, (int)shape));
        for (int i = 0; i <= power; i++)
        {
            ArrayList batch = new ArrayList();
            if (shape != SkillType.zhongxiao)
            {
                addExpCell(batch, x - i, y);
                addExpCell(batch, x + i, y);
            }
            if (shape != SkillType.hengxiao)
            {
                addExpCell(batch, x, y - i);
                addExpCell(batch, x, y + i);
            }
            chain.Add(batch);
        }
        if (!combo)
        {
            expFlyObject.Add(chain);
        }
        for (int i = 1; i < chain.Count; i++)
        {
            ArrayList batch = chain[i] as ArrayList;
            for (int j = 0; j < batch.Count; j++)
            {
                Vector2 cell = (Vector2)batch[j];
                addExpTriggerObject((int)cell.x, (int)cell.y);
            }
        }
    }

    void addExpCell(ArrayList batch, int x, int y)
    {
        if (x < 0 || y < 0 || x >= maxColumn || y >= maxRow || batch.Contains(new Vector2(x, y)))
        {
            return;
        }
        batch.Add(new Vector2(x, y));
        if (expCircle[x, y] == null)
        {
            expCircle[x, y] = creatExpCircleFromPool("expCircle", x, y);
        }
    }

    /// <summary>
    /// An open skill piece or bomb, not in the line, that a blast reaches goes off in turn: its own
    /// chain is queued with its cell in the header, where expObjectInorder looks for it. A bomb
    /// blasts as a cross. Spread pieces do not blast.
    /// </summary>
    void addExpTriggerObject(int x, int y)
    {
        XiaochuObject obj = middleObjects[x, y] as XiaochuObject;
        if (obj == null || choseIndex.Contains(obj) || expTriggerExpSkillObject.Contains(obj) || topObjects[x, y].getTopObjectType() != TopObjectType.none)
        {
            return;
        }
        SkillType skill = obj.getXiaochuType() == XiaochuType.bomb ? SkillType.shizi : obj.getSkillType();
        if (skill == SkillType.normal || skill == SkillType.kuoshan)
        {
            return;
        }
        expTriggerExpSkillObject.Add(obj);
        addExpCircle(x, y, skill == SkillType.hengxiao ? hengExpPower : skill == SkillType.zhongxiao ? shuExpPower : shiziExpPower, skill, false);
    }

    /// <summary>
    /// Takes every blast marker off the board.
    /// </summary>
    public void clearExpCircle(bool cancle)
    {
        for (int i = 0; i < maxColumn; i++)
        {
            for (int j = 0; j < maxRow; j++)
            {
                if (expCircle[i, j] != null)
                {
                    despawnItem(expCircle[i, j].getItem());
                    expCircle[i, j] = null;
                }
            }
        }
    }

    public ArrayList getKuosanObject()
    {
        return kuosanObject;
    }

    /// <summary>
    /// The spread recolours at once a plain open piece of another kind, not in the line, to the
    /// line's kind; null when the cell does not qualify. A used line keeps the new colours,
    /// removeKuosan puts the old ones back.
    /// </summary>
    public XiaochuObject addXiaochuObjectToKuosanObject(int x, int y, XiaochuType type)
    {
        XiaochuObject obj = middleObjects[x, y] as XiaochuObject;
        if (!ifCanbeLianxian(x, y) || topObjects[x, y].getTopObjectType() != TopObjectType.none || obj.getSkillType() != SkillType.normal
            || obj.getXiaochuType() == type || choseIndex.Contains(obj))
        {
            return null;
        }
        XiaochuType oldType = obj.getXiaochuType();
        // The piece may be dimmed by the line; the pool must get it back at full alpha.
        Color color = obj.item.GetComponent<SpriteRenderer>().color;
        color.a = 1;
        obj.item.GetComponent<SpriteRenderer>().color = color;
        changeKuosanObjectToNomal(obj, type);
        XiaochuObject newObj = middleObjects[x, y] as XiaochuObject;
        kuosanType[newObj] = oldType;
        return newObj;
    }

    public void removeKuosan()
    {
        for (int i = 0; i < kuosanObject.Count; i++)
        {
            removeKuosanGroup(kuosanObject[i] as ArrayList);
        }
        kuosanObject.Clear();
    }

    /// <summary>
    /// index is the place of a spread piece in the skill list; its group is the one made by the
    /// spread pieces before it.
    /// </summary>
    public void removeKuosan(int index)
    {
        int group = 0;
        for (int i = 0; i < index; i++)
        {
            if ((tiggerSkillObject[i] as XiaochuObject).getSkillType() == SkillType.kuoshan)
            {
                group++;
            }
        }
        removeKuosanGroup(kuosanObject[group] as ArrayList);
        kuosanObject.RemoveAt(group);
    }

    void removeKuosanGroup(ArrayList group)
    {
        for (int i = 0; i < group.Count; i++)
        {
            XiaochuObject obj = group[i] as XiaochuObject;
            if (middleObjects[obj.getX(), obj.getY()] == obj && !choseIndex.Contains(obj))
            {
                changeKuosanObjectToNomal(obj, (XiaochuType)kuosanType[obj]);
            }
            kuosanType.Remove(obj);
        }
    }
    #endregion

    #region 分数
    /// <summary>
    /// After a taken line: a line of comble1RequireNum or more pieces carries the combo on, a
    /// shorter one ends it. setCombo adds the line's score with the combo's rate.
    /// </summary>
    void comboManager()
    {
        if (lineCount >= 3 && !getCanplay())
        {
            comboCount = lineCount >= ScoleManager.comble1RequireNum ? comboCount + 1 : 0;
            scoleManger.setCombo(comboCount);
        }
        lineCount = 0;
    }
    #endregion

    #region 声音 特效 宠物
    /// <summary>
    /// Effects go back to the pool after a second; the praise words are put back by their caller.
    /// </summary>
    public GameObject playEffect(string name, Vector3 pos)
    {
        GameObject effect = spawnItem(name, pos);
        if (!name.StartsWith("praiseword"))
        {
            StartCoroutine(despawnEffect(effect, 1));
        }
        return effect;
    }

    IEnumerator despawnEffect(GameObject effect, float time)
    {
        yield return new WaitForSeconds(time);
        despawnItem(effect);
    }

    public void playSound(string clip, GameObject source)
    {
        playSoundWithVolumn(clip, source, 1);
    }

    /// <summary>
    /// Plays Resources "Sound/" + clip on the source; a cell with no piece plays it on the board.
    /// </summary>
    public void playSoundWithVolumn(string clip, GameObject source, float volume)
    {
        if (!DataManager.isSoundPlay)
        {
            return;
        }
        if (source == null)
        {
            source = gameObject;
        }
        AudioSource audio = source.GetComponent<AudioSource>();
        if (audio == null)
        {
            audio = source.AddComponent<AudioSource>();
        }
        audio.clip = Resources.Load<AudioClip>("Sound/" + clip);
        audio.volume = volume;
        audio.Play();
    }

    /// <summary>
    /// PetManager slots: 0 Mush, 1 Strawberry, 2 Leave, 3 Water, 4 Flower.
    /// </summary>
    int getPetIndex(DataManager.TiledType tiledType)
    {
        switch (tiledType)
        {
            case DataManager.TiledType.Mush: return 0;
            case DataManager.TiledType.Strawberry: return 1;
            case DataManager.TiledType.Leave: return 2;
            case DataManager.TiledType.Water: return 3;
            case DataManager.TiledType.Flower: return 4;
        }
        return -1;
    }

    public Vector3 getPetPos(DataManager.TiledType tiledType)
    {
        return gameCtr.petManager.petButtom[getPetIndex(tiledType)].transform.position;
    }

    /// <summary>
    /// The trail of a pet's hit, from the pet to the hero who then attacks.
    /// </summary>
    public void creatTuowei(DataManager.TiledType tiledType)
    {
        GameObject tuowei = playEffect("tuowei", Vector3.zero);
        tuowei.transform.position = getPetPos(tiledType);
        tuowei.transform.DOMove(gameCtr.heroCtr.transform.position, 0.5f);
    }

    /// <summary>
    /// A full pet bar turns a random open plain piece of the pet's kind into a skill piece of the
    /// pet's skill (DataManager.GetPetAbout: pet 0 spread, 1 column, 2 row, 3 cross).
    /// </summary>
    public void monsterFireSkill(DataManager.TiledType tiledType, Vector3 pos)
    {
        SkillType[] petSkill = { SkillType.kuoshan, SkillType.zhongxiao, SkillType.hengxiao, SkillType.shizi };
        SkillType skill = petSkill[getPetState(tiledType)];
        ArrayList objects = new ArrayList();
        for (int i = 0; i < maxColumn; i++)
        {
            for (int j = 0; j < maxRow; j++)
            {
                XiaochuObject obj = middleObjects[i, j] as XiaochuObject;
                if (ifCanbeLianxian(i, j) && topObjects[i, j].getTopObjectType() == TopObjectType.none
                    && obj.getTileType() == tiledType && obj.getSkillType() == SkillType.normal)
                {
                    objects.Add(obj);
                }
            }
        }
        if (objects.Count == 0)
        {
            return;
        }
        XiaochuObject target = objects[Random.Range(0, objects.Count)] as XiaochuObject;
        int x = target.getX();
        int y = target.getY();
        GameObject tuowei = playEffect("tuowei", Vector3.zero);
        tuowei.transform.position = pos;
        tuowei.transform.DOMove(target.item.transform.position, 0.5f);
        XiaochuType type = target.getXiaochuType();
        DeswapanXiaochuObject(target);
        middleObjects[x, y] = creatXiaochuObjectFromPool(type.ToString() + skill.ToString(), x, y, type, skill, indexToLocalPositionXiaochu(x, y));
    }
    #endregion
}
