/*
 * Connects the game to the Unibill Biller purchase flow. Start registers this component's result
 * callbacks, stores Biller.AllItems in a static array and initialises the biller, so Pay works
 * only after some GYPay has started. Pay shows a wait overlay and buys items[payPoint].
 * onPurchased hides the overlay and maps the bought item back to its index, and PayRes grants the
 * reward for that index.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class GYPay : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// 每个场景的 GYPay 接收支付结果
		items = Biller.AllItems;
		Biller.onBillerReady = onBillerReady;
		Biller.onPurchased = onPurchased;
		Biller.onFailed = onFailed;
		Biller.onCancelled = onCancelled;
		Biller.Initialise ();
	}

    private static PurchasableItem[] items;

	public static void Pay (int payPoint)
	{
		GameObject waitPrefab = (GameObject)Instantiate (Resources.Load ("Prefabs/Test"));
		waitPrefab.GetComponent<RectTransform>().SetParent (GameObject.FindGameObjectWithTag("thirdtran").transform); 
		waitPrefab.GetComponent<RectTransform>().anchoredPosition3D=new Vector3(0,0,0);
		waitPrefab.GetComponent<RectTransform>().localScale=new Vector3(1,1,1);
		Camera.main.SendMessage ("ShowBuyWait");
		Biller.Purchase (items [payPoint]);
	}

	/// <summary>
	/// Each payPoint index maps to one reward: 0 to 3 add gold, and the others send a message to a
	/// tagged panel or the main camera. Unknown indices, including -1 from an IndexOf miss, do
	/// nothing.
	/// </summary>
	static void PayRes(int payPoint){
		switch(payPoint){
		case 0:
			AddGold(62);
			break;
		case 1:

			AddGold(188);
			break;
		case 2:

			AddGold(340);
			break;
		case 3:

			AddGold(1568);
			break;
		case 4:

			GameObject.FindGameObjectWithTag ("eggpanel").SendMessage ("OpenTuhaoza");
			break;
		case 5:

			GameObject.FindGameObjectWithTag ("petpanel").SendMessage ("AddPet");
			break;
		case 6:

			GameObject.FindGameObjectWithTag ("getall").SendMessage ("GetAll");
			break;
		case 7:

			Camera.main.SendMessage ("AddMove");
			break;
		case 8:

			GameObject.FindGameObjectWithTag ("enerypanel").SendMessage ("AddFiveEnery");
			break;
		case 9:
			GameObject.FindGameObjectWithTag ("enerypanel").SendMessage ("AddTenEnery");
				break;
		case 10:
			GameObject.FindGameObjectWithTag ("enerypanel").SendMessage ("AddEneryUp");
				break;
		case 11:
			GameObject.FindGameObjectWithTag ("shoppanel").SendMessage ("AddAllPet");
				break;
		default:
				break;
		}
	}
	void onDeferred(PurchasableItem obj){

	}
	void onPurchased(PurchaseEvent obj){
		Camera.main.SendMessage ("HideBuyWait");
		PayRes (System.Array.IndexOf (items, obj.PurchasedItem));
	}
	void onFailed(PurchasableItem obj){
		Camera.main.SendMessage ("HideBuyWait");
	}
	void onCancelled(PurchasableItem obj){
		Camera.main.SendMessage ("HideBuyWait");

	}
	void onTransactionsRestored(bool obj)
	{
		
		Camera.main.SendMessage ("HideBuyWait");
	}
	void onBillerReady(UnibillState obj){
		Debug.Log ("支付准备成功");
	}

	 /// <summary>
	 /// golddef is kept at 2*gold - 2, with a default of -2 for gold 0; if gold disagrees, it is
	 /// first recomputed from golddef. For example, gold 10, golddef 18, add 62: golddef becomes
	 /// 142 and gold 72, and 142/2 + 1 = 72 still holds.
	 /// </summary>
	 static void AddGold(int num){
		int gold = PlayerPrefs.GetInt ("gold", (int)0);
		int goldDef = PlayerPrefs.GetInt ("golddef", -2);
		if ((goldDef / 2 + 1) != gold) {
			gold = goldDef / 2 + 1;		
		}
		goldDef = goldDef + 2 * num;
		gold = gold + num;
		if (goldDef < -2) {
			goldDef = -2;
			gold = 0;
		}
		PlayerPrefs.SetInt ("gold", gold);

		PlayerPrefs.SetInt ("golddef", goldDef);
		
		if (null != GameObject.FindGameObjectWithTag ("goldtext")) {
			GameObject.FindGameObjectWithTag ("goldtext").GetComponent<Text> ().text = gold.ToString ();
		}			
	}
}
