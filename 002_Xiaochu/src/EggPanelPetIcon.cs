/*
 * Destroys its own pet icon object immediately when MoveEnd is invoked.
 */
using UnityEngine;

public class EggPanelPetIcon : MonoBehaviour
{
    public int type;
    void MoveEnd()
    {
        DestroyImmediate(gameObject);
    }
}
