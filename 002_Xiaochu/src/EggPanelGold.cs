/*
 * Writes the given text into child Num; MoveEnd destroys the object immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggPanelGold : MonoBehaviour
{
    public int type;
    public void SetGold(string num)
    {
        transform.FindChild("Num").GetComponent<Text>().text = num;
    }
    void MoveEnd()
    {
        DestroyImmediate(gameObject); 
    }
}
