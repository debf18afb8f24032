/*
 * Holds the energy labels. EneryManager toggles and fills the countdown label, and FixedUpdate
 * rewrites the count as now/max, such as 3/5, whenever the text differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnerySet : MonoBehaviour {

    public Text labRecovyTime;
    public Text labEneryNum;

	// Use this for initialization
	void Start () {
	
	}

    public void SetLabRecovyTime(string text)
    {
        labRecovyTime.text = text;
    }

    public void SetEneryNum(string text)
    {
        labEneryNum.text = text;
    }

    /// <summary>
    /// Activation changes only when the state differs; HideRecovyTime mirrors this.
    /// </summary>
    public void ShowRecovyTime()
    {
        if (!labRecovyTime.gameObject.activeSelf)
        {
            labRecovyTime.gameObject.SetActive(true);
        }
    }

    public void HideRecovyTime()
    {
        if (labRecovyTime.gameObject.activeSelf)
        {
            labRecovyTime.gameObject.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (labEneryNum.text != DataManager.nowEnery.ToString() + "/" + DataManager.maxEnery.ToString())
        {
            labEneryNum.text = DataManager.nowEnery.ToString() + "/" + DataManager.maxEnery.ToString();
        }
    }
}
