using UnityEngine;
using UnityEngine.UI;
public class TextSet : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Shows the current level number in the label when the label starts.
		GetComponent<Text> ().text = "第 " + DataManager.level + " 关";
	}
	
}
