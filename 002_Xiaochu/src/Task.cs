/// <summary>
/// One target: its kind, how many are still needed, and the widget that shows them.
/// </summary>
public class Task
{
    public TaskSet taskSet;
    public DataManager.TiledType tiledType;
    public int num;

    public Task(TaskSet taskSet)
    {
        this.taskSet = taskSet;
    }

    public void SetTask(DataManager.TiledType tiledType, int num)
    {
        this.tiledType = tiledType;
        this.num = num;
        taskSet.SetSprite(GetTaskCode(tiledType));
        taskSet.SetTaskNum(num);
    }

    /// <summary>
    /// The level code of a kind, the reverse of GameCtr.GetTaskType: codes 0-10 are the kinds of the
    /// same number, 11-14 are Ice, JellyBlame, Bulb and Web.
    /// </summary>
    private int GetTaskCode(DataManager.TiledType tiledType)
    {
        switch (tiledType)
        {
            case DataManager.TiledType.Ice: return 11;
            case DataManager.TiledType.JellyBlame: return 12;
            case DataManager.TiledType.Bulb: return 13;
            case DataManager.TiledType.Web: return 14;
        }
        return (int)tiledType;
    }
}
