/*
 * Holds shared game state in static fields and keeps player progress in PlayerPrefs. Gold, energy
 * and item counts are each stored twice: as the plain value and as a paired "def" key that follows
 * a fixed formula. The read methods recompute the value from the "def" key when the two disagree.
 * Pet ownership is kept as one comma-separated string of four flags per color. GetPet, SetPet and
 * AddPet read, write and update these strings by color index 0 to 4. Helpers also format timers,
 * map pet codes to display text and shuffle lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DataManager : MonoBehaviour {
    public static string level = "1";
    public static bool isSoundPlay = true;
    public static string scenename = "main";
    public static int hammerNum = 0;
    public static int maxEnery = 5;
    public static int nowEnery = 0;
    public static float totalrotation = 0;
    public const int RECOVYTIME = 1800;
    public const int PROPPRICE = 50;
    public static float leftSeconds = 1800;
    public static string buyPetName = string.Empty;
    public static int[] pet = new int[] { 3, 3, 3, 3, 2 };
    public static int PetSkillMaxNum = 16;
    public static string[] purplePet = new string[]{ "0","0","0","0"};
    public static string[] redPet = new string[] { "0", "0", "0", "0" };
    public static string[] greenPet = new string[] { "0", "0", "1", "0" };
    public static string[] bluePet = new string[] { "0", "0", "0", "0" };
    public static string[] yellowPet = new string[] { "0", "0", "0", "0" };
    public static bool[] havePet = new bool[5];
    public static int[,] GetTitleArray;
    public static int[,] GetVTitleArray;
    public static int[,] GetHTitleArray;
    public static int[,] GetTitleSkill;
    public static int[,] GetTitleTop;
    public static int[] GetGameSetting;
    public static int[] GetStarAndAttri;
    public static bool hasInitMap;
    public static bool hasInitTimeObject;
    private static Dictionary<string, int> cz;

    public enum TiledType
    {
        Leave, Water, Flower, Strawberry, Mush,Swamp,Diamond,Box,Bomb,FruitBasket,
        Damage, HIron, VIron, Gift,Barrel,HWood,VWood,Bulb,Ice,Web,JellyBlame,Grass
    }

    public static string leaderBoard = "hngywlmcxxl";

 
    void Start () {
	    
	}
    /// <summary>
    /// Refreshes the matching static array from PlayerPrefs before returning it. The default for
    /// index 2 already marks slot 2 as owned. Any index outside 0 to 4 gets a new all-"0" array
    /// that is not cached.
    /// </summary>
    public static string[] GetPet(int index)
    { 
        if(index==0)
        {
            purplePet = PlayerPrefs.GetString("purplepet", "0,0,0,0").Split(',');
            return purplePet;
        }
        else if(index==1)
        {
            redPet = PlayerPrefs.GetString("redpet", "0,0,0,0").Split(',');
            return redPet;
        }
        else if(index==2)
        {
            greenPet = PlayerPrefs.GetString("greenpet", "0,0,1,0").Split(',');
            return greenPet;
        }
        else if(index==3)
        {
            bluePet = PlayerPrefs.GetString("bluepet", "0,0,0,0").Split(',');
            return bluePet;  
        }
        else if(index==4)
        {
            yellowPet = PlayerPrefs.GetString("yellowpet", "0,0,0,0").Split(',');
            return yellowPet;
        }
        else
        {
            return new string[] { "0", "0", "0", "0" };
        }
    }

    /// <summary>
    /// Index 0 to 4 selects purple, red, green, blue or yellow. Any other index writes nothing.
    /// </summary>
    public static void SetPet(int index,string petdata)
    {
        if(index==0)
        {
            PlayerPrefs.SetString("purplepet", petdata);
        }
        else if (index == 1)
        {
            PlayerPrefs.SetString("redpet", petdata);
        }
        else if (index == 2)
        {
            PlayerPrefs.SetString("greenpet", petdata);
        }
        else if (index == 3)
        {
            PlayerPrefs.SetString("bluepet", petdata);
        }
        else if (index == 4)
        {
            PlayerPrefs.SetString("yellowpet", petdata);
        }
    }


    /// <summary>
    /// A pet name such as "g2" holds a color letter followed by a slot digit. A name shorter than
    /// two characters makes Substring throw. A non-digit second character makes int.Parse throw. An
    /// unrecognized color letter saves nothing.
    /// </summary>
    public static void AddPet(string petname)
    {
        string strColor = petname.Substring(0, 1);
        int index = int.Parse(petname.Substring(1, 1));

        if (strColor == "p")
        {
            SetPet(0, GetPetString(0, index));
        }
        else if (strColor == "r")
        {
            SetPet(1, GetPetString(1, index));
        }
        else if (strColor == "g")
        {
            SetPet(2, GetPetString(2, index));
        }
        else if (strColor == "b")
        {
            SetPet(3, GetPetString(3, index));
        }
        else if (strColor == "y")
        {
            SetPet(4, GetPetString(4, index));
        }
    }

    /// <summary>
    /// Marks one slot as owned and rebuilds the string. For example, "0,0,1,0" with index 0 becomes
    /// "1,0,1,0". The comma is left off only after element 3, which fits the four-flag layout. The
    /// index must lie within the array read from PlayerPrefs.
    /// </summary>
    private static string GetPetString(int petType,int index)
    {
        string[] data = GetPet(petType);
        data[index] = "1";
        string str = string.Empty;
        for(int i=0;i<data.Length;i++)
        {
            if(i==3)
            {
                str += data[i];
            }
            else
            {
                str = str + data[i] + ",";
            }
        }
        return str;
    }

    /// <summary>
    /// The rule kept here is golddef = 2 * gold - 2, so the default -2 means 0 gold. Both keys move
    /// by num and 2 * num. For example, adding 50 from the defaults gives golddef 98 and gold 50.
    /// </summary>
    public static void AddGold(int num)
    {
        int gold = PlayerPrefs.GetInt("gold", 0);
        int golddef = PlayerPrefs.GetInt("golddef", -2);
        // If the stored gold disagrees with its "def" key, the value derived from golddef is used
        // instead.
        if(gold!=golddef/2+1)
        {
            gold = golddef / 2 + 1;
        }
        golddef=golddef+2*num;
        gold=gold+num;
        // A result below zero is reset to 0 gold and golddef -2. For example, gold 10 plus -20
        // would give golddef -24, so it is reset.
        if(golddef<-2)
        {
            golddef = -2;
            gold = 0;
        }
        // The on-screen total is updated only when an object tagged "goldtext" exists in the
        // scene.
        if(null!=GameObject.FindGameObjectWithTag("goldtext"))
        {
            GameObject.FindGameObjectWithTag("goldtext").GetComponent<Text>().text = gold.ToString();
        }
        PlayerPrefs.SetInt("gold", gold);
        PlayerPrefs.SetInt("golddef", golddef);
    }

    /// <summary>
    /// Returns golddef / 2 + 1, using the same reconciliation as AddGold, and writes nothing back.
    /// </summary>
    public static int GetGold()
    {
        int gold = PlayerPrefs.GetInt("gold", 0);
        int golddef = PlayerPrefs.GetInt("golddef", -2);
        if (gold != golddef / 2 + 1)
        {
            gold = golddef / 2 + 1;
        }
        return gold;
    }

    /// <summary>
    /// The rule is enerydef = 2 * enery - 1. With maxEnery 5, the default enerydef is 9, and (9 +
    /// 1) / 2 gives 5. Also updates the static nowEnery field.
    /// </summary>
    public static int GetEneryNum()
    {
        nowEnery = PlayerPrefs.GetInt("enery", DataManager.maxEnery);
        int nowEneryDef = PlayerPrefs.GetInt("enerydef", DataManager.maxEnery * 2 - 1);
        if (nowEnery != (nowEneryDef + 1) /2)
        {
            nowEnery = (nowEneryDef + 1) /2;
        }
        return nowEnery;
    }

    /// <summary>
    /// Works only from the "def" key and rewrites the plain value from it. For example, 9 plus 2 *
    /// -1 gives 7, so energy becomes 4.
    /// </summary>
    public static void AddEnery(int addNum)
    {
        int nowEneryDef = PlayerPrefs.GetInt("enerydef", DataManager.maxEnery * 2 - 1);
        nowEneryDef = nowEneryDef + 2 * addNum;
        nowEnery = (nowEneryDef + 1) / 2;
        PlayerPrefs.SetInt("enery", nowEnery);
        PlayerPrefs.SetInt("enerydef", nowEneryDef);
    }

    /// <summary>
    /// The rule is def = 2 * count - 1, so the default -1 means 0. If the stored count breaks that
    /// rule, the count is taken as (def + 1) / 2.
    /// </summary>
    public static int GetPropNum(string propkey)
    {
        int propNum = PlayerPrefs.GetInt(propkey, 0);
        int propDef = PlayerPrefs.GetInt(propkey+"def",-1);
        if(propDef!=2*propNum-1)
        {
            propNum = (propDef + 1) / 2;
        }
        return propNum;
    }

    /// <summary>
    /// Adds to both keys as they are stored, without first reconciling them the way GetPropNum
    /// does.
    /// </summary>
    public static void AddProp(string propkey,int num)
    {
        int total = PlayerPrefs.GetInt(propkey, 0);
        int totalDef = PlayerPrefs.GetInt(propkey + "def", -1);
        PlayerPrefs.SetInt(propkey, total + num);
        PlayerPrefs.SetInt(propkey+"def", totalDef + 2*num);
    }

    /// <summary>
    /// Maps indices 0 to 3 to the keys "hammer", "brush", "magic" and "forceSwap", with the same
    /// paired update as the string overload. Other indices change nothing.
    /// </summary>
    public static void AddProp(int propIndex, int num)
    {
        switch(propIndex)
        {
            case 0:
                int hammerNum = PlayerPrefs.GetInt("hammer", 0);
                int hammerDef = PlayerPrefs.GetInt("hammerdef", -1);
                PlayerPrefs.SetInt("hammer", hammerNum + num);
                PlayerPrefs.SetInt("hammerdef", hammerDef + 2 * num);
                break;
            case 1:
                int brushNum = PlayerPrefs.GetInt("brush", 0);
                int brushDef = PlayerPrefs.GetInt("brushdef", -1);
                PlayerPrefs.SetInt("brush", brushNum + num);
                PlayerPrefs.SetInt("brushdef", brushDef + 2 * num);
                break;
            case 2:
                int magicNum = PlayerPrefs.GetInt("magic", 0);
                int magicDef = PlayerPrefs.GetInt("magicdef", -1);
                PlayerPrefs.SetInt("magic", magicNum + num);
                PlayerPrefs.SetInt("magicdef", magicDef + 2 * num);
                break;
            case 3:
                int forceSwapNum = PlayerPrefs.GetInt("forceSwap", 0);
                int forceSwapDef = PlayerPrefs.GetInt("forceSwapdef", -1);
                PlayerPrefs.SetInt("forceSwap", forceSwapNum + num);
                PlayerPrefs.SetInt("forceSwapdef", forceSwapDef + 2 * num);
                break;
        }
    }

    /// <summary>
    /// Formats as zero-padded minutes and seconds; 125 becomes "02:05". Minutes are not wrapped
    /// into hours, so 3725 becomes "62:05".
    /// </summary>
    public static string SecondsToString(int seconds)
    {
        string str = string.Empty;
        int minuste = seconds / 60;
        int second =seconds- minuste*60;
        if(minuste<10)
        {
            str = str +"0"+ minuste.ToString()+":";
        }
        else
        {
            str = str + minuste.ToString() + ":";
        }
        if(second<10)
        {
            str = str + "0" + second.ToString();
        }
        else
        {
            str += second.ToString();
        }
        return str;
    }

    /// <summary>
    /// Maps a color letter plus slot digit to a display name. Any code outside p, r, g, b or y with
    /// slot 0 to 3 returns an empty string.
    /// </summary>
    public static string GetPetName(string name)
    {
        string petname = string.Empty;
        switch (name)
        {
            case "p0":
                petname = "小红龙";
                break;
            case "p1":
                petname = "猪鼻蝠";
                break;
            case "p2":
                petname = "火团子";
                break;
            case "p3":
                petname = "地狱犬";
                break;
            case "r0":
                petname = "包子";
                break;
            case "r1":
                petname = "哥姆鲁";
                break;
            case "r2":
                petname = "果冻";
                break;
            case "r3":
                petname = "小小";
                break;
            case "g0":
                petname = "蜗妞";
                break;
            case "g1":
                petname = "羊驼驼";
                break;
            case "g2":
                petname = "小木桩";
                break;
            case "g3":
                petname = "吹雪";
                break;
            case "b0":
                petname = "辛巴达";
                break;
            case "b1":
                petname = "阿拉豆浆";
                break;
            case "b2":
                petname = "脆皮猪";
                break;
            case "b3":
                petname = "小仓老师";
                break;
            case "y0":
                petname = "木瓜公主";
                break;
            case "y1":
                petname = "小魔女";
                break;
            case "y2":
                petname = "蝴蝶公主";
                break;
            case "y3":
                petname = "丘比特";
                break;


        }
        return petname;
    }

    /// <summary>
    /// The skill text depends only on the second character, the slot digit, so every color shares
    /// the same four descriptions. Digits other than 0 to 3 return an empty string. A name shorter
    /// than two characters makes the indexer throw.
    /// </summary>
    public static string GetPetAbout (string petName)
    {
        string about = string.Empty;

        if(petName[1].ToString()=="0")
        {
            about = "技能:砖块扩散,与同色砖块相连周围砖块变色";
        }
        else if(petName[1].ToString()=="1")
        {
            about = "技能:纵向炸弹,与同色砖块三连引爆上下四格";
        }
        else if (petName[1].ToString() == "2")
        {
            about = "技能:横向炸弹,与同色砖块三连引爆左右四格";
        }
        else if (petName[1].ToString() == "3")
        {
            about = "技能:十字炸弹,与同色砖块三连引爆纵横三格";
        }

        return about;
    }

    /// <summary>
    /// 打乱列表: shuffles the list in place and returns it.
    /// </summary>
    public static List<T> randomList<T>(List<T> list)
    {
        // Fisher–Yates walk from the end. The integer Random.Range excludes its upper bound, so j
        // lies in 0 to i and every ordering is equally likely.
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
        return list;
    }
}
