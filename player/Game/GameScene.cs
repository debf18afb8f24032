// The level scene ("game") and the prefabs it loads, built in code the way Unity would load them:
// only the objects, components, fields, tags, child names and animation events the game code touches.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace XiaochuPlayer
{
    public static class GameScene
    {
        // The level whose table this builder loaded last (null: none, the map's start panel set it).
        static string dataLevel;

        static readonly string[] petColours = { "p", "r", "g", "b", "y" };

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
            Host.RegisterPrefab("Prefabs/LevelTar", () => TargetObject("LevelTar"));
            Host.RegisterPrefab("Prefabs/StartTar", () => TargetObject("StartTar"));
            Host.RegisterPrefab("Prefabs/FailPanel", FailPanel);
            Host.RegisterPrefab("Prefabs/Loading", Loading);

            string[] codes = new string[20];
            for (int c = 0; c < 5; c++)
            {
                for (int i = 0; i < 4; i++)
                {
                    string code = petColours[c] + i;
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
            Camera camera = camObj.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 6.4f;   // 1280 px high, 100 px a unit
            GameCtr gameCtr = camObj.AddComponent<GameCtr>();
            PayWait payWait = camObj.AddComponent<PayWait>();

            // Canvases: 100 UI units a world unit, so UI positions are screen pixels from the centre.
            GameObject canvas = Ui("Canvas", null, 0, 0, 720, 1280);
            canvas.AddComponent<Canvas>();
            canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1);

            GameObject third = Ui("ThirdCanvas", null, 0, 0, 720, 1280);
            third.tag = "thirdtran";
            third.AddComponent<Canvas>();
            third.transform.localScale = new Vector3(0.01f, 0.01f, 1);

            // main canvas: mask, steps, buttons, combo, banner
            GameObject qipanMask = Ui("QipanMask", canvas, 0, -150, 720, 640);
            qipanMask.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            qipanMask.SetActive(false);

            Text stepNum = Label("StepNum", canvas, "", 290, 470);
            Button btnExit = Btn("BtnExit", canvas, -300, 600);
            Button btnReplay = Btn("BtnReplay", canvas, -200, 600);
            Button btnShop = Btn("BtnShop", canvas, 300, 600);

            GameObject eneryIcon = Ui("EneryIcon", canvas, -200, 600, 40, 40);
            eneryIcon.AddComponent<Image>();
            eneryIcon.SetActive(false);

            Text pointNotEnough = Label("PointNotEnough", canvas, "分数不够", 0, 0);
            pointNotEnough.gameObject.SetActive(false);

            GameObject combo = Ui("Combo", canvas, 0, 250, 200, 80);
            ComboManager comboManager = combo.AddComponent<ComboManager>();
            comboManager.mulText = Label("Mul", combo, "", 60, 0);
            comboManager.count0 = Ui("Count0", combo, -20, 0, 40, 60).AddComponent<Image>();
            comboManager.count1 = Ui("Count1", combo, -60, 0, 40, 60).AddComponent<Image>();
            comboManager.comboFont = new Sprite[11];
            for (int i = 0; i < 11; i++)
            {
                comboManager.comboFont[i] = Host.Sprite(i < 10 ? i.ToString() : "none");
            }
            combo.SetActive(false);

            // the start banner: goals, then it fades out and gives the board back
            GameObject banner = Ui("StartAnim", canvas, 0, 0, 720, 400);
            banner.AddComponent<Image>();
            banner.AddComponent<Button>();
            banner.AddComponent<CanvasGroup>();
            Animator bannerAnim = banner.AddComponent<Animator>();
            Host.AddAnimationEvent(bannerAnim, "des", 0.45f, "FadeComplete");
            StartAnim startAnim = banner.AddComponent<StartAnim>();
            GameObject brownBG = Ui("BrownBG", banner, 0, 0, 720, 300);
            brownBG.AddComponent<Image>();
            startAnim.brownBG = brownBG.transform;
            Label("Title", brownBG, "", 0, 80).gameObject.AddComponent<TextSet>();

            // third canvas: mask over the props, targets, add-move, success, waits
            GameObject qipanMask1 = Ui("QipanMask1", third, 0, -150, 720, 640);
            qipanMask1.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
            qipanMask1.SetActive(false);

            GameObject targetBg = Ui("TargetBg", third, -300, 500, 121, 138);
            targetBg.AddComponent<Image>();

            GameObject addMove = AddMovePanel(third);
            GameObject sucess = SucessPanel(third);

            GameObject buyWait = Ui("BuyWait", third, 0, 0, 720, 1280);
            buyWait.AddComponent<Image>();
            buyWait.SetActive(false);
            payWait.buyWait = buyWait;

            // the board
            GameObject board = new GameObject("Qipan");
            board.transform.position = new Vector3(0, -1.5f, 0);
            board.AddComponent<SpriteRenderer>();
            XiaochuControler xiaochu = board.AddComponent<XiaochuControler>();
            GameObject origion = new GameObject("Origion");
            origion.transform.SetParent(board.transform, false);
            origion.transform.localPosition = new Vector3(-2.4f, -2.19f, 0);   // cell (0,0): the 7x7 board centred
            xiaochu.origion = origion.transform;
            Field(xiaochu, "guideWood", Hidden(Btn("GuideWood", third, 0, -150)));
            Field(xiaochu, "guideWood2", Hidden(Btn("GuideWood2", third, 0, -150)));
            Field(xiaochu, "recreatRemind", Hidden(Img("RecreatRemind", third, 0, 0)));
            Field(xiaochu, "daojuGuideMengban", Hidden(Img("DaojuGuideMengban", third, 0, 0)));
            Field(xiaochu, "swapDemoMengban", Hidden(Img("SwapDemoMengban", third, 0, 0)));
            Field(xiaochu, "zengsongGoldMask", Hidden(Btn("ZengsongGoldMask", third, 0, 0)));

            // the level music
            GameObject music = new GameObject("Music");
            music.tag = "music";
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicPlay>();

            gameCtr.addmovePanel = addMove;
            gameCtr.btnExitLevel = btnExit;
            gameCtr.btnReplayLevel = btnReplay;
            gameCtr.mainUICanvas = canvas.transform;
            gameCtr.thirdPanel = third.transform;
            gameCtr.startAnim = startAnim;
            gameCtr.sucessPanel = sucess;
            gameCtr.xiaochuController = xiaochu;
            gameCtr.comboManager = comboManager;
            gameCtr.eneryIcon = eneryIcon;
            gameCtr.pointNotEnough = pointNotEnough.gameObject;
            gameCtr.targetBg = (RectTransform)targetBg.transform;
            Field(gameCtr, "moveManager", addMove.GetComponent<MoveManager>());
            Field(gameCtr, "qipanMask", qipanMask);
            Field(gameCtr, "qipanMask1", qipanMask1);
            Field(gameCtr, "stepNum", stepNum);

            // The shop button's listener is inspector wiring (ShowShop has no caller in code).
            btnShop.onClick.AddListener(gameCtr.ShowShop);

            // PANELS: the shop, leaderboard and egg panels.
            PanelPrefabs.AddToGame(canvas, camObj);
        }

        static void LoadLevelData()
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

        static GameObject AddMovePanel(GameObject parent)
        {
            GameObject panel = Ui("AddMovePanel", parent, 0, 0, 720, 1280);
            MoveManager moveManager = panel.AddComponent<MoveManager>();
            Field(moveManager, "BackGround", Ui("BackGround", panel, 0, 0, 720, 1280).AddComponent<Image>());
            moveManager.taskSet = new TaskSet[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject tar = TargetObject("Tar" + i);
                tar.transform.SetParent(panel.transform, false);
                ((RectTransform)tar.transform).anchoredPosition = new Vector2(-130 + 86 * i, 60);
                moveManager.taskSet[i] = tar.GetComponent<TaskSet>();
            }
            moveManager.btnAddMove = Btn("BtnAddMove", panel, 100, -150);
            moveManager.btnGiveUp = Btn("BtnGiveUp", panel, -100, -150);
            panel.SetActive(false);
            return panel;
        }

        static GameObject SucessPanel(GameObject parent)
        {
            GameObject panel = Ui("SucessPanel", parent, 0, 0, 720, 1280);
            panel.AddComponent<Image>();
            Animator anim = panel.AddComponent<Animator>();
            // the panel's entry clip calls Set, which plays the stars
            Host.AddAnimationEvent(anim, EntryClip.Entry, 0.5f, "Set");
            panel.AddComponent<EntryClip>();
            SucessPanel sp = panel.AddComponent<SucessPanel>();
            Field(sp, "sucessAnim", anim);
            sp.level = Label("Level", panel, "", 0, 300);
            // the prefab's own count: a win above level 4 gives 3 hammers (SucessPanel writes "X 0" below 5)
            sp.hammerNum = Label("HammerNum", panel, "X 3", 0, 0);
            sp.btnContinue = Btn("BtnContinue", panel, 0, -250);
            sp.continueText = Img("ContinueText", sp.btnContinue.gameObject, 0, 0);
            sp.goOpenEgg = Host.Sprite("goOpenEgg");
            panel.SetActive(false);
            return panel;
        }

        // ---------- prefabs ----------

        static GameObject Bg(int n)
        {
            GameObject bg = Ui("Bg" + n, null, 0, 0, 720, 1280);
            bg.AddComponent<Image>().sprite = Host.Sprite("bg" + n);
            return bg;
        }

        static GameObject PointBg()
        {
            GameObject root = Ui("PointBg", null, 0, 560, 720, 120);
            PointManager pm = root.AddComponent<PointManager>();
            Label("Level", root, "", -250, 30);
            Field(pm, "labPoints", Label("LabPoints", root, "", 0, 30));
            Image slider = Img("Slider", root, 0, -20);
            slider.fillAmount = 0;
            Field(pm, "sliderPoints", slider);
            Field(pm, "maxStarLength", 360f);
            // the bar spans 450 units from x -225; star three sits maxStarLength along it
            pm.star = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject star = Ui("Star" + i, root, -225 + 360, -20, 40, 40);
                star.AddComponent<Image>();
                Ui("StarTop", star, 0, 0, 40, 40).AddComponent<Image>();
                pm.star[i] = star;
            }
            return root;
        }

        static GameObject Props()
        {
            GameObject root = Ui("Props", null, 0, -560, 720, 120);
            root.AddComponent<PropsManager>();
            return root;
        }

        // The pet row: five slots (purple, red, green, blue, yellow), each with its charge icon.
        static GameObject PetPanel()
        {
            GameObject root = Ui("Pet", null, 0, -520, 720, 200);
            PetManager pm = root.AddComponent<PetManager>();
            pm.btnShowPetProgress = Btn("BtnPetProgress", root, 300, 60);
            GameObject about = Ui("PetAbout", root, 0, 150, 600, 200);
            about.AddComponent<Image>();
            about.AddComponent<Button>();
            about.SetActive(false);
            pm.PetAboutPanel = about;
            pm.petButtom = new GameObject[5];
            pm.petProgressTop = new GameObject[5];
            Image[] progress = new Image[5];
            Text[] names = new Text[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject slot = Ui("Slot" + i, root, SlotX(i), 0, 120, 200);
                pm.petButtom[i] = slot;
                GameObject bar = Ui("Bar", slot, 0, 90, 60, 60);
                bar.AddComponent<Animator>();
                GameObject top = Ui("Top", bar, 0, 0, 60, 60);
                top.AddComponent<Image>();
                pm.petProgressTop[i] = top;
                progress[i] = Img("Progress", top, 0, 0);
                progress[i].fillAmount = 0;
                names[i] = Label("Name", slot, "", 0, -80);
            }
            Field(pm, "petProgress", progress);
            Field(pm, "petName", names);
            return root;
        }

        static float SlotX(int slot) { return -240 + 120 * slot; }

        static GameObject Pet(string code, int slot)
        {
            GameObject pet = Ui(code, null, SlotX(slot), 0, 100, 100);
            pet.AddComponent<Image>();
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

        // The hero's skill clips hit the monster, then give the board back (HitEnd unmasks it).
        static GameObject Hero()
        {
            GameObject hero = Ui("Hero", null, -180, 380, 200, 200);
            hero.AddComponent<Image>();
            Animator anim = hero.AddComponent<Animator>();
            for (int i = 1; i <= 5; i++)
            {
                Host.AddAnimationEvent(anim, "skill" + i, 0.4f, "HitMonster");
                Host.AddAnimationEvent(anim, "skill" + i, 0.7f, "HitEnd");
            }
            HeroEye eye = hero.AddComponent<HeroEye>();
            eye.anim = Ui("Eye", hero, 0, 40, 60, 30).AddComponent<Animator>();
            hero.AddComponent<AudioSource>();
            PlaySoundArray sounds = hero.AddComponent<PlaySoundArray>();
            sounds.clips = new AudioClip[9];
            for (int i = 0; i < 9; i++)
            {
                sounds.clips[i] = new AudioClip();
                sounds.clips[i].name = "hero" + i;
            }
            hero.AddComponent<Hero>();
            return hero;
        }

        // The monster's hit clip knocks the hero down (HeroDie).
        static GameObject Monster(string name)
        {
            GameObject mon = Ui(name, null, 180, 400, 200, 200);
            mon.AddComponent<Image>();
            Animator anim = mon.AddComponent<Animator>();
            Host.AddAnimationEvent(anim, "hit", 0.5f, "HeroDie");
            mon.AddComponent<Monster>();
            return mon;
        }

        static GameObject TargetObject(string name)
        {
            GameObject tar = Ui(name, null, 0, 0, 80, 80);
            TaskSet ts = tar.AddComponent<TaskSet>();
            ts.taskImage = Ui("Icon", tar, 0, 0, 60, 60).AddComponent<Image>();
            ts.taskText = Label("Num", tar, "", 20, -25);
            return tar;
        }

        static GameObject FailPanel()
        {
            GameObject root = Ui("FailPanel", null, 0, 0, 720, 1280);
            root.AddComponent<Image>();
            root.AddComponent<AudioSource>();
            root.AddComponent<PlaySound>();
            Failed failed = root.AddComponent<Failed>();
            GameObject about = Ui("PanelAbout", root, 0, 150, 600, 500);
            about.AddComponent<Image>();
            failed.panelAbout = (RectTransform)about.transform;
            failed.tellText = Label("TellText", about, "", 0, 150);
            failed.target = new TaskSet[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject tar = TargetObject("Tar" + i);
                tar.transform.SetParent(about.transform, false);
                ((RectTransform)tar.transform).anchoredPosition = new Vector2(-130 + 86 * i, 40);
                failed.target[i] = tar.GetComponent<TaskSet>();
            }
            failed.gold = Ui("Gold", about, 0, -60, 100, 40);
            failed.gold.AddComponent<Image>();
            failed.hammer = Ui("Hammer", about, 0, -60, 100, 40);
            failed.hammer.AddComponent<Image>();
            failed.hammer.SetActive(false);
            failed.btnFail = Btn("BtnFail", root, -150, -250);
            failed.rePlay = Btn("BtnReplay", root, 150, -250);
            failed.replayText = Img("ReplayText", failed.rePlay.gameObject, 0, 0);
            failed.goEgg = Host.Sprite("goEgg");
            failed.btnOpenEgg = Btn("BtnOpenEgg", root, 0, -350);

            // one pet selector per colour, as on the start panel
            string[] colours = { "Purple", "Red", "Green", "Blue", "Yellow" };
            failed.content = new RectTransform[5];
            for (int i = 0; i < 5; i++)
            {
                GameObject sel = Ui(colours[i], root, SlotX(i), -450, 110, 110);
                ScrollRect scroll = sel.AddComponent<ScrollRect>();
                GameObject lockObj = Ui("Lock", sel, 0, 0, 110, 110);
                lockObj.AddComponent<Image>();
                GameObject content = Ui("Content", sel, 0, 0, 110, 440);
                Ui("Front", content, 0, 0, 110, 10);
                Ui("Back", content, 0, 0, 110, 10);
                scroll.content = (RectTransform)content.transform;
                sel.AddComponent<PetSelect>();
                sel.AddComponent<ScrollCtr>();
                failed.content[i] = (RectTransform)content.transform;
            }
            return root;
        }

        static GameObject Loading()
        {
            GameObject root = Ui("Loading", null, 0, 0, 720, 1280);
            root.AddComponent<Image>();
            Loading loading = root.AddComponent<Loading>();
            loading.labAbout = Label("LabAbout", root, "", 0, -100);
            loading.loadingText = Label("LoadingText", root, "", 0, -200);
            return root;
        }

        // ---------- helpers ----------

        static GameObject Ui(string name, GameObject parent, float x, float y, float w, float h)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            RectTransform rt = (RectTransform)go.transform;
            rt.anchoredPosition = new Vector2(x, y);
            rt.sizeDelta = new Vector2(w, h);
            return go;
        }

        static Text Label(string name, GameObject parent, string text, float x, float y)
        {
            Text t = Ui(name, parent, x, y, 200, 40).AddComponent<Text>();
            t.text = text;
            return t;
        }

        static Image Img(string name, GameObject parent, float x, float y)
        {
            return Ui(name, parent, x, y, 100, 40).AddComponent<Image>();
        }

        static Button Btn(string name, GameObject parent, float x, float y)
        {
            GameObject go = Ui(name, parent, x, y, 100, 60);
            go.AddComponent<Image>();
            return go.AddComponent<Button>();
        }

        static T Hidden<T>(T c) where T : Component
        {
            c.gameObject.SetActive(false);
            return c;
        }

        // An inspector field the script keeps private ([SerializeField]).
        static void Field(object target, string name, object value)
        {
            FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null)
            {
                throw new MissingFieldException(target.GetType().Name, name);
            }
            f.SetValue(target, value);
        }
    }

    // Stands for an Animator's entry state, which the engine stand-in has no clip for: when the
    // object first shows, its Animator plays the entry clip (its events are registered on Entry).
    public class EntryClip : MonoBehaviour
    {
        public const string Entry = "entry";

        void Start()
        {
            GetComponent<Animator>().SetTrigger(Entry);
        }
    }
}
