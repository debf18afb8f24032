/*
 * Hides its own GameObject whenever AnimEnd is invoked.
 */
using UnityEngine;

public class EggOutAnim : MonoBehaviour {

    void AnimEnd()
    {
        gameObject.SetActive(false);
    }
}
