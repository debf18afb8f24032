/*
 * Asks each CreateStar in the array, in order, to reset its max level.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{

    public CreateStar[] createStar;

    public void ReSetButton()
    {
        for (int i = 0; i < createStar.Length; i++)
        {
            createStar[i].ResetMaxLevel();
        }
    }
}
