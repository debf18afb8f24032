/*
 * Runs the level-map screen. On load it reads saved settings, makes sure the persistent map
 * exists, and picks the first prompt to show: the egg panels when hammers are held, a one-time
 * level tutorial, or the energy purchase panel. Each guide runs once, kept by its own PlayerPrefs
 * flag that is set when it first shows. The canMoveMap flag is shared with the map's drag code,
 * which ignores input while it is false, and LockMap sets it false before guides. ShowStartGame
 * loads the chosen level's data into DataManager statics before opening the start dialog, and a
 * reward callback adds redeemed gold through goldManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainCtr : MonoBehaviour
{
    [SerializeField]
    private StartGame startGame;
    [SerializeField]
    private GameObject RecovyObject;
    [SerializeField]
    private GameObject BuyEneryPanel;
    public GameObject petPanel;
    [SerializeField]
    private GameObject EggPanel;
    [SerializeField]
    private GameObject SucessEggPanel;
    public GoldManager goldManager;
    public GameObject gameIcon;
    public RectTransform thirdPanel;
    public GameObject btnEgg;
    public GameObject eneryObj;

    public GameObject btnSet;
    public GameObject btnShare;
    /// <summary>
    /// Looked up by child path in Awake instead of being set in the inspector.
    /// </summary>
    private Button btnAddGold;
    public GameObject btnSocial;
    public GameObject btnDuihuan;
    public GameObject btnShop;
    public GameObject btnPet;
    public Shop shopObj;
    public Button btnAddEnery;
    /// <summary>
    /// The highest unlocked level, read once in Awake; the guide checks compare against this value,
    /// not a fresh read.
    /// </summary>
    private int maxLevel;
    /// <summary>
    /// Read by MapMove's finger and drag handlers; while it is false the map does not scroll.
    /// </summary>
    public bool canMoveMap = true;

   
    void Awake()
    {
        btnAddGold = transform.FindChild("Canvas/Gold/BtnAddGold").GetComponent<Button>();
        btnAddGold.onClick.AddListener(BtnAddGoldClick);
        btnAddEnery.onClick.AddListener(BtnAddEneryClick);
        // Sound is on when no "sound" key has been saved.
        DataManager.isSoundPlay = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;
        DataManager.maxEnery = PlayerPrefs.GetInt("maxenery", 5);
        // The first call to GetMap creates the shared map, which then lives on across scene loads.
        MapSingle.GetMap().SetActive(true);
        maxLevel = PlayerPrefs.GetInt("maxlevel", 1);
        // The egg button stays hidden until the highest unlocked level reaches 5.
        if (maxLevel < 5)
        {
            btnEgg.SetActive(false);
        }

        DataManager.GetEneryNum();
    }

    void BtnAddEneryClick()
    {
        GameObject testget = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Test"));
        // SetParent keeps the world position, so local position and scale are reset afterwards to
        // centre the object at unit scale.
        testget.GetComponent<RectTransform>().SetParent(GameObject.FindGameObjectWithTag("thirdtran").transform);
        testget.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        testget.transform.localScale = new Vector3(1, 1, 1);
    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        DataManager.scenename = "game";
        MapSingle.GetMap().GetComponent<MapManager>().ReSetButton();
        // Held hammers take priority over the energy check and lock the map while an egg panel is
        // open; level 20 is where the panel used switches.
        if (DataManager.hammerNum > 0)
        {
            // int.Parse throws if the level string is not a plain integer.
            int levelNum = int.Parse(DataManager.level);
            if (levelNum < 20)
            {
                canMoveMap = false;
                EggPanel.SetActive(true);
            }
            else
            {
                canMoveMap = false;
                SucessEggPanel.SetActive(true);
            }

        }
        else
        {
            StartCoroutine(IsBuyEnery());
        }
        // The static flag together with DontDestroyOnLoad means this code makes only one
        // recovery-timer object per run, however often the scene reloads.
        if (!DataManager.hasInitTimeObject)
        {
            GameObject timeObject = (GameObject)Instantiate(RecovyObject);
            DataManager.hasInitTimeObject = true;
            DontDestroyOnLoad(timeObject);
        }
        GuidShowLevel();

        // Sends redeemed rewards to onDuihuanma.
        KTPlay.SetDidDispatchRewardsCallback(this, onDuihuanma);
        KTPlay.ShowInterstitialNotification();
    }
    void BtnAddGoldClick()
    {
        GameObject test = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Test"));
        test.GetComponent<RectTransform>().SetParent(GameObject.FindGameObjectWithTag("thirdtran").transform);
        test.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        test.transform.localScale = new Vector3(1, 1, 1);
    }

    public void ShowMoveMapGuid()
    {
        // The move-map guide shows only when the current level is "6", the highest unlocked level
        // is exactly 7, and it has not shown before.
        if (DataManager.level == "6")
        {
            int Max = PlayerPrefs.GetInt("maxlevel", 1);
            int first = PlayerPrefs.GetInt("firstlevel6", 0);
            if (first == 0 && Max == 7)
            {
                // Rewinds the map to its start; the guide appears after 1.5 seconds, the same
                // length as ToZero's tween.
                MapSingle.GetMap().transform.FindChild("BackGroundUI/Event").GetComponent<MapMove>().ToZero();
                PlayerPrefs.SetInt("firstlevel6", 1);
                StartCoroutine(CreateMapGuid());
            }
        }
    }
    IEnumerator CreateMapGuid()
    {
        yield return new WaitForSeconds(1.5f);
        GameObject aboutPet = (GameObject)Instantiate(Resources.Load("Guid/MoveMapGuid"));
        aboutPet.GetComponent<RectTransform>().SetParent(thirdPanel);
        aboutPet.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
        aboutPet.transform.localScale = new Vector3(1, 1, 1);

    }

    /// <summary>
    /// Called by MapMove on the very first launch; it places the level-1 pointer at a fixed offset
    /// and locks the map.
    /// </summary>
    public void FirstGuid()
    {
        GameObject posObj = (GameObject)Instantiate(Resources.Load("Guid/GuidLevel1"));
        posObj.GetComponent<RectTransform>().SetParent(thirdPanel);
        posObj.transform.localScale = new Vector3(1, 1, 1);
        posObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(80.15f, -354, 0);
        LockMap();
    }
    IEnumerator IsBuyEnery()
    {
        yield return new WaitForSeconds(0.5f);
        DataManager.GetEneryNum();
        if (DataManager.nowEnery == 0)
        {
        }

    }
    public void CanMoveMap()
    {
        canMoveMap = true;
    }
    public void LockMap()
    {
        canMoveMap = false;
    }
    public void ShowStartGame()
    {
        // Hides the level-1 guide, if it is still in the scene, before the dialog opens.
        if (DataManager.level == "1" && null != GameObject.FindGameObjectWithTag("guidlevel1"))
        {
            GameObject.FindGameObjectWithTag("guidlevel1").SetActive(false);
        }
        // Every table for the level is loaded into DataManager statics here, where other code
        // reads it.
        GetMapData mapData = new GetMapData(DataManager.level);
        DataManager.GetTitleArray = mapData.GetTitleArray();
        DataManager.GetVTitleArray = mapData.GetVTitleArray();
        DataManager.GetHTitleArray = mapData.GetHTitleArray();
        DataManager.GetTitleSkill = mapData.GetTitleSkill();
        DataManager.GetTitleTop = mapData.GetTitleTop();
        DataManager.GetGameSetting = mapData.GetGameSetting();
        DataManager.GetStarAndAttri = mapData.GetStarAndAttri();
        // GetGameSetting must hold at least eight values; the first eight are passed in order.
        startGame.SetTarAndStep(DataManager.GetGameSetting[0], DataManager.GetGameSetting[1],DataManager.GetGameSetting[2],DataManager.GetGameSetting[3],DataManager.GetGameSetting[4],DataManager.GetGameSetting[5],DataManager.GetGameSetting[6],DataManager.GetGameSetting[7]);
        startGame.labTitleText.text = "第 " + DataManager.level + " 关";
        startGame.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        startGame.ShowStart();
    }
    public void HideStartGame()
    {
        startGame.gameObject.SetActive(false);
    }
    public void ShowBuyEneryPanel()
    {
        BuyEneryPanel.SetActive(true);
    }

    /// <summary>
    /// With energy left and "lgf" still 0, this tests levels 2, 3, 4 and 5 in that order; the first
    /// level N whose "firstlevelN" flag is 0 and which equals maxLevel gets its flag set, the map
    /// locked, and its start dialog opened after half a second. Since maxLevel holds one value, at
    /// most one branch fires. Example: maxLevel 3 with no flags saved fails the level-2 test,
    /// passes the level-3 test and opens level 3. With no energy, the buy panel opens instead.
    /// </summary>
    private void GuidShowLevel()
    {
        if (DataManager.nowEnery > 0)
        {
            int isFirst = PlayerPrefs.GetInt("lgf", 0);
            if (isFirst == 0)
            {
                int first = PlayerPrefs.GetInt("firstlevel2", 0);
                if (first == 0 && maxLevel == 2)
                {
                    LockMap();
                    PlayerPrefs.SetInt("firstlevel2", 1);
                    // Sets the current level so ShowStartGame loads this level's data.
                    DataManager.level = "2";
                    StartCoroutine(ShowGuidLevel());
                }
                else
                {
                    int first2 = PlayerPrefs.GetInt("firstlevel3", 0);
                    if (first2 == 0 && maxLevel == 3)
                    {
                        LockMap();
                        PlayerPrefs.SetInt("firstlevel3", 1);
                        DataManager.level = "3";

                        StartCoroutine(ShowGuidLevel());
                    }
                    else
                    {
                        int first3 = PlayerPrefs.GetInt("firstlevel4", 0);
                        if (first3 == 0 && maxLevel == 4)
                        {

                            LockMap();
                            PlayerPrefs.SetInt("firstlevel4", 1);
                            DataManager.level = "4";
                            StartCoroutine(ShowGuidLevel());

                        }
                        else
                        {
                            int first4 = PlayerPrefs.GetInt("firstlevel5", 0);
                            if (first4 == 0 && maxLevel == 5)
                            {
                                LockMap();
                                PlayerPrefs.GetInt("lgf", 1);
                                PlayerPrefs.SetInt("firstlevel5", 1);

                                DataManager.level = "5";
                                StartCoroutine(ShowGuidLevel());

                            };

                        }

                    }
                }

            }

        }
        else
        {
            ShowBuyEneryPanel();
        }

    }

    // petpanel
    public void ShowPetPanelGuid()
    {
        // Shown once, and only while the highest unlocked level read in Awake is exactly 20.
        int first = PlayerPrefs.GetInt("firstlevel20", 0);
        if (first == 0 && maxLevel == 20)
        {
            Debug.Log("我执行了");
            LockMap();
            PlayerPrefs.SetInt("firstlevel20", 1);
            GameObject aboutPet = (GameObject)Instantiate(Resources.Load("Guid/PetPanelGuid"));
            aboutPet.transform.SetParent(thirdPanel); 
            aboutPet.transform.localScale = new Vector3(1, 1, 1);
            aboutPet.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            // Given an explicit size of 800 by 1200 after parenting.
            aboutPet.GetComponent<RectTransform>().sizeDelta= new Vector2(800, 1200);
        }
    }
    // petinpanel
    public void ShowPetInPanelGuid()
    {
        // Has its own flag, separate from the pet-panel guide, so each can show once.
        int first = PlayerPrefs.GetInt("firstpetin", 0);
        if (first == 0 && maxLevel == 20)
        {
            LockMap();
            PlayerPrefs.SetInt("firstpetin", 1);
            GameObject aboutPet = (GameObject)Instantiate(Resources.Load("Guid/PetPanelInGuid"));
            aboutPet.transform.SetParent(thirdPanel);
            aboutPet.transform.localScale = new Vector3(1, 1, 1);
            aboutPet.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 0);
            aboutPet.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 1400);

        }
    }


    /// <summary>
    /// Waits half a second, then opens the start dialog for DataManager.level.
    /// </summary>
    IEnumerator ShowGuidLevel()
    {
        yield return new WaitForSeconds(0.5f);
        ShowStartGame();
    }


    /// <summary>
    /// Handles redeemed rewards: only items of type "Gold" are applied, each adding its value
    /// through goldManager after a cast to int that drops any fraction; other types are skipped.
    /// </summary>
    void onDuihuanma(string param)
    {
        /* 解析返回的参数 */
        KTPlay.KTPlayCallbackParams Params = new KTPlay.KTPlayCallbackParams(param);

        /* 对应的是兑换码兑换成功的事件 */
        if (Params.KTPlayEventResult == KTPlay.KTPlayCallbackParams.KTPlayEvent.KT_PLAY_EVENT_DISPATCHED_REWARDS)
        {
            /* KTReward返回的东西有很多，具体请看相关文档 */
            int len = Params.rewards.Count;
            for (int i = 0; i < len; i++)
            {
                KTPlay.KTPlayRewardsItem element = (KTPlay.KTPlayRewardsItem)Params.rewards[i];
                if (element.typeId == "Gold")
                {
                    goldManager.AddGold((int)element.value);
                }
            }
        }
        /* 对应出错的事件 */
        if (Params.KTPlayEventResult == KTPlay.KTPlayCallbackParams.KTPlayEvent.KT_PLAY_EVENT_ON_ERROR)
        {
            // The error is read, but nothing else follows.
            KTError error = Params.playError;
        }
    }
}
