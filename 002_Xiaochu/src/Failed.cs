/*
 * Runs the level-failed panel. ShowFail adds one to a saved failure count. On every third failure
 * it turns the panel into an egg-smashing offer (hammer shown, hammerNum set to 3, fail, gold and
 * egg buttons hidden); otherwise it awards 3 gold. After a short wait it pulses panelAbout and
 * refreshes every pet scroll list. Replay first saves the pet picked on each list, then goes to
 * the main scene or reloads the level.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Failed : MonoBehaviour
{
    public Button btnFail;
    public Button rePlay;
    public GameObject gold;
    public Button btnOpenEgg;
    public Sprite goEgg;
    public Image replayText;
    public GameObject hammer;
    private GameCtr gameCtr;
    public Text tellText;
    public RectTransform panelAbout;
    public RectTransform[] content;
    public TaskSet[] target;

    // Use this for initialization
    void Start()
    {
        // Start looks up gameCtr on the main camera, and every scene change from this panel goes
        // through it.
        gameCtr = Camera.main.GetComponent<GameCtr>();
        btnFail.onClick.AddListener(BtnFailClick);
        rePlay.onClick.AddListener(BtnReplayClick);
        // Game setting indices 0 to 7 are read as four type/count pairs for the task display.
        SetTarAndStep(DataManager.GetGameSetting[0], DataManager.GetGameSetting[1], DataManager.GetGameSetting[2], DataManager.GetGameSetting[3],
            DataManager.GetGameSetting[4], DataManager.GetGameSetting[5], DataManager.GetGameSetting[6], DataManager.GetGameSetting[7]);
    }
    private void Set()
    {
        int a = PlayerPrefs.GetInt("failnum", 0);
        if ((a % 3) == 0)
        {
            replayText.sprite = goEgg;
            tellText.text = "屡败屡战!去砸蛋试试人品吧!";
            hammer.SetActive(true);
            btnFail.gameObject.SetActive(false);
            gold.gameObject.SetActive(false);
            btnOpenEgg.gameObject.SetActive(false);
        }
    }
    private void BtnReplayClick()
    {
        // ShowFail has already stored the incremented count, so a multiple of 3 here means this
        // failure produced the egg offer. In that case replay leads to main and the count restarts
        // at 0. A stored 0 also takes this branch.
        int a = PlayerPrefs.GetInt("failnum", 0);
        if ((a % 3) == 0)
        {
            SetPet();
            PlayerPrefs.SetInt("failnum",0);
            gameCtr.LoadScene("main");
        }
        else
        {
            // SetPet runs before either scene change so the chosen pets are stored first.
            SetPet();
            gameCtr.ReLoad();
        }
    }

    private void BtnFailClick()
    {
        gameCtr.LoadScene("main");
    }

    public void ShowFail()
    {
        // Example: a stored 5 becomes 6, and 6 % 3 == 0, so the egg offer is shown instead of the
        // 3 gold. A stored 6 becomes 7 and awards gold.
        int a = PlayerPrefs.GetInt("failnum", 0);
        a += 1;
        if ((a % 3) == 0)
        {
            // In egg mode the replay button moves to anchored y 106 and its image becomes the egg
            // sprite.
            rePlay.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 106f, 0f);
            replayText.sprite = goEgg;
            tellText.text = "屡败屡战!去砸蛋试试人品吧!";
            hammer.SetActive(true);
            btnFail.gameObject.SetActive(false);
            gold.gameObject.SetActive(false);
            btnOpenEgg.gameObject.SetActive(false);
            DataManager.hammerNum = 3;
        }
        else
            DataManager.AddGold(3);
        // The count is saved only after the check, so the next failure continues from here.
        PlayerPrefs.SetInt("failnum", a);
        GetComponent<PlaySound>().Play();
        GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // The anchored position is set to (0, 0) before the coroutine starts.
        StartCoroutine(show());
    }

    IEnumerator show()
    {
        // After 0.02 s, panelAbout scales to (1.1, 1.3) and back once (two yoyo loops, 0.3 s
        // delay). Each content entry's parent must carry ScrollCtr and PetSelect.
        yield return new WaitForSeconds(0.02f);
        panelAbout.DOScale(new Vector2(1.1f, 1.3f), 0.3f).SetLoops(2, LoopType.Yoyo).SetDelay(0.3f);
        for (int i = 0; i < content.Length; i++)
        {
            this.content[i].parent.GetComponent<ScrollCtr>().CheckLastScrollPosition();
            content[i].parent.GetComponent<ScrollCtr>().SetLock();
            content[i].parent.GetComponent<PetSelect>().Sort();
            content[i].parent.GetComponent<ScrollCtr>().BtnPlayClickReset();
        }
    }

    /// <summary>
    /// Shows slots up to the last pair with a non-zero count and trusts the earlier pairs. Example:
    /// num3 = 5 and num4 = 0 shows slots 0 to 2 and hides slot 3. If every count is 0, nothing
    /// changes. target needs four entries.
    /// </summary>
    public void SetTarAndStep(int type1, int num1, int type2, int num2, int type3, int num3, int type4, int num4)
    {
        if (num4 != 0)
        {
            target[0].gameObject.SetActive(true);
            target[0].SetSprite(type1);
            target[0].SetTaskNum(num1);
            target[1].gameObject.SetActive(true);
            target[1].SetSprite(type2);
            target[1].SetTaskNum(num2);
            target[2].gameObject.SetActive(true);
            target[2].SetSprite(type3);
            target[2].SetTaskNum(num3);
            target[3].gameObject.SetActive(true);
            target[3].SetSprite(type4);
            target[3].SetTaskNum(num4);
        }
        else if (num3 != 0)
        {
            target[0].gameObject.SetActive(true);
            target[0].SetSprite(type1);
            target[0].SetTaskNum(num1);
            target[1].gameObject.SetActive(true);
            target[1].SetSprite(type2);
            target[1].SetTaskNum(num2);
            target[2].gameObject.SetActive(true);
            target[2].SetSprite(type3);
            target[2].SetTaskNum(num3);
            target[3].gameObject.SetActive(false);
        }
        else if (num2 != 0)
        {
            target[0].gameObject.SetActive(true);
            target[0].SetSprite(type1);
            target[0].SetTaskNum(num1);
            target[1].gameObject.SetActive(true);
            target[1].SetSprite(type2);
            target[1].SetTaskNum(num2);
            target[2].gameObject.SetActive(false);
            target[3].gameObject.SetActive(false);
        }
        else if (num1 != 0)
        {
            target[0].gameObject.SetActive(true);
            target[0].SetSprite(type1);
            target[0].SetTaskNum(num1);
            target[1].gameObject.SetActive(false);
            target[2].gameObject.SetActive(false);
            target[3].gameObject.SetActive(false);
        }
    }
  
	/// <summary>
	/// Works out which page each pet scroll list rests on and stores the pet on that page in
	/// DataManager.pet, or -1 where that pet slot is not owned. It also saves a summary string.
	/// </summary>
	private void SetPet(){
        string tempPetindex = "pet";
        for (int i = 0; i < this.content.Length; i++)
        {
            float getAnchoredPositionY = this.content[i].anchoredPosition.y;
            int currentPageIndex = -1;
            // Example: y = 150 falls in (80, 180] and gives page 1. Values of 80 or less give page
            // 0, values up to but not including 280 give page 2, and 280 or more give page 3.
            if (getAnchoredPositionY <= 80)
            {
                currentPageIndex = 0;
            }
            else if (getAnchoredPositionY > 80 && getAnchoredPositionY <= 180)
            {
                currentPageIndex = 1;
            }
            else if (getAnchoredPositionY > 180 && getAnchoredPositionY < 280)
            {
                currentPageIndex = 2;
            }
            else if (getAnchoredPositionY >= 280)
            {
                currentPageIndex = 3;
            }
            if (DataManager.havePet[i])
            {
                PetIconSet[] selects = content[i].GetComponentsInChildren<PetIconSet>();

                // The page index picks among the content's PetIconSet children in hierarchy order,
                // so the content needs more children than the page index.
                DataManager.pet[i] = selects[currentPageIndex].index;

                tempPetindex += "-" + currentPageIndex;
            }
            else
            {
                DataManager.pet[i] = -1;
                tempPetindex += "-no";
            }
        }

        // The saved string is "pet" followed by one segment per list. Example: pet-2-no-0 for
        // three lists where the second pet is not owned.
        PlayerPrefs.SetString("petsave", tempPetindex);
	}
}
