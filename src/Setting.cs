/*
 * Runs the settings panel: a button list that opens one sub-page at a time, a contact form that is
 * sent through the device mail app, and a link to the official site. The cancel handler gives
 * two-level back navigation. From a sub-page it returns to the button list, and from the button
 * list it closes the whole panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Setting : MonoBehaviour 
{
	[SerializeField] private GameObject settingBase_;
	[SerializeField] private GameObject buttonBase_;
	[SerializeField] private GameObject questionBase_;
	[SerializeField] private GameObject ermsOfServiceBase_;
	[SerializeField] private GameObject privacyPolicyBase_;
	[SerializeField] private GameObject commercialCodeBase_;
	[SerializeField] private GameObject iosErmsOfServiceBase_;

	[SerializeField] private Text nameText_;
	[SerializeField] private Text adressText_;
	[SerializeField] private Text questionText_;

	private const string MAIL_ADRESS = "support@app-support.example";
	private const string MAIL_TITLE = "メムメムちゃんお問い合わせ";

	private const string NEW_LINE_STRING = "\n";
	private const string CAUTION_STATEMENT = "※変更せずにそのまま送信してください※\n";

	/// <summary>
	/// Each OnTap page handler hides the button list and shows one page. OnTapCancel relies on the
	/// button list being hidden to know that a page is open.
	/// </summary>
	public void OnTapQuestion()
	{
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Select );
		buttonBase_.SetActive( false );
		questionBase_.SetActive( true );
	}

	public void OnTapTermsOfService()
	{
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Select );
		buttonBase_.SetActive( false );
		ermsOfServiceBase_.SetActive( true );
	}

	public void OnTapPrivacyPolicy()
	{
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Select );
		buttonBase_.SetActive( false );
		privacyPolicyBase_.SetActive( true );
	}

	public void OnTapCommercialCode()
	{
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Select );
		buttonBase_.SetActive( false );
		commercialCodeBase_.SetActive( true );
	}

	/// <summary>
	/// The button list being active means no page is open, so cancel closes settings. Otherwise it
	/// closes every page and brings back the list.
	/// </summary>
	public void OnTapCancel()
	{
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Cancel );
		if(buttonBase_.activeSelf)
		{
			settingBase_.SetActive( false );
		}
		else
		{
			buttonBase_.SetActive( true );
			questionBase_.SetActive( false );
			ermsOfServiceBase_.SetActive( false );
			privacyPolicyBase_.SetActive( false );
			commercialCodeBase_.SetActive( false );
		}
	}

    public void OnTapMailer()
    {
		var title = MAIL_TITLE;
		var model = SystemInfo.deviceModel;
		// Drops the first 15 characters of the user id. String.Remove throws if the id is shorter
		// than 15 characters.
		var fvId = Singleton<UserDataManager>.instance.userData.id.Remove(0, 15);		// ID前段の固定分を消す
		var body = "";
		// Two leading blank lines come first, then the caution line, then labelled fields, with
		// each label and value on its own line.
		body += NEW_LINE_STRING + NEW_LINE_STRING;
		body += CAUTION_STATEMENT + NEW_LINE_STRING;
		body += "【お名前】" + NEW_LINE_STRING + nameText_.text + NEW_LINE_STRING;
        body += "【返信してほしいメールアドレス】" + NEW_LINE_STRING + adressText_.text + NEW_LINE_STRING;
        body += "【あなたのID】" + NEW_LINE_STRING + fvId + NEW_LINE_STRING;
        body += "【ご利用OS】" + NEW_LINE_STRING + SystemInfo.operatingSystem + NEW_LINE_STRING;
        body += "【ご利用端末】" + NEW_LINE_STRING + model + NEW_LINE_STRING;
        body += "【アプリのバージョン】" + NEW_LINE_STRING + GetVersionCode() + NEW_LINE_STRING;
        body += "【お問い合わせ内容】" + NEW_LINE_STRING + questionText_.text + NEW_LINE_STRING;
        // Subject and body are percent-encoded separately, so newlines and Japanese text survive
        // inside the mailto query. They are joined with "&" after encoding so the separator itself
        // stays unescaped.
        body = Uri.EscapeDataString(body);
        title = Uri.EscapeDataString(title);
        Application.OpenURL("mailto:" + MAIL_ADRESS + "?" + "subject=" + title + "&" + "body=" + body);
    }

    /// <summary>
    /// Returns the player-settings version string, not a numeric build code.
    /// </summary>
    public static string GetVersionCode()
    {
        return Application.version;
    }

    public void OnTapOfficialSite()
    {
        Application.OpenURL("http://app-support.example/");
    }

    /// <summary>
    /// Walks from the Unity player's current activity to the application context and its package
    /// manager, then asks for this package's info with the GET_ACTIVITIES flag. Every intermediate
    /// Java reference is disposed. The returned packageInfo is not disposed here, so the caller
    /// owns it and must dispose it. It works only on Android, where these Java classes exist.
    /// </summary>
    private static AndroidJavaObject GetPackageInfo()
    {
        AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject applicationContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        AndroidJavaObject packageManager = applicationContext.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaClass packageManagerClass = new AndroidJavaClass("android.content.pm.PackageManager");
        string packageName = applicationContext.Call<string>("getPackageName");
        int GET_ACTIVITIES = packageManagerClass.GetStatic<int>("GET_ACTIVITIES");
        AndroidJavaObject packageInfo = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, GET_ACTIVITIES);
        unityPlayerClass.Dispose();
        currentActivity.Dispose();
        applicationContext.Dispose();
        packageManager.Dispose();
        packageManagerClass.Dispose();

        return packageInfo;
    }
}
