using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// やる気の回復: one point every RECOVERY_SEC seconds of real time, the time the game was closed
/// included, up to the level's act. The time of the last point is kept in the save.
/// </summary>
public class ActRecovery
{
    public const int RECOVERY_SEC = 180;

    private const string SAVE_KEY = "actTime";

    private readonly GameData gameData_;

    // 最後に回復した時刻 (UTC)
    private DateTime lastTime_;

    // The clock runs on Time.time from a real time read at start and again on each return from the
    // background.
    private DateTime baseTime_;
    private float baseGameTime_;

    private DateTime Now
    {
        get { return baseTime_.AddSeconds(Time.time - baseGameTime_); }
    }

    public ActRecovery(GameData gameData)
    {
        gameData_ = gameData;
        baseTime_ = DateTime.UtcNow;
        baseGameTime_ = Time.time;

        lastTime_ = PlayerPrefs.HasKey(SAVE_KEY)
            ? DateTime.Parse(PlayerPrefs.GetString(SAVE_KEY), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
            : Now;

        Recover();
    }

    /// <summary>
    /// Reads the real time again after the game was in the background; the clock never goes back.
    /// </summary>
    public void Resync()
    {
        DateTime now = Now;
        baseTime_ = DateTime.UtcNow > now ? DateTime.UtcNow : now;
        baseGameTime_ = Time.time;
    }

    /// <summary>
    /// Adds the points that came since the last one. While act is full no time is stored up.
    /// </summary>
    public void Recover()
    {
        int maxAct = MasterTable<LevelTable>.instance.getLevelData(gameData_.exp).act;
        DateTime now = Now;

        if (gameData_.act >= maxAct)
        {
            lastTime_ = now;
            return;
        }

        int point = (int)((now - lastTime_).TotalSeconds / RECOVERY_SEC);
        if (point <= 0)
        {
            return;
        }

        gameData_.act = Mathf.Min(gameData_.act + point, maxAct);
        lastTime_ = gameData_.act >= maxAct ? now : lastTime_.AddSeconds(point * RECOVERY_SEC);
    }

    /// <summary>
    /// Called each frame so that no time is stored up while act is full. The points themselves come
    /// only through GetSec and GetActTime, so that HomeScene's countdown sees their jump and redraws.
    /// </summary>
    public void Hold()
    {
        if (gameData_.act >= MasterTable<LevelTable>.instance.getLevelData(gameData_.exp).act)
        {
            lastTime_ = Now;
        }
    }

    /// <summary>
    /// 次の回復までの秒数
    /// </summary>
    public int GetSec()
    {
        Recover();
        return Mathf.CeilToInt(RECOVERY_SEC - (float)(Now - lastTime_).TotalSeconds);
    }

    /// <summary>
    /// 全回復までの秒数; 0 when act is full.
    /// </summary>
    public int GetActTime()
    {
        Recover();
        int maxAct = MasterTable<LevelTable>.instance.getLevelData(gameData_.exp).act;
        if (gameData_.act >= maxAct)
        {
            return 0;
        }

        return GetSec() + (maxAct - gameData_.act - 1) * RECOVERY_SEC;
    }

    public void Save()
    {
        PlayerPrefs.SetString(SAVE_KEY, lastTime_.ToString("o", CultureInfo.InvariantCulture));
    }
}
