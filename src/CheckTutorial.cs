public enum TutorialType
{
    Start,
    Result,
    Yabai,
    Creal,
}

/// <summary>
/// Each tutorial hint shows once: the first Check marks it in gameData.tutorialList, which is kept
/// with the next save.
/// </summary>
public static class CheckTutorial
{
    public static bool Check(TutorialType type)
    {
        int[] tutorialList = Singleton<UserDataManager>.instance.gameData.tutorialList;
        if (tutorialList[(int)type] > 0)
        {
            return false;
        }

        tutorialList[(int)type] = 1;
        return true;
    }
}
