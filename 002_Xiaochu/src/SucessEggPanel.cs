/*
 * Finds the SucessEggManager on child Bg, forwards the reset calls to it, and deactivates itself
 * in End.
 */
using UnityEngine;

public class SucessEggPanel : MonoBehaviour {

	private SucessEggManager eggManager;

	void Awake()
	{
		eggManager = transform.FindChild("Bg").GetComponent<SucessEggManager>();
	}

	void End()
	{
		this.gameObject.SetActive(false);
	}

	void ResetEgg()
	{
		eggManager.EndReset();
	}

	void StartReset()
	{
		eggManager.StartReset();
	}
}
