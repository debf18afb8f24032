using UnityEngine;
using DG.Tweening;
using Assets.Scripts.Xiaochu;

/// <summary>
/// 分数: what a cleared piece is worth, the floating score over it, and the combo rate.
/// </summary>
public class ScoleManager
{
    // Line lengths for the three praise words; the first also starts a combo and a composed piece.
    public static int comble1RequireNum = 5;
    public static int comble2RequireNum = 7;
    public static int comble3RequireNum = 9;
    // 每个小触的分, 每个技能的分: a level finished on its last step with lines of three ends below
    // every table's first star (666).
    private const int xiaochuScole = 10;
    private const int skillScole = 30;
    private AddNumToObject addNumToObject;
    private XiaochuControler xiaochuControler;
    // Score of the line just taken, added once comboManager has set its combo.
    private int lineScole;

    public ScoleManager(AddNumToObject addNumToObject, XiaochuControler xiaochuControler)
    {
        this.addNumToObject = addNumToObject;
        this.xiaochuControler = xiaochuControler;
    }

    /// <summary>
    /// kind 1 a piece of the line, 2 a blast of the line, 3 a follow-up blast, 4 a piece and 5 a
    /// skill piece at the end of the level.
    /// </summary>
    public void playPiaozi(Vector3 pos, int kind)
    {
        GameObject piaozi = xiaochuControler.playEffect("piaozi", pos);
        if (kind == 1 || kind == 4)
        {
            addNumToObject.setNum(piaozi.transform, xiaochuScole, 1);
        }
        else
        {
            addNumToObject.setNum(piaozi.transform, skillScole, 2);
        }
        piaozi.transform.DOMove(piaozi.transform.position + new Vector3(0, 0.6f, 0), 0.6f);
    }

    //x分f个 y技能分 z额外加分
    public void XiaochuAddScole(int eliminateCount, int skillCount, int expSkillCount)
    {
        lineScole += eliminateCount * xiaochuScole + (skillCount + expSkillCount) * skillScole;
    }

    /// <summary>
    /// Sets the combo of the line just taken and adds its score: from a combo of 2 each step adds
    /// half the score again. The combo shows from 2 on.
    /// </summary>
    public void setCombo(int combo)
    {
        float mul = combo < 2 ? 1 : 1 + (combo - 1) * 0.5f;
        xiaochuControler.getGameCtrl().AddPoints((int)(lineScole * mul));
        lineScole = 0;
        ComboManager comboManager = xiaochuControler.getGameCtrl().comboManager;
        if (combo < 2)
        {
            comboManager.HideCombo();
        }
        else
        {
            comboManager.SetNum(combo);
            comboManager.SetMul(mul);
            comboManager.ShowCombo();
        }
    }

    public void AccountAddScole(int xiaochuCount, int skillCount)
    {
        xiaochuControler.getGameCtrl().AddPoints(xiaochuCount * xiaochuScole + skillCount * skillScole);
    }
}
