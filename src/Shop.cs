/*
 * Runs the shop's three tabs for powerups, characters and worlds. Awake fills the character and
 * powerup catalogs from text assets in Resources. Each purchase button checks and spends stars
 * held in GameController's static fields, saves with SavePrefs and then redraws the affected
 * screen. The character tab is a centered scrolling grid whose children are named char1, char2 and
 * so on; buttons, scrolling and a half-second poll of the centered child keep
 * currentCharacterIndex in step with it, and choosing a character also swaps the models in the
 * room, the level and the player controller.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class Shop : MonoBehaviour {
	
	/// <summary>
	/// Taken from screenTransforms in Awake; tabGroupTransforms is indexed over the same range, so
	/// it needs at least as many entries.
	/// </summary>
	int numScreens;
	/// <summary>
	/// Active tab; its int value indexes screenTransforms and tabGroupTransforms, so both arrays
	/// must follow the ShopScreen order.
	/// </summary>
	ShopScreen currentScreen;
	public Transform[] screenTransforms;
	public Transform[] tabGroupTransforms;
	
	string[] tabTitles;
	
	int savedIapIndex = 1;
	/// <summary>
	/// Character shown in the carousel, which is not necessarily the selected one; it is
	/// zero-based, while the grid children are named from char1.
	/// </summary>
	int currentCharacterIndex = 0;
	
	bool selectedCharacterCentered = false;
	
	float charWaitForSomeTime = 0;
	
	public ShopCharacter[] shopCharacters;
	IAPProduct[] iapProducts;
	ShopPowerup[] shopPowerups;
	/// <summary>
	/// Star prices per world; only World2Button reads it, at index 1.
	/// </summary>
	int[] worldPrices = {250, 2750, 5000};
	
	public Transform selectedCharacterTick;
	public GameObject loadingGroup;
	
	string[] productPriceFromPlugin;
	
	/// <summary>
	/// Cached star count, refreshed only by SetTotalStarsText; the character screen compares prices
	/// against it.
	/// </summary>
	int totalStars;

    /// <summary>
    /// Time.time at which Update next checks which character is centered.
    /// </summary>
    float CCITimer = 0;
    const float CCITimerDelay = 0.5f;
	
	bool iapListFetchingStatus = false;
	
	/// <summary>
	/// The character loader looks up models under screenTransforms[1], so the inspector arrays must
	/// be filled before this runs; the catalogs are loaded once and kept for every later enable.
	/// </summary>
	void Awake () {
		LoadCharsFromTextFile ("CharTexts");
		LoadPowerupsFromTextFile ("PowerupTexts");
		numScreens = screenTransforms.Length;
	}
	/// <summary>
	/// Each time the shop opens it jumps back to the character tab on the selected character. The
	/// grid is recentered at the end of the frame, after SetScreen has activated the character
	/// screen, and the poll in Update is held off for 0.5 seconds.
	/// </summary>
	void OnEnable () {
		
		currentCharacterIndex = GameController.selectedCharacter;
		
		currentScreen = ShopScreen.character;
		SetScreen();
		SetCharacterScreenValuesInit();
		StartCoroutine(ExecuteNextFrame());


        CCITimer = Time.time + CCITimerDelay;
	}
	IEnumerator ExecuteNextFrame () {
		yield return new WaitForEndOfFrame();
		// Child names are one-based, so index 2 centers char3.
		screenTransforms[(int)currentScreen].Find("CharSelect/grid").GetComponent<UICenterOnChild>().CenterOn(screenTransforms[(int)currentScreen].Find("CharSelect/grid/char" + (currentCharacterIndex + 1)));
	}
	/// <summary>
	/// Re-reads the selected character and star count and redraws the current tab at the end of the
	/// frame.
	/// </summary>
	public IEnumerator ShopInit () {
		//	Wait for a frame until all buttons are set
		yield return new WaitForEndOfFrame();
		currentCharacterIndex = GameController.selectedCharacter;
		SetTotalStarsText();
		SetScreen();
	}
	/// <summary>
	/// Shows only the current screen. All screens are hidden and all tabs reset to the inactive
	/// look with their buttons enabled; then the current tab gets the active look and its button is
	/// disabled so it can't be tapped again. The world tab gets no content refresh here.
	/// </summary>
	void SetScreen () {
		for (int i = 0; i < numScreens; i++) {
			screenTransforms[i].gameObject.SetActive(false);
			tabGroupTransforms[i].Find("activeBG").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			tabGroupTransforms[i].Find("inactiveBG").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			tabGroupTransforms[i].GetComponent<UIButton>().enabled = true;
		}
		screenTransforms[(int)currentScreen].gameObject.SetActive(true);
		tabGroupTransforms[(int)currentScreen].GetComponent<UIButton>().enabled = false;
		tabGroupTransforms[(int)currentScreen].Find("activeBG").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
		tabGroupTransforms[(int)currentScreen].Find("inactiveBG").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
		
		if (currentScreen == ShopScreen.powerup) {
			SetPowerupScreenValues();
		}
		else if (currentScreen == ShopScreen.character) {
			SetCharacterScreenValuesInit();
		}
	}
	/// <summary>
	/// Every 0.5 seconds this reads the name of the child the grid is centered on, removes "char"
	/// and subtracts one, so after a swipe centers char4 the index becomes 3 and the character
	/// screen is redrawn. It reads the character grid whichever tab is active, and int.Parse throws
	/// if anything but digits is left in the name.
	/// </summary>
	void Update () {
        if (Time.time > CCITimer)
        {
            string centeredObjName = screenTransforms[(int)ShopScreen.character].Find("CharSelect/grid").GetComponent<UICenterOnChild>().centeredObject.name;
            centeredObjName = centeredObjName.Replace("char", string.Empty);
            int centeredIndex = int.Parse(centeredObjName) - 1;
            if (currentCharacterIndex != centeredIndex)
            {
                currentCharacterIndex = centeredIndex;
                SetCharacterScreenValuesInit();
            }
            CCITimer = Time.time + CCITimerDelay;
        }
	}
	
	public void TabPU () {
		Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
		currentScreen = ShopScreen.powerup;
		SetScreen();
	}
	public void TabChar () {
		Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
		currentScreen = ShopScreen.character;
		SetScreen();
	}
	public void TabWorld () {
		Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
		currentScreen = ShopScreen.world;
		SetScreen();
	}
	
	/// <summary>
	/// Only a character that is already rented gets selected; the screen is redrawn either way.
	/// </summary>
	public void CharacterRentButton () {
		if (GameController.isCharacterRented[currentCharacterIndex]) {
			//	Call Select Code
			GameController.selectedCharacter = currentCharacterIndex;
			GameController.SavePrefs();
			ChangeCurrentCharacter();
		}
		SetCharacterScreenValuesInit();
	}
	/// <summary>
	/// Outside the full game this opens the purchase screen. In the full game, a cached star count
	/// of at least the character's price is enough to select it; no stars are spent here, unlike in
	/// RentCharacter.
	/// </summary>
	public void CharacterSelectButton () {
		Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
		if (!GameController.isFullGame) {
			//	Redirect to iap menu
			MyMenuHandler.instance.ActivateIAPScreen();
		}
		else {
			if (totalStars >= shopCharacters[currentCharacterIndex].price) {
				GameController.selectedCharacter = currentCharacterIndex;
				GameController.SavePrefs();
				ChangeCurrentCharacter();
				SetCharacterScreenValuesInit();
			}
		}
	}
	
	/// <summary>
	/// Marks the current character as rented, records the current time as whole seconds since a
	/// fixed epoch, charges the price and selects the character. Some characters unlock an
	/// achievement on their first rent: index 0 unlocks 3, 1 unlocks 0, 3 unlocks 1, 4 unlocks 2
	/// and 5 unlocks 4.
	/// </summary>
	public void RentCharacter () {
		GameController.isCharacterRented[currentCharacterIndex] = true;
		GameController.characterRentedTime[currentCharacterIndex] = (int)System.DateTime.Now.Subtract(new System.DateTime(2016, 1, 1)).TotalSeconds;
		GameController.totalStars -= shopCharacters[currentCharacterIndex].price;
		GameController.selectedCharacter = currentCharacterIndex;
		SetTotalStarsText();
		GameController.SavePrefs();
		ChangeCurrentCharacter();
		SetCharacterScreenValuesInit();
		if (!GameController.AchievementsStat[3] && currentCharacterIndex == 0) {
			GameController.unlockAchievement(3);
		}
		
		if (!GameController.AchievementsStat[0] && currentCharacterIndex == 1) {
			GameController.unlockAchievement(0);
		}
					
		if (!GameController.AchievementsStat[1] && currentCharacterIndex == 3) {
			GameController.unlockAchievement(1);
		}
				
		if (!GameController.AchievementsStat[2] && currentCharacterIndex == 4) {
			GameController.unlockAchievement(2);
		}
		
		if (!GameController.AchievementsStat[4] && currentCharacterIndex == 5) {
			GameController.unlockAchievement(4);
		}
	}
	/// <summary>
	/// Rebuilds the player model in the room, the level and the player controller from
	/// GameController.selectedCharacter; a Room must exist in the scene.
	/// </summary>
	void ChangeCurrentCharacter() {
		FindObjectOfType<Room>().SetCurrentSelectedCharacter();
		FindObjectOfType<LevelController>().SetCurrentSelectedCharacter();
		LevelController.playerController.SetCurrentSelectedCharacter();	
	}
	/// <summary>
	/// Fills the rent popup with the character's lowercase name and price.
	/// </summary>
	public void InitRentCharacterPop (Transform rentCharacterGroupTransform) {
		string name = shopCharacters[currentCharacterIndex].nameLowerCase;
		rentCharacterGroupTransform.Find("text").GetComponent<UILabel>().text = "Rent "+ name +"\nfor 3 days for";
		rentCharacterGroupTransform.Find("price").GetComponent<UILabel>().text = "" + shopCharacters[currentCharacterIndex].price;
	}
	
	IEnumerator fakefail () {
		StartCoroutine(ShowLoadingGroup(2, "PURCHASING ITEM!'"));
		yield return 2.0f;
		purchaseFailed();
	}
	public void purchaseFailed () {
		Debug.Log("Purchase Failed: Called ");
		StartCoroutine(ShowLoadingGroup(1f, "PURCHASE FAILED!"));
	}
	public void restorePurchaseFailed () {
		StartCoroutine(ShowLoadingGroup(1f, "RESTORE FAILED!"));
	}
	public void fetchInProcess () {
		Debug.Log("fetchInProcess: Called ");
		StartCoroutine(ShowLoadingGroup(16767667f, "FETCHING PRODUCT DATA... "));
	}
	/// <summary>
	/// Shows the shared loading overlay with the given text and hides it after timeToDisplay
	/// seconds. Calls are independent: the overlay shows the latest text and is hidden by whichever
	/// call's wait ends first.
	/// </summary>
	public IEnumerator ShowLoadingGroup (float timeToDisplay, string textToDisplay) {
		loadingGroup.SetActive(true);
		loadingGroup.transform.Find("LoadingText").GetComponent<UILabel>().text = textToDisplay;
		yield return new WaitForSeconds (timeToDisplay);
		loadingGroup.SetActive(false);
	}
	
	/// <summary>
	/// Refreshes the cached totalStars from GameController.GetTotalStars and writes it to the
	/// StarsIcon label.
	/// </summary>
	void SetTotalStarsText () {
		totalStars = GameController.GetTotalStars();
		transform.Find("StarsIcon/StarsText").GetComponent<UILabel>().text = "" + totalStars;
	}
	/// <summary>
	/// Redraws the character screen for currentCharacterIndex: title, description, a single visible
	/// animated model, then the action button in one of four looks. Checked in order: the selected
	/// character shows a tick and a disabled button; outside the full game, a lock and the
	/// full-game note; a price above the cached stars shows the lock and the price with the button
	/// disabled; otherwise the select label. Finally, the selection tick is moved under the grid
	/// cell of the selected character, which may differ from the one shown.
	/// </summary>
	void SetCharacterScreenValuesInit () {
		
		screenTransforms[1].Find("Title").GetComponent<UILabel>().text = shopCharacters[currentCharacterIndex].name;
		screenTransforms[1].Find("desc").GetComponent<UILabel>().text = shopCharacters[currentCharacterIndex].description;
		for (int i = 0; i < shopCharacters.Length; i++) {
			shopCharacters[i].animatedCharacter.SetActive(false);
		}
		shopCharacters[currentCharacterIndex].animatedCharacter.SetActive(true);
		
		UIButton buttonComp = screenTransforms[1].Find("button").GetComponent<UIButton>();
		UILabel priceLabel = screenTransforms[1].Find("button/UnlocksAt/price").GetComponent<UILabel>();
		UILabel selectLabel = screenTransforms[1].Find("button/select").GetComponent<UILabel>();
		UITexture tickTexture = screenTransforms[1].Find("button/tick").GetComponent<UITexture>();
		UITexture lockTexture = screenTransforms[1].Find("button/lock").GetComponent<UITexture>();
		GameObject unlocksAt = screenTransforms[1].Find("button/UnlocksAt").gameObject;
		GameObject availableInFullGame = screenTransforms[1].Find("button/AvailableInFullGame").gameObject;
		
		// Everything is cleared first so each branch below only has to turn on its own parts.
		priceLabel.text = "";
		tickTexture.color = Color.clear;
		selectLabel.color = Color.clear;
		lockTexture.color = Color.clear;
		buttonComp.enabled = true;
		
		unlocksAt.SetActive(false);
		availableInFullGame.SetActive(false);
		
		if (currentCharacterIndex == GameController.selectedCharacter) {
			tickTexture.color = Color.white;
			buttonComp.enabled = false;
		}
		else if(!GameController.isFullGame) {
			lockTexture.color = Color.white;
			availableInFullGame.SetActive(true);
		}
		else if (shopCharacters[currentCharacterIndex].price > totalStars) {
			unlocksAt.SetActive(true);
			priceLabel.text = shopCharacters[currentCharacterIndex].price.ToString();
			lockTexture.color = Color.white;
			buttonComp.enabled = false;
		}
		else {
			selectLabel.color = Color.white;
			
		}
		selectedCharacterTick.parent = screenTransforms[1].Find("CharSelect/grid/char" + (GameController.selectedCharacter + 1));
		selectedCharacterTick.localPosition = new Vector3(0, 0, 0);
	}
	/// <summary>
	/// Time left on a rental, formatted as HH:MM:SS. A rental lasts 259200 seconds, which is 72
	/// hours. Example: 3723 seconds after renting, 255477 seconds remain, which is 70 hours, 57
	/// minutes and 57 seconds, shown as 70:57:57.
	/// </summary>
	string GetFormattedCharacterRentTime (int timeOfRent) {
		// Uses the same epoch as RentCharacter, so the difference is the number of seconds
		// elapsed.
		int unixTimestamp = (int)System.DateTime.Now.Subtract(new System.DateTime(2016, 1, 1)).TotalSeconds;
		int passedTime = (unixTimestamp - timeOfRent);
		int total = 259200;
		int formattedTotal = total - passedTime;
		
		int hours = formattedTotal / 3600;
		formattedTotal = formattedTotal - (hours * 3600);
		int min = formattedTotal / 60;
		int sec = formattedTotal - (min * 60);
		string hoursString = "" + hours;
		// Parts below 10 get a leading zero.
		if (hours < 10) {
			hoursString = "0" + hoursString;
		}
		string minutesString = "" + min;
		if (min < 10) {
			minutesString = "0" + minutesString;
		}
		string secondsString = "" + sec;
		if (sec < 10) {
			secondsString = "0" + secondsString;
		}
		return hoursString +":"+ minutesString +":"+ secondsString;
	}
	
	/// <summary>
	/// World 1 needs no purchase; selectedWorld is one-based.
	/// </summary>
	public void World1Button () {
		GameController.selectedWorld = 1;
		GameController.SavePrefs();
	}
	
	/// <summary>
	/// isWorldBought is zero-based, so world 2 is index 1 and costs worldPrices[1], 2750 stars. An
	/// unbought world is bought and selected only if the stars cover the price; a bought one is
	/// selected directly.
	/// </summary>
	public void World2Button () {
		if (!GameController.isWorldBought[1]) {
			if (GameController.totalStars >= worldPrices[1]) {
				GameController.totalStars -= worldPrices[1];
				GameController.isWorldBought[1] = true;
				GameController.selectedWorld = 2;
				SetTotalStarsText();
				GameController.SavePrefs();
			}
		}
		else {
			GameController.selectedWorld = 2;
			GameController.SavePrefs();
		}
	}
	
	public void World3Button () {
		
	}
	
	/// <summary>
	/// The four powerup buttons follow one pattern, each on its own index of powerupLevels (0
	/// magnetism, 1 destroyer, 2 god, 3 daily bonus). Below level 5, the next level costs
	/// prices[level], so a powerup at level 2 pays prices[2] and moves to 3. Reaching level 5
	/// unlocks that powerup's achievement once, and the screen is redrawn even when nothing was
	/// bought.
	/// </summary>
	public void PowerupMagnetismButton () {
		if (GameController.powerupLevels[0] < 5) {
			if (shopPowerups[0].prices[GameController.powerupLevels[0]] <= GameController.totalStars) {
				GameController.totalStars -= shopPowerups[0].prices[GameController.powerupLevels[0]];
				GameController.powerupLevels[0]++;
				SetTotalStarsText();
				GameController.SavePrefs();
				//	Check for achievement
				if (!GameController.AchievementsStat[9] && GameController.powerupLevels[0] >= 5) {
					GameController.unlockAchievement(9);
				}
			}
		}
		SetPowerupScreenValues();
	}
	
	/// <summary>
	/// Same as the magnetism button on index 1, with achievement 8 at level 5.
	/// </summary>
	public void PowerupDestroyerButton () {
		if (GameController.powerupLevels[1] < 5) {
			if (shopPowerups[1].prices[GameController.powerupLevels[1]] <= GameController.totalStars) {
				GameController.totalStars -= shopPowerups[1].prices[GameController.powerupLevels[1]];
				GameController.powerupLevels[1]++;
				SetTotalStarsText();
				GameController.SavePrefs();
				//	Check for achievement
				if (!GameController.AchievementsStat[8] && GameController.powerupLevels[1] >= 5) {
					GameController.unlockAchievement(8);
				}
			}
		}
		SetPowerupScreenValues();
	}
		
	/// <summary>
	/// Same pattern on index 2, with achievement 7 at level 5.
	/// </summary>
	public void PowerupGodButton () {
		if (GameController.powerupLevels[2] < 5) {
			if (shopPowerups[2].prices[GameController.powerupLevels[2]] <= GameController.totalStars) {
				GameController.totalStars -= shopPowerups[2].prices[GameController.powerupLevels[2]];
				GameController.powerupLevels[2]++;
				SetTotalStarsText();
				GameController.SavePrefs();
				//	Check for achievement
				if (!GameController.AchievementsStat[7] && GameController.powerupLevels[2] >= 5) {
					GameController.unlockAchievement(7);
				}
			}
		}
		SetPowerupScreenValues();
	}
		
	/// <summary>
	/// Same pattern on index 3, with achievement 10 at level 5.
	/// </summary>
	public void PowerupDailyBonusButton () {
		if (GameController.powerupLevels[3] < 5) {
			if (shopPowerups[3].prices[GameController.powerupLevels[3]] <= GameController.totalStars) {
				GameController.totalStars -= shopPowerups[3].prices[GameController.powerupLevels[3]];
				GameController.powerupLevels[3]++;
				SetTotalStarsText();
				GameController.SavePrefs();
				//	Check for achievement
				if (!GameController.AchievementsStat[10] && GameController.powerupLevels[3] >= 5) {
					GameController.unlockAchievement(10);
				}
			}
		}
		SetPowerupScreenValues();
	}
	/// <summary>
	/// Redraws the powerup frames from powerupLevels. Level 5 shows MAX with the star hidden, the
	/// text lowered and the button disabled; any other level shows the next price and enables the
	/// button. Daily bonus shows the upgrade text for its current level instead of a fixed
	/// description, so it needs six texts, for levels 0 to 5.
	/// </summary>
	void SetPowerupScreenValues () {
		screenTransforms[0].Find("PUFrames/FrameMagnetism/title").GetComponent<UILabel>().text = shopPowerups[0].name;
		screenTransforms[0].Find("PUFrames/FrameDestroyer/title").GetComponent<UILabel>().text = shopPowerups[1].name;
		screenTransforms[0].Find("PUFrames/FrameGod/title").GetComponent<UILabel>().text = shopPowerups[2].name;
		screenTransforms[0].Find("PUFrames/FrameDailybonus/title").GetComponent<UILabel>().text = shopPowerups[3].name;
		
		if (GameController.powerupLevels[0] == 5) {
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button/text").GetComponent<UILabel>().text = "MAX";
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button/text").localPosition = new Vector3(0, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button").GetComponent<UIButton>().enabled = false;
		}
		else {
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button/text").GetComponent<UILabel>().text = "" + shopPowerups[0].prices[GameController.powerupLevels[0]];
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button/text").localPosition = new Vector3(0, 5.5f, 0);
			screenTransforms[0].Find("PUFrames/FrameMagnetism/button").GetComponent<UIButton>().enabled = true;
		}
		
		if (GameController.powerupLevels[1] == 5) {
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button/text").GetComponent<UILabel>().text = "MAX";
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button/text").localPosition = new Vector3(0, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button").GetComponent<UIButton>().enabled = false;
		}
		else {
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button/text").GetComponent<UILabel>().text = "" + shopPowerups[1].prices[GameController.powerupLevels[1]];
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button/text").localPosition = new Vector3(0, 5.5f, 0);
			screenTransforms[0].Find("PUFrames/FrameDestroyer/button").GetComponent<UIButton>().enabled = true;
		}
		
		if (GameController.powerupLevels[2] == 5) {
			screenTransforms[0].Find("PUFrames/FrameGod/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameGod/button/text").GetComponent<UILabel>().text = "MAX";
			screenTransforms[0].Find("PUFrames/FrameGod/button/text").localPosition = new Vector3(0, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameGod/button").GetComponent<UIButton>().enabled = false;
		}
		else {
			screenTransforms[0].Find("PUFrames/FrameGod/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			screenTransforms[0].Find("PUFrames/FrameGod/button/text").GetComponent<UILabel>().text = "" + shopPowerups[2].prices[GameController.powerupLevels[2]];
			screenTransforms[0].Find("PUFrames/FrameGod/button/text").localPosition = new Vector3(0, 5.5f, 0);
			screenTransforms[0].Find("PUFrames/FrameGod/button").GetComponent<UIButton>().enabled = true;
		}
		
		if (GameController.powerupLevels[3] == 5) {
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button/text").GetComponent<UILabel>().text = "MAX";
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button/text").localPosition = new Vector3(0, 1, 0);
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button").GetComponent<UIButton>().enabled = false;
		}
		else {
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button/star").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button/text").GetComponent<UILabel>().text = "" + shopPowerups[3].prices[GameController.powerupLevels[3]];
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button/text").localPosition = new Vector3(0, 5.5f, 0);
			screenTransforms[0].Find("PUFrames/FrameDailybonus/button").GetComponent<UIButton>().enabled = true;
		}
		
		screenTransforms[0].Find("PUFrames/FrameMagnetism/desc").GetComponent<UILabel>().text = shopPowerups[0].description;
		screenTransforms[0].Find("PUFrames/FrameDestroyer/desc").GetComponent<UILabel>().text = shopPowerups[1].description;
		screenTransforms[0].Find("PUFrames/FrameGod/desc").GetComponent<UILabel>().text = shopPowerups[2].description;
		screenTransforms[0].Find("PUFrames/FrameDailybonus/desc").GetComponent<UILabel>().text = shopPowerups[3].upgradeTexts[GameController.powerupLevels[3]];
		
		//	Setting up Frames
		for (int i = 0; i < 5; i++) {
			// Node i+1 is filled when i is below the level, so level 3 fills nodes 1 to 3 and
			// leaves nodes 4 and 5 empty.
			if (i < GameController.powerupLevels[0]) {
				//	Level Nodes
				screenTransforms[0].Find("PUFrames/FrameMagnetism/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				screenTransforms[0].Find("PUFrames/FrameMagnetism/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
			else {
				screenTransforms[0].Find("PUFrames/FrameMagnetism/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				screenTransforms[0].Find("PUFrames/FrameMagnetism/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			}
			
			if (i < GameController.powerupLevels[1]) {
				//	Level Nodes
				screenTransforms[0].Find("PUFrames/FrameDestroyer/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				screenTransforms[0].Find("PUFrames/FrameDestroyer/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
			else {
				screenTransforms[0].Find("PUFrames/FrameDestroyer/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				screenTransforms[0].Find("PUFrames/FrameDestroyer/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			}
			
			if (i < GameController.powerupLevels[2]) {
				//	Level Nodes
				screenTransforms[0].Find("PUFrames/FrameGod/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				screenTransforms[0].Find("PUFrames/FrameGod/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
			else {
				screenTransforms[0].Find("PUFrames/FrameGod/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				screenTransforms[0].Find("PUFrames/FrameGod/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			}
			
			if (i < GameController.powerupLevels[3]) {
				//	Level Nodes
				screenTransforms[0].Find("PUFrames/FrameDailybonus/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				screenTransforms[0].Find("PUFrames/FrameDailybonus/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
			else {
				screenTransforms[0].Find("PUFrames/FrameDailybonus/levelgroup/filled"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				screenTransforms[0].Find("PUFrames/FrameDailybonus/levelgroup/empty"+(i + 1)).GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			}
		}
	}
	
	
	
	[System.ObsoleteAttribute]
	void LoadIAPsFromTextFile (string fileName) {
		TextAsset tempTA = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		string allText = tempTA.text;
		string[] blocks = allText.Split(new string[] {"%%%%%%%%%%"}, System.StringSplitOptions.RemoveEmptyEntries);
		iapProducts = new IAPProduct[blocks.Length];
		
		for (int i = 0; i < blocks.Length; i++) {
			string[] splittedText = blocks[i].Split(new string[] {"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
			iapProducts[i] = new IAPProduct(splittedText[1], splittedText[2], int.Parse(splittedText[3]), splittedText[4]);
		}
	}
	
	void LoadCharsFromTextFile (string fileName) {
		TextAsset tempTA = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		string allText = tempTA.text;
		string[] blocks = allText.Split(new string[] {"%%%%%%%%%%"}, System.StringSplitOptions.RemoveEmptyEntries);
		shopCharacters = new ShopCharacter[blocks.Length];
		
		for (int i = 0; i < blocks.Length; i++) {
			string[] splittedText = blocks[i].Split(new string[] {"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
			int price;
			if (int.TryParse (splittedText[4], out price)) {
				shopCharacters[i] = new ShopCharacter(splittedText[1], splittedText[2], splittedText[3], price, screenTransforms[1].Find("CharacterBase/AnimatedCharacters/char"+(i+1)).gameObject);
			}
			else {
				print ("Could not parse "+splittedText[4]);
			}
			
		}
		// In Awake currentCharacterIndex is still 0, so only the first model stays active until
		// OnEnable redraws the screen.
		for (int i = 0; i < shopCharacters.Length; i++) {
			if (i != currentCharacterIndex) {
				shopCharacters[i].animatedCharacter.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Each powerup block needs at least 15 non-empty lines: 1 the name, 2 the description, 3 to 8
	/// six upgrade texts, 9 to 13 five prices for levels 0 to 4, and 14 the type. int.Parse throws
	/// on a bad price.
	/// </summary>
	void LoadPowerupsFromTextFile (string fileName) {
		TextAsset tempTA = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
		string allText = tempTA.text;
		string[] blocks = allText.Split(new string[] {"%%%%%%%%%%"}, System.StringSplitOptions.RemoveEmptyEntries);
		shopPowerups = new ShopPowerup[blocks.Length];
		
		for (int i = 0; i < blocks.Length; i++) {
			string[] splittedText = blocks[i].Split(new string[] {"\n"}, System.StringSplitOptions.RemoveEmptyEntries);
			string[] tempDescStrings = new string[] {splittedText[3], splittedText[4], splittedText[5], splittedText[6], splittedText[7], splittedText[8]};
			int[] tempPrices = new int[] {int.Parse(splittedText[9]), int.Parse(splittedText[10]), int.Parse(splittedText[11]), int.Parse(splittedText[12]), int.Parse(splittedText[13])};
			PowerupType poweruptype = GetPowerupType(splittedText[14]);
			
			shopPowerups[i] = new ShopPowerup(splittedText[1], splittedText[2], tempDescStrings, tempPrices, poweruptype);
		}
	}
	
	/// <summary>
	/// Maps the exact text "PowerupType." followed by a value name to that enum value; any other
	/// text, including sparks, freeze and turbo, gives none.
	/// </summary>
	static PowerupType GetPowerupType(string inputString) {
		if (inputString == "PowerupType.none")
			return PowerupType.none;
		if (inputString == "PowerupType.any")
			return PowerupType.any;
		if (inputString == "PowerupType.artifact")
			return PowerupType.artifact;
		if (inputString == "PowerupType.checkpointradiusincrease")
			return PowerupType.checkpointradiusincrease;
		if (inputString == "PowerupType.coins")
			return PowerupType.coins;
		if (inputString == "PowerupType.destroyer")
			return PowerupType.destroyer;
		if (inputString == "PowerupType.fuel")
			return PowerupType.fuel;
		if (inputString == "PowerupType.godmode")
			return PowerupType.godmode;
		if (inputString == "PowerupType.magnetism")
			return PowerupType.magnetism;
		if (inputString == "PowerupType.nocollisions")
			return PowerupType.nocollisions;
		if (inputString == "PowerupType.speedboost")
			return PowerupType.speedboost;
		if (inputString == "PowerupType.timefast")
			return PowerupType.timefast;
		if (inputString == "PowerupType.timeslow")
			return PowerupType.timeslow;
		if (inputString == "PowerupType.dailybonus")
			return PowerupType.dailybonus;
		return PowerupType.none;
	}
	
	/// <summary>
	/// Moves one character right, clamped to indexes 0 to 5, so the grid is expected to hold six
	/// characters; at 5 it stays on char6 and only recenters.
	/// </summary>
	public void ScrollRight () {
		Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
		currentCharacterIndex += 1;
		currentCharacterIndex = Mathf.Clamp (currentCharacterIndex, 0, 5);
		screenTransforms[(int)currentScreen].Find("CharSelect/grid").GetComponent<UICenterOnChild>().CenterOn(screenTransforms[(int)currentScreen].Find("CharSelect/grid/char" + (currentCharacterIndex + 1)));
		SetCharacterScreenValuesInit();
	}
	/// <summary>
	/// Mirror of ScrollRight; at 0 it stays on char1.
	/// </summary>
	public void ScrollLeft () {
		Sound_Manager_Script.instance.PlaySound(soundsList.buttonTap);
		currentCharacterIndex -= 1;
		currentCharacterIndex = Mathf.Clamp (currentCharacterIndex, 0, 5);
		screenTransforms[(int)currentScreen].Find("CharSelect/grid").GetComponent<UICenterOnChild>().CenterOn(screenTransforms[(int)currentScreen].Find("CharSelect/grid/char" + (currentCharacterIndex + 1)));
		SetCharacterScreenValuesInit();
	}
}
