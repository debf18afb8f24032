/*
 * Level-start banner. Start begins a coroutine that waits 2.5 s, fires the Animator's des trigger,
 * resumes the game, asks the guide manager to show its guide, and destroys the banner 0.5 s later.
 * FadeComplete does the resume and destroy at once, but only while the object is active. CreateTar
 * lays out up to four task icons under brownBG.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class StartAnim : MonoBehaviour {
    private CanvasGroup cg;
    public Transform brownBG;

	// Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(BtnAnimClick);
        cg = GetComponent<CanvasGroup>();
        StartCoroutine(Comp());
    }
    IEnumerator Comp()
    {
        yield return new WaitForSeconds(2.5f);
        GetComponent<Animator>().SetTrigger("des");
        Camera.main.GetComponent<GameCtr>().ResumneGame();
        Camera.main.GetComponent<GameCtr>().xiaochuController.GuideManger.delyShowGuide();
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }
    public void Reset()
    {
        this.gameObject.SetActive(true);
    }

    void FadeComplete()
    {
        if (this.gameObject.activeSelf)
        {
            Camera.main.GetComponent<GameCtr>().ResumneGame();
            Camera.main.GetComponent<GameCtr>().xiaochuController.GuideManger.delyShowGuide();
            Destroy(this.gameObject);
        }
    }

    void BtnAnimClick()
    {
    }

    /// <summary>
    /// The first icon's x depends on how many tasks are set: 4 tasks give 190, 3 give 230, 2 give
    /// 276 and 1 gives 315. If every count is zero, no icon is created.
    /// </summary>
    public void CreateTar(int type1, int num1, int type2, int num2, int type3, int num3, int type4, int num4)
    {
        if (num4 != 0)
        {
            createsigletar(type1, num1, 190, 0);
            createsigletar(type2, num2, 190, 1);
            createsigletar(type3, num3, 190, 2);
            createsigletar(type4, num4, 190, 3);
        }
        else if (num3 != 0)
        {
            createsigletar(type1, num1, 230, 0);
            createsigletar(type2, num2, 230, 1);
            createsigletar(type3, num3, 230, 2);
        }
        else if (num2 != 0)
        {
            createsigletar(type1, num1, 276, 0);
            createsigletar(type2, num2, 276, 1);
        }
        else if (num1 != 0)
        {
            createsigletar(type1, num1, 315, 0);
        }
    }

    void createsigletar(int type1, int num1, int orX, int index)
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/StartTar")) as GameObject;
        go.GetComponent<RectTransform>().SetParent(brownBG, false);
        go.name = "Tar" + index;
        // Moving the icon toward the end of brownBG's child order makes it draw over earlier
        // siblings.
        go.GetComponent<RectTransform>().SetSiblingIndex(40);
        // Icons sit 86 units apart at y = -111. Example: with three tasks, x is 230, 316 and 402.
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(orX + 86 * index, -111);
        go.GetComponent<TaskSet>().SetSprite(type1);
        go.GetComponent<TaskSet>().SetTaskNum(num1);
    }
}
