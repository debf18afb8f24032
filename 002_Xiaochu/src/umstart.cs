using UnityEngine;
using Umeng;
public class UMStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Starts analytics with a fixed channel id.
		Umeng.Analytics.StartWithAppKeyAndChannelId ("YOUR_UMENG_APP_KEY","360");
	}
	
}
