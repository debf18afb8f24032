/*
 * Success panel. Start wires the continue button to the main scene and writes the level label.
 * Levels below 5 show X 0 hammers, and from level 5 the continue image becomes the egg sprite.
 * SetSucessType stores a star count that Set later turns into an animator trigger.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SucessPanel : MonoBehaviour
{
    public Button btnContinue;
    [SerializeField]
    private Animator sucessAnim;
    public Text hammerNum;
    public Text level;
    public Sprite goOpenEgg;
    public Image continueText;
    int star=0;
    

    // Use this for initialization
    void Start()
    {
        btnContinue.onClick.AddListener(BtnContinueClick);
        // DataManager.level is a string, and int.Parse throws if it is not a plain integer.
        int levelindex = int.Parse(DataManager.level);
        if (levelindex < 5)
        {
            hammerNum.text = "X 0";
        }
        else
        {
            continueText.sprite = goOpenEgg;
        }
        level.text = "第" + DataManager.level.ToString() + "关";
    }

    void BtnContinueClick()
    {
        // A full garbage collection is forced before leaving for the main scene.
        System.GC.Collect();
        Camera.main.GetComponent<GameCtr>().LoadScene("main");
    }

    public void SetSucessType(int starNum )
    {
        star = starNum;
    }

    void Set()
    {
        // Star values other than 1 to 3, including the default 0, fire no trigger.
        if(star==1)
        {
            sucessAnim.SetTrigger("one");
        }
        else if (star == 2)
        {
            sucessAnim.SetTrigger("two");
        }
        else if (star == 3)
        {
            sucessAnim.SetTrigger("three");
        }
       
    }
}
