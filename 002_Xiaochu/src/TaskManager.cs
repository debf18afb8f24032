using System.Collections.Generic;

/// <summary>
/// 任务: the level's targets, one Task per target widget.
/// </summary>
public class TaskManager
{
    public List<Task> task = new List<Task>();

    public void CreateTask(TaskSet taskSet)
    {
        task.Add(new Task(taskSet));
    }

    /// <summary>
    /// Every target of this kind comes down by num, not below 0; other kinds are left alone.
    /// </summary>
    public void UpdateTask(DataManager.TiledType tiledType, int num)
    {
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].tiledType == tiledType)
            {
                task[i].num = System.Math.Max(0, task[i].num - num);
                task[i].taskSet.SetTaskNum(task[i].num);
            }
        }
    }

    public bool TaskFinished()
    {
        for (int i = 0; i < task.Count; i++)
        {
            if (task[i].num > 0)
            {
                return false;
            }
        }
        return true;
    }
}
