/*
 * Gives a button a short pop on each click by scaling it with DOTween.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ButtonEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
       GetComponent<Button>().onClick.AddListener(BtnClick);
	}

    void BtnClick()
    {
        transform.DOScale(new Vector3(1.3f, 1.3f, 1), 0.15f);
        // The 0.15 s delay matches the first tween's length. The object grows to 1.3 and then
        // starts shrinking back to 1 as soon as growth ends, while z stays 1.
        transform.DOScale(new Vector3(1f, 1f, 1), 0.15f).SetDelay(0.15f);
    }
}
