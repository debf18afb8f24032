/*
 * On each click of the attached Button, this asks KTPlayAndroid to share a screenshot with a fixed
 * caption.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class  BtnShare : MonoBehaviour {
    
        public BtnShare(){

        }

	// Use this for initialization
	void Start () {
        GetComponent<Button>().onClick.AddListener(BtnShareClick);
	}

    void BtnShareClick()
    {
        KTPlayAndroid.ShareScreenshotToKT("快来看看吧~~~~");
    }
}
