/*
 * Puts one leaderboard row on screen from a three-item string array: index, then name, then
 * points.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItem : MonoBehaviour
{
    public Text index;
    public Text userName;
    public Text points;

    public void Set(string[] item)
    {
        Debug.Log("我是设置");
        index.text = item[0];
        userName.text = item[1];
        points.text = item[2];
    }
}
