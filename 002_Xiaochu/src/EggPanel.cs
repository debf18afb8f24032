/*
 * Finds the EggManager on child Bg in Awake and forwards ResetEgg and StartReset to it; End hides
 * this panel.
 */
using UnityEngine;

public class EggPanel : MonoBehaviour {

    private EggManager eggManager;

    void Awake()
    {
        eggManager = transform.FindChild("Bg").GetComponent<EggManager>();
    }
    void End()
    {
        gameObject.SetActive(false);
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
