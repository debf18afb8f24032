using UnityEngine.UI;

/// <summary>
/// 步数: the moves left, shown on the step label.
/// </summary>
public class StepManamge
{
    private Text stepText;
    private int stepNum;

    public StepManamge(Text stepText)
    {
        this.stepText = stepText;
    }

    public int StepNum
    {
        get { return stepNum; }
    }

    public void SetStep(int num)
    {
        stepNum = num;
        stepText.text = stepNum.ToString();
    }

    public void AddStep(int num)
    {
        SetStep(stepNum + num);
    }

    /// <summary>
    /// One move used.
    /// </summary>
    public void UpdateStep()
    {
        SetStep(stepNum - 1);
    }
}
