/*
 * On start, shows the LoadResource icon sprite for petName.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetPanelIconSet : MonoBehaviour {

    public string petName = string.Empty;
	
	void Start () {
        GetComponent<Image>().sprite = LoadResource.GetLR().GetPetIconSprite(petName);
	}
	
	
}
