/*
 * Shows the prop sprite picked by index from icon, and destroys itself immediately on MoveEnd.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggPanelProps : MonoBehaviour
{

    public int type;
    [SerializeField]
    private Sprite[] icon;

    void MoveEnd()
    {
        DestroyImmediate(gameObject);
    }

    public void SetPropos(int index)
    {
        GetComponent<Image>().sprite = icon[index];
    }
}
