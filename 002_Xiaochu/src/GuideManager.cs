using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导: on a guide level only the guided line is taken until it has been drawn once.
/// Level 1 guides its middle row of three leaves (guideWood); levels 4 and 6 guide a line
/// through the skill piece creatQipan puts there (guideWood2).
/// </summary>
public class GuideManager
{
    private XiaochuControler xiaochuControler;
    private Button guideWood;
    private Button guideWood2;
    private Button guide;
    // Cells the guided line must pass through; null on other levels.
    private Vector2[] guideLine;
    private bool allGuideComplete;

    public bool AllGuideComplete
    {
        get { return allGuideComplete; }
    }

    public GuideManager(XiaochuControler xiaochuControler, Button guideWood, Button guideWood2)
    {
        this.xiaochuControler = xiaochuControler;
        this.guideWood = guideWood;
        this.guideWood2 = guideWood2;
    }

    public void InitialGuide()
    {
        allGuideComplete = false;
        guideLine = null;
        if (DataManager.level == "1")
        {
            guideLine = new Vector2[] { new Vector2(2, 4), new Vector2(3, 4), new Vector2(4, 4) };
            guide = guideWood;
        }
        else if (DataManager.level == "4")
        {
            guideLine = new Vector2[] { new Vector2(3, 5) };
            guide = guideWood2;
        }
        else if (DataManager.level == "6")
        {
            guideLine = new Vector2[] { new Vector2(3, 3) };
            guide = guideWood2;
        }
        guideWood.gameObject.SetActive(false);
        guideWood2.gameObject.SetActive(false);
    }

    public bool ifGuideLevel()
    {
        return guideLine != null;
    }

    /// <summary>
    /// True when the line holds every guided cell; that ends the guide.
    /// </summary>
    public bool decideXiaochuGuiSuccess()
    {
        for (int i = 0; i < guideLine.Length; i++)
        {
            if (!xiaochuControler.getChosedObject().Contains(xiaochuControler.getMiddleObject()[(int)guideLine[i].x, (int)guideLine[i].y]))
            {
                return false;
            }
        }
        allGuideComplete = true;
        guide.gameObject.SetActive(false);
        return true;
    }

    /// <summary>
    /// Shows the guide once the start banner has gone; a second call changes nothing.
    /// </summary>
    public void delyShowGuide()
    {
        if (ifGuideLevel() && !allGuideComplete)
        {
            guide.gameObject.SetActive(true);
        }
    }
}
