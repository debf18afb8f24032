// The level scene ("game") and the prefabs it loads, built in code the way Unity would load them:
// only the objects, components, fields, tags, child names and animation events the game code touches.
using UnityEngine;
using UnityEngine.UI;
using static XiaochuPlayer.Ui;

namespace XiaochuPlayer
{
    public static class GameScene
    {
        // The level whose table this builder loaded last (null: none, the map's start panel set it).
        static string dataLevel;

        public static void Register()
        {
            // A start begins with no level data; `scene game` then loads DataManager.level's table.
            DataManager.GetGameSetting = null;
            dataLevel = null;
            Host.RegisterScene("game", BuildScene);

            for (int n = 0; n < 100; n++)
            {
                int bg = n;
                Host.RegisterPrefab("Prefabs/Bg" + bg, () => Bg(bg));
            }
            Host.RegisterPrefab("Prefabs/PointBg", PointBg);
            Host.RegisterPrefab("Prefabs/Props", Props);
            Host.RegisterPrefab("Prefabs/Pet", PetPanel);
            Host.RegisterPrefab("Prefabs/Hero", Hero);
            foreach (string land in new[] { "grass", "snow", "desert" })
            {
                for (int i = 0; i < 5; i++)
                {
                    string name = land + i;
                    Host.RegisterPrefab("Prefabs/Monster/" + name, () => Monster(name));
                }
            }
            Host.RegisterPrefab("Prefabs/LevelTar", () => Target("LevelTar", null).gameObject);
            Host.RegisterPrefab("Prefabs/StartTar", () => Target("StartTar", null).gameObject);
            Host.RegisterPrefab("Prefabs/FailPanel", FailPanel);
            Host.RegisterPrefab("Prefabs/Loading", Loading);

            string[] codes = new string[20];
            for (int c = 0; c < 5; c++)
            {
                for (int i = 0; i < 4; i++)
                {
                    string code = Letters[c] + i;
                    int slot = c;
                    codes[c * 4 + i] = code;
                    Host.RegisterPrefab("Prefabs/Pet/" + code, () => Pet(code, slot));
                    Host.RegisterPrefab("Prefabs/PetSkillIcon/" + code, () => SkillIcon(code));
                }
            }
            Host.RegisterSprites("PetIcons", codes);
        }

        // ---------- the scene ----------

        static void BuildScene()
        {
            // As the map's start panel does (MainCtr.ShowStartGame) before the level loads.
            if (DataManager.GetGameSetting == null || (dataLevel != null && dataLevel != DataManager.level))
            {
                LoadLevelData();
            }

            GameObject camObj = new GameObject("Main Camera");
            camObj.tag = "MainCamera";
            camObj.transform.position = new Vector3(0, 0, -10);
            camObj.AddComponent<Camera>();
            GameCtr gameCtr = camObj.AddComponent<GameCtr>();
            PayWait payWait = camObj.AddComponent<PayWait>();
            camObj.AddComponent<GYPay>();

            // 100 UI units a world unit: the hero and the pet slots, where pieces fly, sit around the board.
            Transform canvas = UI("Canvas", null).transform;
            canvas.localScale = new Vector3(0.01f, 0.01f, 1);
            GameObject thirdObj = UI("ThirdCanvas", null);
            thirdObj.tag = "thirdtran";
            thirdObj.AddComponent<Canvas>();
            Transform third = thirdObj.transform;

            // main canvas: mask, steps, buttons, combo, banner
            GameObject qipanMask = UI("QipanMask", canvas);
            qipanMask.SetActive(false);
            Text stepNum = Label("StepNum", canvas, "");
            Button btnExit = Btn("BtnExit", canvas);
            Button btnReplay = Btn("BtnReplay", canvas);
            Button btnShop = Btn("BtnShop", canvas);
            GameObject eneryIcon = UI("EneryIcon", canvas);
            eneryIcon.SetActive(false);
            Text pointNotEnough = Label("PointNotEnough", canvas, "分数不够");
            pointNotEnough.gameObject.SetActive(false);

            GameObject combo = UI("Combo", canvas);
            ComboManager comboManager = combo.AddComponent<ComboManager>();
            comboManager.mulText = Label("Mul", combo.transform, "");
            comboManager.count0 = Img("Count0", combo.transform);
            comboManager.count1 = Img("Count1", combo.transform);
            comboManager.comboFont = new Sprite[11];
            for (int i = 0; i < 11; i++)
            {
                comboManager.comboFont[i] = Host.Sprite(i < 10 ? i.ToString() : "none");
            }
            combo.SetActive(false);

            // the start banner: goals, then it fades out and gives the board back
            GameObject banner = UI("StartAnim", canvas);
            banner.AddComponent<Button>();
            Animator bannerAnim = banner.AddComponent<Animator>();
            Host.AddAnimationEvent(bannerAnim, "des", 0.45f, "FadeComplete");
            StartAnim startAnim = banner.AddComponent<StartAnim>();
            startAnim.brownBG = UI("BrownBG", banner.transform).transform;
            Label("Title", startAnim.brownBG, "").gameObject.AddComponent<TextSet>();

            // third canvas: mask over the props, targets, add-move, success, waits
            GameObject qipanMask1 = UI("QipanMask1", third);
            qipanMask1.SetActive(false);
            GameObject targetBg = UI("TargetBg", third);
            GameObject addMove = AddMovePanel(third);
            GameObject sucess = SucessPanel(third);
            payWait.buyWait = UI("BuyWait", third);
            payWait.buyWait.SetActive(false);

            // the board
            GameObject board = new GameObject("Qipan");
            board.transform.position = new Vector3(0, -1.5f, 0);
            board.AddComponent<SpriteRenderer>();
            XiaochuControler xiaochu = board.AddComponent<XiaochuControler>();
            GameObject origion = new GameObject("Origion");
            origion.transform.SetParent(board.transform, false);
            origion.transform.localPosition = new Vector3(-2.4f, -2.19f, 0);   // cell (0,0): the 7x7 board centred
            xiaochu.origion = origion.transform;
            xiaochu.GuideWood = Btn("GuideWood", third);
            xiaochu.GuideWood2 = Btn("GuideWood2", third);
            xiaochu.GuideWood.gameObject.SetActive(false);
            xiaochu.GuideWood2.gameObject.SetActive(false);

            // the level music
            GameObject music = new GameObject("Music");
            music.tag = "music";
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlay>();

            gameCtr.addmovePanel = addMove;
            gameCtr.btnExitLevel = btnExit;
            gameCtr.btnReplayLevel = btnReplay;
            gameCtr.mainUICanvas = canvas;
            gameCtr.thirdPanel = third;
            gameCtr.startAnim = startAnim;
            gameCtr.sucessPanel = sucess;
            gameCtr.xiaochuController = xiaochu;
            gameCtr.comboManager = comboManager;
            gameCtr.eneryIcon = eneryIcon;
            gameCtr.pointNotEnough = pointNotEnough.gameObject;
            gameCtr.targetBg = (RectTransform)targetBg.transform;
            Set(gameCtr, "moveManager", addMove.GetComponent<MoveManager>());
            Set(gameCtr, "qipanMask", qipanMask);
            Set(gameCtr, "qipanMask1", qipanMask1);
            Set(gameCtr, "stepNum", stepNum);

            // The shop button's listener is inspector wiring (ShowShop has no caller in code).
            btnShop.onClick.AddListener(gameCtr.ShowShop);
        }

        // The level's table as the map's start panel loads it (MainCtr.ShowStartGame).
        public static void LoadLevelData()
        {
            GetMapData mapData = new GetMapData(DataManager.level);
            DataManager.GetTitleArray = mapData.GetTitleArray();
            DataManager.GetVTitleArray = mapData.GetVTitleArray();
            DataManager.GetHTitleArray = mapData.GetHTitleArray();
            DataManager.GetTitleSkill = mapData.GetTitleSkill();
            DataManager.GetTitleTop = mapData.GetTitleTop();
            DataManager.GetGameSetting = mapData.GetGameSetting();
            DataManager.GetStarAndAttri = mapData.GetStarAndAttri();
            dataLevel = DataManager.level;
        }

        static GameObject AddMovePanel(Transform parent)
        {
            GameObject panel = UI("AddMovePanel", parent);
            MoveManager moveManager = panel.AddComponent<MoveManager>();
            Set(moveManager, "BackGround", Img("BackGround", panel.transform));
            moveManager.taskSet = Targets(panel.transform);
            moveManager.btnAddMove = Btn("BtnAddMove", panel.transform);
            moveManager.btnGiveUp = Btn("BtnGiveUp", panel.transform);
            panel.SetActive(false);
            return panel;
        }

        static GameObject SucessPanel(Transform parent)
        {
            GameObject panel = UI("SucessPanel", parent);
            Animator anim = panel.AddComponent<Animator>();
            // the panel's entry clip calls Set, which plays the stars
            Host.AddAnimationEvent(anim, EntryClip.Entry, 0.5f, "Set");
            panel.AddComponent<EntryClip>();
            SucessPanel sp = panel.AddComponent<SucessPanel>();
            Set(sp, "sucessAnim", anim);
            sp.level = Label("Level", panel.transform, "");
            // the prefab's own count: a win above level 4 gives 3 hammers (SucessPanel writes "X 0" below 5)
            sp.hammerNum = Label("HammerNum", panel.transform, "X 3");
            sp.btnContinue = Btn("BtnContinue", panel.transform);
            sp.continueText = Img("ContinueText", sp.btnContinue.transform);
            sp.goOpenEgg = Host.Sprite("goOpenEgg");
            // the chosen pets' icons, one per colour: SucessIconSet takes its colour from the name
            foreach (string letter in Letters)
            {
                GameObject icon = UI(letter, panel.transform);
                icon.AddComponent<SpriteRenderer>();
                icon.AddComponent<SucessIconSet>();
            }
            PanelPrefabs.BuildList(panel.transform);
            panel.SetActive(false);
            return panel;
        }

        // Four target widgets (the add-move offer, the fail panel).
        static TaskSet[] Targets(Transform parent)
        {
            TaskSet[] targets = new TaskSet[4];
            for (int i = 0; i < 4; i++) targets[i] = Target("Tar" + i, parent);
            return targets;
        }

        // ---------- prefabs ----------

        static GameObject Bg(int n)
        {
            GameObject bg = UI("Bg" + n, null);
            bg.AddComponent<Image>().sprite = Host.Sprite("bg" + n);
            return bg;
        }

        // The score bar: the bar spans 450 units from x -225; star three sits maxStarLength (360) along
        // it, and SetPoint places the other two by their thresholds.
        static GameObject PointBg()
        {
            GameObject root = UI("PointBg", null);
            PointManager pm = root.AddComponent<PointManager>();
            Label("Level", root.transform, "");
            Set(pm, "labPoints", Label("LabPoints", root.transform, ""));
            Set(pm, "sliderPoints", Img("Slider", root.transform));
            Set(pm, "maxStarLength", 360f);
            pm.star = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                pm.star[i] = UI("Star" + i, root.transform, -225 + 360, -20);
                pm.star[i].AddComponent<Image>();
                UI("StarTop", pm.star[i].transform);
            }
            return root;
        }

        static GameObject Props()
        {
            GameObject root = UI("Props", null);
            root.AddComponent<PropsManager>();
            return root;
        }

        // The pet row: five slots (purple, red, green, blue, yellow), each with its charge icon.
        static GameObject PetPanel()
        {
            GameObject root = UI("Pet", null, 0, -520);
            PetManager pm = root.AddComponent<PetManager>();
            pm.btnShowPetProgress = Btn("BtnPetProgress", root.transform);
            GameObject about = UI("PetAbout", root.transform);
            about.AddComponent<Button>();
            about.SetActive(false);
            pm.PetAboutPanel = about;
            pm.petButtom = new GameObject[5];
            pm.petProgressTop = new GameObject[5];
            Image[] progress = new Image[5];
            Text[] names = new Text[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject slot = UI("Slot" + i, root.transform, SlotX(i), 0);
                pm.petButtom[i] = slot;
                GameObject bar = UI("Bar", slot.transform);
                bar.AddComponent<Animator>();
                GameObject top = UI("Top", bar.transform);
                top.AddComponent<Image>();
                pm.petProgressTop[i] = top;
                progress[i] = Img("Progress", top.transform);
                progress[i].fillAmount = 0;   // the charge bar starts empty
                names[i] = Label("Name", slot.transform, "");
            }
            Set(pm, "petProgress", progress);
            Set(pm, "petName", names);
            return root;
        }

        static float SlotX(int slot) { return -240 + 120 * slot; }

        // A pet stands on its slot (PetManager puts it on the row); its skill flies from there.
        static GameObject Pet(string code, int slot)
        {
            GameObject pet = UI(code, null, SlotX(slot), 0);
            Animator anim = pet.AddComponent<Animator>();
            Host.AddAnimationEvent(anim, "jump", 0.25f, "JumpEvent");
            pet.AddComponent<Pet>();
            return pet;
        }

        static GameObject SkillIcon(string code)
        {
            GameObject icon = new GameObject(code);
            icon.AddComponent<SpriteRenderer>().sprite = Host.Sprite("skill_" + code);
            return icon;
        }

        // The hero's skill clips hit the monster, then give the board back (HitEnd unmasks it);
        // pieces without a pet fly to the hero. PlaySucessMusic plays clip 3 (the other sound calls
        // are clip events no job needs).
        static GameObject Hero()
        {
            GameObject hero = UI("Hero", null, -180, 380);
            Animator anim = hero.AddComponent<Animator>();
            for (int i = 1; i <= 5; i++)
            {
                Host.AddAnimationEvent(anim, "skill" + i, 0.4f, "HitMonster");
                Host.AddAnimationEvent(anim, "skill" + i, 0.7f, "HitEnd");
            }
            HeroEye eye = hero.AddComponent<HeroEye>();
            eye.anim = UI("Eye", hero.transform).AddComponent<Animator>();
            Sounds(hero, 4);
            hero.AddComponent<Hero>();
            return hero;
        }

        // The monster's hit clip knocks the hero down (HeroDie).
        static GameObject Monster(string name)
        {
            GameObject mon = UI(name, null);
            Animator anim = mon.AddComponent<Animator>();
            Host.AddAnimationEvent(anim, "hit", 0.5f, "HeroDie");
            mon.AddComponent<Monster>();
            return mon;
        }

        static GameObject FailPanel()
        {
            GameObject root = UI("FailPanel", null);
            // one sound for the panel, and the selectors' drag sound (ScrollCtr finds it on their parent)
            root.AddComponent<AudioSource>();
            root.AddComponent<PlaySound>();
            Failed failed = root.AddComponent<Failed>();
            failed.panelAbout = (RectTransform)UI("PanelAbout", root.transform).transform;
            failed.tellText = Label("TellText", failed.panelAbout, "");
            failed.target = Targets(failed.panelAbout);
            failed.gold = UI("Gold", failed.panelAbout);
            failed.hammer = UI("Hammer", failed.panelAbout);
            failed.hammer.SetActive(false);
            failed.btnFail = Btn("BtnFail", root.transform);
            failed.rePlay = Btn("BtnReplay", root.transform);
            failed.replayText = Img("ReplayText", failed.rePlay.transform);
            failed.goEgg = Host.Sprite("goEgg");
            failed.btnOpenEgg = Btn("BtnOpenEgg", root.transform);
            // one pet selector per colour, as on the start panel
            failed.content = new RectTransform[5];
            for (int i = 0; i < 5; i++) failed.content[i] = PetSelector(root.transform, Colours[i]);
            return root;
        }

        static GameObject Loading()
        {
            GameObject root = UI("Loading", null);
            Loading loading = root.AddComponent<Loading>();
            loading.labAbout = Label("LabAbout", root.transform, "");
            loading.loadingText = Label("LoadingText", root.transform, "");
            return root;
        }
    }
}
