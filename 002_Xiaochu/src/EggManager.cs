/*
 * Runs the egg-smashing panel. Each of the nine egg buttons opens its egg for one hammer, and a
 * paid nine-egg run opens all of them in turn on a timer. A single open spends a hammer, plays the
 * open trigger and, on a later frame, rolls a reward type from RandonmEgg; the nine run instead
 * reads preset types from nineOpenItems. GiveItem turns a type into a pet, prop or gold popup
 * placed at pos[index], and pets and props pause the nine-run timer until it is resumed. Once nine
 * eggs have opened, the board resets after a delay; the back button resets everything and closes
 * the parent panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EggManager : MonoBehaviour {

    /// <summary>
    /// Nine egg buttons. Awake wires indices 0 to 8 directly, and the same index picks the popup
    /// spot in pos and, during a nine run, the reward in nineOpenItems.
    /// </summary>
    public GameObject[] eggs;
    [SerializeField]
    private GameObject eventMask;
    [SerializeField]
    private Button btnBuyHammer;
    public Text hammerNumText;
    private Button btnBack;
    public Button btnNineOpen;

    /// <summary>
    /// Count of eggs opened in the current round; reaching 9 triggers ResetEggs. During a nine run
    /// it is also the index of the next egg FixedUpdate opens.
    /// </summary>
    private int openNum;
    public PetAboutPanel petAboutPanel;

    public GameObject goldPrefab;
    public GameObject petPrefab;
    public GameObject propsPrefabs;

    /// <summary>
    /// Parent for pet, prop and guide popups; gold popups are parented under this object instead.
    /// </summary>
    public RectTransform thirdPanelTransform;
    [SerializeField]
    private Vector2[] pos = new Vector2[9];

    /// <summary>
    /// Nine-run state: while isOpenNineEggs is set, FixedUpdate adds fixed time to nineOpenTime
    /// unless nineOpenPause is set, and opens the next egg once the total passes nineOpenCD of 0.3
    /// s.
    /// </summary>
    private bool isOpenNineEggs = false;
    private bool nineOpenPause = false;
    private float nineOpenTime;
    private float nineOpenCD = 0.3f;

    private PlaySoundArray playSound;

    private RandonmEgg re;
    /// <summary>
    /// Reward type per egg index for the nine run, replaced by RandonmEgg.GetNineOpenItem in
    /// OpenTuhaoza.
    /// </summary>
    private int[] nineOpenItems = new int[9];

    public GoldManager goldManager;

    public GameObject shopObj;

    void Awake()
    {
        // RandonmEgg is added at runtime, so it need not be on the object in the scene; every
        // reward roll goes through re.
        this.gameObject.AddComponent<RandonmEgg>();
        re = GetComponent<RandonmEgg>();

        playSound = GetComponent<PlaySoundArray>();
        btnBack = transform.FindChild("BtnBack").GetComponent<Button>();
        btnNineOpen.onClick.AddListener(BtnNineOpenClick);
        btnBuyHammer.onClick.AddListener(BtnBuyHammerClick);
        EggPlayRandom();
        btnBack.onClick.AddListener(BtnBackClick);
        // Each egg gets its own handler that passes its fixed index, so eggs needs at least nine
        // entries.
        eggs[0].GetComponent<Button>().onClick.AddListener(Egg0Click);
        eggs[1].GetComponent<Button>().onClick.AddListener(Egg1Click);
        eggs[2].GetComponent<Button>().onClick.AddListener(Egg2Click);
        eggs[3].GetComponent<Button>().onClick.AddListener(Egg3Click);
        eggs[4].GetComponent<Button>().onClick.AddListener(Egg4Click);
        eggs[5].GetComponent<Button>().onClick.AddListener(Egg5Click);
        eggs[6].GetComponent<Button>().onClick.AddListener(Egg6Click);
        eggs[7].GetComponent<Button>().onClick.AddListener(Egg7Click);
        eggs[8].GetComponent<Button>().onClick.AddListener(Egg8Click);
    }

    void Start()
    {
        BackShow();
        eventMask.SetActive(false);
        SetPanel();
        // Gives the pet detail panel a reference back to this manager so it can reach public
        // methods such as EggResume.
        petAboutPanel.eggManager = this;
    }

    void SetPanel()
    {
        // Each flag defaults to 0 when missing, so a first visit to level 5, 9, 14 or 19 hides the
        // nine-open button; level 5 also gets the hammer guide overlay.
        int hasget5pet = PlayerPrefs.GetInt("hasgetlevel5pet", 0);
        int hasget9pet = PlayerPrefs.GetInt("hasgetlevel9pet", 0);
        int hasget14pet = PlayerPrefs.GetInt("hasgetlevel14pet", 0);
        int hasget19pet = PlayerPrefs.GetInt("hasgetlevel19pet", 0);
        if ((0 == hasget5pet && "5" == DataManager.level) || (0 == hasget9pet && "9" == DataManager.level) || (0 == hasget14pet && "14" == DataManager.level) || (0 == hasget19pet && "19" == DataManager.level))
        {
            if ("5" == DataManager.level)
            {
                GameObject guideObj = Instantiate(Resources.Load("Guid/GuidLevelGetHammer")) as GameObject;
                guideObj.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
                guideObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
                guideObj.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
            }
            btnNineOpen.gameObject.SetActive(false);
        }

        // When GetLeftPet returns the text "null", the nine-open button's Info label is replaced.
        if ("null" == re.GetLeftPet())
        {
            btnNineOpen.transform.FindChild("Info").GetComponent<Text>().text = "必出道具";
        }
    }

    void BtnBuyHammerClick()
    {
        // Buying needs a stored max level of at least 5; below that the click does nothing.
        // Example: 45 gold and 0 hammers become 15 gold and 3 hammers, while with 20 gold the shop
        // opens instead.
        int levelNum = PlayerPrefs.GetInt("maxlevel", 1);
        if (levelNum >= 5)
        {
            if (DataManager.GetGold() >= 30)
            {
                DataManager.AddGold(-30);
                DataManager.hammerNum += 3;
                BackShow();
            }
            else
            {
                shopObj.SetActive(true);
            }
        }
    }


    
    /// <summary>
    /// Refreshes the hammer label and shows the back button only when no hammers are left. The gold
    /// icon on the buy button shows only with zero hammers and a stored max level above 5.
    /// </summary>
    public void BackShow()
    {
        hammerNumText.text = "X " + DataManager.hammerNum.ToString();
        int levelNum = PlayerPrefs.GetInt("maxlevel",1);
        if (DataManager.hammerNum == 0)
        {
            hammerNumText.text = "X " + DataManager.hammerNum.ToString();
            btnBack.gameObject.SetActive(true);
            if (levelNum > 5)
            {
                btnBuyHammer.transform.FindChild("GoldIcon").gameObject.SetActive(true);
            }
        }
        else
        {
            btnBack.gameObject.SetActive(false);
            btnBuyHammer.transform.FindChild("GoldIcon").gameObject.SetActive(false);
        }
    }

    void BtnBackClick()
    {
        // On level 5 the hammer guide tagged guidlevel1 is hidden if it is present.
        if ("5" == DataManager.level && null != GameObject.FindGameObjectWithTag("guidlevel1"))
        {
            GameObject.FindGameObjectWithTag("guidlevel1").SetActive(false);
        }
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].transform.parent.FindChild("regg" + (i + 1)).gameObject.SetActive(true);
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            StartCoroutine(EggAnim(eggs[i]));
        }
        if (!isOpenNineEggs)
        {
            StartCoroutine(HideEventMask(1));
        }
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].transform.parent.FindChild("regg" + (i + 1)).gameObject.SetActive(true);
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            StartCoroutine(EggAnim(eggs[i]));
        }
        if (!isOpenNineEggs)
        {
            StartCoroutine(HideEventMask(1));
        }
        // Clears the nine-run state and hides the mask at once, before the delayed close.
        EndReset();

        StartCoroutine(CloseEggPanel());

        Camera.main.GetComponent<MainCtr>().ShowMoveMapGuid();
    }

    IEnumerator CloseEggPanel()
    {
        // Deactivation waits 0.01 s. Once the parent goes inactive, coroutines on this object
        // stop, including any pending EggAnim, HideEventMask or ShowPetAboutPanel.
        yield return new WaitForSeconds(0.01f);
        transform.parent.gameObject.SetActive(false);
        Camera.main.GetComponent<MainCtr>().ShowPetPanelGuid();
    }

    void Egg8Click()
    {
        OpenOneEgg(8, eggs[8]);
    }

    void Egg7Click()
    {
        OpenOneEgg(7, eggs[7]);
    }

    void Egg6Click()
    {
        OpenOneEgg(6, eggs[6]);
    }

    void Egg5Click()
    {
        OpenOneEgg(5, eggs[5]);
    }

    void Egg4Click()
    {
        OpenOneEgg(4, eggs[4]);
    }

    void Egg3Click()
    {
        OpenOneEgg(3, eggs[3]);
    }

    void Egg2Click()
    {
        OpenOneEgg(2, eggs[2]);
    }

    void Egg1Click()
    {
        OpenOneEgg(1, eggs[1]);
    }

    void Egg0Click()
    {
        OpenOneEgg(0, eggs[0]);
    }

    /// <summary>
    /// Freezes each egg's animator and restarts it after its own random delay, so the idle
    /// animations fall out of step.
    /// </summary>
    public void EggPlayRandom()
    {
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].GetComponent<Animator>().speed = 0;
            StartCoroutine(EggAnim(eggs[i]));
        }
    }

    IEnumerator EggAnim(GameObject egg)
    {
        // Each egg gets its own delay between 0.001 and 5 seconds.
        yield return new WaitForSeconds(Random.Range(0.001f, 5));
        egg.GetComponent<Animator>().speed = 1;
    }

    void BtnNineOpenClick()
    {
        // Only hands request 4 to GYPay.Pay; the nine run itself starts in OpenTuhaoza, which this
        // class never calls.
        GYPay.Pay(4);
    }

    /// <summary>
    /// Starts the nine run. It takes preset reward types from re, activates the event mask, sets
    /// the run flag and zeroes openNum so that FixedUpdate opens eggs from index 0 upward.
    /// </summary>
    public void OpenTuhaoza()
    {
        nineOpenItems = re.GetNineOpenItem();
        eventMask.SetActive(true);

        isOpenNineEggs = true;
        openNum = 0;
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].GetComponent<Animator>().speed = 1;
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
        }
        EggPlayRandom();
    }

    /// <summary>
    /// With the default 0.02 s fixed step, the timer passes 0.3 s after about 15 or 16 unpaused
    /// steps and then opens eggs[openNum]. During a pause the timer keeps its value and continues
    /// from it afterwards.
    /// </summary>
    void FixedUpdate()
    {
        if (isOpenNineEggs)
        {
            if (!nineOpenPause)
            {
                nineOpenTime += Time.fixedDeltaTime;
            }
            if (nineOpenTime > nineOpenCD)
            {
                nineOpenTime = 0;
                OpenOneEgg(openNum, eggs[openNum]);
            }
        }
    }

    /// <summary>
    /// Restores all eggs after the given delay and restarts the staggered idle animations. The mask
    /// is hidden one second later only if no nine run has started in the meantime.
    /// </summary>
    IEnumerator ResetEggs(float time)
    {
        yield return new WaitForSeconds(time);
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].transform.parent.FindChild("regg" + (i + 1)).gameObject.SetActive(true);
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            StartCoroutine(EggAnim(eggs[i]));
        }
        if (!isOpenNineEggs)
        {
            StartCoroutine(HideEventMask(1));
        }
    }

    IEnumerator HideEventMask(float time)
    {
        yield return new WaitForSeconds(time);
        eventMask.SetActive(false);
    }

    /// <summary>
    /// Refreshes the hammer display, restores every egg, restarts the staggered idle animations and
    /// hides the mask at once; EggPanel forwards its StartReset here.
    /// </summary>
    public void StartReset()
    {
        BackShow();
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            StartCoroutine(EggAnim(eggs[i]));
        }
        eventMask.SetActive(false);
    }

    /// <summary>
    /// Stops any nine run and restores every egg with its animator running immediately rather than
    /// staggered; EggPanel's ResetEgg and BtnBackClick call it.
    /// </summary>
    public void EndReset()
    {
        isOpenNineEggs = false;
        nineOpenPause = false;
        openNum = 0;
        for (int i = 0; i < eggs.Length; i++)
        {
            eggs[i].transform.parent.FindChild("regg" + (i + 1)).gameObject.SetActive(true);
            eggs[i].GetComponent<BtnOpenEgg>().ReEgg();
            eggs[i].GetComponent<BtnOpenEgg>().ShowShadow();
            eggs[i].GetComponent<Animator>().speed = 0;
            eggs[i].GetComponent<Animator>().speed = 1;
        }
          eventMask.SetActive(false); 
    }

    /// <summary>
    /// Acts only on an egg that is not open yet. Outside a nine run a hammer is required: with one,
    /// the egg is marked open, a hammer is spent and a reward is rolled; with none, sound 1 plays
    /// and the buy button is highlighted. In a nine run no hammer is spent and the reward comes
    /// from nineOpenItems.
    /// </summary>
    void OpenOneEgg(int index,GameObject obj)
    {
        bool isOpen = obj.GetComponent<BtnOpenEgg>().isOpen;
        if (!isOpen)
        {
            if (!isOpenNineEggs)
            {
                if (DataManager.hammerNum > 0)
                {
                    obj.GetComponent<BtnOpenEgg>().PlaySound(0);
                    obj.GetComponent<BtnOpenEgg>().isOpen = true;
                    obj.GetComponent<Animator>().speed = 1;
                    obj.GetComponent<Animator>().SetTrigger("open");
                    openNum++;
                    // The tiny delay moves the reward roll into a coroutine that runs on a later
                    // frame, after the open trigger.
                    StartCoroutine(ShowItem(index, 0.0001f));
                    // The clamp keeps the count within 0 to 1000000.
                    DataManager.hammerNum = Mathf.Clamp(DataManager.hammerNum - 1, 0, 1000000);
                    BackShow();
                }
                else
                {
                    obj.GetComponent<BtnOpenEgg>().PlaySound(1);
                    btnBuyHammer.animator.SetTrigger("Highlighted");
                }
            }
            else
            {
                obj.GetComponent<Animator>().speed = 1;
                obj.GetComponent<BtnOpenEgg>().PlaySound(0);
                obj.GetComponent<Animator>().SetTrigger("open");
                openNum++;
                StartCoroutine(ShowNineOpenItem(index, 0.0001f));
            }
        }
        // Runs on every call, even for an egg that is already open. Nine opened eggs, whether by
        // hammer or by run, end the round: the run flags clear and the board resets 2.5 s later.
        if (openNum >= 9)
        {
            isOpenNineEggs = false;
            nineOpenPause = false;
            StartCoroutine(ResetEggs(2.5f));
            openNum = 0;
        }
    }

    IEnumerator ShowItem(int index, float time)
    {
        yield return new WaitForSeconds(time);
        int type = re.GetRewardType();
        GiveItem(index,type);
    }

    IEnumerator ShowNineOpenItem(int index, float time)
    {
        yield return new WaitForSeconds(time);
        int type = nineOpenItems[index];
        GiveItem(index, type);
    }

    /// <summary>
    /// Type 0 grants a pet and pauses the run until EggResume is called. Type 1 grants a prop and
    /// resumes after 1.5 s, and type 2 grants gold without pausing; any other value gives nothing.
    /// Popups sit one sibling below petAboutPanel so that panel draws over them.
    /// </summary>
    void GiveItem(int index,int type)
    {
        if (0 == type)
        {
            playSound.Play(0);
            string petName = re.getPet();
            DataManager.AddPet(petName);
            Sprite petSprite = LoadResource.GetLR().GetPetIconSprite(petName);
            GameObject petInfo = GameObject.Instantiate(petPrefab) as GameObject;
            petInfo.GetComponent<Image>().sprite = petSprite;
            petInfo.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
            // The pet icon sits exactly on the egg's spot; the prop and gold popups are raised by
            // 30 and 80 units.
            petInfo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[index].x, pos[index].y, 0);
            petInfo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            petInfo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex() - 1);
            EggPause();
            // The detail panel opens 1.8 s later and is moved to sibling index 50, late in the
            // draw order.
            StartCoroutine(ShowPetAboutPanel(petName, petSprite, 1.8f));
        }
        else if (1 == type)
        {
            playSound.Play(0);
            GameObject propInfo = GameObject.Instantiate(propsPrefabs) as GameObject;
            propInfo.GetComponent<RectTransform>().SetParent(thirdPanelTransform);
            propInfo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[index].x, pos[index].y + 30, 0);
            propInfo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            propInfo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex() - 1);
            int propsNum = re.GetProps();
            DataManager.AddProp(propsNum,1);
            propInfo.GetComponent<EggPanelProps>().SetPropos(propsNum);
            EggPause();
            StartCoroutine(PropsResumeEgg(1.5f));
        }
        else if (2 == type)
        {
            GameObject goldInfo = GameObject.Instantiate(goldPrefab) as GameObject;
            // The gold popup is parented to this object's RectTransform, not to
            // thirdPanelTransform.
            goldInfo.GetComponent<RectTransform>().SetParent(GetComponent<RectTransform>());
            goldInfo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos[index].x, pos[index].y + 80, 0);
            goldInfo.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            goldInfo.GetComponent<RectTransform>().SetSiblingIndex(petAboutPanel.transform.GetSiblingIndex() - 1);
            int goldnum = re.GetGoldType();
            // Gold goes through goldManager so the on-screen total animates as well as being
            // stored.
            AddGold(goldnum);
            goldInfo.GetComponent<EggPanelGold>().SetGold("X"+goldnum.ToString());
        }
    }

    void AddGold(int num)
    {
        goldManager.AddGold(num);
    }

    IEnumerator PropsResumeEgg(float time)
    {
        yield return new WaitForSeconds(time);
        EggResume();
    }

    IEnumerator ShowPetAboutPanel(string petname,Sprite s,float time)
    {
        yield return new WaitForSeconds(time);
        petAboutPanel.gameObject.SetActive(true);
        petAboutPanel.SetPet(petname, s);
        petAboutPanel.transform.SetSiblingIndex(50);
    }

    /// <summary>
    /// Pausing only stops the nine-run timer; single hammer opens ignore it.
    /// </summary>
    void EggPause()
    {
        nineOpenPause = true;
    }

    public void EggResume()
    {
        nineOpenPause = false;
    }
}
