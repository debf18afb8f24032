// The map scene ("main") and the level tester ("test"), built the way Unity would load them, with the
// prefabs the map code loads (Prefabs/MapCamera, Prefabs/Model/BtnLevel(Lock), Prefabs/PetIconSelect,
// Prefabs/Test, Guid/...), and the `mapdrag DY [STEPS]` command.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using static XiaochuPlayer.Ui;
using Object = UnityEngine.Object;

namespace XiaochuPlayer
{
    /// <summary>
    /// Registers with the host the map scene "main", the level tester "test", the prefabs the map
    /// code loads by path, a `mapdrag` command and two `show` extras. Register first puts the
    /// DataManager statics back to their starting values, then hands over builder callbacks that
    /// run only when a scene or prefab is asked for. The builders wire components to each other,
    /// passing non-public fields by name through Set. MapDrag and ShowMap then work on the built
    /// hierarchy: they find MapMove at MapCamera/BackGroundUI/Event, feed it gesture events one
    /// host frame at a time, and read back the angle, sections, fades, level stars and what lies
    /// over the map.
    /// </summary>
    public static class MainScene
    {
        public static void Register()
        {
            // The reset comes before any builder is registered, so a Setup in the same process
            // starts again from level 1, no hammers, no energy and no owned pets.
            ResetGameStatics();
            Host.RegisterScene("main", BuildMain);
            Host.RegisterScene("test", BuildTest);

            // Each prefab is keyed by the path that Resources.Load is later called with, and its
            // builder runs on that load.
            Host.RegisterPrefab("Prefabs/MapCamera", BuildMapCamera);
            Host.RegisterPrefab("Prefabs/Model/BtnLevel", BuildBtnLevel);
            Host.RegisterPrefab("Prefabs/Model/BtnLevelLock", () => UI("BtnLevelLock", null));
            Host.RegisterPrefab("Prefabs/PetIconSelect", BuildPetIconSelect);
            Host.RegisterPrefab("Prefabs/Test", BuildPayPanel);
            Host.RegisterPrefab("Guid/MoveMapGuid", BuildMoveMapGuid);
            // Both guides carry the tag guidlevel1, the same tag BuildMoveMapGuid gives the map
            // guide.
            Host.RegisterPrefab("Guid/GuidLevel1", () => Tagged(UI("GuidLevel1", null), "guidlevel1"));
            Host.RegisterPrefab("Guid/GuidLevelGetHammer", () => Tagged(UI("GuidLevelGetHammer", null), "guidlevel1"));
            Host.RegisterPrefab("Guid/PetPanelGuid", BuildPetPanelGuid);
            Host.RegisterPrefab("Guid/PetPanelInGuid", BuildPetPanelInGuid);
            // Inspector prefab references (not loaded by path in the code): the recovery object and the tester's button.
            Host.RegisterPrefab("Player/RecovyObject", () => { GameObject go = new GameObject("RecovyObject"); go.AddComponent<EneryManager>(); return go; });
            Host.RegisterPrefab("Player/TestButton", BuildTestButton);

            // Both extras return null unless their own scene is loaded: ShowMap needs a map and a
            // MainCtr camera, and ShowTest needs the tester panel. That is why both can be
            // registered side by side.
            Commands.Handlers["mapdrag"] = MapDrag;
            Commands.ShowExtras.Add(ShowMap);
            Commands.ShowExtras.Add(ShowTest);
        }

        // A real start begins with the game's statics at their initial values; Setup starts over in the same process.
        static void ResetGameStatics()
        {
            DataManager.level = "1";
            DataManager.scenename = "main";
            DataManager.hammerNum = 0;
            DataManager.maxEnery = 5;
            DataManager.nowEnery = 0;
            DataManager.totalrotation = 0;
            DataManager.leftSeconds = 1800;
            // One entry per colour slot, five in all, the same length as havePet.
            DataManager.pet = new int[] { 3, 3, 3, 3, 2 };
            // A new bool array is all false, so no pet is owned at the start.
            DataManager.havePet = new bool[5];
            DataManager.hasInitMap = false;
            DataManager.hasInitTimeObject = false;
        }

        // ---------------- main scene ----------------

        static void BuildMain()
        {
            // MainCtr, PayWait and UMStart share the camera object, so
            // Camera.main.GetComponent<MainCtr>() in ShowMap finds the controller.
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            MainCtr main = cam.AddComponent<MainCtr>();
            PayWait payWait = cam.AddComponent<PayWait>();
            cam.AddComponent<UMStart>();

            // under the camera: MainCtr finds Canvas/Gold/BtnAddGold there
            Transform canvas = UI("Canvas", cam.transform).transform;
            Img("FadeIn", canvas).gameObject.AddComponent<PanelIn>();

            // gold: label (tag goldtext) and "+" (the pay panel)
            Transform gold = UI("Gold", canvas).transform;
            // goldNum is passed by name through Set, and the label's goldtext tag marks the same
            // Text.
            main.goldManager = gold.gameObject.AddComponent<GoldManager>();
            Text goldNum = Label("GoldNum", gold, "0");
            goldNum.gameObject.tag = "goldtext";
            Set(main.goldManager, "goldNum", goldNum);
            Btn("BtnAddGold", gold).gameObject.AddComponent<ButtonEffect>();
            UI("MinGold", gold).AddComponent<MinGold>();

            // energy: now/max, countdown, "+"
            GameObject enery = UI("Enery", canvas);
            // The energy widget is tagged enery, in the same way the buy panel is tagged
            // enerypanel.
            enery.tag = "enery";
            EnerySet enerySet = enery.AddComponent<EnerySet>();
            enerySet.labEneryNum = Label("EneryNum", enery.transform, "");
            enerySet.labRecovyTime = Label("RecovyTime", enery.transform, "");
            main.btnAddEnery = Btn("BtnAddEnery", enery.transform);

            main.btnEgg = Btn("BtnEgg", canvas).gameObject;
            Btn("BtnExitGame", canvas).gameObject.AddComponent<ExitGame>();

            // The start panel is built before the buy-energy panel and the loading screen, and its
            // loading field is filled in further down.
            StartGame startGame = BuildStartPanel(canvas, main);
            Set(main, "startGame", startGame);

            // buy-energy panel, opened by MainCtr.ShowBuyEneryPanel
            GameObject eneryPanel = UI("EneryPanel", canvas);
            eneryPanel.tag = "enerypanel";
            Img("Mask", eneryPanel.transform).gameObject.AddComponent<AlphaTest>();
            EneryPanel ep = eneryPanel.AddComponent<EneryPanel>();
            eneryPanel.AddComponent<PanelOut>();
            ep.btnAddFiveEnery = Btn("BtnAddFiveEnery", eneryPanel.transform);
            ep.btnAddEneryUp = Btn("BtnAddEneryUp", eneryPanel.transform);
            ep.icon1 = Img("Icon1", eneryPanel.transform);
            ep.icon2 = Img("Icon2", eneryPanel.transform);
            ep.textAbout = Label("About", eneryPanel.transform, "体力上限+5");
            // Inspector wiring: the close button plays the panel's out clip, whose event calls PanelOut.End.
            Animator eneryAnim = eneryPanel.AddComponent<Animator>();
            // The End event fires 0.3 into the "out" clip, and the close button's trigger starts
            // that clip.
            Host.AddAnimationEvent(eneryAnim, "out", 0.3f, "End");
            Btn("BtnClose", eneryPanel.transform).onClick.AddListener(() => eneryAnim.SetTrigger("out"));
            // The panel starts hidden; the existing note names MainCtr.ShowBuyEneryPanel as what
            // opens it.
            eneryPanel.SetActive(false);
            Set(main, "BuyEneryPanel", eneryPanel);

            GameObject third = UI("ThirdPanel", canvas);
            // ThirdPanel carries the same thirdtran tag as the game scene's third canvas, and
            // ShowThird lists its active direct children.
            third.tag = "thirdtran";
            main.thirdPanel = (RectTransform)third.transform;

            payWait.buyWait = UI("BuyWait", canvas);
            payWait.buyWait.SetActive(false);

            // "Prefabs/Loading" is registered by GameScene.Register, so that registration must
            // exist before main is built. It is parented with worldPositionStays false so it keeps
            // its local layout, and it stays hidden until a level starts.
            startGame.loading = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Loading"));
            startGame.loading.transform.SetParent(canvas, false);
            startGame.loading.SetActive(false);

            // The prefab object from Resources.Load is handed over as it is, with no instance made
            // here.
            Set(main, "RecovyObject", (GameObject)Resources.Load("Player/RecovyObject"));

            // The panels shared with the game scene are added last, after the canvas's own
            // children.
            PanelPrefabs.AddToMain(canvas, main);
        }

        static StartGame BuildStartPanel(Transform canvas, MainCtr main)
        {
            GameObject panel = UI("StartGame", canvas);
            StartGame sg = panel.AddComponent<StartGame>();
            Transform bg = UI("Bg", panel.transform).transform;
            Transform title = UI("TitleBG", bg).transform;
            UI("About", title);
            sg.labTitleText = Label("Title", title, "");
            sg.stepText = Label("Step", bg, "");
            sg.target = new TaskSet[4];
            // Four target widgets, Target0 to Target3, all under Bg.
            for (int i = 0; i < 4; i++) sg.target[i] = Target("Target" + i, bg);
            GameObject pets = UI("Pets", bg);
            pets.AddComponent<SelectPetStrech>();
            sg.content = new RectTransform[Colours.Length];
            // One selector per entry of Colours.
            for (int i = 0; i < Colours.Length; i++) sg.content[i] = PetSelector(pets.transform, Colours[i]);
            sg.btnStart = Btn("BtnStart", panel.transform);
            // Inspector wiring: the exit button puts the panel away and frees the map.
            sg.btnExit = Btn("BtnExit", panel.transform);
            // The listeners run in the order added, so the panel is hidden before the map is
            // allowed to move again.
            sg.btnExit.onClick.AddListener(sg.HidePanel);
            sg.btnExit.onClick.AddListener(main.CanMoveMap);
            return sg;
        }

        // ---------------- map prefab ----------------

        static GameObject BuildMapCamera()
        {
            GameObject root = new GameObject("MapCamera");
            MapManager manager = root.AddComponent<MapManager>();

            Transform ui = new GameObject("BackGroundUI").transform;
            ui.SetParent(root.transform, false);
            Image[] backGround = new Image[3];
            for (int i = 0; i < 3; i++) backGround[i] = Img("Bg" + i, ui);
            // as authored for angle 0: the later backgrounds and the snow clear, the clouds shown
            backGround[1].color = backGround[2].color = new Color(1f, 1f, 1f, 0f);
            Image cloud = Img("Cloud", ui);
            GameObject snow = new GameObject("Snow");
            snow.transform.SetParent(ui, false);
            ParticleSystem snowPs = snow.AddComponent<ParticleSystem>();
            // The snow's start colour has alpha 0, and ShowSections reports this value as the snow
            // fade.
            snowPs.startColor = new Color(1f, 1f, 1f, 0f);
            snow.AddComponent<Renderer>();
            // The snow is drawn on the Map layer at order 1.
            SetLayer layer = snow.AddComponent<SetLayer>();
            layer.LayerName = "Map";
            layer.order = 1;
            GameObject leaves = new GameObject("Leaves");
            leaves.transform.SetParent(ui, false);
            leaves.AddComponent<ParManger>();

            GameObject map = new GameObject("Map");
            map.transform.SetParent(root.transform, false);
            GameObject[] sections = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                sections[i] = new GameObject("Map" + i);
                sections[i].transform.SetParent(map.transform, false);
                // only the first section is in place at angle 0; MapMove moves the others in by angle
                if (i > 0) sections[i].transform.localPosition = new Vector3(-1000, 0, 0);
            }
            // level placeholders: 1-10 and 11-19 on the first two sections, 98 and 99 on the third
            manager.createStar = new CreateStar[]
            {
                LevelGroup(sections[0].transform, "Levels1", 0, 10),
                LevelGroup(sections[1].transform, "Levels2", 10, 9),
                LevelGroup(sections[2].transform, "Levels3", 97, 2),
            };

            // The Event object sits under BackGroundUI so that FindMapMove's path finds it.
            // DragRecognizer and FingerDownDetector share the object with MapMove, which lets
            // MapDrag reach them through GetComponent.
            GameObject ev = new GameObject("Event");
            ev.transform.SetParent(ui, false);
            MapMove move = ev.AddComponent<MapMove>();
            ev.AddComponent<DragRecognizer>();
            ev.AddComponent<FingerDownDetector>();
            move.mapTranform = map.transform;
            move.BackGround = backGround;
            move.Cloud = new Image[] { cloud };
            move.parSnowRender = snowPs;
            // mapElement is set by name here and read back the same way by ShowSections.
            Set(move, "mapElement", sections);
            return root;
        }

        // A level group: its placeholders L<n> become level buttons; its sound plays on a level tap (Play).
        static CreateStar LevelGroup(Transform section, string name, int from, int count)
        {
            GameObject group = new GameObject(name);
            group.transform.SetParent(section, false);
            group.AddComponent<AudioSource>();
            CreateStar cs = group.AddComponent<CreateStar>();
            cs.from = from;
            // Placeholders are numbered from + 1 to from + count. For example, from 10 and count 9
            // give L11 to L19, and from 97 and count 2 give L98 and L99.
            for (int i = 1; i <= count; i++) new GameObject("L" + (from + i)).transform.SetParent(group.transform, false);
            return cs;
        }

        static GameObject BuildBtnLevel()
        {
            GameObject root = UI("BtnLevel", null);
            // ShowMap counts the active objects among star1 to star3 to get a level's stars.
            SetStar stars = root.AddComponent<SetStar>();
            stars.star1 = UI("Star1", root.transform);
            stars.star2 = UI("Star2", root.transform);
            stars.star3 = UI("Star3", root.transform);
            UI("BtnLight", root.transform);
            // The Btn child holds the Button, the Text and the Play component together.
            GameObject btn = UI("Btn", root.transform);
            btn.AddComponent<Button>();
            btn.AddComponent<Text>();
            btn.AddComponent<Play>();
            return root;
        }

        static GameObject BuildPetIconSelect()
        {
            GameObject root = UI("PetIconSelect", null);
            root.AddComponent<Image>();
            root.AddComponent<PetIconSet>();
            Img("Icon", root.transform);
            return root;
        }

        // The pay panel GYPay.Pay and the map's "+" buttons show; it goes away by itself.
        static GameObject BuildPayPanel()
        {
            GameObject root = UI("Test", null);
            // The Destroy component's time is 2.
            root.AddComponent<Destroy>().time = 2;
            return root;
        }

        static GameObject BuildMoveMapGuid()
        {
            GameObject root = Tagged(UI("MoveMapGuid", null), "guidlevel1");
            root.AddComponent<Button>();
            root.AddComponent<MoveMapHand>();
            return root;
        }

        static GameObject BuildPetPanelGuid()
        {
            GameObject root = UI("PetPanelGuid", null);
            UI("Hand", root.transform);
            Btn("Icon", root.transform);
            root.AddComponent<PetGuid>();
            return root;
        }

        static GameObject BuildPetPanelInGuid()
        {
            GameObject root = UI("PetPanelInGuid", null);
            Btn("Dlg", root.transform);
            root.AddComponent<PetInGuid>();
            return root;
        }

        // ---------------- test scene ----------------

        static void BuildTest()
        {
            Transform canvas = UI("Canvas", null).transform;
            GameObject panel = UI("Panel", canvas);
            SelectTest st = panel.AddComponent<SelectTest>();
            st.panel = (RectTransform)panel.transform;
            // The prefab object itself is handed to SelectTest, with no instance made here.
            st.Button = (GameObject)Resources.Load("Player/TestButton");
            st.petType = new InputField[5];
            // The five InputFields, PetA and so on by Letters, hang directly under the canvas and
            // not under the panel.
            for (int i = 0; i < 5; i++) st.petType[i] = UI("Pet" + Letters[i], canvas).AddComponent<InputField>();
            new GameObject("Umeng").AddComponent<Example>();
        }

        static GameObject BuildTestButton()
        {
            // The tester's button prefab uses the name BtnLevel, the same as the map's level
            // button.
            GameObject root = UI("BtnLevel", null);
            root.AddComponent<Button>();
            root.AddComponent<BtnTestClcik>();
            Label("Text", root.transform, "");
            return root;
        }

        // ---------------- mapdrag ----------------

        // mapdrag DY [STEPS]: finger down at the screen centre, drag start, STEPS progress events (one a
        // frame; default one per 40 pixels) moving DY screen pixels in all, drag end. Negative DY turns the
        // map on (towards higher levels).
        static string MapDrag(string[] args)
        {
            // Without DY nothing is raised and only the usage line comes back.
            if (args.Length < 1) return "usage: mapdrag DY [STEPS]\n";
            // DY is parsed with the invariant culture, so "-120.5" reads the same in every locale;
            // input that is not a number throws.
            float dy = float.Parse(args[0], CultureInfo.InvariantCulture);
            // The default is one step per 40 pixels, rounded up, with at least one. DY -100 gives
            // 100/40 = 2.5, so 3 steps; DY 0 gives 1 step.
            int steps = args.Length > 1 ? int.Parse(args[1]) : Math.Max(1, (int)Math.Ceiling(Math.Abs(dy) / 40f));
            MapMove move = FindMapMove();
            if (move == null) return "no map\n";
            DragRecognizer drag = move.GetComponent<DragRecognizer>();
            Vector2 pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // The finger goes down first, then the drag starts, and a frame runs before the first
            // move.
            move.GetComponent<FingerDownDetector>().Raise(pos);
            drag.Raise(GestureRecognitionState.Started, pos, Vector2.zero);
            Host.Frame();
            // The move is split evenly: -100 over 3 steps gives about -33.33 a step, and the last
            // step ends at DY.
            Vector2 step = new Vector2(0, dy / steps);
            for (int i = 0; i < steps; i++)
            {
                pos += step;
                drag.Raise(GestureRecognitionState.InProgress, pos, step);
                Host.Frame();
            }
            // The drag ends at the final position with zero delta, and one more frame runs before
            // the angle is read.
            drag.Raise(GestureRecognitionState.Ended, pos, Vector2.zero);
            Host.Frame();
            return "map angle " + MapAngle(move).ToString("0.#", CultureInfo.InvariantCulture) + "\n";
        }

        static MapMove FindMapMove()
        {
            foreach (GameObject root in Host.Roots())
            {
                // Roots without a MapManager and inactive roots are skipped, and the first root
                // with an Event child wins.
                if (root.GetComponent<MapManager>() == null || !root.activeSelf) continue;
                Transform ev = root.transform.FindChild("BackGroundUI/Event");
                if (ev != null) return ev.GetComponent<MapMove>();
            }
            return null;
        }

        static float MapAngle(MapMove move)
        {
            // totalRotation is read by name from MapMove, and both mapdrag and show print it.
            return Get<float>(move, "totalRotation");
        }

        // `show` on the map: its angle, the open levels with their stars, the locked ones, the lock.
        static string ShowMap()
        {
            MapMove move = FindMapMove();
            // Returning null keeps `show` silent outside the map scene.
            if (move == null || Camera.main == null || Camera.main.GetComponent<MainCtr>() == null) return null;
            SortedDictionary<int, string> open = new SortedDictionary<int, string>();
            SortedSet<int> locked = new SortedSet<int>();
            // Event's parent is BackGroundUI, whose parent is the MapCamera root, so this search
            // covers every section's level group.
            foreach (CreateStar cs in move.transform.parent.parent.GetComponentsInChildren<CreateStar>())
            {
                foreach (Transform t in cs.GetComponentsInChildren<Transform>())
                {
                    int level;
                    // Only transforms named "star" followed by a number are read: "star12" gives
                    // level 12, and the L placeholders are skipped.
                    if (!t.name.StartsWith("star") || !int.TryParse(t.name.Substring(4), out level)) continue;
                    SetStar s = t.GetComponent<SetStar>();
                    // A star-named object without SetStar is listed as locked.
                    if (s == null) { locked.Add(level); continue; }
                    // Active stars are counted, so star1 and star3 on level 12 give " 12**".
                    int n = (s.star1.activeSelf ? 1 : 0) + (s.star2.activeSelf ? 1 : 0) + (s.star3.activeSelf ? 1 : 0);
                    open[level] = " " + level + new string('*', n);
                }
            }
            MainCtr main = Camera.main.GetComponent<MainCtr>();
            GameObject panel = Host.Find("Canvas/StartGame");
            // The start panel counts as open only when its anchored x is exactly 0.
            bool panelOpen = panel != null && ((RectTransform)panel.transform).anchoredPosition.x == 0;
            // The start panel block comes first, and only when the panel is open. The " (locked)"
            // suffix appears when MainCtr.canMoveMap is false, and the locked list appears only
            // when it has entries.
            return (panelOpen ? "start panel: level " + DataManager.level + "\n" + ShowPets(panel) : "") + "map: angle " + MapAngle(move).ToString("0.#", CultureInfo.InvariantCulture)
                + (main.canMoveMap ? "" : " (locked)") + "\n" + ShowSections(move) + "levels:" + string.Concat(open.Values)
                + (locked.Count > 0 ? "\nlocked: " + string.Join(" ", locked) : "")
                + ShowThird(main);
        }

        // The start panel's pet selectors: a locked colour, or its pets in their order with the owned ones first.
        static string ShowPets(GameObject panel)
        {
            List<string> colours = new List<string>();
            foreach (ScrollCtr sel in panel.GetComponentsInChildren<ScrollCtr>())
            {
                Transform content = sel.transform.FindChild("Content");
                // An inactive Content marks the whole colour as locked.
                if (!content.gameObject.activeSelf) { colours.Add(sel.name + " locked"); continue; }
                string pets = "";
                foreach (PetIconSet icon in content.GetComponentsInChildren<PetIconSet>())
                    if (icon.isHave == "1") pets += " " + sel.name.ToLowerInvariant()[0] + icon.index;
                colours.Add(sel.name + pets);
            }
            return "pets: " + string.Join(", ", colours) + "\n";
        }

        // The map sections in place, and the fades of the backgrounds, clouds and snow by angle.
        static string ShowSections(MapMove move)
        {
            string placed = "";
            foreach (GameObject section in Get<GameObject[]>(move, "mapElement"))
                if (section.transform.localPosition.x == 0) placed += " " + section.name;
            // The alphas are printed with up to two decimals and invariant formatting.
            return string.Format(CultureInfo.InvariantCulture, "sections:{0}; bg2 {1:0.##} bg3 {2:0.##} cloud {3:0.##} snow {4:0.##}\n", placed,
                move.BackGround[1].color.a, move.BackGround[2].color.a, move.Cloud[0].color.a, move.parSnowRender.startColor.a);
        }

        // What lies over the map in the third panel: guides, the pay panel, egg rewards, the pet card.
        static string ShowThird(MainCtr main)
        {
            List<string> names = new List<string>();
            foreach (Transform t in main.thirdPanel.GetComponentsInChildren<Transform>())
                if (t.parent == main.thirdPanel && t.gameObject.activeSelf) names.Add(t.name);
            return names.Count > 0 ? "\nover the map: " + string.Join(" ", names) : "";
        }

        // `show` in the tester: the five pet fields (InputFields show no Text of their own here).
        static string ShowTest()
        {
            GameObject panel = Host.Find("Canvas/Panel");
            SelectTest st = panel == null ? null : panel.GetComponent<SelectTest>();
            if (st == null) return null;
            string s = "pet fields:";
            // Each field is printed as its letter followed by its current text.
            for (int i = 0; i < st.petType.Length; i++) s += " " + Letters[i] + " " + st.petType[i].text;
            return s;
        }

        static GameObject Tagged(GameObject go, string tag)
        {
            // The same object is returned so that a tagged prefab fits in a one-line builder.
            go.tag = tag;
            return go;
        }
    }
}
