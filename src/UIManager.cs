/*
 * Switches the game's UI panels and keeps progress, coins, the daily login streak and the sound
 * choice in PlayerPrefs. Start picks the consent panel or the splash, updates the streak and seeds
 * defaults; button handlers then move from home to packs, levels and gameplay and back. Unlocks
 * live in 1-based keys "P{n}" and "P{n}L{m}" holding "True" or "Complete", written by
 * OnLevelComplete and read by CheckPacks and CheckLevels. The current pack and level sit in static
 * GameData fields, and the retry, next, back and restart handlers clear line state before creating
 * another level prefab. Ads go through the AdmobManager on admobManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Unity's inspector does not serialize an array of arrays directly, so each pack's level
	/// prefabs sit in this struct; levelsPack[pack].levels[level] is indexed by the 0-based
	/// GameData.levelPack and GameData.selectedLevel.
	/// </summary>
	[Serializable]
	public struct levelsPackStruct{
		public GameObject[] levels;
	}
	/// <summary>
	/// OnLevelComplete treats every pack as 25 levels and pack index 3 as the last, so reaching the
	/// complete-game panel takes four packs of 25 prefabs here.
	/// </summary>
	public levelsPackStruct[] levelsPack;

	[Header ("Panels Reference From Unity")]
	public GameObject homePanel;
	public GameObject gamePanel;
	public GameObject levelCompletePanel;
	public GameObject levelsPanel;
	public GameObject packPanel;
	public GameObject dailyRewardPanel;
	public GameObject shopPanel;
	public GameObject splashPanel;
	public GameObject completeGamePanel;
	public GameObject euConsentPanel;

	/// <summary>
	/// Its DrawLine component holds linesList, the drawn line objects, and connectedDotsList; the
	/// reset handlers destroy and clear both.
	/// </summary>
	public GameObject lineDrawer;

	[Header ("Setting References From Unity")]
	public Text levelNoTextComplete;
	public Text currentLevelText;
	public Image levelCompleteFillImage;
	public GameObject hintHand;

	public Sprite claimedFrame;
	public Sprite unclaimedFrame;
	/// <summary>
	/// This array and daysFrameImg need at least seven entries each, because DailyRewardsCheck
	/// indexes 0 to 6, one per reward day.
	/// </summary>
	public GameObject[] claimedDaysCheckMark;
	public Image[] daysFrameImg;

	public Text homeCoinsText;
	public Text levelCoinsText;
	public Text inGaameCoinsText;

	[Header ("Home lock/unlock Sprites")]
	public Image[] levelBG;
	public Button[] levelsBtn;
	public Sprite lockLevelBG;
	public Sprite unclockLevelBG;
	public GameObject[] packsCrown;
	public Button[] packsBtn;

	[Header ("Gameplay BackGround")]
	public Sprite[] gameBGs;
	public Image gameBGImg;

	public GameObject messageText;

	public AudioClip buttonSound;
	public AudioClip connectSound;
	public AudioClip completeSound;


	[Header ("Sound")]
	public Image soundImg;
	public Sprite soundOn;
	public Sprite soundOff;

	[Header ("Ad Manager")]
	public GameObject admobManager;

	[Header ("EUConsent Checkbox")]
	public Image checkMarkImg;
	public Sprite checkMarkTrue;
	public Sprite checkMarkFalse;

	[Header ("Default off Buttons for EU Consent Panel")]
	public Button acceptBtn;
	public Button declineBtn;
	public Button iapButton;

	/// <summary>
	/// The live instance of the current level prefab, destroyed and replaced by the reset handlers.
	/// </summary>
	private GameObject clonedLevel;


	bool isCheckAgreementTrue;


	private void Start () {
		// In this class isOpenedFirstTime is written only by the two consent handlers, so until
		// one of them runs, every launch shows the consent panel and the splash and its ads do not
		// start.
		if(!PlayerPrefs.HasKey("isOpenedFirstTime")){

			euConsentPanel.SetActive(true);

		}else{
			splashPanel.SetActive (true);
			StartCoroutine(LoadSplash());

			euConsentPanel.SetActive(false);

		}



		Debug.Log (System.DateTime.Now.ToString ("yyyy/MM/dd"));

		Debug.Log (System.DateTime.Now.ToString ("yyyy,MM,dd,HH,mm,ss"));


		// First run: GetInt returns 0 for the missing RewardStreak, so DailyRewardsCheck pays the
		// day-1 reward; it also rewrites the login values just stored.
		if (!PlayerPrefs.HasKey ("LastLoginDate")) {
			PlayerPrefs.SetString ("LastLoginDate", System.DateTime.Now.ToString ("yyyy/MM/dd"));
			PlayerPrefs.SetInt ("LastLoginYear",  int.Parse( System.DateTime.Now.ToString ("yyyy")));
			PlayerPrefs.SetInt ("LastLoginMonth", int.Parse( System.DateTime.Now.ToString ("MM")));
			PlayerPrefs.SetInt ("LastLoginDay",   int.Parse( System.DateTime.Now.ToString ("dd")));
			PlayerPrefs.SetInt ("LastLoginHour",  int.Parse( System.DateTime.Now.ToString ("HH")));
			PlayerPrefs.SetInt ("LastLoginMinute",int.Parse( System.DateTime.Now.ToString ("mm")));
			PlayerPrefs.SetInt ("LastLoginSecond",int.Parse( System.DateTime.Now.ToString ("ss")));
			DailyRewardsCheck ();
		} else {
			// Comparing the stored date string pays at most one reward per calendar day; a later
			// launch on the same day skips the check and the reward panel.
			if(PlayerPrefs.GetString ("LastLoginDate") != System.DateTime.Now.ToString ("yyyy/MM/dd")) {
				Debug.Log ("Last Login Date : " + PlayerPrefs.GetString ("LastLoginDate"));
				Debug.Log ("Today's Date : " + System.DateTime.Now.ToString ("yyyy/MM/dd"));
				Debug.Log ("Rewards calling....");

				int lastLoginYear  = PlayerPrefs.GetInt ("LastLoginYear");
				int lastLoginMonth = PlayerPrefs.GetInt ("LastLoginMonth");
				int lastLoginDay   = PlayerPrefs.GetInt ("LastLoginDay");
				int lastLoginHour  = PlayerPrefs.GetInt ("LastLoginHour");
				int lastLoginMinute= PlayerPrefs.GetInt ("LastLoginMinute");
				int lastLoginSecond= PlayerPrefs.GetInt ("LastLoginSecond");

				// The stored parts rebuild the last login so the day gap can be computed. Example:
				// last login on the 3rd, today the 5th, gives 2 days, the streak resets to 0 and
				// DailyRewardsCheck then pays the day-1 reward.
				DateTime lastLogin = new System.DateTime (lastLoginYear,lastLoginMonth,lastLoginDay,
															lastLoginHour,lastLoginMinute,lastLoginSecond);
				Debug.Log ("Rewards calling....1");


				System.DateTime currentDate = System.DateTime.Now;
				Debug.Log ("Rewards calling....2");

				double daysSinceLastLogin =  (currentDate.Date-lastLogin.Date).TotalDays;
				Debug.Log ("Days : " + daysSinceLastLogin);

				// The streak survives a login on the next calendar day, at any time of that day;
				// a missed day resets it.
				if (daysSinceLastLogin > 1) {
					Debug.Log ("Streak set to 0.");
					PlayerPrefs.SetInt ("RewardStreak", 0);
				} 
				DailyRewardsCheck ();

			}
		}
		SetCoinsText (homeCoinsText);

		if (!PlayerPrefs.HasKey ("P" + 1)) {
			PlayerPrefs.SetString ("P" + 1, "True");	//Set P1 Level1 Unlock
			PlayerPrefs.SetString ("P" + 1 + "L" + 1, "True");
		}

		if (!PlayerPrefs.HasKey ("Sound")) {
			PlayerPrefs.SetString ("Sound", "On");
		}
		if (PlayerPrefs.GetString ("Sound") == "On") {
			soundImg.sprite = soundOn;
		} else {
			soundImg.sprite = soundOff;
		}





	}

	private void Update () {
	
	}

	/// <summary>
	/// Pack buttons are refreshed before the pack panel appears; the banner hidden here is shown
	/// again by BackToHome.
	/// </summary>
	public void StartGame () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		CheckPacks ();
		admobManager.GetComponent<AdmobManager> ().HideBanner ();
		packPanel.SetActive (true);
		homePanel.SetActive (false);
	}

	/// <summary>
	/// packNo is the 0-based pack index; it must be stored in GameData before CheckLevels, which
	/// builds its keys from GameData.levelPack.
	/// </summary>
	public void SelectPack (int packNo) {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		GameData.levelPack = packNo;
		CheckLevels ();
		levelsPanel.SetActive (true);
		packPanel.SetActive (false);
		SetCoinsText (levelCoinsText);
	}

	public void SelectLevel (int levelNo) {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		GameData.selectedLevel = levelNo;
		currentLevelText.text = "Level " + (GameData.selectedLevel + 1);

		levelsPanel.SetActive (false);
		gameBGImg.sprite = gameBGs [GameData.levelPack];
		gamePanel.SetActive (true);
		// Created at this object's position with no rotation and kept in clonedLevel so the reset
		// handlers can destroy it.
		clonedLevel = Instantiate (levelsPack [GameData.levelPack].levels [GameData.selectedLevel], transform.position, Quaternion.identity);
		SetCoinsText (inGaameCoinsText);
	}

	public void RetryLevel () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		messageText.SetActive (false);
		// Ends a running hint walk or not-enough-coins message; stopping leaves the hand and
		// message visible, so they are hidden next.
		StopAllCoroutines ();
		hintHand.SetActive (false);
		Destroy (clonedLevel);
		clonedLevel = null;
		GameData.isLineCreated = false;
		GameData.isDotEntered = false;
		GameData.currentSelectedDot = null;
		GameData.noOfLinesInLevel = 0;
		// Each line object is destroyed before the list is cleared; clearing first would drop the
		// references this loop needs.
		for (int i = 0; i < lineDrawer.GetComponent<DrawLine> ().linesList.Count; i++) {
			Destroy (lineDrawer.GetComponent<DrawLine> ().linesList [i]);
		}
		lineDrawer.GetComponent<DrawLine> ().linesList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().connectedDotsList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().currentSelection.SetActive (false);
		clonedLevel = Instantiate (levelsPack [GameData.levelPack].levels [GameData.selectedLevel], transform.position, Quaternion.identity);
	}

	public void OnLevelComplete () {

		PlaySound (gameObject.GetComponent<AudioSource> (), completeSound);

		// Level index 24 of pack index 3 ends the game: only the complete-game panel opens, and no
		// coin, completion or unlock is saved for it.
		if (GameData.selectedLevel == 24 && GameData.levelPack==3) {

			Debug.Log ("All levels complete.");
			completeGamePanel.SetActive(true);
			
		} else {

			messageText.SetActive (false);
			StopAllCoroutines ();
			hintHand.SetActive (false);
			levelNoTextComplete.text = (GameData.selectedLevel + 1) + "";
			// Fill grows by 0.04 per level, so level 10 shows 0.4 and level 25 (index 24) reaches
			// 1.0.
			levelCompleteFillImage.fillAmount = ((GameData.selectedLevel + 1) * 0.04f);
			levelCompletePanel.SetActive (true);

			//Coins Saving
			if (PlayerPrefs.GetString ("P" + (GameData.levelPack + 1) + "L" + (GameData.selectedLevel + 1)) != "Complete") {
				SaveCoin (1f);
			}



			PlayerPrefs.SetString ("P" + (GameData.levelPack + 1) + "L" + (GameData.selectedLevel + 1), "Complete");
			if (PlayerPrefs.GetString ("P" + (GameData.levelPack + 1) + "L" + (GameData.selectedLevel + 2)) != "Complete") {
				PlayerPrefs.SetString ("P" + (GameData.levelPack + 1) + "L" + (GameData.selectedLevel + 2), "True");
			}
			// After a pack's last level the pack is marked Complete, the next pack unlocked unless
			// already complete, and GameData.levelPack advanced with its first level unlocked.
			// Example: finishing pack index 0 level 25 writes P1=Complete, P2=True, P2L1=True and
			// sets levelPack to 1.
			if (GameData.selectedLevel + 1 == 25) {
				if (PlayerPrefs.GetString ("P" + (GameData.levelPack + 1) + "L25") == "Complete") {
					PlayerPrefs.SetString ("P" + (GameData.levelPack + 1), "Complete");
					if (PlayerPrefs.GetString ("P" + (GameData.levelPack + 2)) != "Complete") {
						PlayerPrefs.SetString ("P" + (GameData.levelPack + 2), "True");
					}
					GameData.levelPack++;
					PlayerPrefs.SetString ("P" + (GameData.levelPack + 1) + "L1", "True");
				}
			}



			SetCoinsText (inGaameCoinsText);
		}
	}

	/// <summary>
	/// When selectedLevel reaches 25 it wraps to 0; with the pack advance already done in
	/// OnLevelComplete, this opens the next pack's level 1.
	/// </summary>
	public void NextLevel () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		Destroy (clonedLevel);
		clonedLevel = null;
		GameData.isLineCreated = false;
		GameData.isDotEntered = false;
		GameData.currentSelectedDot = null;
		GameData.noOfLinesInLevel = 0;
		for (int i = 0; i < lineDrawer.GetComponent<DrawLine> ().linesList.Count; i++) {
			Destroy (lineDrawer.GetComponent<DrawLine> ().linesList [i]);
		}
		lineDrawer.GetComponent<DrawLine> ().linesList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().connectedDotsList.Clear ();
		GameData.selectedLevel++;

		if (GameData.selectedLevel == 25) {
			GameData.selectedLevel = 0;
		}
		admobManager.GetComponent<AdmobManager> ().ShowInterstitial ();
		gameBGImg.sprite = gameBGs [GameData.levelPack];
		currentLevelText.text = "Level " + (GameData.selectedLevel + 1);
		clonedLevel = Instantiate (levelsPack [GameData.levelPack].levels [GameData.selectedLevel], transform.position, Quaternion.identity);
		levelCompletePanel.SetActive (false);
		// Invoke finds RequestInst by its name string, so renaming that method stops this reload
		// without a compile error; the request comes 2 seconds after the interstitial shown above.
		Invoke ("RequestInst", 2f);
	}

	/// <summary>
	/// Same teardown as RetryLevel, then CheckLevels refreshes the buttons so new unlocks, or the
	/// next pack's levels after a pack advance, are shown.
	/// </summary>
	public void BackToLevels () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		messageText.SetActive (false);
		StopAllCoroutines ();
		hintHand.SetActive (false);
		Destroy (clonedLevel);
		clonedLevel = null;
		GameData.isLineCreated = false;
		GameData.isDotEntered = false;
		GameData.currentSelectedDot = null;
		GameData.noOfLinesInLevel = 0;
		for (int i = 0; i < lineDrawer.GetComponent<DrawLine> ().linesList.Count; i++) {
			Destroy (lineDrawer.GetComponent<DrawLine> ().linesList [i]);
		}
		lineDrawer.GetComponent<DrawLine> ().linesList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().connectedDotsList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().currentSelection.SetActive (false);
		CheckLevels ();
		gamePanel.SetActive (false);
		levelsPanel.SetActive (true);
	}
	public void BackToPacks () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		CheckPacks ();
		levelsPanel.SetActive (false);
		packPanel.SetActive (true);
	}
	public void BackToHome () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		SetCoinsText (homeCoinsText);
		packPanel.SetActive (false);
		homePanel.SetActive (true);
		admobManager.GetComponent<AdmobManager> ().ShowBanner ();
	}

	public void OpenShop () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		shopPanel.SetActive (true);
	}

	public void CloseShop () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		shopPanel.SetActive (false);
	}

	/// <summary>
	/// The 3-coin cost is checked here but deducted inside ShowHintCorr; any earlier hint walk is
	/// stopped and its hand hidden first. Example: 5 coins leaves 2.
	/// </summary>
	public void ShowHint () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);

		if (PlayerPrefs.GetFloat ("Coins") >= 3) {
			StopAllCoroutines ();
			hintHand.SetActive (false);
			StartCoroutine (ShowHintCorr ());
		} else {
			StartCoroutine (NotEnoughCoinsAnim ());
			Debug.Log ("NOT ENOUGH COINS!!!");
		}

	}
	/// <summary>
	/// Finds the running level by the "Level" tag and walks hintHand along its hintPoints in order:
	/// N points give N−1 segments, and the last point only ends the walk. The coins are spent
	/// first, even when a level has fewer than two points.
	/// </summary>
	IEnumerator ShowHintCorr () {
		SaveCoin (-3f);
		SetCoinsText (inGaameCoinsText);
		GameObject createdLevel = GameObject.FindWithTag ("Level");
		for (int i = 0; i < createdLevel.GetComponent<LevelManager> ().hintPoints.Length; i++) {
			Transform startPoint = createdLevel.GetComponent<LevelManager> ().hintPoints [i].transform;
			if (i == createdLevel.GetComponent<LevelManager> ().hintPoints.Length - 1) {
				break;
			}
			Transform endPoint = createdLevel.GetComponent<LevelManager> ().hintPoints [i + 1].transform;
			hintHand.transform.localPosition = startPoint.localPosition;
			hintHand.SetActive (true);

			while (hintHand.transform.localPosition != endPoint.localPosition) {
				// Moves 3 local units per second; MoveTowards lands exactly on the target, which
				// ends the inequality loop, and WaitForSeconds(0) resumes on a later frame.
				hintHand.transform.localPosition = Vector2.MoveTowards (hintHand.transform.localPosition, endPoint.localPosition, 3 * Time.deltaTime);
				yield return new WaitForSeconds (0f);
			}

		}
		hintHand.SetActive (false);
	}

	public void CloseDailyRewardPanel () {
		PlaySound (gameObject.GetComponent<AudioSource> (), buttonSound);
		dailyRewardPanel.SetActive (false);
	}

	/// <summary>
	/// Stores now as the last login, resets all seven day frames, then pays by RewardStreak, the
	/// rewards already taken this cycle: value s grants day s+1 and marks days 1 to s+1.
	/// </summary>
	void DailyRewardsCheck () {
		PlayerPrefs.SetString ("LastLoginDate", System.DateTime.Now.ToString ("yyyy/MM/dd"));
		PlayerPrefs.SetInt ("LastLoginYear",  int.Parse( System.DateTime.Now.ToString ("yyyy")));
		PlayerPrefs.SetInt ("LastLoginMonth", int.Parse( System.DateTime.Now.ToString ("MM")));
		PlayerPrefs.SetInt ("LastLoginDay",   int.Parse( System.DateTime.Now.ToString ("dd")));
		PlayerPrefs.SetInt ("LastLoginHour",  int.Parse( System.DateTime.Now.ToString ("HH")));
		PlayerPrefs.SetInt ("LastLoginMinute",int.Parse( System.DateTime.Now.ToString ("mm")));
		PlayerPrefs.SetInt ("LastLoginSecond",int.Parse( System.DateTime.Now.ToString ("ss")));
		Debug.Log ("Reward Check Function Calling");
		for (int i = 0; i < 7; i++) {
			claimedDaysCheckMark [i].SetActive (false);
			daysFrameImg [i].sprite = unclaimedFrame;
		}
		int streak = PlayerPrefs.GetInt ("RewardStreak");
		// Streak 0 to 6 pays 1, 3, 7, 10, 15, 20 and 30 coins. A stored value outside 0 to 6
		// matches no case: no coins, no marks, yet the panel still opens.
		switch (streak) {
		case 0:
			print ("Day 1");
			streak++;
			PlayerPrefs.SetInt ("RewardStreak", streak);
			claimedDaysCheckMark [0].SetActive (true);
			daysFrameImg [0].sprite = claimedFrame;
			SaveCoin (1f);
			break;
		case 1:
			print ("Day 2");
			streak++;
			PlayerPrefs.SetInt ("RewardStreak", streak);
			for (int i = 0; i <= 1; i++) {
				claimedDaysCheckMark [i].SetActive (true);
				daysFrameImg [i].sprite = claimedFrame;
			}
			SaveCoin (3f);
			break;
		case 2:
			print ("Day 3");
			streak++;
			PlayerPrefs.SetInt ("RewardStreak", streak);
			for (int i = 0; i <= 2; i++) {
				claimedDaysCheckMark [i].SetActive (true);
				daysFrameImg [i].sprite = claimedFrame;
			}
			SaveCoin (7f);
			break;
		case 3:
			print ("Day 4");
			streak++;
			PlayerPrefs.SetInt ("RewardStreak", streak);
			for (int i = 0; i <= 3; i++) {
				claimedDaysCheckMark [i].SetActive (true);
				daysFrameImg [i].sprite = claimedFrame;
			}
			SaveCoin (10f);
			break;
		case 4:
			print ("Day 5");
			streak++;
			PlayerPrefs.SetInt ("RewardStreak", streak);
			for (int i = 0; i <= 4; i++) {
				claimedDaysCheckMark [i].SetActive (true);
				daysFrameImg [i].sprite = claimedFrame;
			}
			SaveCoin (15f);
			break;
		case 5:
			print ("Day 6");
			streak++;
			PlayerPrefs.SetInt ("RewardStreak", streak);
			for (int i = 0; i <= 5; i++) {
				claimedDaysCheckMark [i].SetActive (true);
				daysFrameImg [i].sprite = claimedFrame;
			}
			SaveCoin (20f);
			break;
		case 6:
			print ("Day 7");
			// Day 7 writes 0 instead of 7, so the next day's login starts the cycle again at day
			// 1.
			PlayerPrefs.SetInt ("RewardStreak", 0);
			for (int i = 0; i <= 6; i++) {
				claimedDaysCheckMark [i].SetActive (true);
				daysFrameImg [i].sprite = claimedFrame;
			}
			SaveCoin (30f);
			break;
		}
		Debug.Log ("Reward Streak : " + PlayerPrefs.GetInt ("RewardStreak"));
		dailyRewardPanel.SetActive (true);
		SetCoinsText (homeCoinsText);
	}

	/// <summary>
	/// Coins are a float under "Coins", read as 0 when missing; a negative value spends coins, and
	/// no bound is checked here, leaving that to callers such as ShowHint.
	/// </summary>
	public void SaveCoin (float coinsValue) {
		float coins = PlayerPrefs.GetFloat ("Coins");
		coins += coinsValue;
		PlayerPrefs.SetFloat ("Coins", coins);
	}
	public void SetCoinsText (Text coinsText) {
		coinsText.text = PlayerPrefs.GetFloat ("Coins").ToString ();
	}

	/// <summary>
	/// Pack j is keyed "P{j+1}": Complete enables the button with its crown, True enables it
	/// without, anything else, including a missing key, disables it.
	/// </summary>
	void CheckPacks () {
		for (int j = 0; j < packsBtn.Length; j++) {
			if (PlayerPrefs.GetString ("P" + (j + 1)) == "Complete") {
				packsBtn [j].interactable = true;
				packsCrown [j].SetActive (true);

			} else if (PlayerPrefs.GetString ("P" + (j + 1)) == "True") {
				packsBtn [j].interactable = true;
				packsCrown [j].SetActive (false);

			} else {
				packsBtn [j].interactable = false;
				packsCrown [j].SetActive (false);
			}
		}
	}

	/// <summary>
	/// Same rule for the current pack's levels, except the sprite: completed levels get
	/// unclockLevelBG, while unlocked and locked levels both get lockLevelBG and differ only in
	/// interactable.
	/// </summary>
	void CheckLevels () {
		for (int i = 0; i < levelsBtn.Length; i++) {
			if (PlayerPrefs.GetString ("P" + (GameData.levelPack + 1) + "L" + (i + 1)) == "Complete") {
				levelsBtn [i].interactable = true;
				levelBG [i].sprite = unclockLevelBG;
			} else if (PlayerPrefs.GetString ("P" + (GameData.levelPack + 1) + "L" + (i + 1)) == "True") {
				levelsBtn [i].interactable = true;
				levelBG [i].sprite = lockLevelBG;
			} else {
				levelsBtn [i].interactable = false;
				levelBG [i].sprite = lockLevelBG;
			}
		}
	}

	IEnumerator LoadSplash () {
		// isFromSplash is set before the ad manager object is activated and cleared again by
		// SplashDisable.
		GameData.isFromSplash = true;
		admobManager.SetActive (true);
		// The splash lasts 6 seconds. If GameData.isSplashReady is set by then and ads are not
		// removed, an interstitial is shown; otherwise the splash is closed directly.
		yield return new WaitForSeconds (6);
		if (GameData.isSplashReady && PlayerPrefs.GetString ("isAdsRemoved") != "true") {
			admobManager.GetComponent<AdmobManager> ().ShowInterstitial ();
		} else {
			SplashDisable ();
		}
		// The banner is shown on both branches right away; on the interstitial branch this
		// coroutine leaves the splash panel open.
		admobManager.GetComponent<AdmobManager> ().ShowBanner ();
	}

	public void SplashDisable () {
		GameData.isFromSplash = false;
		splashPanel.SetActive (false);
		//Request Banner
		admobManager.GetComponent<AdmobManager> ().RequestBanner ();
	}

	/// <summary>
	/// Shows the message for 1.5 seconds; StopAllCoroutines in other handlers can end this early,
	/// and those handlers hide messageText themselves.
	/// </summary>
	IEnumerator NotEnoughCoinsAnim () {
		messageText.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		messageText.SetActive (false);
	}

	/// <summary>
	/// Requests an interstitial, runs the same teardown as RetryLevel, then closes the
	/// complete-game and game panels and returns to home.
	/// </summary>
	public void StartGameAgain () {
		RequestInst ();
		messageText.SetActive (false);
		StopAllCoroutines ();
		hintHand.SetActive (false);
		Destroy (clonedLevel);
		clonedLevel = null;
		GameData.isLineCreated = false;
		GameData.isDotEntered = false;
		GameData.currentSelectedDot = null;
		GameData.noOfLinesInLevel = 0;
		for (int i = 0; i < lineDrawer.GetComponent<DrawLine> ().linesList.Count; i++) {
			Destroy (lineDrawer.GetComponent<DrawLine> ().linesList [i]);
		}
		lineDrawer.GetComponent<DrawLine> ().linesList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().connectedDotsList.Clear ();
		lineDrawer.GetComponent<DrawLine> ().currentSelection.SetActive (false);
		completeGamePanel.SetActive (false);
		gamePanel.SetActive (false);
		homePanel.SetActive (true);
	
	}

	public void PlaySound (AudioSource source, AudioClip clip) {
		if (PlayerPrefs.GetString ("Sound") == "On") {
			source.PlayOneShot (clip);
		}
	}

	public void ToggleSound () {
		if (PlayerPrefs.GetString ("Sound") == "On") {
			soundImg.sprite = soundOff;
			PlayerPrefs.SetString ("Sound", "Off");
		} else {
			soundImg.sprite = soundOn;
			PlayerPrefs.SetString ("Sound", "On");
		}
	}




	void RequestInst () {
		admobManager.GetComponent<AdmobManager> ().RequestInterstitial ();
	}

	/// <summary>
	/// The flag is stored in GameData before the video starts; CoinRewards reads it to choose the
	/// payout.
	/// </summary>
	public void WatchRewardVideo (bool forDouble) {
		GameData.isVideoForDouble = forDouble;
		
		admobManager.GetComponent<AdmobManager>().ShowRewardBasedVideo();
	}

	/// <summary>
	/// Pays 1 coin when the video was flagged forDouble and 2 otherwise, then refreshes all three
	/// coin labels whichever panel is open.
	/// </summary>
	public void CoinRewards () {
		if (GameData.isVideoForDouble) {
			SaveCoin (1f);
		} else {
			SaveCoin (2f);
		}
		SetCoinsText (homeCoinsText);
		SetCoinsText (inGaameCoinsText);
		SetCoinsText (levelCoinsText);
	}

	/// <summary>
	/// Ticking enables Accept and disables Decline and the IAP button; unticking reverses all
	/// three.
	/// </summary>
	public void CheckAgreement () {
		if (isCheckAgreementTrue == false) {
			checkMarkImg.sprite = checkMarkTrue;
			isCheckAgreementTrue = true;
			acceptBtn.interactable=true;
			declineBtn.interactable=false;
			iapButton.interactable=false;
		} else {
			checkMarkImg.sprite = checkMarkFalse;
			isCheckAgreementTrue = false;
			acceptBtn.interactable=false;
			declineBtn.interactable=true;
			iapButton.interactable=true;
		}
	}

	public void AcceptEUConsent(){
		// Accept stores EUConsent as "false" and Decline stores "true", so code reading that key
		// gets "false" after Accept. Both mark the first run done, so Start skips this panel on
		// later launches.
		PlayerPrefs.SetString ("isOpenedFirstTime","true");
		PlayerPrefs.SetString ("EUConsent","false");
		euConsentPanel.SetActive(false);
		splashPanel.SetActive (true);
		StartCoroutine(LoadSplash());
		
	}
	public void DeclineEUConsent(){
		PlayerPrefs.SetString ("isOpenedFirstTime","true");
		PlayerPrefs.SetString ("EUConsent","true");
		euConsentPanel.SetActive(false);
		splashPanel.SetActive (true);
		StartCoroutine(LoadSplash());
	}

}
