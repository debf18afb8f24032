/*
 * Loading screen that starts loading DataManager.scenename asynchronously. It shows one tip from a
 * fixed list, using a saved index so each visit shows the next tip, and it animates the dots on
 * the loading label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour {
    private string[] aboutText;
    public Text labAbout;
    public Text loadingText;
    private float loadingTime=0;
    private int index = 0;

    void Start()
    {
        this.transform.SetAsLastSibling();
        
        aboutText = new string[] { "连线的砖块越多，消除得分就越高",
            "宠物技能会生成在连线的最后一格", 
            "许多关卡需要不同的宠物技能搭配",
            "扩散技能在多消除关卡中十分重要",
            "炸弹引爆另一个炸弹时得分非常高",
            "道具的使用往往可以一击获胜过关",
            "合理的消除有时比全部消光更有效",
            "分享游戏成就可以获得额外的奖励",
            "连线时宠物下会显示技能生成进度",
            "炸弹技能会在连线的最后一格爆炸",
            "扩散技能可以让周围砖块变换颜色",
            "每一关开始前可以选择宠物与技能"
        };
        // The saved tipindex wraps to 0 after the last tip, so successive loads cycle through all
        // twelve tips.
        int tipindex = PlayerPrefs.GetInt("tipindex",0);
        if (null != labAbout)
        {
            labAbout.text = aboutText[tipindex];
        }
        tipindex++;
        if (tipindex == aboutText.Length)
        {
            tipindex = 0;
        }
        PlayerPrefs.SetInt("tipindex", tipindex);
        // The async operation is not kept. With default settings the new scene activates as soon
        // as loading finishes.
        Application.LoadLevelAsync(DataManager.scenename);
    }

    void FixedUpdate()
    {
        loadingTime += Time.fixedDeltaTime;
        if (loadingTime > 0.3f)
        {
            loadingTime = 0;
            // index goes up by one every 0.3 s. Values 0 to 2 show one dot, 3 to 5 two dots and 6
            // to 8 three dots. From 9 on, no branch matches and the text stays as it was.
            int argIndex = index / 3;

            if (argIndex == 0)
                loadingText.text = "加载中.";
            else if (argIndex == 1)
                loadingText.text = "加载中..";
            else if (argIndex == 2)
                loadingText.text = "加载中...";
            index++;
        }
    }
}
