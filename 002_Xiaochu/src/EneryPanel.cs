/*
 * Energy shop popup. Its buttons only send purchase ids to GYPay.Pay, while the public Add methods
 * grant the energy and close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class EneryPanel : MonoBehaviour {

    public Button btnAddFiveEnery;
    public Button btnAddEneryUp;
    public Image icon2;
    public Text textAbout;

    public Image icon1;
    void Start()
    {
        ChangeIcon();
        btnAddFiveEnery.onClick.AddListener(BtnAddFiveEneryClick);
        btnAddEneryUp.onClick.AddListener(BtnAddEneryUpClick);
    }

    void BtnAddFiveEneryClick()
    {
        GYPay.Pay(8);
    }

    void BtnAddEneryUpClick()
    {
        // Id 10 applies while the cap is still 5, and id 9 once it has been raised.
        if(DataManager.maxEnery == 5)
        {
            GYPay.Pay(10);
        }
        else
        {
            GYPay.Pay(9);
        }
       
    }

    public void ChangeIcon()
    {
        if(DataManager.maxEnery == 10)
        {
            icon2.sprite = icon1.sprite;
            textAbout.text = "体力恢复+10";
        }
    }

    /// <summary>
    /// Adds 5 energy, raises the cap to 10 and stores it under maxenery, then switches the icon and
    /// text through ChangeIcon.
    /// </summary>
    public void AddEneryUp()
    {
        Debug.Log("我是加体力上限");
        DataManager.AddEnery(5);
        DataManager.maxEnery = 10;
        PlayerPrefs.SetInt("maxenery", 10);
        ChangeIcon();
        gameObject.SetActive(false);
    }

    public void AddTenEnery()
    {
        Debug.Log("我是加体力10");
        DataManager.AddEnery(10);
        gameObject.SetActive(false);
    }

    public void AddFiveEnery()
    {
        Debug.Log("我是加体力5");
        DataManager.AddEnery(5);
        gameObject.SetActive(false);
    }
}
