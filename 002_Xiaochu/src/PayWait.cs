/*
 * Shows and hides the buyWait overlay, moving it to the last sibling so it draws on top; its
 * method names match the ShowBuyWait and HideBuyWait messages GYPay sends.
 */
using UnityEngine;

public class PayWait : MonoBehaviour {

	public GameObject buyWait;
	public void ShowBuyWait(){
		buyWait.SetActive(true);
		buyWait.transform.SetAsLastSibling ();
	}
	public void HideBuyWait(){
		buyWait.SetActive(false);

		
	}
}
