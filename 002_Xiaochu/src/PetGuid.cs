/*
 * Guide marker. Awake starts a looping DOTween punch on the Hand child. Clicking the Icon child's
 * Button destroys the guide and activates petPanel on the main camera's MainCtr.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PetGuid : MonoBehaviour {

	void Awake () 
    {
        // The 1 s punch is set to repeat 999 times.
        transform.FindChild("Hand").DOPunchPosition(new Vector3(20, -20, 0), 1, 1).SetLoops(999);
        transform.FindChild("Icon").GetComponent<Button>().onClick.AddListener(BtnIconClick);
	}

    void BtnIconClick()
    {
        Destroy(gameObject);
        Camera.main.GetComponent<MainCtr>().petPanel.SetActive(true);
    }
	
	void Start () 
    {
	}


    void Update()
    {
    }
}
