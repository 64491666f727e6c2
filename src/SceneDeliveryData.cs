/// <summary>
/// What one scene hands the next: the scenario to play, whether an assessment was just won, and the
/// training chosen with or without a cookie.
/// </summary>
public class SceneDeliveryData
{
    private string scenarioKey_;
    private bool isAssessment_;
    private int trainingId_;
    private bool isCookie_;

    public void SetScenarioKey(string key)
    {
        scenarioKey_ = key;
    }

    public string GetScenarioID()
    {
        return scenarioKey_;
    }

    public void SetIsAssessment(bool isAssessment)
    {
        isAssessment_ = isAssessment;
    }

    /// <summary>
    /// Handed over once: a later result (a lost round) does not show the win's band again.
    /// </summary>
    public bool GetisAssessment()
    {
        bool isAssessment = isAssessment_;
        isAssessment_ = false;
        return isAssessment;
    }

    public void SetTrainingId(int id)
    {
        trainingId_ = id;
    }

    public int GetTrainingId()
    {
        return trainingId_;
    }

    public void SetIsCookie(bool isCookie)
    {
        isCookie_ = isCookie;
    }

    public bool GetIsCookie()
    {
        return isCookie_;
    }
}
