/*
 * Works out at start whether a daily bonus is due and which day of a five-step streak it belongs
 * to, then stores the streak in GameController and saves it; it also formats the time left until
 * the end of the local day.
 */
using UnityEngine;

public class DailyBonus : MonoBehaviour {

	public static bool giveDailyBonusToday = false;
	
	public static int[] dailyBonusRewards = null;
		
	public static System.DateTime dateTimeNow;

	// Use this for initialization
	public void Start () {
		
		// Reward for each streak day, indexed by day number minus one.
		dailyBonusRewards = new int[5] { 500, 750, 1050, 1500, 0 };
		
		dateTimeNow = System.DateTime.Now;
		
		Init();
	}
	
	public static void Init() {
		giveDailyBonusToday = false;
		
		// Whole days since a fixed reference date act as a day counter that can be compared
		// between sessions.
		System.TimeSpan daysPassed = dateTimeNow.Subtract(new System.DateTime(2016, 1, 1));
		int daysPassedInInt = daysPassed.Days;
		
		// Zero means no day has been stored yet, so today becomes the last day and the streak is
		// left unchanged.
		if(GameController.lastDailyBonusDay == 0) {
			GameController.lastDailyBonusDay = daysPassedInInt;
		}
		
		int daysPassedSinceLastBonus = daysPassedInInt - GameController.lastDailyBonusDay;
		
		//different day
		if(daysPassedSinceLastBonus != 0) {
			
			//successive day
			if(daysPassedInInt - GameController.lastDailyBonusDay == 1) {
				
				//already got gift last time
				if(GameController.dailyBonusTodayGiven) {
					// Example: last day 100, today 101, bonus collected and index 3 gives index 4.
					// The index never goes above 5.
					GameController.dailyBonusTodayGiven = false;
					
					++GameController.dailyBonusDayIndex;
					
					if(GameController.dailyBonusDayIndex > 5)
					{
						GameController.dailyBonusDayIndex = 5;
					}
				}
				
				//did not get gift last time
				else {
					GameController.dailyBonusTodayGiven = false;
					GameController.dailyBonusDayIndex = 1;
				}
				
			}
			
			//different day
			else {
				
				// A gap of two or more days, or a clock set backwards, restarts the streak at day
				// 1.
				GameController.dailyBonusTodayGiven = false;
				GameController.dailyBonusDayIndex = 1;
			}
		}
		
		// A second start on the same day skips the block above, so only this step recomputes
		// giveDailyBonusToday from the stored flag.
		if(GameController.dailyBonusDayIndex != 0) {
			giveDailyBonusToday = !GameController.dailyBonusTodayGiven;
		} else {
			giveDailyBonusToday = false;
		}
		
		GameController.lastDailyBonusDay = daysPassedInInt;
		
		GameController.SaveStats();
		
	}
	
	
	// Update is called once per frame
	void Update () {
	}
	
	public string GetSecondsLeft() {
		System.DateTime now = System.DateTime.Now;
		System.DateTime endOfDay = new System.DateTime(now.Year, now.Month, now.Day, 23,59,59);
		
		System.TimeSpan timeLeft = endOfDay.Subtract(now);
		
		// Example: at 22:30:00 the result is 01:29:59.
		return GetFormatedNumbers(timeLeft.Hours) + ":" + GetFormatedNumbers(timeLeft.Minutes) + ":" + GetFormatedNumbers(timeLeft.Seconds);
	}
	
	string GetFormatedNumbers(int numbers) {
		string returnValue = string.Empty + numbers;
		
		// Pads one-digit values, so 7 becomes 07.
		if(returnValue.Length == 1) {
			returnValue = "0" + returnValue;
		}
		
		return returnValue;
	}
}
