/*
 * Shows the end-of-quest result screens one after another and then leaves the scene. Init is the
 * driver: it runs each sub-dialog coroutine in turn and waits for it to finish before starting the
 * next. The clothing, item and present dialogs share the getBase_ panel, and the result, level-up
 * and rank-up dialogs share resultBase_. Each sub-dialog turns its panel on and polls every frame
 * until OnTapNext or OnTapOk turns it off, then hides its own parts. After the last dialog closes,
 * Init calls OnTapOk with resultBase_ already hidden, so it takes the exit branch.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Collections;

public class ResultDialog : MonoBehaviour 
{
	[SerializeField] private GameObject resultBase_;
	[SerializeField] private GameObject resultArea_;
	[SerializeField] private GameObject levelUpArea_;
	[SerializeField] private GameObject rankUpArea_;
	[SerializeField] private GameObject getBase_;
	[SerializeField] private GameObject expObject_;
	[SerializeField] private GameObject playerExpObject_;
	[SerializeField] private GameObject actObject_;
	[SerializeField] private GameObject assessmentObject_;
    [SerializeField] private GameObject orangeBaseObject_;
    [SerializeField] private TextMeshProUGUI expText_;
	[SerializeField] private TextMeshProUGUI playerExpText_;
	[SerializeField] private TextMeshProUGUI actText_;
	[SerializeField] private TextMeshProUGUI assessmentText_;
	[SerializeField] private Text levelUpText_;
	[SerializeField] private Text rankUpText_;
	[SerializeField] private TextMeshProUGUI newTrainingText_;
	[SerializeField] private TextMeshProUGUI ResultTitleText_;
	[SerializeField] private GameObject imagePos_;
	[SerializeField] private TextMeshProUGUI getTitleText_;
	[SerializeField] private Text getText_;
	[SerializeField] private MemuUIImage memuIconList_;
	[SerializeField] private IconList itemIconList_;
	[SerializeField] private TextMeshProUGUI itemNumText_;

	private static Dictionary<string, int> er;

	private readonly string PlusText = "+{0}";
	private readonly string DayText = "{0}日";
	private readonly string LevelUpText = "{0} → {1}";
	private readonly string NewTrainingText = "新しいとっくん「{0}」が\n遊べるようになりました!";

	/// <summary>
	/// Order is fixed: clothing gain, item gain, result summary, then level-up and rank-up only
	/// when a threshold was crossed. Every panel starts hidden so that each dialog is the only one
	/// visible.
	/// </summary>
	public IEnumerator Init( GameData data )
	{
		resultBase_.SetActive( false );
		getBase_.SetActive( false );
		itemNumText_.gameObject.SetActive( false );

		// 結果画像非表示
		resultArea_.SetActive( false );
		// ランクアップエリア非表示
		rankUpArea_.SetActive( false );
		// レベルアップエリア非表示
		levelUpArea_.SetActive( false );

		int hit = 0;

		// 衣装ゲット
		if( data.avatarList != null )
		{
			// The entries are summed, so the dialog opens whenever the total is positive.
			for( int i = 0; i < data.avatarList.Length; ++i )hit += data.avatarList[ i ];

			if( hit > 0 )
			{
				yield return StartCoroutine( GetClothingDialog( data ) );
			}
		}

		hit = 0;

		// どうぐゲット
		if( data.itemList != null )
		{
			for( int i = 0; i < data.itemList.Length; ++i )hit += data.itemList[ i ];

			if( hit > 0 )
			{
				yield return StartCoroutine( GetItemDialog( data ) );
			}
		}

		// The stored user data already includes this run's gains, so the value before the run is
		// rebuilt by subtraction. For example, stored exp 120 with data.exp 30 looks up the level
		// for 90 as the previous level.
		var nowData = Singleton<UserDataManager>.instance.gameData;

		LevelData nowLevel  = MasterTable<LevelTable>.instance.getLevelData( nowData.exp );
		LevelData prevLevel = MasterTable<LevelTable>.instance.getLevelData( nowData.exp - data.exp );

		RankData nowRank  = MasterTable<RankTable>.instance.getRankData( nowData.playerExp );
		RankData prevRank = MasterTable<RankTable>.instance.getRankData( nowData.playerExp - data.playerExp );

		yield return StartCoroutine( ResultDialogOpen( data ) );

		if( prevLevel.level < nowLevel.level )
		{
			yield return StartCoroutine( LevelUpDialog( nowLevel.level, prevLevel.level ) );
		}

		if( prevRank.rank < nowRank.rank )
		{
			yield return StartCoroutine( RankUpDialog( nowRank.rank, prevRank.rank ) );
		}

		// By now every dialog has waited for its panel to close, so resultBase_ is inactive and
		// OnTapOk hides this object and may start the assessment scenario.
		OnTapOk();
	}

	public IEnumerator ResultDialogOpen( GameData data )
	{
		resultBase_.SetActive( true );

		// 結果画像表示
		resultArea_.SetActive( true );

		// 登校クエストの後にテストクエストの場合は、テストも表示
		bool isAsessment = Singleton<UserDataManager>.instance.sceneDeliveryData.GetisAssessment();
		// When the assessment flag is set, the orange base is shown and the assessment row stays
		// visible even if its value is 0.
		if( isAsessment)
		{
			orangeBaseObject_.SetActive( true );
		}

		// テキスト設定
		ResultTitleText_.text = "結果";

		// ステータスが0のものは非表示
		expObject_.SetActive( data.exp != 0 );
		playerExpObject_.SetActive( data.playerExp != 0 );
		actObject_.SetActive( data.act != 0 );
		assessmentObject_.SetActive( data.assessment != 0 || isAsessment );

		// ステータス表示テキスト設定
		if( data.exp > 0 )
		{
			// Positive values get an explicit plus sign. Zero and negative values use ToString,
			// which already carries the minus sign, so 5 shows "+5" and -3 shows "-3".
			expText_.text = string.Format( PlusText, data.exp.ToString() );
		}
		else
		{
			expText_.text = data.exp.ToString();
		}

		if( data.playerExp > 0 )
		{
			playerExpText_.text = string.Format( PlusText, data.playerExp.ToString() );
		}
		else
		{
			playerExpText_.text = data.playerExp.ToString();
		}

		if( data.act > 0 )
		{
			actText_.text = string.Format( PlusText, data.act.ToString() );
		}
		else
		{
			actText_.text = data.act.ToString();
		}

		if( data.assessment > 0 )
		{
			// Nested format, so an assessment of 2 shows "+2日" and -1 shows "-1日".
			assessmentText_.text = string.Format( DayText, string.Format( PlusText, data.assessment.ToString() ) );
		}
		else
		{
			assessmentText_.text = string.Format( DayText, data.assessment.ToString() );
		}

		// Waits one frame per pass until a tap deactivates resultBase_, then hides the result
		// parts so the next dialog can reuse the panel.
		while( true )
		{
			if( resultBase_.activeSelf == false )
			{ 
				// 結果画像非表示
				orangeBaseObject_.SetActive( false );
                resultArea_.SetActive( false );
				break;
			}

			yield return null;
		}
		yield break;
	}

	public IEnumerator GetClothingDialog( GameData data )
	{
		/// 獲得した服を取得
		int count = 0;
		// Only the first index with a positive count is shown. That index doubles as the clothing
		// id passed to the icon list and the master table.
		foreach( var num in data.avatarList )
		{
			if( num <= 0 )
			{ }
			else
			{
				// ダイアログ表示
				getBase_.SetActive( true );

				// ダイアログテキスト設定
				getTitleText_.text = "衣装ゲット!";

				// 服表示
				memuIconList_.Init( count );

				// ダイアログテキスト設定
				getText_.text = string.Format( "「{0}」を手に入れた!", MasterTable<ClothingTable>.instance.getClothingData( count ).name );
				break;
			}
			count++;
		}

		// If no entry was positive, getBase_ was never activated, so this loop resets the icons
		// and exits on its first check.
		while( true )
		{
			if( getBase_.activeSelf == false )
			{ 
				memuIconList_.Reset();
				break;
			}

			yield return null;
		}
		yield break;
	}

	public IEnumerator GetItemDialog( GameData data )
	{
		/// 獲得したアイテムを取得
		int count = 0;
		// Same rule as the clothing dialog: only the first positive index is shown, and that index
		// is the item id.
		foreach( var num in data.itemList )
		{
			if( num <= 0 )
			{ }
			else
			{
				// ダイアログ表示
				getBase_.SetActive( true );

				// ダイアログテキスト設定
				getTitleText_.text = "どうぐゲット!";

				// アイテム表示
				itemIconList_.SetActiveIcon( count );

				// ダイアログテキスト設定
				getText_.text = string.Format( "「{0}」を手に入れた!", MasterTable<ItemTable>.instance.getItemData( count ).name );
				break;
			}
			count++;
		}
		
		while( true )
		{
			if( getBase_.activeSelf == false )
			{ 
				itemIconList_.Reset();
				break;
			}

			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Shows one delivered present with its quantity. The present is mapped to an icon by its
	/// string id.
	/// </summary>
	public IEnumerator GetPresentDialog( DeliveriesData data )
	{
		// ダイアログ表示
		getBase_.SetActive( true );
		itemNumText_.gameObject.SetActive( true );

		// ダイアログテキスト設定
		getTitleText_.text = data.titleText;

		// 獲得したアイテムを取得
		switch( data.itemId )
		{
			case "CANDY":
				itemIconList_.SetActiveIcon( 6 );
				break;
			case "COOKIE":
				itemIconList_.SetActiveIcon( 7 );
				break;
			// コラボアイテム~服
			case "ITEM_1":
				itemIconList_.SetActiveIcon( 0 );
				break;
			case "ITEM_2":
				itemIconList_.SetActiveIcon( 1 );
				break;
			case "ITEM_3":
				itemIconList_.SetActiveIcon( 2 );
				break;
			case "ITEM_4":
				itemIconList_.SetActiveIcon( 3 );
				break;
			case "ITEM_5":
				itemIconList_.SetActiveIcon( 4 );
				break;
			case "ITEM_6":
				itemIconList_.SetActiveIcon( 5 );
				break;
			case "MEMU_1":
				memuIconList_.Init( 0 );
				break;
			case "MEMU_2":
				memuIconList_.Init( 1 );
				break;
			case "MEMU_3":
				memuIconList_.Init( 2 );
				break;
			case "MEMU_4":
				memuIconList_.Init( 3 );
				break;
			case "MEMU_5":
				memuIconList_.Init( 4 );
				break;
			case "MEMU_6":
				memuIconList_.Init( 5 );
				break;
			case "MEMU_7":
				memuIconList_.Init( 6 );
				break;
			case "MEMU_8":
				memuIconList_.Init( 7 );
				break;
			case "MEMU_9":
				memuIconList_.Init( 8 );
				break;
			case "MEMU_10":
				memuIconList_.Init( 9 );
				break;
			case "MEMU_11":
				memuIconList_.Init( 10 );
				break;
			case "MEMU_12":
				memuIconList_.Init( 11 );
				break;
			case "MEMU_13":
				memuIconList_.Init( 12 );
				break;
			case "MEMU_14":
				memuIconList_.Init( 13 );
				break;
			case "MEMU_15":
				memuIconList_.Init( 14 );
				break;
			case "MEMU_16":
				memuIconList_.Init( 15 );
				break;
			case "MEMU_17":
				memuIconList_.Init( 16 );
				break;
		}

		// アイテム個数表示
		itemNumText_.text = string.Format("<size=40>×</size>{0}", data.quantity );

		// ダイアログテキスト設定
		getText_.text = data.detailText;
		
		while( true )
		{
			if( getBase_.activeSelf == false )
			{ 
				// Both icon lists are reset because either one may have been used, and the count
				// text is hidden again because only this dialog shows it.
				itemIconList_.Reset();
				memuIconList_.Reset();
				itemNumText_.gameObject.SetActive( false );
				break;
			}

			yield return null;
		}
		yield break;
	}

	public IEnumerator LevelUpDialog( int now, int prev )
	{
		resultBase_.SetActive( true );

		// レベルアップエリア表示
		levelUpArea_.SetActive( true );

		// テキスト設定
		ResultTitleText_.text = "レベルアップ!";
		// Shows the previous value, then the new one, for example "3 → 4".
		levelUpText_.text = string.Format( LevelUpText, prev, now );

		while( true )
		{
			if( resultBase_.activeSelf == false )
			{ 
				// レベルアップエリア非表示
				levelUpArea_.SetActive( false );
				break;
			}

			yield return null;
		}
		yield break;
	}

	public IEnumerator RankUpDialog( int now, int prev )
	{
		resultBase_.SetActive( true );

		// ランクアップエリア表示
		rankUpArea_.SetActive( true );

		// ランクアップテキスト初期化
		newTrainingText_.gameObject.SetActive( false );

		// テキスト設定
		ResultTitleText_.text = "ランクアップ!";
		rankUpText_.text = string.Format( LevelUpText, prev, now );

		List<TrainingData> table = MasterTable<TrainingTable>.instance.Trainings;
		
		// A training counts as newly unlocked when prev < unlock_level <= now. With prev 2 and now
		// 4, levels 3 and 4 match and 5 does not. The text is overwritten on each match, so only
		// the last match in table order is shown.
		foreach( var data in table )
		{
			if( data.unlock_level > prev && data.unlock_level <= now )
			{
				newTrainingText_.gameObject.SetActive( true );
				newTrainingText_.text = string.Format( NewTrainingText, data.name );
			}
		}

		while( true )
		{
			if( resultBase_.activeSelf == false )
			{ 
				// ランクアップエリア非表示
				rankUpArea_.SetActive( false );
				break;
			}

			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Closing getBase_ ends whichever get/present dialog is polling for it.
	/// </summary>
	public void OnTapNext()
	{
		// 獲得一覧のネクストボタン
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Select );
		getBase_.SetActive( false );
	}

	public void OnTapOk()
	{
		// 戻るボタン
		Singleton<UserDataManager>.instance.sound.PlaySe( SeEnum.Select );
		// The first branch only closes the current result-type dialog. The second hides the whole
		// dialog and, for a negative assessment, switches to the assessment scenario scene.
		if (resultBase_.activeSelf) 
		{
			resultBase_.SetActive (false);
		} 
		else 
		{
			getBase_.SetActive (false);

			this.gameObject.SetActive (false);

			if (Singleton<UserDataManager>.instance.gameData.assessment < 0)
			{
				int bossType = 0;

				ClothingData clothing = MasterTable<ClothingTable>.instance.getClothingData (Singleton<UserDataManager>.instance.gameData.avaterId);
				// Chance of using the boss's type is 70% plus the worn clothing's boost. A boost
				// of 0.15 gives hit 85, so rnd values 0 to 84 (85 of 100) pick the boss type and
				// the rest leave bossType 0. A hit of 100 or more always picks it.
				int hit = 70 + (int)(clothing.boost_assessment * 100f);
				int rnd = UnityEngine.Random.Range (0, 100);
				Debug.Log ("rnd:" + rnd + " hit:" + hit);

				if (rnd < hit)
				{
					bossType = MasterTable<BossTable>.instance.getBossData (Singleton<UserDataManager>.instance.gameData.bossId).type;
				}
                // Scenario key is built from the chosen type, for example "ASSESSMENT_START_0"
                // when the roll fails.
                Singleton<UserDataManager>.instance.sceneDeliveryData.SetScenarioKey(string.Format("ASSESSMENT_START_{0}", bossType));
                
                Singleton<LoadingManager>.instance.ChangeScene( ScenarioScene.SCENE_NAME );
            }
        }
	}
}
