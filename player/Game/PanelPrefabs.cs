// The reward panels, built in code the way Unity would load them: the egg panel, the success-egg
// panel, the pet panel, the shop (Prefabs/ShopPanel), the leaderboard list and the community/share
// buttons, with the inspector wiring and animation events the code relies on; the `reward TYPE VALUE`
// command (the KTPlay stand-in dispatches a reward) and `swipe PATH DX [DY]` (a drag on a UI object).
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static XiaochuPlayer.Ui;
using Object = UnityEngine.Object;

namespace XiaochuPlayer
{
    /// <summary>
    /// Builds the reward panels and their wiring in code. Register hooks builders and console
    /// commands into the host. AddToMain builds the panels under the main canvas and connects them
    /// to MainCtr. BuildList adds the leaderboard to a given parent.
    /// </summary>
    public static class PanelPrefabs
    {
        // Inspector prefab references (not loaded by path in the code): the egg popups.
        const string GoldPopup = "Player/EggGold";
        const string PropsPopup = "Player/EggProps";
        const string PetPopup = "Player/EggPetIcon";

        /// <summary>
        /// Registers builders for the shop path and the three popup paths that AddToMain and the
        /// egg builders later load, so call it before AddToMain. The reward and swipe commands are
        /// stored by key, so a second call overwrites those two entries. ShowPanels is added to
        /// ShowExtras again on each call.
        /// </summary>
        public static void Register()
        {
            Host.RegisterPrefab("Prefabs/ShopPanel", BuildShop);
            Host.RegisterPrefab(GoldPopup, BuildGoldPopup);
            Host.RegisterPrefab(PropsPopup, BuildPropsPopup);
            Host.RegisterPrefab(PetPopup, BuildPetPopup);
            Commands.Handlers["reward"] = Reward;
            Commands.Handlers["swipe"] = Swipe;
            Commands.ShowExtras.Add(ShowPanels);
        }

        // ---------------- main scene ----------------

        public static void AddToMain(Transform canvas, MainCtr main)
        {
            // GYPay sits on MainCtr's own object; the get-all panel's tag, set in BuildGetAll, is
            // there for it.
            main.gameObject.AddComponent<GYPay>();

            // one pet card, shared by the egg panels and the pet panel (it has a field for each egg manager)
            PetAboutPanel about = BuildPetAbout(main.thirdPanel);

            // The shop is instantiated from its registered path and parented with
            // worldPositionStays false, so it keeps its local layout under the canvas. It stays
            // hidden until the shop button turns it on. main.shopObj must be assigned before the
            // shop button's ShowGold listener below, because that delegate binds to whatever
            // object the field holds when AddListener runs.
            GameObject shop = (GameObject)Object.Instantiate(Resources.Load("Prefabs/ShopPanel"));
            shop.name = "ShopPanel";
            shop.transform.SetParent(canvas, false);
            shop.SetActive(false);
            main.shopObj = shop.GetComponent<Shop>();

            // All three panels share the one pet card built above. eggPanel is kept in a local
            // because the egg button's lambda captures it.
            GameObject eggPanel = BuildEggPanel(canvas, main, about, shop);
            // The two egg panels reach MainCtr through Set with a field name, while petPanel and
            // shopObj are assigned directly.
            Set(main, "EggPanel", eggPanel);
            Set(main, "SucessEggPanel", BuildSucessEggPanel(canvas, main, about));
            PetPanelManager petPanel = BuildPetPanel(canvas, about);
            main.petPanel = petPanel.gameObject;
            // Inspector wiring: closing the pet panel frees the map the level-20 guides locked.
            petPanel.transform.FindChild("Bg/BtnClose").GetComponent<Button>().onClick.AddListener(main.CanMoveMap);

            // the map's buttons (inspector wiring: egg -> egg panel, pet -> PetPanelManager.Show, shop -> shop)
            main.btnEgg.GetComponent<Button>().onClick.AddListener(() => eggPanel.SetActive(true));
            // petPanel.Show is bound as the listener, so the pet button runs PetPanelManager's own
            // opening code rather than only activating the object.
            Btn("BtnPet", canvas).onClick.AddListener(petPanel.Show);
            // Listeners run in the order added. The shop object is activated first and
            // Shop.ShowGold runs second, on an active shop.
            Button btnShop = Btn("BtnShop", canvas);
            btnShop.onClick.AddListener(() => shop.SetActive(true));
            btnShop.onClick.AddListener(main.shopObj.ShowGold);

            // community, share, redeem code
            Btn("BtnShequ", canvas).gameObject.AddComponent<BtnShequ>();
            // These buttons get their behaviour from the components added to them, not from
            // onClick listeners here.
            Btn("BtnShare", canvas).gameObject.AddComponent<BtnShare>();
            Btn("BtnDuihuanma", canvas).gameObject.AddComponent<BtnDuihuanma>();
        }

        // ---------------- egg panel (below level 20) ----------------

        static GameObject BuildEggPanel(Transform canvas, MainCtr main, PetAboutPanel about, GameObject shop)
        {
            GameObject panel = UI("EggPanel", canvas);
            // The event sits at time 0 of EntryClip.Entry, so StartReset fires as the entry clip
            // starts.
            Animator anim = panel.AddComponent<Animator>();
            // the panel's entry clip refreshes the hammers and the eggs
            Host.AddAnimationEvent(anim, EntryClip.Entry, 0f, "StartReset");
            panel.AddComponent<EntryClip>();
            panel.AddComponent<EggPanel>();

            GameObject bg = UI("Bg", panel.transform);
            // The eggpanel tag goes on Bg, the object holding EggManager, not on the panel root.
            // The success-egg panel tags its root instead.
            bg.tag = "eggpanel";
            Sounds(bg, 1);
            EggManager egg = bg.AddComponent<EggManager>();
            // Eggs creates nine egg buttons and nine regg objects under Bg; only the egg buttons
            // go into the manager's array.
            egg.eggs = Eggs(bg.transform);
            // Inspector wiring: back frees the map, which MainCtr locked to show the panel.
            Btn("BtnBack", bg.transform).onClick.AddListener(main.CanMoveMap);
            // The buy-hammer button gets its own Animator and a GoldIcon child. It reaches
            // EggManager through Set, while btnNineOpen and hammerNumText are assigned directly.
            Button buyHammer = Btn("BtnBuyHammer", bg.transform);
            buyHammer.gameObject.AddComponent<Animator>();
            UI("GoldIcon", buyHammer.transform);
            Set(egg, "btnBuyHammer", buyHammer);
            egg.btnNineOpen = Btn("BtnNineOpen", bg.transform);
            Label("Info", egg.btnNineOpen.transform, "");
            egg.hammerNumText = Label("HammerNum", bg.transform, "");
            Set(egg, "eventMask", UI("EventMask", bg.transform));
            egg.petAboutPanel = about;
            egg.thirdPanelTransform = main.thirdPanel;
            egg.goldManager = main.goldManager;
            // egg.shopObj is the same shop instance that the map's shop button activates.
            egg.shopObj = shop;
            // The popup prefabs are loaded, not instantiated. The manager receives the prefab
            // objects themselves.
            egg.goldPrefab = (GameObject)Resources.Load(GoldPopup);
            egg.propsPrefabs = (GameObject)Resources.Load(PropsPopup);
            egg.petPrefab = (GameObject)Resources.Load(PetPopup);
            // After wiring the panel is hidden; in this file only the map's egg button, wired in
            // AddToMain, turns it on.
            panel.SetActive(false);
            return panel;
        }

        // ---------------- success-egg panel (from level 20) ----------------

        static GameObject BuildSucessEggPanel(Transform canvas, MainCtr main, PetAboutPanel about)
        {
            GameObject panel = UI("SucessEggPanel", canvas);
            // Unlike the egg panel, this one tags its root, and its Animator carries a second
            // event on the out clip.
            panel.tag = "sucessegg";
            Animator anim = panel.AddComponent<Animator>();
            Host.AddAnimationEvent(anim, EntryClip.Entry, 0f, "StartReset");
            // End is called at time 0.5 of the out clip, in addition to StartReset at the start of
            // the entry clip.
            Host.AddAnimationEvent(anim, "out", 0.5f, "End");
            panel.AddComponent<EntryClip>();
            panel.AddComponent<SucessEggPanel>();

            GameObject bg = UI("Bg", panel.transform);
            Sounds(bg, 1);
            SucessEggManager egg = bg.AddComponent<SucessEggManager>();
            egg.eggs = Eggs(bg.transform);
            Btn("BtnBack", bg.transform).onClick.AddListener(main.CanMoveMap);
            // btnHammer is a plain UI object here, not a Button like the egg panel's buy-hammer
            // and nine-open buttons.
            egg.btnHammer = UI("BtnHammer", bg.transform);
            // the prefab's label shows the three hammers a win gives; the manager rewrites it per egg
            egg.hammerNumText = Label("HammerNum", bg.transform, "X 3");
            Set(egg, "eventMask", UI("EventMask", bg.transform));
            // The manager is handed the root's Animator, the one carrying the out event, and the
            // get-all bundle built under Bg.
            Set(egg, "animEggPanel", anim);
            Set(egg, "getAllPanel", BuildGetAll(bg.transform));
            egg.petAboutPanel = about;
            egg.thirdPanelTransform = main.thirdPanel;
            egg.goldManager = main.goldManager;
            // No shopObj is set here, unlike the egg panel.
            egg.goldPrefab = (GameObject)Resources.Load(GoldPopup);
            egg.propsPrefabs = (GameObject)Resources.Load(PropsPopup);
            egg.petPrefab = (GameObject)Resources.Load(PetPopup);
            panel.SetActive(false);
            return panel;
        }

        // The rest of the eggs as a bundle (purchase 6); tag "getall" for GYPay.PayRes.
        static GetAllItems BuildGetAll(Transform parent)
        {
            GameObject go = UI("GetAllPanel", parent);
            go.tag = "getall";
            GetAllItems all = go.AddComponent<GetAllItems>();
            // Both props icons, eggProps0 and eggProps, are an Image plus EggPanelProps with the
            // same five prop sprites. The labels start empty and the panel starts hidden.
            all.petIcon = Img("PetIcon", go.transform);
            all.skillIcon = Img("SkillIcon", go.transform);
            all.petName = Label("PetName", go.transform, "");
            all.eggProps0 = PropsIcon(UI("Props0", go.transform));
            all.eggProps = PropsIcon(UI("Props", go.transform));
            all.propName = Label("PropName", go.transform, "");
            all.goldNum = Label("GoldNum", go.transform, "");
            all.btnGetAll = Btn("BtnGetAll", go.transform);
            go.SetActive(false);
            return all;
        }

        // Nine eggs with their "regg" siblings under one parent (the managers' popup positions keep
        // their script default).
        static GameObject[] Eggs(Transform parent)
        {
            // Each egg is a Button named Egg1 to Egg9, with one-based names in a zero-based array,
            // so eggs[0] is Egg1. Each gets its own Animator, Sounds, and a BtnOpenEgg whose
            // shadow is a Shadow child.
            GameObject[] eggs = new GameObject[9];
            for (int i = 0; i < 9; i++)
            {
                GameObject egg = Btn("Egg" + (i + 1), parent).gameObject;
                egg.AddComponent<Animator>();
                Sounds(egg, 2);
                egg.AddComponent<BtnOpenEgg>().shadow = UI("Shadow", egg.transform);
                eggs[i] = egg;
            }
            // The regg objects come in a second loop, so the sibling order is Egg1 to Egg9, then
            // regg1 to regg9. They are not stored anywhere here.
            for (int i = 0; i < 9; i++)
            {
                UI("regg" + (i + 1), parent);
            }
            return eggs;
        }

        // The pet card: name, icon, colour background and magic, skill icon and text, confirm.
        static PetAboutPanel BuildPetAbout(Transform parent)
        {
            GameObject go = UI("PetAboutPanel", parent);
            PetAboutPanel about = go.AddComponent<PetAboutPanel>();
            about.petBg = Img("PetBg", go.transform);
            about.petMagic = Img("PetMagic", go.transform);
            about.petIcon = Img("PetIcon", go.transform);
            about.skillIocn = Img("SkillIcon", go.transform);
            about.petName = Label("PetName", go.transform, "");
            about.petAbout = Label("PetAbout", go.transform, "");
            Set(about, "btnConfirm", Btn("BtnConfirm", go.transform));
            // Backgrounds and magics are loaded by Letters[0] to Letters[4], so index i of
            // bgSprite and magicSprite belongs to the same letter. Letters needs at least five
            // entries.
            Sprite[] bgs = new Sprite[5], magics = new Sprite[5];
            for (int i = 0; i < 5; i++)
            {
                bgs[i] = Host.Sprite("petbg_" + Letters[i]);
                magics[i] = Host.Sprite("magic_" + Letters[i]);
            }
            Set(about, "bgSprite", bgs);
            Set(about, "magicSprite", magics);
            // The card starts hidden under main.thirdPanel. Both egg managers and every pet page
            // receive this one instance.
            go.SetActive(false);
            return about;
        }

        // ---------------- egg popups (prefabs): their clip ends with MoveEnd ----------------

        static GameObject Popup(string name)
        {
            // Popups are built with a null parent, as prefabs. MoveEnd sits at time 1 of
            // EntryClip.Entry, later than the panels' time-0 StartReset.
            GameObject go = UI(name, null);
            Animator anim = go.AddComponent<Animator>();
            Host.AddAnimationEvent(anim, EntryClip.Entry, 1f, "MoveEnd");
            go.AddComponent<EntryClip>();
            return go;
        }

        static GameObject BuildGoldPopup()
        {
            GameObject go = Popup("EggGold");
            go.AddComponent<EggPanelGold>();
            // The Num label is not assigned to any field here.
            Label("Num", go.transform, "");
            return go;
        }

        static GameObject BuildPropsPopup()
        {
            GameObject go = Popup("EggProps");
            // PropsIcon puts the Image, EggPanelProps and the five prop sprites on the popup root
            // itself.
            PropsIcon(go);
            return go;
        }

        static GameObject BuildPetPopup()
        {
            GameObject go = Popup("EggPetIcon");
            // The pet popup is only an Image with EggPanelPetIcon; no sprite is set here.
            go.AddComponent<Image>();
            go.AddComponent<EggPanelPetIcon>();
            return go;
        }

        // Props icons 0-4: hammer, brush, magic, refresh, swap.
        static EggPanelProps PropsIcon(GameObject go)
        {
            go.AddComponent<Image>();
            EggPanelProps props = go.AddComponent<EggPanelProps>();
            Sprite[] icons = new Sprite[5];
            for (int i = 0; i < 5; i++)
            {
                // Sprites prop0 to prop4 fill icon in order, so an icon index matches the
                // numbering in the comment above.
                icons[i] = Host.Sprite("prop" + i);
            }
            Set(props, "icon", icons);
            return props;
        }

        // ---------------- pet panel ----------------

        static PetPanelManager BuildPetPanel(Transform canvas, PetAboutPanel about)
        {
            GameObject panel = UI("PetPanel", canvas);
            panel.tag = "petpanel";
            // The pet panel gets its own AudioSource and the petpanel tag on its root.
            panel.AddComponent<AudioSource>();
            PetPanelManager manager = panel.AddComponent<PetPanelManager>();
            Transform bg = UI("Bg", panel.transform).transform;
            UI("About", bg);

            // All three arrays have five slots, one per colour, and index c names objects through
            // Colours[c]. Colours needs at least five entries.
            manager.ImgBgs = new Image[5];
            manager.Toggles = new Toggle[5];
            manager.petPanelCtr = new PetPanelPetCtr[5];
            for (int c = 0; c < 5; c++)
            {
                manager.ImgBgs[c] = Img("Bg" + Colours[c], bg);
                manager.Toggles[c] = UI("Tab" + Colours[c], bg).AddComponent<Toggle>();
            }
            // Tab 0, the first colour, starts on.
            manager.Toggles[0].isOn = true;
            // No receiver is set, so switching colour tabs only turns the other toggles off and
            // sends no message.
            panel.AddComponent<TabGroup>().toggles = manager.Toggles;

            GameObject scroll = UI("PetScroll", bg);
            manager.petScroll = (RectTransform)scroll.transform;
            manager.scBar = UI("Scrollbar", bg).AddComponent<Scrollbar>();
            PetPanelScroll swipe = scroll.AddComponent<PetPanelScroll>();
            // PetPanelScroll gets the same scrollbar and the same Toggles array instance as the
            // manager, so both act on the same five tabs.
            swipe.scBar = manager.scBar;
            swipe.buttomToggle = manager.Toggles;
            for (int c = 0; c < 5; c++)
            {
                // Pages are created in colour order as the only children of PetScroll, so page c's
                // sibling index matches Toggles[c] and ImgBgs[c].
                manager.petPanelCtr[c] = PetPage(scroll.transform, c, about);
            }

            // This only deactivates the panel; AddToMain adds a second listener on this button
            // that frees the map.
            Close(Btn("BtnClose", bg), panel);
            panel.SetActive(false);
            return manager;
        }

        // One colour page (named by colour, as PetPanelPetCtr reads it): four pets with icon, name, see, buy.
        static PetPanelPetCtr PetPage(Transform parent, int colour, PetAboutPanel about)
        {
            GameObject page = UI(Colours[colour], parent);
            PetPanelPetCtr ctr = page.AddComponent<PetPanelPetCtr>();
            ctr.petAboutPanel = about;
            ctr.petName = new Text[4];
            ctr.notGet = new GameObject[4];
            ctr.buttonMagic = new RectTransform[4];
            ctr.btnSee = new Button[4];
            ctr.btnBuy = new Button[4];
            for (int i = 0; i < 4; i++)
            {
                // A pet code is the colour's letter plus 0 to 3, so colour 0 gives Letters[0]
                // followed by 0, 1, 2 and 3. The code names the pet object, the BtnSee_ and
                // BtnBuy_ buttons, and the icon's petName.
                string code = Letters[colour] + i;
                Transform pet = UI(code, page.transform).transform;
                ctr.buttonMagic[i] = (RectTransform)UI("Magic", pet).transform;
                // The icon sits inside the Magic RectTransform. Its PetPanelIconSet holds the pet
                // code that ShowPanels prints for icons drawn in colour.
                Img("Icon", ctr.buttonMagic[i]).gameObject.AddComponent<PetPanelIconSet>().petName = code;
                ctr.petName[i] = Label("Name", pet, "");
                ctr.notGet[i] = UI("NotGet", pet);
                ctr.btnSee[i] = Btn("BtnSee_" + code, pet);
                ctr.btnBuy[i] = Btn("BtnBuy_" + code, pet);
            }
            return ctr;
        }

        // ---------------- shop (Prefabs/ShopPanel) ----------------

        static GameObject BuildShop()
        {
            // As a prefab the root has no parent; AddToMain instantiates it and parents it under
            // the canvas.
            GameObject root = UI("ShopPanel", null);
            root.tag = "shoppanel";
            Shop shop = root.AddComponent<Shop>();
            Toggle gold = UI("TabGold", root.transform).AddComponent<Toggle>();
            Toggle gift = UI("TabGift", root.transform).AddComponent<Toggle>();
            gold.isOn = true;
            // Here TabGroup has a receiver. Turning TabGold on sends ShowGold to the shop root and
            // TabGift sends ShowItem, with messages[k] matching toggles[k].
            TabGroup tabs = root.AddComponent<TabGroup>();
            tabs.toggles = new[] { gold, gift };
            tabs.receiver = root;
            tabs.messages = new[] { "ShowGold", "ShowItem" };

            GameObject goldItem = UI("GoldItem", root.transform);
            string[] packs = { "62", "188", "340", "1568" };
            for (int i = 0; i < 4; i++)
            {
                // The pack numbers only name the buttons; payPoint is the loop index, so BtnGold62
                // is pay point 0 and BtnGold1568 is 3.
                Btn("BtnGold" + packs[i], goldItem.transform).gameObject.AddComponent<BuyItem>().payPoint = i;
            }
            GameObject giftItem = UI("GiftItem", root.transform);
            // The all-pets gift uses pay point 11. The gift page starts hidden, matching the gold
            // tab starting on.
            Btn("BtnAllPet", giftItem.transform).gameObject.AddComponent<BuyItem>().payPoint = 11;
            giftItem.SetActive(false);

            Set(shop, "goldToggle", gold);
            Set(shop, "giftToggle", gift);
            Set(shop, "goldItem", goldItem);
            Set(shop, "giftItem", giftItem);
            Close(Btn("BtnClose", root.transform), root);
            return root;
        }

        // ---------------- leaderboard (on the level's success panel) ----------------

        public static void BuildList(Transform parent)
        {
            // out of sight, where ListManager puts it back (x 0 is out)
            GameObject go = UI("List", parent, -543.93f, 19.23f);
            ListManager list = go.AddComponent<ListManager>();
            list.btnList = Btn("BtnList", go.transform);
            // The list button's own Image is the btnListText target, alongside the openSprite and
            // closeSprite loaded next.
            Set(list, "btnListText", list.btnList.gameObject.AddComponent<Image>());
            list.openSprite = Host.Sprite("listopen");
            list.closeSprite = Host.Sprite("listclose");
            list.WorldList = UI("WorldList", go.transform).AddComponent<Toggle>();
            list.FriendList = UI("FriendList", go.transform).AddComponent<Toggle>();
            // World is the default tab. This TabGroup has no receiver, so tab changes only turn
            // the other toggle off.
            list.WorldList.isOn = true;
            go.AddComponent<TabGroup>().toggles = new[] { list.WorldList, list.FriendList };

            GameObject items = UI("Items", go.transform);
            SetListItem set = items.AddComponent<SetListItem>();
            set.loadingText = Label("Loading", items.transform, "加载中...").gameObject;
            // Ten rows, Item0 to Item9, are created with index, name and points labels. Only the
            // loading label is stored on SetListItem here, not the rows.
            for (int i = 0; i < 10; i++)
            {
                GameObject row = UI("Item" + i, items.transform);
                ListItem item = row.AddComponent<ListItem>();
                item.index = Label("Index", row.transform, "");
                item.userName = Label("Name", row.transform, "");
                item.points = Label("Points", row.transform, "");
            }
            list.setList = set;
        }

        // ---------------- commands ----------------

        // reward TYPE VALUE: the service dispatches a reward to the game's registered callback.
        static string Reward(string[] args)
        {
            double value;
            // This needs exactly two arguments and parses the number with the invariant culture,
            // so "1.5" works on any locale and "1,5" is rejected. For example, reward gold 100
            // dispatches typeId gold with value 100.
            if (args.Length != 2 || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return "usage: reward TYPE VALUE\n";
            KTPlay.KTPlayRewardsItem item = new KTPlay.KTPlayRewardsItem();
            item.typeId = args[0];
            item.value = value;
            // An empty string means success; a false return from the dispatch is reported as no
            // callback registered.
            return KTPlay.DispatchRewards(item) ? "" : "no rewards callback registered\n";
        }

        // swipe PATH DX [DY]: a drag of DX, DY screen pixels on a UI object (begin drag, a scroll view's content moved, end drag).
        static string Swipe(string[] args)
        {
            // dy stays 0 unless a third argument is given and parses, so swipe Path 120 drags 120
            // pixels right with no vertical movement.
            float dx, dy = 0;
            if (args.Length < 2 || args.Length > 3 || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                || (args.Length == 3 && !float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)))
                return "usage: swipe PATH DX [DY]\n";
            GameObject go = Host.Find(args[0]);
            // A null from Host.Find ends the command with this message before any handler runs.
            if (go == null) return "no active object: " + args[0] + "\n";
            // The drag starts at the screen centre. On a 1080x1920 screen, swipe X -200 50 begins
            // at (540, 960) and ends at (340, 1010) with delta (-200, 50).
            Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
            PointerEventData begin = new PointerEventData();
            begin.position = from;
            PointerEventData end = new PointerEventData();
            end.position = from + new Vector2(dx, dy);
            end.delta = new Vector2(dx, dy);
            // The order mirrors a real drag. Every begin-drag handler on the object runs first,
            // then a single OnDrag only if the object has a ScrollRect, then every end-drag
            // handler. Handlers on children or parents are not called.
            foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(begin);
            ScrollRect scroll = go.GetComponent<ScrollRect>();
            if (scroll != null) scroll.OnDrag(end);
            foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(end);
            return "";
        }

        // `show`: the pet panel's page and the pets shown in colour; the shop's tab.
        static string ShowPanels()
        {
            // Each section is added only when its component is found, so with nothing built the
            // result is empty.
            string s = "";
            PetPanelManager pets = Find<PetPanelManager>();
            if (pets != null)
            {
                string owned = "";
                foreach (PetPanelIconSet icon in pets.GetComponentsInChildren<PetPanelIconSet>())
                {
                    // An icon counts as in colour only when its Image's red channel is exactly 1;
                    // any other value, such as a grey tint, leaves it out.
                    if (icon.GetComponent<Image>().color.r == 1f) owned += " " + icon.petName;
                }
                // The scroll value prints with at most two decimals in the invariant culture, so
                // 0.333 prints 0.33 and 1 prints 1.
                s += "pet panel: scroll " + pets.scBar.value.ToString("0.##", CultureInfo.InvariantCulture) + ", in colour:" + owned + "\n";
            }
            PetAboutPanel card = Find<PetAboutPanel>();
            if (card != null)
            {
                s += "pet card: " + card.petName.text + (card.petIcon.color.r == 1f ? "" : " (grey)") + "\n";
            }
            ListManager list = Find<ListManager>();
            if (list != null)
            {
                // Only an anchored x of exactly 0 reports out; any other position reports in. With
                // neither toggle on the tab reads no.
                s += "leaderboard: " + (((RectTransform)list.transform).anchoredPosition.x == 0 ? "out" : "in")
                    + ", " + (list.WorldList.isOn ? "world" : list.FriendList.isOn ? "friends" : "no") + " tab\n";
            }
            Shop shop = Find<Shop>();
            if (shop != null)
            {
                // The tab is read from whether the direct child GoldItem is active, not from the
                // toggles.
                s += "shop: " + (shop.transform.FindChild("GoldItem").gameObject.activeSelf ? "gold" : "gift") + " tab\n";
            }
            return s;
        }

        /// <summary>
        /// Searches Host.Roots in order and returns the first match found. GetComponentInChildren
        /// only returns components on active objects, so a hidden panel's section is left out of
        /// show.
        /// </summary>
        static T Find<T>() where T : Component
        {
            foreach (GameObject root in Host.Roots())
            {
                T c = root.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return null;
        }

        // A close button (inspector wiring: GameObject.SetActive(false) on the panel).
        static void Close(Button button, GameObject panel)
        {
            // The listener is bound to this ClosePanel's Close, so changing close.panel later
            // changes which object the button hides.
            ClosePanel close = button.gameObject.AddComponent<ClosePanel>();
            close.panel = panel;
            button.onClick.AddListener(close.Close);
        }
    }

    // Stands for a ToggleGroup: turning one toggle on turns the others off; with a receiver, the toggle
    // turned on also sends its message (the inspector's onValueChanged wiring).
    public class TabGroup : MonoBehaviour
    {
        public Toggle[] toggles;
        public GameObject receiver;
        /// <summary>
        /// messages is read only when receiver is set, and it then needs an entry for every toggle
        /// index.
        /// </summary>
        public string[] messages;

        void Awake()
        {
            for (int i = 0; i < toggles.Length; i++)
            {
                // k copies i so each lambda keeps its own index; a for-loop variable is shared, so
                // capturing i would give every listener the index value left when the loop ends.
                int k = i;
                toggles[k].onValueChanged.AddListener(on => Turned(k, on));
            }
        }

        void Turned(int k, bool on)
        {
            // Only a toggle turning on acts. The other toggles being set off re-enter Turned with
            // false and return at once. Turning the current tab off by itself leaves every tab
            // off.
            if (!on) return;
            for (int j = 0; j < toggles.Length; j++)
            {
                if (j != k) toggles[j].isOn = false;
            }
            // The message goes by SendMessage to the receiver object, chosen by the index of the
            // toggle that turned on.
            if (receiver != null) receiver.SendMessage(messages[k]);
        }
    }

    // Stands for a close button's inspector call GameObject.SetActive(false).
    public class ClosePanel : MonoBehaviour
    {
        /// <summary>
        /// panel must be set before Close runs.
        /// </summary>
        public GameObject panel;

        public void Close()
        {
            panel.SetActive(false);
        }
    }
}
