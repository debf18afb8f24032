using UnityEngine;

/// <summary>
/// 道具栏 in a level; the game controller hands itself over when it builds the bar.
/// </summary>
public class PropsManager : MonoBehaviour
{
    [HideInInspector]
    public GameCtr gameCtr;
}
