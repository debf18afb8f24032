using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pet hint dialog that closes when tapped.
/// </summary>
public class PetInGuid : MonoBehaviour {

	// Use this for initialization
	void Start () {
        transform.FindChild("Dlg").GetComponent<Button>().onClick.AddListener(BtnDlgClick);
	}

    void BtnDlgClick()
    {
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
	}
}
