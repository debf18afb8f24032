/*
 * Makes a UI Button into a buy button: each click calls GYPay.Pay with this component's payPoint.
 */
using UnityEngine;
using UnityEngine.UI;
public class BuyItem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.GetComponent<Button> ().onClick.AddListener (BtnBuyClick);
	}
	
	public int payPoint = 0;
	void BtnBuyClick(){
		GYPay.Pay (payPoint);
	}
}
