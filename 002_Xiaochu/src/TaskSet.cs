using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A target widget: the icon of a level target code (0-14, GameCtr.GetTaskType) and a count.
/// </summary>
public class TaskSet : MonoBehaviour
{
    public Image taskImage;
    public Text taskText;
    private int taskType;
    private int taskNum;

    public void SetSprite(int type)
    {
        taskType = type;
        taskImage.sprite = Resources.Load<Sprite>("Task/" + type);
    }

    public void SetTaskNum(int num)
    {
        taskNum = num;
        taskText.text = num.ToString();
    }

    public int GetTaskNum()
    {
        return taskNum;
    }

    public int GetTaskType()
    {
        return taskType;
    }
}
