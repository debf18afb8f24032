/*
 * Shows the chosen pet's icon for one colour slot on the success screen. The object's name (p, r,
 * g, b or y) picks slot 0 to 4 of DataManager.pet. A slot holding -1 hides the object, and any
 * other name falls back to slot 0. Example: an object named r with pet[1] = 2 loads sprite r2.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SucessIconSet : MonoBehaviour {

	// Use this for initialization
	void Start () {
        string petType = this.name;
        int index=0;
        if (this.name == "p")
            index = 0;
        else if (this.name == "r")
            index = 1;
        else if (this.name == "g")
            index = 2;
        else if (this.name == "b")
            index = 3;
        else if (this.name == "y")
            index = 4;
        if (DataManager.pet[index] == -1)
            transform.gameObject.SetActive(false);
        else
        {
            Sprite sp = LoadResource.GetLR().GetPetIconSprite(petType + DataManager.pet[index].ToString());
            GetComponent<SpriteRenderer>().sprite = sp;
        }
	}
}
