/*
 * Keeps the gold label in step with DataManager. AddGold stores the change, then tweens the shown
 * number from the label's current integer to the new total over 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GoldManager : MonoBehaviour
{
    [SerializeField]
    private Text goldNum;
	// Use this for initialization
	void Start () {
        goldNum.text = DataManager.GetGold().ToString();
	}

    public void AddGold(int num)
    {
        DataManager.AddGold(num);
        int now = int.Parse(goldNum.text);
        int after = DataManager.GetGold();
        DOVirtual.Float(now,after,0.5f, GoldUpdate);
    }

    void GoldUpdate(float value)
    {
        goldNum.text = ((int)value).ToString();
    }
}
