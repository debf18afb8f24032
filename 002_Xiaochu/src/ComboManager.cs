/*
 * Drives a combo display: SetNum picks digit sprites from comboFont for two image slots, SetMul
 * writes the multiplier text, and ShowCombo or HideCombo toggle the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboManager : MonoBehaviour {

    public Text mulText;
    public Image count0;
    public Image count1;
    public Sprite[] comboFont;

    void Start () {
	
	}

    public void SetNum(int num)
    {
        // For one-digit counts, count1 gets sprite 10 and count0 gets the digit; for 37, count1
        // shows 3 and count0 shows 7.
        if(num<10)
        {
            count1.sprite = comboFont[10];
            count0.sprite=comboFont[num];
        }
        else
        {
            int shiwei = num / 10;
            int gewei = num - shiwei * 10;
            count1.sprite = comboFont[shiwei];
            count0.sprite = comboFont[gewei];
        }
    }

    public void SetMul(float mulNum)
    {
        mulText.text ="X "+ mulNum.ToString();
    }

    public void ShowCombo()
    {
        gameObject.SetActive(true);
    }

    public void HideCombo()
    {
        gameObject.SetActive(false);
    }
}
