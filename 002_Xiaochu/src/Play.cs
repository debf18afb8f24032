/*
 * Level button. With DataManager.nowEnery above zero, it locks the map, plays the grandparent's
 * sound if sound is on, saves this object's name as DataManager.level and shows the start view.
 * Otherwise it opens the buy-energy panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Play : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
    }

    void Start ()
    {

        GetComponent<Button>().onClick.AddListener(BtnClick);
    }

    void BtnClick()
    {
        if(DataManager.nowEnery > 0)
        {
            Camera.main.GetComponent<MainCtr>().LockMap();
            if (DataManager.isSoundPlay)
            {
                transform.parent.parent.GetComponent<AudioSource>().Play();
            }
            DataManager.level = this.name;
            Camera.main.GetComponent<MainCtr>().ShowStartGame();

        }
        else
        {
            Camera.main.GetComponent<MainCtr>().ShowBuyEneryPanel();
        }

    }
	
}
