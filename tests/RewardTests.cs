// Jobs 11, 12, 14-18 (energy panel with job 7's no-energy tap, shop, pet panel, eggs, success eggs, leaderboard,
// community and rewards) through the player's scenes, then the rules behind them: the egg draws, hammers for gold,
// each pay point's reward on a payment the test makes, the leaderboard order and "Gold" rewards.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using XiaochuPlayer;

/// <summary>
/// Payments are refused unless a test queues one with Biller.PayNextPurchaseForTest, so the job
/// tests see "not paid" logs and the rule tests see rewards.
/// </summary>
public class RewardTests : PlayerSession
{
    // ---------- helpers ----------

    // The player's commands, none of them refused and none throwing.
    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            string output = Commands.Run(line);
            // "no active" in a command's output marks a refused command, for example a tap on an
            // object that is not active.
            Assert.DoesNotContain("no active", output);
        }
        // Checked after all the lines, so an exception or a failed SendMessage from any of them
        // fails the test.
        Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Exception") || l.StartsWith("SendMessage"));
    }

    // The map after a level: the level just played and the hammers it gave.
    static void MapAfter(string level, int hammers)
    {
        // The statics are set as a finished level leaves them; the map reads them when it loads
        // and opens the matching egg panel.
        DataManager.level = level;
        DataManager.hammerNum = hammers;
        Run("scene main", "wait 1");
    }

    static bool Active(string path)
    {
        return Host.Find(path) != null;
    }

    static bool Logged(string part)
    {
        return Host.Logs.Exists(l => l.Contains(part));
    }

    static int Gold { get { return DataManager.GetGold(); } }

    static bool Owned(string pet)
    {
        // The first letter's place in "prgby" picks the colour and the digit picks the pet within
        // it: "y3" is colour 4, pet 3, owned when that entry is "1".
        return DataManager.GetPet("prgby".IndexOf(pet[0]))[pet[1] - '0'] == "1";
    }

    static int OwnedCount()
    {
        int n = 0;
        // Five colours with four pets each give 20 possible pets.
        foreach (string c in new[] { "p", "r", "g", "b", "y" }) for (int i = 0; i < 4; i++) if (Owned(c + i)) n++;
        return n;
    }

    static BtnOpenEgg[] Eggs(string panel)
    {
        List<BtnOpenEgg> eggs = new List<BtnOpenEgg>();
        // Each egg panel has Egg1 to Egg9 under Bg.
        for (int i = 1; i <= 9; i++)
        {
            eggs.Add(Host.Find(panel + "/Bg/Egg" + i).GetComponent<BtnOpenEgg>());
        }
        return eggs.ToArray();
    }

    // ---------- one per job ----------

    [Fact]
    public void Job11_NoEnergyOpensTheEnergyPanelAlsoOnALevelTap_ItsPurchasesAreRefused()
    {
        // With no energy the energy panel is already open when the map loads.
        Saved("maxlevel", 3, "enery", 0, "enerydef", -1);
        Run("scene main", "wait 1");
        GameObject panel = Host.Find("Canvas/EneryPanel");
        Assert.NotNull(panel);

        // tapping a level with no energy opens it again instead of the start panel (job 7)
        panel.SendMessage("End");   // its out clip's event
        // End hides the panel, so the level tap below has to open it again.
        Assert.False(panel.activeSelf);
        Run("tap star1/1");
        Assert.True(panel.activeSelf);
        // The start panel stays off screen.
        Assert.Equal(-2000f, ((RectTransform)Host.Find("Canvas/StartGame").transform).anchoredPosition.x);

        // Neither button has a payment queued, so points 8 and 10 are both logged as not paid.
        Run("tap BtnAddFiveEnery", "tap BtnAddEneryUp", "wait 0.5");

        Assert.True(Logged("purchase 8 not paid"));
        Assert.True(Logged("purchase 10 not paid"));
        Assert.True(Active("EneryPanel"));
        Assert.Equal(0, DataManager.GetEneryNum());
        // The maximum is still the default 5, and no waiting overlay is left behind.
        Assert.Equal(5, PlayerPrefs.GetInt("maxenery", 5));
        Assert.False(Active("BuyWait"));
    }

    [Fact]
    public void Job12_ShopSwitchesTabsAndRefusesEveryPurchase()
    {
        Saved("maxlevel", 3, "gold", 10, "golddef", 18);
        Run("scene main", "wait 1", "tap BtnShop", "wait 0.2");
        Assert.True(Active("ShopPanel/GoldItem"));
        Assert.False(Active("ShopPanel/GiftItem"));

        // The four gold packs are pay points 0 to 3 and all pets is point 11.
        Run("tap BtnGold62", "tap BtnGold188", "tap BtnGold340", "tap BtnGold1568", "tap TabGift", "wait 0.2");
        Assert.False(Active("ShopPanel/GoldItem"));
        Run("tap BtnAllPet", "wait 0.2");

        for (int point = 0; point < 4; point++)
        {
            Assert.True(Logged("purchase " + point + " not paid"));
        }
        Assert.True(Logged("purchase 11 not paid"));
        // Refused purchases leave the gold at 10, both in the save and on the label.
        Assert.Equal(10, Gold);
        Assert.Equal("10", TextOf("Canvas/Gold/GoldNum"));
        Assert.Equal(0, PlayerPrefs.GetInt("havaallpet", 0));
    }

    [Fact]
    public void Job14_PetPanelPagesCardsAndARefusedPetPurchase()
    {
        Saved("maxlevel", 3);
        Run("scene main", "wait 1", "tap BtnPet", "wait 0.5");
        PetPanelManager panel = Host.Find("PetPanel").GetComponent<PetPanelManager>();

        Run("tap TabBlue", "wait 0.5");
        // Pages step by 0.25 on the scroll bar: the blue tab is at 0.75, and a swipe back one page
        // reaches 0.5, whose toggle (index 2) is the one on.
        Assert.Equal(0.75f, panel.scBar.value, 3);
        Run("swipe PetScroll 100", "wait 0.5");
        Assert.Equal(0.5f, panel.scBar.value, 3);
        Assert.True(panel.Toggles[2].isOn);
        Assert.False(panel.Toggles[3].isOn);

        // green 2 is owned from the start: in colour; the rest grey
        Run("tap BtnSee_g2", "wait 0.2");
        Assert.Equal("小木桩", TextOf("PetAboutPanel/PetName"));
        Assert.Equal("技能:横向炸弹,与同色砖块三连引爆左右四格", TextOf("PetAboutPanel/PetAbout"));
        // An owned pet's icon is in full colour (red 1); an unowned one is greyed to 0.5.
        Assert.Equal(1f, Host.Find("PetAboutPanel/PetIcon").GetComponent<Image>().color.r);
        Run("tap BtnConfirm", "tap BtnSee_p3", "wait 0.2");
        Assert.Equal("地狱犬", TextOf("PetAboutPanel/PetName"));
        Assert.Equal(0.5f, Host.Find("PetAboutPanel/PetIcon").GetComponent<Image>().color.r);

        // the buy buttons are hidden; their click starts purchase 5, refused
        Button buy = panel.petPanelCtr[0].btnBuy[3];
        Assert.False(buy.gameObject.activeSelf);
        buy.onClick.Invoke();
        Assert.True(Logged("purchase 5 not paid"));
        Assert.False(Owned("p3"));
    }

    [Fact]
    public void Job15_EggsOpenWithHammersAndPayOutThenBackAppears()
    {
        Saved("maxlevel", 7, "gold", 0, "golddef", -2);
        // Level 6 with three hammers: the map opens the egg panel, with Back hidden while hammers
        // remain.
        MapAfter("6", 3);
        Assert.True(Active("EggPanel"));
        Assert.Equal("X 3", TextOf("EggPanel/Bg/HammerNum"));
        Assert.False(Active("EggPanel/Bg/BtnBack"));

        Run("tap Egg1", "wait 0.5", "tap Egg5", "wait 0.5", "tap Egg9", "wait 0.5");
        Assert.Equal(new[] { true, false, false, false, true, false, false, false, true }, Array.ConvertAll(Eggs("EggPanel"), e => e.isOpen));
        // Three eggs each paying 1 to 3 gold give a total from 3 to 9.
        Assert.InRange(Gold, 3, 9);
        Assert.Equal("X 0", TextOf("EggPanel/Bg/HammerNum"));
        // The last hammer used, Back appears.
        Assert.True(Active("EggPanel/Bg/BtnBack"));

        // no hammer left: the egg stays shut; nine at once is purchase 4, refused
        Run("tap Egg2", "tap BtnNineOpen", "wait 2");
        // With no hammer left, Egg2 does not open.
        Assert.False(Eggs("EggPanel")[1].isOpen);
        Assert.True(Logged("purchase 4 not paid"));
        Assert.InRange(Gold, 3, 9);

        Run("tap EggPanel/Bg/BtnBack", "wait 0.1");
        Assert.False(Active("EggPanel"));
    }

    [Fact]
    public void Job16_SucessEggsOpenTheRestAndOfferThemAsARefusedBundle()
    {
        Saved("maxlevel", 21, "gold", 0, "golddef", -2);
        // Level 20 opens the success egg panel instead of the normal one.
        MapAfter("20", 3);
        Assert.True(Active("SucessEggPanel"));

        Run("tap Egg2", "wait 0.5", "tap Egg4", "wait 0.5", "tap Egg6", "wait 0.5");
        int gold = Gold;
        Assert.InRange(gold, 3, 9);
        Assert.Equal("X 0", TextOf("SucessEggPanel/Bg/HammerNum"));
        // With the hammers spent the hammer button is gone.
        Assert.False(Active("BtnHammer"));

        // 2.5 s later the other six open; 2.5 s after that the bundle is offered
        Run("wait 3");
        // 2.5 s after the third egg the other six open by themselves; the bundle panel then
        // follows after another 2.5 s.
        Assert.All(Eggs("SucessEggPanel"), e => Assert.True(e.isOpen));
        Run("wait 2.5");
        Assert.True(Active("GetAllPanel"));
        Assert.StartsWith("金币X", TextOf("GetAllPanel/GoldNum"));

        Run("tap BtnGetAll", "wait 0.2");
        Assert.True(Logged("purchase 6 not paid"));
        // The refused bundle leaves the gold unchanged and its panel open.
        Assert.Equal(gold, Gold);
        Assert.True(Active("GetAllPanel"));

        Run("tap SucessEggPanel/Bg/BtnBack", "wait 1");
        Assert.False(Active("SucessEggPanel"));
    }

    [Fact]
    public void Job17_LeaderboardListsReportedScoresBestFirstAndFriendsAfterSignIn()
    {
        // Two other players' scores go onto the same board the win reports to.
        string board = DataManager.leaderBoard + "1";
        // The player's saved best, 500, is reported only once the player has signed in.
        Saved("levelMaxPoints1", 500);
        KTPlayLeaderboard.Report("阿明", 900, board);
        KTPlayLeaderboard.Report("小红", 300, board);
        Run("scene game", "wait 1");
        // Starts the success sequence directly with no delay, as a win would.
        Game.StartCoroutine(Game.ShowGameSucess(0f));    // as a win does: the score is reported, the panel shows
        Run("wait 0.5", "tap BtnList", "wait 0.5");

        Assert.Equal(0f, ((RectTransform)Host.Find("SucessPanel/List").transform).anchoredPosition.x, 2);
        Assert.Equal("阿明", TextOf("List/Items/Item0/Name"));
        Assert.Equal("900", TextOf("List/Items/Item0/Points"));
        Assert.Equal("小红", TextOf("List/Items/Item1/Name"));
        // The third row is the guest entry.
        Assert.Equal(KTPlayLeaderboard.Guest, TextOf("List/Items/Item2/Name"));
        Assert.False(Active("List/Items/Loading"));

        // friends: sign-in first, then the player's best is reported and listed alone
        Assert.False(KTAccountManager.IsLoggedIn());
        Run("tap FriendList", "wait 0.2");
        // Tapping the friend list signs the player in first, then lists only the player's own 500.
        Assert.True(KTAccountManager.IsLoggedIn());
        Assert.Equal("我", TextOf("List/Items/Item0/Name"));
        Assert.Equal("500", TextOf("List/Items/Item0/Points"));

        // world again: the player's 500 ranks second; from the fourth row the rank shows
        Run("tap WorldList", "wait 0.2");
        string[] rows = new string[4];
        for (int i = 0; i < 4; i++)
        {
            rows[i] = TextOf("List/Items/Item" + i + "/Index") + "|" + TextOf("List/Items/Item" + i + "/Name") + "|" + TextOf("List/Items/Item" + i + "/Points");
        }
        // The world list is sorted best first, 900, 500, 300, 0, and the rank number is written
        // only from the fourth row on.
        Assert.Equal(new[] { "|阿明|900", "|我|500", "|小红|300", "4|" + KTPlayLeaderboard.Guest + "|0" }, rows);
    }

    [Fact]
    public void Job18_CommunityShareAndOnlyGoldRewardsAreCredited()
    {
        Saved("maxlevel", 3, "gold", 10, "golddef", 18);
        Run("scene main", "wait 1", "tap BtnShequ", "tap BtnShare", "tap BtnDuihuanma");
        Assert.True(Logged("community window opened"));
        // The share button logs its screenshot text.
        Assert.True(Logged("screenshot shared: 快来看看吧~~~~"));

        Run("reward Gold 50", "wait 1");
        // A Gold reward of 50 raises the saved 10 to 60 and updates the label.
        Assert.Equal(60, Gold);
        Assert.Equal("60", TextOf("Canvas/Gold/GoldNum"));
        Run("reward Diamond 20", "reward Gold 2.9", "wait 1");
        // Diamond is not credited, and a Gold reward of 2.9 adds 2, giving 62.
        Assert.Equal(62, Gold);
        Assert.Equal("62", TextOf("Canvas/Gold/GoldNum"));
    }

    // ---------- the rules ----------

    [Fact]
    public void RandonmEgg_GoldOnlyOutsideSureLevels_SurePetOnThirdEggOncePerSave()
    {
        // Each call makes a fresh component, so no draw state carries over between eggs.
        RandonmEgg Egg() { return new GameObject("egg").AddComponent<RandonmEgg>(); }

        foreach (string level in new[] { "1", "4", "6", "8", "10", "13", "15", "18" })
        {
            DataManager.level = level;
            RandonmEgg re = Egg();
            // On these levels five draws in a row all come out as type 2.
            for (int i = 0; i < 5; i++) Assert.Equal(2, re.GetRewardType());
        }

        string[] sure = { "5", "9", "14", "19" };
        string[] pets = { "y0", "r1", "b3", "p0" };
        for (int k = 0; k < 4; k++)
        {
            DataManager.level = sure[k];
            Assert.Equal(3, Egg().GetGoldType());
            RandonmEgg re = Egg();
            // On a level with a fixed pet the gold type is 3 and the draws are 2, 2, 0: the third
            // egg gives that level's pet and saves the hasgetlevel flag.
            Assert.Equal(new[] { 2, 2, 0 }, new[] { re.GetRewardType(), re.GetRewardType(), re.GetRewardType() });
            Assert.Equal(pets[k], re.getPet());
            Assert.Equal(1, PlayerPrefs.GetInt("hasgetlevel" + sure[k] + "pet", 0));

            // once taken: the third egg is gold, gold is 1-3 and the pet comes from the rest
            RandonmEgg again = Egg();
            // With the flag saved, a new egg draws 2 on all three, and its pet comes from those
            // other than g2 and the fixed level pets.
            Assert.Equal(new[] { 2, 2, 2 }, new[] { again.GetRewardType(), again.GetRewardType(), again.GetRewardType() });
            string pet = again.getPet();
            Assert.DoesNotContain(pet, new[] { "g2", "y0", "r1", "b3", "p0" });
            Assert.InRange(again.GetGoldType(), 1, 3);
        }

        // nine at once: one pet slot while pets are left, else a prop there
        DataManager.level = "20";
        int[] nine = Egg().GetNineOpenItem();
        // Nine-open has exactly one pet slot (0) while unowned pets are left, with every slot
        // between 0 and 2.
        Assert.Single(Array.FindAll(nine, t => t == 0));
        Assert.All(nine, t => Assert.InRange(t, 0, 2));
        foreach (string c in new[] { "purplepet", "redpet", "greenpet", "bluepet", "yellowpet" }) PlayerPrefs.SetString(c, "1,1,1,1");
        // With every pet owned the pet left is the string "null" and nine-open has no pet slot.
        Assert.Equal("null", Egg().GetLeftPet());
        Assert.DoesNotContain(0, Egg().GetNineOpenItem());
    }

    [Fact]
    public void EggPanel_OnASureLevelHidesNineOpenAndGuidesUntilThePetIsTaken()
    {
        Saved("maxlevel", 6);
        MapAfter("5", 3);
        // On level 5, which has a fixed pet, nine-open is hidden and the hammer guide is shown
        // until the pet is taken.
        Assert.False(Active("BtnNineOpen"));
        Assert.True(Active("GuidLevelGetHammer(Clone)"));

        Run("tap Egg1", "wait 0.5", "tap Egg2", "wait 0.5", "tap Egg3", "wait 2.5");
        Assert.True(Owned("y0"));
        Assert.Equal(1, PlayerPrefs.GetInt("hasgetlevel5pet", 0));
        // The third egg gives y0, saves the flag and shows the pet's card.
        Assert.Equal("木瓜公主", TextOf("PetAboutPanel/PetName"));
        Run("tap BtnConfirm", "tap EggPanel/Bg/BtnBack", "wait 0.1");
        Assert.False(Active("GuidLevelGetHammer(Clone)"));

        MapAfter("5", 3);
        // With the pet taken, level 5's egg panel shows nine-open again.
        Assert.True(Active("BtnNineOpen"));
    }

    [Fact]
    public void RandonmSucessEgg_SixSlotsHoldOnePetOnePropAndGold_OnlyTwoRandomDraws()
    {
        for (int n = 0; n < 50; n++)
        {
            // Fifty runs: six slots each time, with exactly one pet, one prop and four gold.
            int[] slots = new RandonmSucessEgg().GetOtherItem();
            Assert.Equal(6, slots.Length);
            Assert.Single(Array.FindAll(slots, t => t == 0));
            Assert.Single(Array.FindAll(slots, t => t == 1));
            Assert.Equal(4, Array.FindAll(slots, t => t == 2).Length);
        }
        foreach (string c in new[] { "purplepet", "redpet", "greenpet", "bluepet", "yellowpet" }) PlayerPrefs.SetString(c, "1,1,1,1");
        int[] noPet = new RandonmSucessEgg().GetOtherItem();
        // With every pet owned the pet slot becomes a second prop.
        Assert.Equal(2, Array.FindAll(noPet, t => t == 1).Length);
        Assert.DoesNotContain(0, noPet);

        RandonmSucessEgg re = new RandonmSucessEgg();
        re.GetRewardType();
        re.GetRewardType();
        // Only the first two draws are random; every draw after them is type 2.
        for (int i = 0; i < 20; i++) Assert.Equal(2, re.GetRewardType());
    }

    [Fact]
    public void BuyingHammers_ThirtyGoldForThreeFromMaxLevelFive_ElseTheShop()
    {
        Saved("maxlevel", 4, "gold", 100, "golddef", 198);
        MapAfter("4", 3);
        Run("tap BtnBuyHammer");
        // At maxlevel 4 the buy button changes nothing: the three hammers and 100 gold stay.
        Assert.Equal(3, DataManager.hammerNum);
        Assert.Equal(100, Gold);

        Saved("maxlevel", 6, "gold", 59, "golddef", 116);
        MapAfter("6", 0);
        Run("tap BtnEgg", "wait 0.2");
        Assert.True(Active("EggPanel/Bg/BtnBuyHammer/GoldIcon"));
        Run("tap BtnBuyHammer");
        Assert.Equal(3, DataManager.hammerNum);
        // At maxlevel 6 three hammers cost 30 gold, 59 - 30 = 29; the gold icon and Back are
        // hidden while hammers remain.
        Assert.Equal(29, Gold);
        Assert.Equal("X 3", TextOf("EggPanel/Bg/HammerNum"));
        Assert.False(Active("EggPanel/Bg/BtnBack"));
        Assert.False(Active("EggPanel/Bg/BtnBuyHammer/GoldIcon"));

        // three eggs of gold bring it back over 30, three more can't
        Run("tap Egg1", "tap Egg2", "tap Egg3", "wait 0.5");
        // 29 plus three eggs of 1 to 3 each gives 32 to 38.
        Assert.InRange(Gold, 32, 38);
        Run("tap BtnBuyHammer", "tap Egg4", "tap Egg5", "tap Egg6", "wait 0.5");
        // Buying again costs 30, leaving 2 to 8, and three more eggs give 5 to 17.
        Assert.InRange(Gold, 5, 17);
        Assert.False(Active("ShopPanel"));
        Run("tap BtnBuyHammer");
        // Below 30 gold, the buy button opens the shop and no hammers are added.
        Assert.True(Active("ShopPanel"));
        Assert.Equal(0, DataManager.hammerNum);
    }

    [Fact]
    public void PaidShop_GoldPacksAddTheirGold_AllPetsLockTheGiftTab()
    {
        Saved("maxlevel", 3);
        Run("scene main", "wait 1", "tap BtnShop");
        int[] packs = { 62, 188, 340, 1568 };
        int total = 0;
        for (int i = 0; i < 4; i++)
        {
            // Each payment is queued just before its tap, so that exactly one purchase is paid.
            Biller.PayNextPurchaseForTest();
            Run("tap BtnGold" + packs[i], "wait 0.1");
            total += packs[i];
            // Running totals: 62, 250, 590, 2158.
            Assert.Equal(total, Gold);
            Assert.Equal(total.ToString(), TextOf("Canvas/Gold/GoldNum"));
            Assert.False(Active("BuyWait"));
        }

        Run("tap TabGift");
        Biller.PayNextPurchaseForTest();
        Run("tap BtnAllPet", "wait 0.1");
        Assert.Equal(20, OwnedCount());
        Assert.Equal(1, PlayerPrefs.GetInt("havaallpet", 0));
        Assert.True(Active("ShopPanel/GoldItem"));
        // After all pets all 20 are owned, the gift tab can no longer be chosen and the gold tab
        // is shown.
        Assert.False(Host.Find("TabGift").GetComponent<Toggle>().interactable);
    }

    [Fact]
    public void PaidEnergy_FiveTenAndRaisedMaximum()
    {
        Saved("maxlevel", 3, "enery", 0, "enerydef", -1);
        Run("scene main", "wait 1");
        Biller.PayNextPurchaseForTest();
        Run("tap BtnAddFiveEnery", "wait 0.1");
        // Five energy paid takes 0 to 5 and closes the panel.
        Assert.Equal(5, DataManager.GetEneryNum());
        Assert.False(Active("EneryPanel"));

        Main.ShowBuyEneryPanel();
        Biller.PayNextPurchaseForTest();
        // This button is purchase 10 while the maximum is 5, and the paid purchase raises the
        // maximum to 10 and fills energy to it.
        Run("tap BtnAddEneryUp", "wait 0.1");    // at maximum 5: purchase 10
        Assert.Equal(10, DataManager.maxEnery);
        Assert.Equal(10, PlayerPrefs.GetInt("maxenery", 5));
        Assert.Equal(10, DataManager.GetEneryNum());

        Main.ShowBuyEneryPanel();
        Biller.PayNextPurchaseForTest();
        Run("tap BtnAddEneryUp", "wait 0.1");    // at maximum 10: purchase 9
        Assert.True(Logged("purchase 9 paid"));
        // At maximum 10 the same button is purchase 9, and energy reaches 20.
        Assert.Equal(20, DataManager.GetEneryNum());
    }

    [Fact]
    public void PaidEggs_NineOpenOpensEveryEgg_BundleGrantsPetPropAndGold_PetBuyAddsThePet()
    {
        Saved("maxlevel", 21, "gold", 0, "golddef", -2);
        MapAfter("6", 3);
        int pets = OwnedCount();
        Biller.PayNextPurchaseForTest();
        Run("tap BtnNineOpen");
        // one egg every 0.3 s; a pet's card holds the run until it is confirmed
        for (int i = 0; i < 40; i++)
        {
            // Each round either confirms a pet card, which holds the run, or waits 0.5 s; 40
            // rounds cover nine eggs at one every 0.3 s.
            Run(Active("PetAboutPanel") ? "tap BtnConfirm" : "wait 0.5");
        }
        Assert.All(Eggs("EggPanel"), e => Assert.Contains("open", Host.Triggers(e.GetComponent<Animator>())));
        Assert.Equal(pets + 1, OwnedCount());
        // All nine eggs got the open trigger, one new pet was added, and the paid open left the
        // three hammers unused.
        Assert.Equal(3, DataManager.hammerNum);

        MapAfter("20", 3);
        Run("tap Egg1", "wait 0.5", "tap Egg2", "wait 0.5", "tap Egg3", "wait 6");
        Assert.True(Active("GetAllPanel"));
        int gold = Gold;
        // The bundle's gold is parsed from the label after its prefix.
        int bundle = int.Parse(TextOf("GetAllPanel/GoldNum").Substring("金币X".Length));
        string pet = TextOf("GetAllPanel/PetName");
        Biller.PayNextPurchaseForTest();
        Run("tap BtnGetAll", "wait 0.1");
        Assert.Equal(gold + bundle, Gold);
        Assert.False(Active("SucessEggPanel"));
        // Paying for the bundle adds its gold, closes the panel and saves at least one of the four
        // props.
        Assert.True(PlayerPrefs.GetInt("hammer", 0) + PlayerPrefs.GetInt("brush", 0) + PlayerPrefs.GetInt("magic", 0) + PlayerPrefs.GetInt("forceSwap", 0) >= 1);
        Assert.NotEqual("", pet);

        Run("scene main", "wait 1", "tap BtnPet", "wait 0.5");
        // buyPetName is cleared so that the purchase is named by the button clicked.
        DataManager.buyPetName = "";
        Biller.PayNextPurchaseForTest();
        Host.Find("PetPanel").GetComponent<PetPanelManager>().petPanelCtr[4].btnBuy[3].onClick.Invoke();
        Run("wait 0.5");
        Assert.True(Owned("y3"));
        // Paid, y3 is owned and its icon in the pet panel is shown in full colour.
        Assert.Equal(1f, Host.Find("PetPanel/Bg/PetScroll/Yellow/y3/Magic/Icon").GetComponent<Image>().color.r);
    }

    [Fact]
    public void PaidMoves_FiveMoreStepsAndTheOfferCloses()
    {
        Saved("maxlevel", 3);
        Run("scene game", "wait 1");
        Game.stepManager.SetStep(0);
        // With no moves left, IsShowAddMove opens the offer.
        Game.IsShowAddMove();
        Run("wait 0.2");
        Assert.True(Active("AddMovePanel"));

        Biller.PayNextPurchaseForTest();
        Run("tap BtnAddMove", "wait 0.2");
        // The paid offer sets the moves to 5 and closes the panel.
        Assert.Equal(5, Game.stepManager.StepNum);
        Assert.False(Active("AddMovePanel"));
    }
}
