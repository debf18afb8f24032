/*
 * Builds and runs a 7 by 7 chain-and-clear board on a MonoBehaviour partial class. Start creates
 * the resource loader, calls addPreObjectToPool, then initialXiaochu, which copies the level's
 * code arrays from DataManager and has creatQipan spawn three stacked cell layers plus column and
 * row barrier grids from objectPool. Each frame, Update runs the hint search when havaRemind has
 * been cleared, reshuffling or ending the game when the search fails, pulses hint pieces every 3
 * seconds, and on mouse release calls playMouseUp, which either commits the chain through useSkill
 * or undoes it through cancleSkill. replayGame returns every active board object to the pool and
 * rebuilds. recreatQipan is a coroutine that re-spawns up to 10 inner pieces or 4 zaoze cells with
 * vanish effects and sets per-kind flags on skillManager.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Xiaochu;
using DG.Tweening;
using PathologicalGames;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
public partial class XiaochuControler : MonoBehaviour
{
    public Transform origion;
    /// <summary>
    /// Board size; initialXiaochu allocates every per-cell grid from these two values, so a 7 by 7
    /// board gives 49 slots in each layer.
    /// </summary>
    private int maxColumn = 7;
    private int maxRow = 7;
    private float slotWidth = 0.8f;
    private float slotHeight = 0.73f;
    /// <summary>
    /// The three stacked layers of each cell, all indexed [column, row]; creatQipan puts
    /// placeholder objects with a null item where a layer code is -1, which replayGame relies on
    /// when it reads item on every slot.
    /// </summary>
    private MiddleObject[,] middleObjects;
    private TopObject[,] topObjects;
    private ButtomObject[,] buttomObjects;
    /// <summary>
    /// Raw level codes copied from DataManager in initialXiaochu and read only by the create
    /// methods: middletype for the piece layer, buttomType for the bottom layer, topObjectType for
    /// the cover layer.
    /// </summary>
    private int[,] middletype;
    private int[,] topObjectType;
    private int[,] buttomType;
    /// <summary>
    /// Barrier codes; the create loops walk the full barrier grid sizes, so lianxianTypeColumn must
    /// be at least (maxColumn + 1) by maxRow and lianxianTypeRow at least maxColumn by (maxRow +
    /// 1).
    /// </summary>
    private int[,] lianxianTypeColumn;
    private int[,] lianxianTypeRow;
    /// <summary>
    /// Barrier grids with one more slot than the board along one axis: 8 by 7 for the column grid
    /// (built with Direction.shu) and 7 by 8 for the row grid (Direction.heng) on a 7 by 7 board.
    /// </summary>
    private LianxianZhangai[,] lianxianZhangaiColumn;
    private LianxianZhangai[,] lianxianZhangaiRow;
    private ExpCircle[,] expCircle;
    private RaycastHit2D hit;
    private bool mouseonclick;
    /// <summary>
    /// Pieces chained in the current drag; playMouseUp uses its size to choose the praise word and
    /// to commit or undo, and casts element 0 to XiaochuObject.
    /// </summary>
    private ArrayList choseIndex;
    /// <summary>
    /// Segments drawn along the chain; playMouseUp counts them first and then calls removePointLine
    /// once per counted entry.
    /// </summary>
    private ArrayList pointLine;
    /// <summary>
    /// Automatic reshuffles still allowed when the hint search fails; Update ends the game once it
    /// is 0 or less, and useSkill restores it to 8 after every committed chain.
    /// </summary>
    private int lianxuRemindCount=8;
    private int demoFallCD=1;
    private bool tiggerExp;
    /// <summary>
    /// Explosion strengths, set in initialXiaochu to 4 for heng and shu and 3 for shizi.
    /// </summary>
    private int hengExpPower;
    private int shuExpPower;
    private int shiziExpPower;
    private ArrayList tiggerSkillObject;
    private ArrayList expTriggerExpSkillObject;
    private ArrayList kuosanObject;
    private ArrayList fallingIfmList;
    private MiddleType[,] middleType;
    private ArrayList beAffectXiaochuZhangai;
    private int[] preFillObjects;
    private AddNumToObject addNumToObject;
    private LoadXioachuResouce loadXiaochuResouce;
    private bool havaXiaoChuGuoDong;
    private bool canPlay;
    /// <summary>
    /// Pieces that remindXiaochu pulses with punchScale each time its 3-second countdown runs out
    /// while the board is playable.
    /// </summary>
    private ArrayList remindList;
    /// <summary>
    /// False means the next Update must run the hint search; Update sets it to true before
    /// searching, so the search happens once per reset rather than every frame.
    /// </summary>
    private bool havaRemind;
    /// <summary>
    /// [x, y] pairs of inner-board pieces appended during recreatQipan's scan; the first branch
    /// reads back the first 10 entries.
    /// </summary>
    private ArrayList recreatRecordList;
    /// <summary>
    /// Public so other code can clear the flag and request a fresh hint search in the next Update.
    /// </summary>
    public bool HavaRemind
    {
        get { return havaRemind; }
        set { havaRemind = value; }
    }
    private Vector2 lastPointIndex;
    private ArrayList choseFlyObject;
    private ArrayList expFlyObject;
    /// <summary>
    /// Per-kind counter keyed by the TiledType name string; initialXiaochu creates it with all five
    /// kinds at 0.
    /// </summary>
    private Hashtable trigerSkillNum;
    /// <summary>
    /// Per-kind counts for the current round, keyed the same way and seeded with zeros by
    /// resetRoundXiaochuCount.
    /// </summary>
    private Hashtable currentRoundXiaochuCount;
    private GameObject pointAni;
    private ScoleManager scoleManger;
    private DataManager.TiledType currentRoundXiaochuKind;
    private int skillCount;
    private bool havaPlayDropSkillSound;
    private int expFlyObjectCount;
    private DaojuManger daojuManager;
    private AccountManager accountManager;
    private GuideManager guideManger;
    [SerializeField]
    private Button guideWood;
    public Button GuideWood
    {
        get { return guideWood; }
        set { guideWood = value; }
    }
    public GuideManager GuideManger
    {
        get { return guideManger; }
        set { guideManger = value; }
    }
    [SerializeField]
    private Button guideWood2;
    public Button GuideWood2
    {
        get { return guideWood2; }
        set { guideWood2 = value; }
    }
    [SerializeField]
    private Image recreatRemind;
    public Image RecreatRemind
    {
        get { return recreatRemind; }
        set { recreatRemind = value; }
    }
    [SerializeField]
    private Image daojuGuideMengban;
    [SerializeField]
    private Image swapDemoMengban;
    public Image DaojuGuideMengban
    {
        get { return daojuGuideMengban; }
        set { daojuGuideMengban = value; }
    }
    public Image SwapDemoMengban
    {
        get { return swapDemoMengban; }
        set { swapDemoMengban = value; }
    }
    [SerializeField]
    private Button zengsongGoldMask;
    public Button ZengsongGoldMask
    {
        get { return zengsongGoldMask; }
        set { zengsongGoldMask = value; }
    }

    private bool canCompose=true;
    public bool DemoEmpty
    {
        get { return demoEmpty; }
        set { demoEmpty = value; }
    }
    /// <summary>
    /// Tints read from each piece prefab by recordColor; recreatQipan uses them as the start color
    /// of the marker particle so the burst matches the piece kind.
    /// </summary>
    private Color flower, water, leaf, stawberry, mush;
    /// <summary>
    /// Seconds left until the next hint pulse; remindXiaochu counts it down by frame time and
    /// resets it to 3.
    /// </summary>
    private float remindXiaochuCD = 0;
    /// <summary>
    /// Incremented each time the hint countdown runs out.
    /// </summary>
    private int remindCount;
     /// <summary>
     /// The loader is created first because changeBg needs it; addPreObjectToPool runs before
     /// initialXiaochu, which spawns every board piece from objectPool.
     /// </summary>
     void Start()
    {
        
        loadXiaochuResouce = new LoadXioachuResouce();
        addPreObjectToPool();
        initialXiaochu();
        changeBg();
    }
    /// <summary>
    /// The board sprite name is "chessBoard" followed by game setting 8, so a setting of 2 selects
    /// "chessBoard2".
    /// </summary>
    private void changeBg()
    {
        transform.GetComponent<SpriteRenderer>().sprite = loadXiaochuResouce.getSprite("chessBoard" + DataManager.GetGameSetting[8]);
    }
    /// <summary>
    /// Returns all live board objects to the pool and builds a fresh board from the level data.
    /// </summary>
    public void replayGame()
    {
        for (int i = 0; i < getMaxColumn(); i++)
        {
            for (int j = 0; j < getMaxRow(); j++)
            {
                // Each layer is despawned only when its item exists and is still active, so
                // placeholder slots with a null item are skipped.
                if (buttomObjects[i, j].item != null && buttomObjects[i, j].item.activeSelf)
                {
                    DeswapanButtomObject(buttomObjects[i, j]);
                }
                if (middleObjects[i, j].item != null && middleObjects[i, j].item.activeSelf)
                {
                    DeswapanXiaochuObject(middleObjects[i, j]);
                    // Pieces carrying a TouchItem get their unchosed sprite back, so the pooled
                    // instance does not keep a chosen look when it is spawned again.
                    if (middleObjects[i, j].item.GetComponent<TouchItem>() != null)
                    {
                        middleObjects[i, j].item.GetComponent<SpriteRenderer>().sprite = (middleObjects[i, j] as XiaochuObject).unchosed;
                    }
                }
                if (topObjects[i, j].item != null && topObjects[i, j].item.activeSelf)
                {
                    DeswapanTopObject(topObjects[i, j]);
                }
                if (lianxianZhangaiColumn[i, j].getItem() != null && lianxianZhangaiColumn[i, j].getItem().activeSelf)
                {
                    // Barrier items go straight back to objectPool instead of through one of the
                    // Deswapan helpers.
                    PoolManager.Pools["objectPool"].Despawn(lianxianZhangaiColumn[i, j].getItem().transform);
                }
                if (lianxianZhangaiRow[i, j].getItem() != null && lianxianZhangaiRow[i, j].getItem().activeSelf)
                {
                    PoolManager.Pools["objectPool"].Despawn(lianxianZhangaiRow[i, j].getItem().transform);
                }
            }
        }
        // initialXiaochu reallocates every grid and rereads the level arrays, so the old grids are
        // replaced rather than reused.
        initialXiaochu();
    }
 
    /// <summary>
    /// Spawns one instance of the prefab named after the kind, copies its SpriteRenderer color and
    /// despawns it at once; the pool must hold a prefab whose name equals type.ToString().
    /// </summary>
    Color recordColor(XiaochuType type)
    {
        GameObject temp = PoolManager.Pools["objectPool"].Spawn(type.ToString()).gameObject;
        Color color = temp.GetComponent<SpriteRenderer>().color;
        PoolManager.Pools["objectPool"].Despawn(temp.transform);
        return color;
    }
    void initialXiaochu()
    {
        // Play is switched off first; getCanplay gates both the mouse press and the hint pulse, so
        // neither can happen while the board is half built.
        playStart();
        // Colors are sampled here, before creatQipan, so recreatQipan can tint particles later
        // without spawning anything extra.
        leaf = recordColor(XiaochuType.leaf);
        flower = recordColor(XiaochuType.flower);
        water = recordColor(XiaochuType.waterDrop);
        mush = recordColor(XiaochuType.mush);
        stawberry = recordColor(XiaochuType.stawberry);
        skillCount = 0;
        expFlyObjectCount = 0;
        // Both tables are created new instead of cleared; resetRoundXiaochuCount uses
        // Hashtable.Add, which throws on a key that is already present, so it needs an empty
        // table.
        trigerSkillNum = new Hashtable();
        trigerSkillNum.Add(DataManager.TiledType.Flower.ToString(), 0);
        trigerSkillNum.Add(DataManager.TiledType.Water.ToString(), 0);
        trigerSkillNum.Add(DataManager.TiledType.Mush.ToString(), 0);
        trigerSkillNum.Add(DataManager.TiledType.Strawberry.ToString(), 0);
        trigerSkillNum.Add(DataManager.TiledType.Leave.ToString(), 0);
        currentRoundXiaochuCount = new Hashtable();
        resetRoundXiaochuCount();
        // GameCtr comes from the main camera; Update and playMouseUp read its stepManager and
        // petManager, so it must be set before any frame runs.
        gameCtr = Camera.main.GetComponent<GameCtr>();
        middletype = DataManager.GetTitleArray;
        buttomType = DataManager.GetTitleSkill;
        topObjectType = DataManager.GetTitleTop;
        lianxianTypeColumn = DataManager.GetVTitleArray;
        lianxianTypeRow = DataManager.GetHTitleArray;
        // The managers are handed this controller; the guide also receives the two guide buttons
        // set in the Inspector and is initialised at once.
        daojuManager = new DaojuManger(this);
        accountManager = new AccountManager(this);
        guideManger = new GuideManager(this, guideWood, guideWood2);
        guideManger.InitialGuide();
        // Accounting is disabled while the board is being set up.
        getAccountManager().CanAccount = false;
        addNumToObject = new AddNumToObject();

        // ScoleManager is built after addNumToObject because it takes that instance.
        scoleManger = new ScoleManager(addNumToObject, this);
        hengExpPower = 4;
        shuExpPower = 4;
        shiziExpPower = 3;
        choseIndex = new ArrayList();
        pointLine = new ArrayList();
        tiggerSkillObject = new ArrayList();
        remindList = new ArrayList();
        expTriggerExpSkillObject = new ArrayList();
        kuosanObject = new ArrayList();
        beAffectXiaochuZhangai = new ArrayList();
        recreatRecordList = new ArrayList();
        choseFlyObject = new ArrayList();
        expFlyObject = new ArrayList();
        // Grids are allocated here and stay null until creatQipan fills them as the final step.
        expCircle = new ExpCircle[maxColumn, maxRow];
        middleObjects = new MiddleObject[maxColumn, maxRow];
        topObjects = new TopObject[maxColumn, maxRow];
        buttomObjects = new ButtomObject[maxColumn, maxRow];
        lianxianZhangaiColumn = new LianxianZhangai[maxColumn + 1, maxRow];
        lianxianZhangaiRow = new LianxianZhangai[maxColumn, maxRow + 1];
        fallingIfmList = new ArrayList();
        // One entry per column.
        preFillObjects = new int[getMaxColumn()];
        creatQipan();
    }
    /// <summary>
    /// Marks the start of setup by turning play off.
    /// </summary>
    void playStart()
    {
        setCanplay(false);
    }
    /// <summary>
    /// Seeds the five kind keys with 0; it is only valid on an empty table, since Add fails on a
    /// duplicate key.
    /// </summary>
    void resetRoundXiaochuCount()
    {
        currentRoundXiaochuCount.Add(DataManager.TiledType.Flower.ToString(), 0);
        currentRoundXiaochuCount.Add(DataManager.TiledType.Water.ToString(), 0);
        currentRoundXiaochuCount.Add(DataManager.TiledType.Mush.ToString(), 0);
        currentRoundXiaochuCount.Add(DataManager.TiledType.Strawberry.ToString(), 0);
        currentRoundXiaochuCount.Add(DataManager.TiledType.Leave.ToString(), 0);
    }
    /// <summary>
    /// For each cell, reads the bottom, piece and top codes and spawns the matching pooled object;
    /// barrier grids are built after all cells are placed.
    /// </summary>
    void creatQipan()
    {
        for (int i = 0; i < getMaxColumn(); i++)
        {
            for (int j = 0; j < getMaxRow(); j++)
            {
                int type = middletype[i, j];
                int type2 = buttomType[i, j];
                int type3 = topObjectType[i, j];
                // A random skill is drawn for every cell, even when the piece code is an obstacle
                // or empty and the value goes unused.
                int skillType = ranSkillType();
                // Bottom codes: -1 is an empty placeholder, 0 to 2 are zaoze with strength 1 to 3;
                // any other code leaves the slot null.
                switch (type2)
                {
                    case -1:
                        buttomObjects[i, j] = new ButtomObject(null, ButtomObjectType.none, this);
                        break;
                    case 0:
                        buttomObjects[i, j] = creatButtomObjectFromPool(ButtomObjectType.zaoze.ToString(), i, j, ButtomObjectType.zaoze, 1);
                        break;
                    case 1:
                        buttomObjects[i, j] = creatButtomObjectFromPool(ButtomObjectType.zaoze.ToString(), i, j, ButtomObjectType.zaoze, 2);
                        break;
                    case 2:
                        buttomObjects[i, j] = creatButtomObjectFromPool(ButtomObjectType.zaoze.ToString(), i, j, ButtomObjectType.zaoze, 3);
                        break;

                }
                // Piece codes 0 to 4 are leaf, waterDrop, flower, stawberry and mush; 6, 8 and 9
                // are demo, bomb and present; 5, 7 and 10 to 13 are obstacles with fixed strengths
                // (9999 for caodui); 14 casts the value from ranJustXiaochuObject to a
                // XiaochuType; any other code leaves the slot null.
                switch (type)
                {
                    case -1:
                        middleObjects[i, j] = creatEmptyMiddleObject(i, j);
                        break;
                    case 0:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.leaf.ToString(), i, j, XiaochuType.leaf, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 1:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.waterDrop.ToString(), i, j, XiaochuType.waterDrop, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 2:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.flower.ToString(), i, j, XiaochuType.flower, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 3:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.stawberry.ToString(), i, j, XiaochuType.stawberry, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 4:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.mush.ToString(), i, j, XiaochuType.mush, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 5:
                        middleObjects[i, j] = creatXiaochuZhangaiFromPool(XiaochuZhangaiType.caodui.ToString(), i, j, XiaochuZhangaiType.caodui, 9999);
                        break;
                    case 6:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.demo.ToString(), i, j, XiaochuType.demo, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 7:
                        middleObjects[i, j] = creatXiaochuZhangaiFromPool(XiaochuZhangaiType.muxiang.ToString(), i, j, XiaochuZhangaiType.muxiang, 1);
                        break;
                    case 8:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.bomb.ToString(), i, j, XiaochuType.bomb, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 9:
                        middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.present.ToString(), i, j, XiaochuType.present, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                    case 10:
                        middleObjects[i, j] = creatXiaochuZhangaiFromPool(XiaochuZhangaiType.mutong.ToString(), i, j, XiaochuZhangaiType.mutong, 1);
                        break;
                    case 11:
                        middleObjects[i, j] = creatXiaochuZhangaiFromPool(XiaochuZhangaiType.mutong.ToString(), i, j, XiaochuZhangaiType.mutong, 2);
                        break;
                    case 12:
                        middleObjects[i, j] = creatXiaochuZhangaiFromPool(XiaochuZhangaiType.mutong.ToString(), i, j, XiaochuZhangaiType.mutong, 3);
                        break;
                    case 13:
                        middleObjects[i, j] = creatXiaochuZhangaiFromPool(XiaochuZhangaiType.guodongguai.ToString(), i, j, XiaochuZhangaiType.guodongguai, 1);
                        break;
                    case 14:
                        int type4 = ranJustXiaochuObject();
                        middleObjects[i, j] = creatXiaochuObjectFromPool(((XiaochuType)type4).ToString(), i, j, (XiaochuType)type4, (SkillType)skillType, this.indexToLocalPositionXiaochu(i, j));
                        break;
                }
                // Top codes: -1 is an empty placeholder, 0 is maoqiu, 1 to 3 are bingzhao and 5 to
                // 7 are zhizhuwang, each with strength 1 to 3; codes starting with 4 are handled
                // below.
                switch (type3)
                {
                    case -1:
                        topObjects[i, j] = new TopObject(TopObjectType.none, null, 0, this);
                        break;
                    case 0:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.maoqiu.ToString(), i, j, TopObjectType.maoqiu, 1);
                        break;
                    case 1:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.bingzhao.ToString(), i, j, TopObjectType.bingzhao, 1);
                        break;
                    case 2:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.bingzhao.ToString(), i, j, TopObjectType.bingzhao, 2);
                        break;
                    case 3:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.bingzhao.ToString(), i, j, TopObjectType.bingzhao, 3);
                        break;
                    case 5:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.zhizhuwang.ToString(), i, j, TopObjectType.zhizhuwang, 1);
                        break;
                    case 6:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.zhizhuwang.ToString(), i, j, TopObjectType.zhizhuwang, 2);
                        break;
                    case 7:
                        topObjects[i, j] = creatTopObjectFromPool(TopObjectType.zhizhuwang.ToString(), i, j, TopObjectType.zhizhuwang, 3);
                        break;
                }
                // A code whose decimal text begins with 4 becomes a fruitBsket whose count is the
                // remaining digits, so 412 gives 12; -1 begins with a minus sign and never
                // matches.
                if (type3.ToString().Substring(0, 1).Equals("4"))
                {
                    int fruitNum = int.Parse(type3.ToString().Substring(1, type3.ToString().Length - 1));
                    topObjects[i, j] = creatTopObjectFromPool(TopObjectType.fruitBsket.ToString(), i, j, TopObjectType.fruitBsket, fruitNum);
                }
                // Levels "4" and "6" place a preset skill piece in one cell; the piece already
                // spawned there is despawned first, and the prefab name is the kind name followed
                // by the skill name, as in "leaf" + "hengxiao".
                if (DataManager.level == "4" && i == 3 && j == 5)
                {
                    DeswapanXiaochuObject(middleObjects[i, j]);
                    middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.leaf.ToString() + SkillType.hengxiao.ToString(), i, j, XiaochuType.leaf, SkillType.hengxiao, this.indexToLocalPositionXiaochu(i, j));

                }
                if (DataManager.level == "6" && i == 3 && j == 3)
                {
                    DeswapanXiaochuObject(middleObjects[i, j]);
                    middleObjects[i, j] = creatXiaochuObjectFromPool(XiaochuType.flower.ToString() + SkillType.kuoshan.ToString(), i, j, XiaochuType.flower, SkillType.kuoshan, this.indexToLocalPositionXiaochu(i, j));
                }
            }
        }
        // Barriers are created after every cell has been placed.
        creatLianxianZhangaiColumn();
        creatLianxianZhangaiRow();
    }
    /// <summary>
    /// Walks the full 8 by 7 column grid: -1 is a none placeholder with strength 9999, 0 to 2 are
    /// mutiao with strength 1 to 3 on the "shuzhishu" prefab, and 3 is tietiao with 9999 on
    /// "tielanganshu", all with Direction.shu.
    /// </summary>
    void creatLianxianZhangaiColumn()
    {
        for (int i = 0; i < lianxianZhangaiColumn.GetLength(0); i++)
        {
            for (int j = 0; j < lianxianZhangaiColumn.GetLength(1); j++)
            {
                int type = lianxianTypeColumn[i, j];
                switch (type)
                {
                    case -1:
                        lianxianZhangaiColumn[i, j] = new LianxianZhangai(null, LianxianZhangaiType.none, Direction.none, 9999, i, j, this);
                        break;
                    case 0:
                        lianxianZhangaiColumn[i, j] = creatLianxianZhangaiFromPool("shuzhishu", i, j, LianxianZhangaiType.mutiao, Direction.shu, 1);
                        break;
                    case 1:
                        lianxianZhangaiColumn[i, j] = creatLianxianZhangaiFromPool("shuzhishu", i, j, LianxianZhangaiType.mutiao, Direction.shu, 2);
                        break;
                    case 2:
                        lianxianZhangaiColumn[i, j] = creatLianxianZhangaiFromPool("shuzhishu", i, j, LianxianZhangaiType.mutiao, Direction.shu, 3);
                        break;
                    case 3:
                        lianxianZhangaiColumn[i, j] = creatLianxianZhangaiFromPool("tielanganshu", i, j, LianxianZhangaiType.tietiao, Direction.shu, 9999);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Same mapping as the column builder over the 7 by 8 row grid, but with Direction.heng; both
    /// orientations share the same prefab names.
    /// </summary>
    void creatLianxianZhangaiRow()
    {
        for (int i = 0; i < lianxianZhangaiRow.GetLength(0); i++)
        {
            for (int j = 0; j < lianxianZhangaiRow.GetLength(1); j++)
            {
                int type = lianxianTypeRow[i, j];
                switch (type)
                {
                    case -1:
                        lianxianZhangaiRow[i, j] = new LianxianZhangai(null, LianxianZhangaiType.none, Direction.none, 9999, i, j, this);
                        break;
                    case 0:
                        lianxianZhangaiRow[i, j] = creatLianxianZhangaiFromPool("shuzhishu", i, j, LianxianZhangaiType.mutiao, Direction.heng, 1);
                        break;
                    case 1:
                        lianxianZhangaiRow[i, j] = creatLianxianZhangaiFromPool("shuzhishu", i, j, LianxianZhangaiType.mutiao, Direction.heng, 2);
                        break;
                    case 2:
                        lianxianZhangaiRow[i, j] = creatLianxianZhangaiFromPool("shuzhishu", i, j, LianxianZhangaiType.mutiao, Direction.heng, 3);
                        break;
                    case 3:
                        lianxianZhangaiRow[i, j] = creatLianxianZhangaiFromPool("tielanganshu", i, j, LianxianZhangaiType.tietiao, Direction.heng, 9999);
                        break;
                }
            }
        }
    }
    /// <summary>
    /// When the countdown reaches 0 or below, every remind piece is pulsed if play is allowed and
    /// the countdown restarts at 3, so with 60 frames a second a pulse comes about every 180
    /// frames.
    /// </summary>
    void remindXiaochu()
    {
        remindXiaochuCD -= Time.deltaTime;
        if (remindXiaochuCD <= 0)
        {
            remindCount++;
            if (getCanplay())
            {
                for (int i = 0; i < remindList.Count; i++)
                {
                    XiaochuObject temp = remindList[i] as XiaochuObject;
                    temp.punchScale(false);
                }
            }
            remindXiaochuCD = 3;

        }
    }
    /// <summary>
    /// Hint search and reshuffle, then the hint pulse, then mouse input, then the hammer check, in
    /// that order every frame.
    /// </summary>
    void Update()
    {
        if (!havaRemind)
        {
            havaRemind = true;
            // When checkRemindXiaochu returns false, the board is reshuffled if budget remains or
            // the game ends; when it returns true the pulse countdown restarts at 3 seconds.
            if (!checkRemindXiaochu())
            {
                if (lianxuRemindCount <= 0)
                {
                    // With no reshuffles left, steps are set to 0 and AccountEnd is called.
                    gameCtr.stepManager.SetStep(0);
                    gameCtr.AccountEnd();
                }
                else
                {
                    // The reshuffle only happens while play is allowed; otherwise nothing changes
                    // and, since havaRemind is already true, the search waits until the flag is
                    // cleared again.
                    if (getCanplay())
                    {
                        lianxuRemindCount--;
                        reSetQipan();
                    }
                }
            }
            else
            {
                remindXiaochuCD = 3;
            }
        }
        remindXiaochu();
        // A press counts only while play is allowed, but a release is always processed so an
        // active chain is always either committed or undone.
        if (Input.GetMouseButtonDown(0) && getCanplay())
        {
            mouseonclick = true;
        }
        if (Input.GetMouseButtonUp(0))
        {
            playMouseUp();
            comboManager();
        }
        // Runs every frame whether or not a drag is active.
        daojuManager.decideHammerExpFalling();
    }
    /// <summary>
    /// Spawns the praise effect at the origin with zero scale, moves it to (0, 1.5, 0) while
    /// growing it to full size over 0.3 seconds, then shrinks it over 0.15 seconds after a 1-second
    /// delay.
    /// </summary>
    void playPraiseWord(string name)
    {
        Transform praiseWord = playEffect(name, new Vector3(0, 0, 0)).transform;
        praiseWord.localScale = new Vector3(0, 0, 0);
        Tweener ignite = praiseWord.DOMove(new Vector3(0, 1.5f, 0), 0.3f);
        Tweener upFirst = praiseWord.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.InOutBack);
        Tweener disappear = praiseWord.DOScale(new Vector3(0f, 0f, 0f), 0.15f).SetDelay(1)
            .OnComplete(() =>
            {
                // Scale is set back to 1 before the object returns to objectPool.
                praiseWord.localScale = new Vector3(1, 1, 1);

                PoolManager.Pools["objectPool"].Despawn(praiseWord);
            });
        // The sound name is "Sound_" followed by the effect name, so "praiseword1" plays
        // "Sound_praiseword1".
        playSound("Sound_" + name, this.gameObject);
    }
    /// <summary>
    /// Ends a drag: shows a praise word by chain length, restores piece alpha, commits or undoes
    /// the chain, clears the drawn line, updates pet display and clears mouseonclick.
    /// </summary>
    void playMouseUp()
    {
        // The three bands are half-open ranges on the chain length set by the ScoleManager
        // thresholds; a chain shorter than comble1RequireNum shows no praise word.
        if (choseIndex.Count >= ScoleManager.comble1RequireNum && choseIndex.Count < ScoleManager.comble2RequireNum)
        {
            playPraiseWord("praiseword1");
        }
        else if (choseIndex.Count >= ScoleManager.comble2RequireNum && choseIndex.Count < ScoleManager.comble3RequireNum)
        {
            playPraiseWord("praiseword2");
        }
        else if (choseIndex.Count >= ScoleManager.comble3RequireNum)
        {
            playPraiseWord("praiseword3");
        }
        if (choseIndex.Count > 0)
        {
            // Alpha goes back to 1 for every piece of the first chosen kind; the rate argument is
            // 1 / 0.35 / 2, about 1.43.
            lianxianChangeObjectAlpha((choseIndex[0] as XiaochuObject).getXiaochuType(), 1.0f / 0.35f / 2, 1.0f);
        }
        // A chain commits only with at least 3 pieces and at least one step left; anything else is
        // undone.
        if (choseIndex.Count >= 3 && gameCtr.stepManager.StepNum > 0)
        {
            // In a guide level whose guide is not finished, the guide decides whether this chain
            // is the one it expects; a wrong chain is undone just like a short one.
            if (guideManger.ifGuideLevel() && !guideManger.AllGuideComplete)
            {
                if (guideManger.decideXiaochuGuiSuccess())
                {
                    playSoundWithVolumn("Sound_touchup",(choseIndex[0] as XiaochuObject).item, 0.5f);
                    useSkill();
                    gameCtr.ShowQiPanMask();
                }
                else
                {
                    cancleSkill();
                    // The count is captured before the loop and the last element is passed on each
                    // pass, so removal proceeds from the end of the chain, and the original length
                    // is passed along each time.
                    int i = choseIndex.Count;
                    changeObjectNumBuLianxian(0);
                    for (int j = 0; j < i; j++)
                    {
                        removeObjectFromchose(choseIndex[choseIndex.Count - 1] as XiaochuObject, i);
                    }
                }
            }
            else
            {
                playSoundWithVolumn("Sound_touchup",(choseIndex[0] as XiaochuObject).item, 0.5f);
                useSkill();
                gameCtr.ShowQiPanMask();
            }
        }
        else
        {
            cancleSkill();
            int i = choseIndex.Count;
            changeObjectNumBuLianxian(0);
            for (int j = 0; j < i; j++)
            {
                removeObjectFromchose(choseIndex[choseIndex.Count - 1] as XiaochuObject, i);
            }
            // The pointer animation is only despawned on the undo path, and only when it exists
            // and is active.
            if (pointAni != null && pointAni.activeSelf)
            {
                PoolManager.Pools["objectPool"].Despawn(pointAni.transform);
            }
        }
        // The count is taken once before removal begins, so the loop runs exactly as many times as
        // there were segments at mouse-up.
        int temp = pointLine.Count;
        for (int i = 0; i < temp; i++)
        {
            removePointLine();
        }
        // Pet charge is shown only when lineCount is above 0.
        if (lineCount > 0)
        {
            showPetCharge();
        }
        // Progress display is hidden for all five kinds whatever the outcome.
        gameCtr.petManager.HideProgress(DataManager.TiledType.Flower);
        gameCtr.petManager.HideProgress(DataManager.TiledType.Leave);
        gameCtr.petManager.HideProgress(DataManager.TiledType.Mush);
        gameCtr.petManager.HideProgress(DataManager.TiledType.Strawberry);
        gameCtr.petManager.HideProgress(DataManager.TiledType.Water);

        // Cleared last, after every commit or undo step has read the chain.
        mouseonclick = false;
    }
    /// <summary>
    /// Backing field for the public DemoEmpty property.
    /// </summary>
    private bool demoEmpty;
    /// <summary>
    /// Set from the main camera in initialXiaochu.
    /// </summary>
    private GameCtr gameCtr;
    /// <summary>
    /// Coroutine that re-spawns a set of pieces with effects and marks the kinds involved on
    /// skillManager; with fewer than 10 inner pieces and fewer than 4 zaoze cells it does nothing.
    /// </summary>
    public IEnumerator recreatQipan()
    {

        List<ButtomObject> tempList = new List<ButtomObject>();
        List<XiaochuObject> tempList2 = new List<XiaochuObject>();
        // One scan collects every zaoze bottom object and every inner-board XiaochuObject,
        // recording the inner coordinates in column-major order.
        for (int x = 0; x < maxColumn; x++)
        {
            for (int y = 0; y < maxRow; y++)
            {
                if (buttomObjects[x, y] is ButtomObject && buttomObjects[x, y].getButtomType() == ButtomObjectType.zaoze)
                {
                    tempList.Add(buttomObjects[x, y]);
                }
                if (middleObjects[x, y] is XiaochuObject)
                {
                    // Pieces in column 0 or 6 and row 0 or 6 are skipped, so only the inner 5 by 5
                    // area, at most 25 cells, is collected.
                    if (x == maxColumn - 1 || y == maxRow - 1 || x == 0 || y == 0)
                    {

                        continue;
                    }

                    tempList2.Add(middleObjects[x, y] as XiaochuObject);
                    recreatRecordList.Add(new int[] { x, y });
                }
            }
        }
        // With at least 10 inner pieces, the first 10 recorded cells in scan order are used, not a
        // random pick.
        if (tempList2.Count >= 10)
        {
            int count = 10;
            playZengsong();
            yield return new WaitForSeconds(0.9f);
            // A continue inside the switch applies to this for loop, so a cell whose kind is
            // already marked while steps remain gets neither effects nor a respawn.
            for (int i = 0; i < count; i++)
            {
                int[] temp = recreatRecordList[i] as int[];
                int x = temp[0];
                int y = temp[1];
                Vector3 tempVec = indexToLocalPositionXiaochu(x, y);
                GameObject particleRes2, particleRes3;
                GameObject particle1;
                // Kinds outside the five cases fall through the switch with no effect but are
                // still respawned below.
                if (middleObjects[x, y] is XiaochuObject)
                {
                    switch ((middleObjects[x, y] as XiaochuObject).getXiaochuType())
                    {
                        case XiaochuType.flower:
                            if (skillManager.GetZengsongFlower && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = flower;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, -0.1f)).SetAsLastSibling();
                            break;
                        case XiaochuType.leaf:
                            if (skillManager.GetZengsongLeave && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = leaf;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, -0.1f)).SetAsLastSibling();
                            break;
                        case XiaochuType.mush:
                            if (skillManager.GetZengsongMush && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = mush;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, -0.1f)).SetAsLastSibling();
                            break;
                        case XiaochuType.stawberry:
                            if (skillManager.GetZengsongStawberry && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = stawberry;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, -0.1f)).SetAsLastSibling();
                            break;
                        case XiaochuType.waterDrop:
                            if (skillManager.GetZengsongWater && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = water;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, -0.1f)).SetAsLastSibling();
                            break;
                    }
                    // The piece is despawned and a new one of the same kind and skill is spawned
                    // at the same cell.
                    XiaochuType tempType = (middleObjects[x, y] as XiaochuObject).getXiaochuType();
                    SkillType tempSkill = (middleObjects[x, y] as XiaochuObject).getSkillType();
                    DeswapanXiaochuObject(middleObjects[x, y]);
                    middleObjects[x, y] = creatXiaochuObjectFromPool(tempType.ToString(), x, y, tempType, tempSkill, this.indexToLocalPositionXiaochu(x, y));

                }


            }

            // After 0.5 seconds a second pass over the same cells sets each kind's flag on
            // skillManager; once a kind's flag is true, later cells of that kind change nothing.
            yield return new WaitForSeconds(0.5f);

            for (int i = 0; i < count; i++)
            {
                int[] temp = recreatRecordList[i] as int[];
                int x = temp[0];
                int y = temp[1];
                if (middleObjects[x, y] is XiaochuObject)
                {
                    switch ((middleObjects[x, y] as XiaochuObject).getXiaochuType())
                    {
                        case XiaochuType.flower:
                            if (skillManager.GetZengsongFlower && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongFlower)
                            {
                                break;
                            }
                            skillManager.GetZengsongFlower = true;
                            break;
                        case XiaochuType.leaf:
                            if (skillManager.GetZengsongLeave && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongLeave)
                            {
                                break;
                            }
                            skillManager.GetZengsongLeave = true;
                            break;
                        case XiaochuType.mush:
                            if (skillManager.GetZengsongMush && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongMush)
                            {
                                break;
                            }
                            skillManager.GetZengsongMush = true;
                            break;
                        case XiaochuType.stawberry:
                            if (skillManager.GetZengsongStawberry && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongStawberry)
                            {
                                break;
                            }
                            skillManager.GetZengsongStawberry = true;
                            break;
                        case XiaochuType.waterDrop:
                            if (skillManager.GetZengsongWater && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongWater)
                            {
                                break;
                            }
                            skillManager.GetZengsongWater = true;
                            break;
                    }
                }


            }
            // The recorded coordinates are cleared so the next call starts from an empty list.
            recreatRecordList.Clear();
            yield return true;
        }
        else if (tempList.Count >= 4)
        {
            // The zaoze cells are shuffled with DataManager.randomList and the first 4 are used.
            tempList = DataManager.randomList(tempList);
            int count = 4;
            playZengsong();
            yield return new WaitForSeconds(0.9f);
            for (int i = 0; i < count; i++)
            {
                int x = tempList[i].getXIndex();
                int y = tempList[i].getYIndex();
                // Effects are placed at the bottom-layer position with a vanish offset of (0, 0.2,
                // 0), while the respawned piece uses the piece-layer position.
                Vector3 tempVec = indexToLocalPositionButtom(x, y);
                GameObject particleRes2, particleRes3;
                GameObject particle1;
                // A zaoze cell whose piece layer is not an XiaochuObject, such as an obstacle, is
                // skipped in both passes.
                if (middleObjects[x, y] is XiaochuObject)
                {
                    switch ((middleObjects[x, y] as XiaochuObject).getXiaochuType())
                    {
                        case XiaochuType.flower:
                            if (skillManager.GetZengsongFlower && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = flower;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, 0)).SetAsLastSibling();
                            break;
                        case XiaochuType.leaf:
                            if (skillManager.GetZengsongLeave && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = leaf;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, 0)).SetAsLastSibling();
                            break;
                        case XiaochuType.mush:
                            if (skillManager.GetZengsongMush && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = mush;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, 0)).SetAsLastSibling();
                            break;
                        case XiaochuType.stawberry:
                            if (skillManager.GetZengsongStawberry && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = stawberry;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, 0)).SetAsLastSibling();
                            break;
                        case XiaochuType.waterDrop:
                            if (skillManager.GetZengsongWater && gameCtr.stepManager.StepNum > 0)
                                continue;
                            particleRes2 = loadXiaochuResouce.getResource("XiaochuBiaoji");
                            particleRes3 = loadXiaochuResouce.getResource("XiaochuVanish");
                            particle1 = PoolManager.Pools["objectPool"].Spawn(particleRes2, transform.parent).gameObject;
                            particle1.transform.localPosition = tempVec;
                            particle1.transform.SetAsLastSibling();
                            particle1.GetComponent<ParticleSystem>().startColor = water;
                            PoolManager.Pools["objectPool"].Spawn(particleRes3, transform.parent, tempVec + new Vector3(0, 0.2f, 0)).SetAsLastSibling();
                            break;
                    }
                    XiaochuType tempType = (middleObjects[x, y] as XiaochuObject).getXiaochuType();
                    SkillType tempSkill = (middleObjects[x, y] as XiaochuObject).getSkillType();
                    DeswapanXiaochuObject(middleObjects[x, y]);
                    middleObjects[x, y] = creatXiaochuObjectFromPool(tempType.ToString(), x, y, tempType, tempSkill, this.indexToLocalPositionXiaochu(x, y));

                }

            }
            // As in the first branch, flags are set only after a 0.5-second pause, so the respawn
            // effects play before any kind is marked.
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < count; i++)
            {
                int x = tempList[i].getXIndex();
                int y = tempList[i].getYIndex();
                if (middleObjects[x, y] is XiaochuObject)
                {
                    switch ((middleObjects[x, y] as XiaochuObject).getXiaochuType())
                    {
                        case XiaochuType.flower:
                            if (skillManager.GetZengsongFlower && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongFlower)
                            {
                                break;
                            }
                            skillManager.GetZengsongFlower = true;
                            break;
                        case XiaochuType.leaf:
                            if (skillManager.GetZengsongLeave && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongLeave)
                            {
                                break;
                            }
                            skillManager.GetZengsongLeave = true;
                            break;
                        case XiaochuType.mush:
                            if (skillManager.GetZengsongMush && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongMush)
                            {
                                break;
                            }
                            skillManager.GetZengsongMush = true;
                            break;
                        case XiaochuType.stawberry:
                            if (skillManager.GetZengsongStawberry && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongStawberry)
                            {
                                break;
                            }
                            skillManager.GetZengsongStawberry = true;
                            break;
                        case XiaochuType.waterDrop:
                            if (skillManager.GetZengsongWater && gameCtr.stepManager.StepNum > 0)
                                continue;
                            if (skillManager.GetZengsongWater)
                            {
                                break;
                            }
                            skillManager.GetZengsongWater = true;
                            break;
                    }

                }
            }
            // This list was not filled in this branch; it is cleared here as in the first branch.
            recreatRecordList.Clear();
            yield return true;

        }
        else
        {
            // With too few of either, the coroutine yields once and ends without any effect.
            yield return true;
        }
    }


    /// <summary>
    /// Commits a chain: restores the reshuffle budget, prepares and starts the flying objects, then
    /// resets the trigger state for the next drag.
    /// </summary>
    void useSkill()
    {
        lianxuRemindCount = 8;
        // decideFlyObject runs before flyObject is started, so the coroutine sees the objects
        // chosen for this chain.
        decideFlyObject();
        StartCoroutine(flyObject());

        setTriggerSkill(false);
        tiggerSkillObject.Clear();
        expTriggerExpSkillObject.Clear();
        // clearExpCircle receives false here and true in cancleSkill; the kuosan list is only
        // emptied here, while cancleSkill calls removeKuosan.
        clearExpCircle(false);
        getKuosanObject().Clear();
    }
    /// <summary>
    /// Undoes a chain's pending effects; unlike useSkill it also empties expFlyObject and leaves
    /// the reshuffle budget alone.
    /// </summary>
    public void cancleSkill()
    {
        setTriggerSkill(false);
        expFlyObject.Clear();
        clearExpCircle(true);
        tiggerSkillObject.Clear();
        expTriggerExpSkillObject.Clear();
        removeKuosan();
    }
}
