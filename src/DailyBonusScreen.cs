/*
 * Draws the five-day daily bonus panel from GameController's streak index and collected flag. Init
 * fills in the star amounts and does a first refresh. Update then redraws the countdown and the
 * day layout every frame and spins the glow sprites. SetDay clamps the index to 0–5, marks earlier
 * days as complete, highlights the current day and resets later days. It then fills the bottom
 * panel with the next reward if today's bonus was collected, or today's reward if it was not.
 */
using UnityEngine;

public class DailyBonusScreen : MonoBehaviour {
	
	public GameObject[] BagsGroup;

	// Use this for initialization
	public void Init () {
		SetStarsValues();
		
		// The countdown text comes from the DailyBonus component on the LevelController object.
		transform.Find("NextGroup/Time").GetComponent<UILabel>().text = GameObject.Find ("LevelController").GetComponent<DailyBonus>().GetSecondsLeft();
		
		SetDay( GameController.dailyBonusDayIndex, GameController.dailyBonusTodayGiven );
	}
	
	// Update is called once per frame
	void Update () {
		// Children and components are looked up by name on every frame rather than stored.
		transform.Find("NextGroup/Time").GetComponent<UILabel>().text = GameObject.Find ("LevelController").GetComponent<DailyBonus>().GetSecondsLeft();
		
		SetDay( GameController.dailyBonusDayIndex, GameController.dailyBonusTodayGiven );
		
		// Turns the glow by 25 degrees per second.
		transform.Find("NextGroup/glow").Rotate(0 , 0, (Time.deltaTime*25));
		
		// The day-five bag glow spins only once the streak has reached its last day.
		if(GameController.dailyBonusDayIndex>=5)
		{
			transform.Find("DayGroup5/BagsGroup/glow").Rotate(0 , 0, (Time.deltaTime*25));
		}
	}
	
	void SetDay( int dayIndex, bool isDone ) {
		dayIndex = Mathf.Clamp(dayIndex, 0, 5);
		if(dayIndex == 0) isDone = true; //Bug correction
		
		int ix = 0;
		
		ix = 0;
		// Days 1 to dayIndex-1 are shown as completed, with a tick and a normal background;
		// dayIndex 3 covers days 1 and 2.
		for(; ix < dayIndex-1; ++ix) {
			transform.Find("DayGroup"+(ix+1)+"/Tick").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			transform.Find("DayGroup"+(ix+1)+"/DayTitle").GetComponent<UILabel>().color = new Color32(0, 228, 249, 255);
			transform.Find("DayGroup"+(ix+1)+"/Today").GetComponent<UILabel>().color = new Color(1, 1, 1, 0);
			// Group 5 (ix 4) has two-part backgrounds, so it uses the bgnormal1/2 and
			// bgselected1/2 names instead.
			if(ix < 4) {
				transform.Find("DayGroup"+(ix+1)+"/bgnormal").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgselected").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			} else {
				transform.Find("DayGroup"+(ix+1)+"/bgnormal1").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgnormal2").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgselected1").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				transform.Find("DayGroup"+(ix+1)+"/bgselected2").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
		}
		
		if(dayIndex != 0) {
			ix = dayIndex-1;
			
			// The current day shows a tick only once its bonus has been collected.
			if(isDone)
				transform.Find("DayGroup"+(ix+1)+"/Tick").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			else
				transform.Find("DayGroup"+(ix+1)+"/Tick").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			
			// Its title gets alpha 0, so the Today label shows in its place.
			transform.Find("DayGroup"+(ix+1)+"/DayTitle").GetComponent<UILabel>().color = new Color(0, 228, 249, 0);
			transform.Find("DayGroup"+(ix+1)+"/Today").GetComponent<UILabel>().color = new Color(1, 1, 1, 1);
			if(ix < 4) {
				transform.Find("DayGroup"+(ix+1)+"/bgnormal").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				transform.Find("DayGroup"+(ix+1)+"/bgselected").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			} else {
				transform.Find("DayGroup"+(ix+1)+"/bgnormal1").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				transform.Find("DayGroup"+(ix+1)+"/bgnormal2").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				transform.Find("DayGroup"+(ix+1)+"/bgselected1").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgselected2").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			}
		}
		
		// Days after the current one lose their tick and highlight; with dayIndex 0 this pass
		// resets all five groups.
		for(ix = dayIndex; ix < 5; ++ix) {
			transform.Find("DayGroup"+(ix+1)+"/Tick").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			transform.Find("DayGroup"+(ix+1)+"/DayTitle").GetComponent<UILabel>().color = new Color32(0, 228, 249, 255);
			transform.Find("DayGroup"+(ix+1)+"/Today").GetComponent<UILabel>().color = new Color(1, 1, 1, 0);
			if(ix < 4) {
				transform.Find("DayGroup"+(ix+1)+"/bgnormal").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgselected").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			} else {
				transform.Find("DayGroup"+(ix+1)+"/bgnormal1").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgnormal2").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
				transform.Find("DayGroup"+(ix+1)+"/bgselected1").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
				transform.Find("DayGroup"+(ix+1)+"/bgselected2").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
		}
		
		// After collecting, the panel previews tomorrow using the bag and amount at index
		// dayIndex; for example, dayIndex 2 shows bag 2 and 1050.
		if(isDone) {
			transform.Find("NextGroup/NextBonus").GetComponent<UILabel>().text = "Next BONUS\nin";
			transform.Find("NextGroup/NextReward").GetComponent<UILabel>().text = "Next Reward";
			
			for(ix = 0; ix < 5; ++ix) {
				if(ix == Mathf.Clamp(dayIndex, 0, 4)) {
					BagsGroup[Mathf.Clamp(ix, 0, 4)].SetActive(true);		
				}
				else {
					BagsGroup[Mathf.Clamp(ix, 0, 4)].SetActive(false);	
				}
			}
			
			transform.Find("NextGroup/Stars").GetComponent<UILabel>().text = ""+DailyBonus.dailyBonusRewards[Mathf.Clamp(dayIndex, 0, 4)];
			transform.Find("NextGroup/Star").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			// From day 4 on, the next reward is day 5's, whose amount is hidden behind ??? and
			// shown without a star.
			if(dayIndex >= 4) {
				transform.Find("NextGroup/Stars").GetComponent<UILabel>().text = "???";
				transform.Find("NextGroup/Star").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
		} else {
			transform.Find("NextGroup/NextBonus").GetComponent<UILabel>().text = "Time left to collect your reward";
			transform.Find("NextGroup/NextReward").GetComponent<UILabel>().text = "Reward";
			for(ix = 0; ix < 5; ++ix) {
				// Before collecting, the bag and amount shown are today's, at index dayIndex-1.
				if(ix == Mathf.Clamp(dayIndex-1, 0, 4)) {
					BagsGroup[ix].SetActive(true);		
				}
				else {
					BagsGroup[ix].SetActive(false);	
				}
			}
			
			transform.Find("NextGroup/Stars").GetComponent<UILabel>().text = ""+DailyBonus.dailyBonusRewards[Mathf.Clamp(dayIndex-1, 0, 4)];
			transform.Find("NextGroup/Star").GetComponent<UITexture>().color = new Color(1, 1, 1, 1);
			if(dayIndex >= 5) {
				transform.Find("NextGroup/Stars").GetComponent<UILabel>().text = "???";
				transform.Find("NextGroup/Star").GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
			}
		}
	}
	
	void SetStarsValues() {
		// Only days 1 to 4 get an amount label; the fifth reward is not written here.
		for(int ix = 0; ix < 4; ++ix) {
			transform.Find("DayGroup"+(ix+1)+"/Stars").GetComponent<UILabel>().text = ""+DailyBonus.dailyBonusRewards[ix];
		}
		
	}
}
