/*
 * Schedules an Android local notification through a Java plugin when the app is paused, and
 * cancels it when the app resumes. The delay comes from UserDataManager's act data. Awake creates
 * the plugin object only on Android, and every later plugin call sits behind the same platform
 * check. The Act pattern is passed as an int to both the schedule call and the cancel call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PushNotificationManager : Singleton<PushNotificationManager>
{
    private enum NotificationPattern
    {
        Act,
        End,
    }

    AndroidJavaObject AndroidNotification;

    void Awake()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("SetLocalNotifyANDROID");
            AndroidNotification = new AndroidJavaObject("com.norbenex.memumemu.a.ClientPlugin");
            AndroidNotification.Call("Init", "if plugin send to message unity then set this section receiver gameobject name");
        }
    }


    public void OnApplicationPause(bool pauseStatus)
    {
        string title = "がんばれ! メムメムちゃん";
        string text="やる気が全回復しました";

        if (Application.platform == RuntimePlatform.Android)
        {
            if (pauseStatus)
            {
                Debug.LogError("CallHitodamaLocalNotifyANDROID");
                // sec is the delay handed to the plugin; zero or less schedules nothing.
                var sec = Singleton<UserDataManager>.instance.act.GetActTime();

                if (sec > 0)
                {
                    // Arguments go to the plugin in this order: pattern id, text, title, delay.
                    AndroidNotification.Call("SetLocalNotification", (int)NotificationPattern.Act, text, title, sec);
                }

            }
            else
            {
                // Resuming clears the notification scheduled at pause.
                CancelLocalNotification();
            }
        }
    }

    /// <summary>
    /// 表示解除
    /// (全てのバリエーション通知を一括削除)
    /// </summary>
    public void CancelLocalNotification()
    {
        Debug.Log("LocalNotificationCancel");

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidNotification.Call("CancelLocalNotification", (int)NotificationPattern.Act);

        }
    }
}
