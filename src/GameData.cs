/*
 * Plain serializable containers for a user's account record and their saved game progress,
 * including a nested score summary; they hold data only.
 */
using System;

[Serializable]
public class UserData{
    public bool transferred;
    public string id;
    public string lastLoginAt;
    public string createdAt;
}

[Serializable]
public class GameData{
    public int exp;
    public int playerExp;
    public int act;
    public int assessment;
    public int missAssessment;
    public int avaterId;
    public int bossId;
    public int candy;
    public int cookie;
    /// <summary>
    /// Like the other arrays here, this stays null until assigned or filled in.
    /// </summary>
    public int[] itemList;
    public int[] avatarList;
    public int[] tutorialList;
    public ScoreData scoreData;
}

[Serializable]
public class ScoreData{
    public int loop;
    public int totalExp;
    public int training;
    public int events;
    public int assessment;
}
