using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Xiaochu;
using DG.Tweening;
using PathologicalGames;

/// <summary>
/// Board cells: the pool, creating and returning cell objects, board positions, breaking obstacles
/// and covers, falling and refill with the end of a turn, hints and reshuffle, and accessors.
/// </summary>
public partial class XiaochuControler : MonoBehaviour
{
    // 下落时每格所用时间
    private float fallTimePerCell = 0.1f;

    #region 对象池
    // Only the prefabs spawned by name are registered here; the others register on their first Spawn.
    void addPreObjectToPool()
    {
        string[] names = { "flower", "leaf", "waterDrop", "stawberry", "mush", "dizhuanExp", "bonusTime", "trailAccount" };
        for (int i = 0; i < names.Length; i++)
        {
            PoolManager.Pools["objectPool"].CreatePrefabPool(new PrefabPool(loadXiaochuResouce.getResource(names[i]).transform));
        }
    }

    GameObject spawnItem(string prefab, Vector3 pos)
    {
        return PoolManager.Pools["objectPool"].Spawn(loadXiaochuResouce.getResource(prefab), transform, pos).gameObject;
    }

    void despawnItem(GameObject item)
    {
        if (item != null && item.activeSelf)
        {
            PoolManager.Pools["objectPool"].Despawn(item.transform);
        }
    }

    /// <summary>
    /// Only the five plain kinds carry a skill; a skill rolled for a demo, bomb or present is dropped.
    /// A skill piece uses its own prefab, so the skill name is added to a bare kind name.
    /// </summary>
    public XiaochuObject creatXiaochuObjectFromPool(string prefab, int x, int y, XiaochuType type, SkillType skillType, Vector3 pos)
    {
        if ((int)type > (int)XiaochuType.mush)
        {
            skillType = SkillType.normal;
        }
        if (skillType != SkillType.normal && !prefab.EndsWith(skillType.ToString()))
        {
            prefab = prefab + skillType.ToString();
        }
        return new XiaochuObject(x, y, spawnItem(prefab, pos), type, skillType, this, MiddleType.xiaochuObject, getXiaochuTiledType(type));
    }

    public MiddleObject creatXiaochuZhangaiFromPool(string prefab, int x, int y, XiaochuZhangaiType type, int count)
    {
        GameObject item = spawnItem(prefab, indexToLocalPositionXiaochu(x, y));
        DataManager.TiledType tiledType = DataManager.TiledType.JellyBlame;
        switch (type)
        {
            case XiaochuZhangaiType.caodui:
                tiledType = DataManager.TiledType.Grass;
                break;
            case XiaochuZhangaiType.muxiang:
                tiledType = DataManager.TiledType.Box;
                break;
            case XiaochuZhangaiType.mutong:
                tiledType = DataManager.TiledType.Barrel;
                break;
        }
        return new XiaochuZhangai(item, type, count, x, y, MiddleType.zhangai, this, tiledType);
    }

    public MiddleObject creatEmptyMiddleObject(int x, int y)
    {
        return new MiddleObject(MiddleType.empty, null, this, x, y);
    }

    public TopObject creatTopObjectFromPool(string prefab, int x, int y, TopObjectType type, int count)
    {
        GameObject item = spawnItem(prefab, indexToLocalPositionXiaochu(x, y));
        TopObject top;
        switch (type)
        {
            case TopObjectType.bingzhao:
                top = new Bingzhao(x, y, item, this, type, count, DataManager.TiledType.Ice);
                top.changeImage(count, type);
                break;
            case TopObjectType.zhizhuwang:
                top = new Zhizhuwang(x, y, item, this, type, count, DataManager.TiledType.Web);
                top.changeImage(count, type);
                break;
            case TopObjectType.fruitBsket:
                top = new FruitBasket(x, y, item, this, type, count, DataManager.TiledType.FruitBasket);
                addNumToObject.setNum(item.transform, count, 0);
                break;
            default:
                // maoqiu counts for the Bulb goal (Level99)
                top = new TopObject(type, item, count, this);
                top.setX(x);
                top.setY(y);
                top.setTiledType(DataManager.TiledType.Bulb);
                break;
        }
        return top;
    }

    public ButtomObject creatButtomObjectFromPool(string prefab, int x, int y, ButtomObjectType type, int count)
    {
        GameObject item = spawnItem(prefab, indexToLocalPositionButtom(x, y));
        return new Zaoze(x, y, item, type, count, this, DataManager.TiledType.Swamp);
    }

    /// <summary>
    /// Column slot i is the left edge of column i, row slot j the edge under row j. One prefab
    /// serves both directions, turned a quarter for a horizontal bar.
    /// </summary>
    public LianxianZhangai creatLianxianZhangaiFromPool(string prefab, int i, int j, LianxianZhangaiType type, Direction direction, int count)
    {
        Vector3 pos;
        if (direction == Direction.shu)
        {
            pos = indexToLocalPositionXiaochu(i, j) - new Vector3(slotWidth / 2, 0, 0);
        }
        else
        {
            pos = indexToLocalPositionXiaochu(i, j) - new Vector3(0, slotHeight / 2, 0);
        }
        GameObject item = spawnItem(prefab, pos);
        if (direction == Direction.heng)
        {
            item.transform.localRotation = Quaternion.Euler(0, 0, 90);
        }
        LianxianZhangai bar = new LianxianZhangai(item, type, direction, count, i, j, this);
        if (type == LianxianZhangaiType.tietiao)
        {
            bar.setTiledType(direction == Direction.shu ? DataManager.TiledType.VIron : DataManager.TiledType.HIron);
        }
        else
        {
            bar.setTiledType(direction == Direction.shu ? DataManager.TiledType.VWood : DataManager.TiledType.HWood);
        }
        return bar;
    }

    public ExpCircle creatExpCircleFromPool(string prefab, int x, int y)
    {
        return new ExpCircle(spawnItem(prefab, indexToLocalPositionXiaochu(x, y)));
    }

    public void DeswapanXiaochuObject(MiddleObject middleObject)
    {
        despawnItem(middleObject.item);
    }

    public void DeswapanTopObject(TopObject topObject)
    {
        despawnItem(topObject.item);
    }

    public void DeswapanButtomObject(ButtomObject buttomObject)
    {
        despawnItem(buttomObject.item);
    }

    DataManager.TiledType getXiaochuTiledType(XiaochuType type)
    {
        switch (type)
        {
            case XiaochuType.leaf:
                return DataManager.TiledType.Leave;
            case XiaochuType.waterDrop:
                return DataManager.TiledType.Water;
            case XiaochuType.stawberry:
                return DataManager.TiledType.Strawberry;
            case XiaochuType.mush:
                return DataManager.TiledType.Mush;
            case XiaochuType.demo:
                return DataManager.TiledType.Diamond;
            case XiaochuType.bomb:
                return DataManager.TiledType.Bomb;
            case XiaochuType.present:
                return DataManager.TiledType.Gift;
        }
        return DataManager.TiledType.Flower;
    }

    /// <summary>
    /// 随机技能: one piece in twenty gets a line skill (horizontal or vertical).
    /// </summary>
    int ranSkillType()
    {
        if (Random.Range(0, 20) == 0)
        {
            return Random.Range(0, 2) == 0 ? (int)SkillType.hengxiao : (int)SkillType.zhongxiao;
        }
        return (int)SkillType.normal;
    }

    //随机普通小触
    int ranJustXiaochuObject()
    {
        return Random.Range(0, (int)XiaochuType.mush + 1);
    }
    #endregion

    #region 位置
    /// <summary>
    /// x is the column from the left, y the row from the bottom; origion is cell (0,0).
    /// </summary>
    public Vector3 indexToLocalPositionXiaochu(int x, int y)
    {
        return origion.localPosition + new Vector3(x * slotWidth, y * slotHeight, 0);
    }

    // 底层物体在小触后面
    Vector3 indexToLocalPositionButtom(int x, int y)
    {
        return indexToLocalPositionXiaochu(x, y) + new Vector3(0, 0, 0.1f);
    }

    public int getMaxColumn()
    {
        return maxColumn;
    }

    public int getMaxRow()
    {
        return maxRow;
    }
    #endregion

    #region 消除障碍
    public void destoryXiaochuZhangai(int x, int y)
    {
        if (middleObjects[x, y].getMiddleType() == MiddleType.zhangai)
        {
            XiaochuZhangai zhangai = middleObjects[x, y] as XiaochuZhangai;
            zhangai.destoryByXiaochu();
            if (zhangai.getDestoryCount() <= 0)
            {
                recordXiaochuCount(zhangai.getTileType(), 1);
                DeswapanXiaochuObject(zhangai);
                middleObjects[x, y] = creatEmptyMiddleObject(x, y);
            }
        }
    }

    /// <summary>
    /// A present opens on its last hit into a plain piece of a random kind with a line skill.
    /// </summary>
    public void destoryPresent(int x, int y)
    {
        if (middleObjects[x, y].getMiddleType() == MiddleType.xiaochuObject && middleObjects[x, y].getXiaochuType() == XiaochuType.present)
        {
            XiaochuObject present = middleObjects[x, y] as XiaochuObject;
            present.setPresentDestoryCount(present.getPresentDestoryCount() - 1);
            if (present.getPresentDestoryCount() <= 0)
            {
                recordXiaochuCount(present.getTileType(), 1);
                DeswapanXiaochuObject(present);
                XiaochuType type = (XiaochuType)ranJustXiaochuObject();
                SkillType skill = Random.Range(0, 2) == 0 ? SkillType.hengxiao : SkillType.zhongxiao;
                middleObjects[x, y] = creatXiaochuObjectFromPool(type.ToString() + skill.ToString(), x, y, type, skill, indexToLocalPositionXiaochu(x, y));
            }
        }
    }

    //去掉一层毛球或冰罩
    public void destoryMaoqiuAndBingzhao(int x, int y)
    {
        TopObject top = topObjects[x, y];
        if (top.getTopObjectType() == TopObjectType.maoqiu || top.getTopObjectType() == TopObjectType.bingzhao)
        {
            top.setDestoryCount(top.getDestoryCount() - 1);
            top.changeImage(top.getDestoryCount(), top.getTopObjectType());
            if (top.getDestoryCount() <= 0)
            {
                recordXiaochuCount(top.getTileType(), 1);
                DeswapanTopObject(top);
                topObjects[x, y] = new TopObject(TopObjectType.none, null, 0, this);
            }
        }
    }

    /// <summary>
    /// Hits the wooden bars on the four edges of cell (x,y); iron bars do not break.
    /// </summary>
    public void destoryRoundLianxianZhangai(int x, int y)
    {
        hitLianxianZhangai(lianxianZhangaiColumn, x, y);
        hitLianxianZhangai(lianxianZhangaiColumn, x + 1, y);
        hitLianxianZhangai(lianxianZhangaiRow, x, y);
        hitLianxianZhangai(lianxianZhangaiRow, x, y + 1);
    }

    void hitLianxianZhangai(LianxianZhangai[,] bars, int i, int j)
    {
        LianxianZhangai bar = bars[i, j];
        if (bar.getLianxianZhangaiType() != LianxianZhangaiType.mutiao)
        {
            return;
        }
        bar.setDestoryCount(bar.getDestoryCount() - 1);
        if (bar.getDestoryCount() <= 0)
        {
            recordXiaochuCount(bar.getTileType(), 1);
            despawnItem(bar.getItem());
            bars[i, j] = new LianxianZhangai(null, LianxianZhangaiType.none, Direction.none, 9999, i, j, this);
        }
    }

    /// <summary>
    /// Records the obstacles on the four cells next to a cleared piece: obstacle pieces, presents,
    /// and furball or ice covers. A cell is recorded once, so it takes one hit per clear.
    /// </summary>
    void recordZhangaiXiaochu(int x, int y)
    {
        int[,] round = new int[,] { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 } };
        for (int i = 0; i < 4; i++)
        {
            int roundX = x + round[i, 0];
            int roundY = y + round[i, 1];
            if (roundX < 0 || roundY < 0 || roundX >= maxColumn || roundY >= maxRow)
            {
                continue;
            }
            MiddleObject middle = middleObjects[roundX, roundY];
            TopObjectType topType = topObjects[roundX, roundY].getTopObjectType();
            bool zhangai = middle.getMiddleType() == MiddleType.zhangai
                || (middle.getMiddleType() == MiddleType.xiaochuObject && middle.getXiaochuType() == XiaochuType.present)
                || topType == TopObjectType.maoqiu || topType == TopObjectType.bingzhao;
            if (zhangai && !beAffectXiaochuZhangai.Contains(middle))
            {
                beAffectXiaochuZhangai.Add(middle);
            }
        }
    }

    //障碍是否紧挨着被消除的格子(上下左右)
    bool ifBetween(Vector2 zhangai, Vector2 xiaochu)
    {
        return Mathf.Abs(zhangai.x - xiaochu.x) + Mathf.Abs(zhangai.y - xiaochu.y) == 1;
    }
    #endregion

    #region 下落
    // 空格: no piece and no cover, so something can fall into it
    bool isEmptyCell(int x, int y)
    {
        return middleObjects[x, y].getMiddleType() == MiddleType.empty && topObjects[x, y].getTopObjectType() == TopObjectType.none;
    }

    // 可移动: a piece with nothing over it; obstacles and covered pieces stay where they are
    bool isMovableCell(int x, int y)
    {
        return middleObjects[x, y].getMiddleType() == MiddleType.xiaochuObject && topObjects[x, y].getTopObjectType() == TopObjectType.none;
    }

    void moveFallingObject(Dictionary<XiaochuObject, List<Vector3>> paths, int fromX, int fromY, int toX, int toY)
    {
        XiaochuObject fall = middleObjects[fromX, fromY] as XiaochuObject;
        middleObjects[toX, toY] = fall;
        middleObjects[fromX, fromY] = creatEmptyMiddleObject(fromX, fromY);
        fall.setX(toX);
        fall.setY(toY);
        if (!paths.ContainsKey(fall))
        {
            paths.Add(fall, new List<Vector3>());
        }
        paths[fall].Add(transform.TransformPoint(indexToLocalPositionXiaochu(toX, toY)));
    }

    /// <summary>
    /// Pieces fall down (towards row 0) into empty cells; new pieces come in from above the top row
    /// (when fillNew); a hole that nothing above can reach takes a piece from the upper left or
    /// right; a little figure (demo) that can go no lower leaves the board. The board data is
    /// settled at once, then the moves play. With endRound the turn ends when they have landed.
    /// </summary>
    public void fallingObject(bool endRound, bool fillNew)
    {
        Dictionary<XiaochuObject, List<Vector3>> paths = new Dictionary<XiaochuObject, List<Vector3>>();
        List<XiaochuObject> leaveDemos = new List<XiaochuObject>();
        System.Array.Clear(preFillObjects, 0, preFillObjects.Length);
        bool moved = true;
        while (moved)
        {
            moved = false;
            //竖直下落
            for (int x = 0; x < maxColumn; x++)
            {
                for (int y = 0; y < maxRow; y++)
                {
                    if (!isEmptyCell(x, y))
                    {
                        continue;
                    }
                    for (int up = y + 1; up < maxRow; up++)
                    {
                        if (isEmptyCell(x, up))
                        {
                            continue;
                        }
                        if (isMovableCell(x, up))
                        {
                            moveFallingObject(paths, x, up, x, y);
                        }
                        break;
                    }
                }
            }
            //顶部补充新小触
            if (fillNew)
            {
                for (int x = 0; x < maxColumn; x++)
                {
                    int top = maxRow;
                    while (top > 0 && isEmptyCell(x, top - 1))
                    {
                        top--;
                    }
                    for (int y = top; y < maxRow; y++)
                    {
                        // New pieces queue above the column, the first one for the lowest cell.
                        Vector3 startPos = indexToLocalPositionXiaochu(x, maxRow + preFillObjects[x]);
                        preFillObjects[x]++;
                        XiaochuType type = (XiaochuType)ranJustXiaochuObject();
                        XiaochuObject fill = creatXiaochuObjectFromPool(type.ToString(), x, y, type, (SkillType)ranSkillType(), startPos);
                        middleObjects[x, y] = fill;
                        paths.Add(fill, new List<Vector3> { transform.TransformPoint(indexToLocalPositionXiaochu(x, y)) });
                        moved = true;
                    }
                }
            }
            //斜向滑落: one piece at a time, then the columns settle again
            for (int y = 0; y < maxRow - 1 && !moved; y++)
            {
                for (int x = 0; x < maxColumn && !moved; x++)
                {
                    if (!isEmptyCell(x, y))
                    {
                        continue;
                    }
                    if (x - 1 >= 0 && isMovableCell(x - 1, y + 1))
                    {
                        moveFallingObject(paths, x - 1, y + 1, x, y);
                        moved = true;
                    }
                    else if (x + 1 < maxColumn && isMovableCell(x + 1, y + 1))
                    {
                        moveFallingObject(paths, x + 1, y + 1, x, y);
                        moved = true;
                    }
                }
            }
            //小萌人到底后离开棋盘
            for (int x = 0; x < maxColumn && !moved; x++)
            {
                for (int y = 0; y < maxRow; y++)
                {
                    if (middleObjects[x, y].getMiddleType() == MiddleType.xiaochuObject && middleObjects[x, y].getXiaochuType() == XiaochuType.demo && !ifCanFall(middleObjects[x, y]))
                    {
                        XiaochuObject demo = middleObjects[x, y] as XiaochuObject;
                        middleObjects[x, y] = creatEmptyMiddleObject(x, y);
                        leaveDemos.Add(demo);
                        recordXiaochuCount(demo.getTileType(), 1);
                        moved = true;
                    }
                }
            }
        }
        float maxTime = 0;
        foreach (KeyValuePair<XiaochuObject, List<Vector3>> each in paths)
        {
            float time = fallingTime(each.Key, each.Value);
            if (!leaveDemos.Contains(each.Key))
            {
                each.Key.fallingAction(time, fallingIfmList, each.Value.ToArray());
            }
            maxTime = Mathf.Max(maxTime, time);
        }
        for (int i = 0; i < leaveDemos.Count; i++)
        {
            List<Vector3> path = paths.ContainsKey(leaveDemos[i]) ? paths[leaveDemos[i]] : new List<Vector3> { leaveDemos[i].item.transform.position };
            demoFlyUp(leaveDemos[i], fallingTime(leaveDemos[i], path), fallingIfmList, path.ToArray(), true);
        }
        StartCoroutine(fallingEnd(maxTime + 0.05f, endRound));
    }

    float fallingTime(XiaochuObject fall, List<Vector3> path)
    {
        // A diagonal step counts as one cell (the board is not scaled).
        float cells = 0;
        Vector3 from = fall.item.transform.position;
        for (int i = 0; i < path.Count; i++)
        {
            cells += Mathf.Max(Mathf.Abs(path[i].x - from.x) / slotWidth, Mathf.Abs(path[i].y - from.y) / slotHeight);
            from = path[i];
        }
        return Mathf.Max(fallTimePerCell, fallTimePerCell * cells);
    }

    /// <summary>
    /// The end of a turn: a finished level starts its settling, otherwise play is given back (which
    /// checks the hint anew) and, with no step left, the add-move offer is shown.
    /// </summary>
    IEnumerator fallingEnd(float time, bool endRound)
    {
        yield return new WaitForSeconds(time);
        if (endRound)
        {
            if (accountManager.CanAccount)
            {
                // HavaExpSkilll is set once settling has begun.
                if (!accountManager.HavaExpSkilll)
                {
                    setCanplay(false);
                    StartCoroutine(accountManager.accountLessSkillObject());
                }
            }
            else
            {
                resumeQipan();
                if (gameCtr.stepManager.StepNum <= 0)
                {
                    gameCtr.IsShowAddMove();
                }
            }
        }
    }

    /// <summary>
    /// A little figure can go lower unless it is on the bottom row or stands on a haystack, which
    /// never breaks.
    /// </summary>
    bool ifCanFall(MiddleObject middleObject)
    {
        int x = middleObject.getX();
        int y = middleObject.getY();
        if (y == 0)
        {
            return false;
        }
        return !(middleObjects[x, y - 1].getMiddleType() == MiddleType.zhangai && middleObjects[x, y - 1].getZhangaiType() == XiaochuZhangaiType.caodui);
    }
    #endregion

    #region 提示与重排
    /// <summary>
    /// Looks for a line of 3 pieces that can be linked and puts it in remindList.
    /// </summary>
    bool checkRemindXiaochu()
    {
        remindList.Clear();
        for (int x = 0; x < maxColumn; x++)
        {
            for (int y = 0; y < maxRow; y++)
            {
                if (!ifCanbeLianxian(x, y))
                {
                    continue;
                }
                ArrayList line = new ArrayList();
                if (findRemindLine(x, y, line))
                {
                    remindList.AddRange(line);
                    return true;
                }
            }
        }
        return false;
    }

    bool findRemindLine(int x, int y, ArrayList line)
    {
        line.Add(middleObjects[x, y]);
        if (line.Count >= 3)
        {
            return true;
        }
        XiaochuType type = (line[0] as XiaochuObject).getXiaochuType();
        int[,] round = new int[,] { { -1, 0 }, { 1, 0 }, { 0, -1 }, { 0, 1 } };
        for (int i = 0; i < 4; i++)
        {
            int nextX = x + round[i, 0];
            int nextY = y + round[i, 1];
            if (nextX < 0 || nextY < 0 || nextX >= maxColumn || nextY >= maxRow)
            {
                continue;
            }
            if (!ifCanbeLianxian(nextX, nextY) || line.Contains(middleObjects[nextX, nextY]) || middleObjects[nextX, nextY].getXiaochuType() != type
                || !ifLianjie(middleObjects[x, y] as XiaochuObject, middleObjects[nextX, nextY] as XiaochuObject))
            {
                continue;
            }
            if (findRemindLine(nextX, nextY, line))
            {
                return true;
            }
        }
        line.RemoveAt(line.Count - 1);
        return false;
    }

    /// <summary>
    /// 重排: the plain uncovered pieces swap places at random. Play is held while they move; giving
    /// it back checks the board again.
    /// </summary>
    void reSetQipan()
    {
        setCanplay(false);
        List<XiaochuObject> pieces = new List<XiaochuObject>();
        List<Vector2> cells = new List<Vector2>();
        for (int x = 0; x < maxColumn; x++)
        {
            for (int y = 0; y < maxRow; y++)
            {
                if (isMovableCell(x, y) && (int)middleObjects[x, y].getXiaochuType() <= (int)XiaochuType.mush)
                {
                    pieces.Add(middleObjects[x, y] as XiaochuObject);
                    cells.Add(new Vector2(x, y));
                }
            }
        }
        pieces = DataManager.randomList(pieces);
        for (int i = 0; i < pieces.Count; i++)
        {
            int x = (int)cells[i].x;
            int y = (int)cells[i].y;
            middleObjects[x, y] = pieces[i];
            pieces[i].setX(x);
            pieces[i].setY(y);
            pieces[i].item.transform.DOMove(transform.TransformPoint(indexToLocalPositionXiaochu(x, y)), 0.3f);
        }
        StartCoroutine(reSetQipanEnd(0.3f));
    }

    IEnumerator reSetQipanEnd(float time)
    {
        yield return new WaitForSeconds(time);
        setCanplay(true);
    }

    //播放赠送动画
    void playZengsong()
    {
        playEffect("zengsong", new Vector3(0, 0, 0));
    }
    #endregion

    #region 访问
    /// <summary>
    /// The board also waits while the game is paused (GameCtr.SetPause, the pet progress panel).
    /// </summary>
    public bool getCanplay()
    {
        return canPlay && gameCtr.canPlay;
    }

    /// <summary>
    /// Giving play back (after a turn, the start banner or added moves) checks the board for a line
    /// again, so a board with none is reshuffled then.
    /// </summary>
    public void setCanplay(bool canPlay)
    {
        this.canPlay = canPlay;
        if (canPlay)
        {
            havaRemind = false;
        }
    }

    public AccountManager getAccountManager()
    {
        return accountManager;
    }

    public GameCtr getGameCtrl()
    {
        return gameCtr;
    }

    public MiddleObject[,] getMiddleObject()
    {
        return middleObjects;
    }

    public TopObject[,] getTopObjects()
    {
        return topObjects;
    }

    public ExpCircle[,] getExpCircles()
    {
        return expCircle;
    }

    public LoadXioachuResouce getXiaochuResouce()
    {
        return loadXiaochuResouce;
    }

    /// <summary>
    /// Cells an end-of-level rocket may hit: uncovered plain pieces without a skill. Recomputed on
    /// each call, since a rocket marks its cell with a skill at once.
    /// </summary>
    public ArrayList ranAccountSkillPos()
    {
        ArrayList cells = new ArrayList();
        for (int x = 0; x < maxColumn; x++)
        {
            for (int y = 0; y < maxRow; y++)
            {
                if (ifCanbeLianxian(x, y) && topObjects[x, y].getTopObjectType() == TopObjectType.none && middleObjects[x, y].getSkillType() == SkillType.normal)
                {
                    cells.Add(new Vector2(x, y));
                }
            }
        }
        return cells;
    }

    public void AccountFireSkill(float dely)
    {
        StartCoroutine(accountManager.accountFireSkill(dely));
    }

    public void AccountExpSkill()
    {
        StartCoroutine(accountManager.AccountExpSkill());
    }
    #endregion
}
