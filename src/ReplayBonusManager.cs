using UnityEngine;
using System;


public class ReplayBonusManager {
	
	static int consecutiveDays = 0;
	
	public static void SaveTime() {
		PlayerPrefs.SetString("sysString", DateTime.Now.ToBinary().ToString()); //save the system time 
		PlayerPrefs.SetInt("consecutiveDays", ReplayBonusManager.consecutiveDays); //and the days
	}
	
	/// <summary>
	/// It returns -1 the first time; when the last counted start was yesterday, the count goes up
	/// and the time is saved again.
	/// </summary>
	public static string GetTimeDifference() {
		
		//if it's the first time, then we just save the current time
		if(!PlayerPrefs.HasKey("sysString")){
			SaveTime();
			ReplayBonusManager.consecutiveDays = -1;
			return ReplayBonusManager.consecutiveDays.ToString();
		}
		
		//get the current time in DateTime
		DateTime currentTime = 	DateTime.Now;
		
		//get the oldTime (in longs)
		long oldTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("sysString"));
		
		//and recover a DateTime from it
		DateTime oldTime = DateTime.FromBinary(oldTimeBinary);
		
		//the difference between the two calendar days
		TimeSpan difference = currentTime.Date.Subtract(oldTime.Date);
		
		
		//load consecutive days
		if(PlayerPrefs.HasKey("consecutiveDays")){
			ReplayBonusManager.consecutiveDays = PlayerPrefs.GetInt("consecutiveDays");
		}
		
		// Calendar days count, so yesterday at any hour gives 1 and the day before it 2.
		if(difference.Days == 1){
			Debug.Log("consecutive days");
			ReplayBonusManager.consecutiveDays ++;
			SaveTime();
			return ReplayBonusManager.consecutiveDays.ToString();
		}else if(difference.Days > 1){
			Debug.Log("more days");
			ReplayBonusManager.consecutiveDays = 0;
			SaveTime();
			return ReplayBonusManager.consecutiveDays.ToString();
		}
		

		// On the same day the saved time is not renewed, and the ":" prefix tells callers nothing
		// changed.
		return ":" + ReplayBonusManager.consecutiveDays;
	}
	
	
	public static void SavePassedTime(){
		PlayerPrefs.SetString("hoursSinceLastPlayed", DateTime.Now.ToBinary().ToString());
	}
	
	public static bool HasTimePassed(int hours){
		
		
		//if it's the first time, then the time has passed
		if(!PlayerPrefs.HasKey("hoursSinceLastPlayed")){
			Debug.Log("first time");
			return true;
		}
		
		//get the current time in DateTime
		DateTime currentTime = 	DateTime.Now;
		
		//get the oldTime (in longs)
		long oldTimeBinary = Convert.ToInt64(PlayerPrefs.GetString("hoursSinceLastPlayed"));
		
		//and recover a DateTime from it
		DateTime oldTime = DateTime.FromBinary(oldTimeBinary);
		
		//the difference between the t times
		TimeSpan difference = currentTime.Subtract(oldTime);
		
		//check if the difference is at least the given hours
		if(difference.TotalHours >= hours){
			// TotalHours keeps the fraction, so 2.5 hours counts for a value of 2.
			return true;
		}

		return false;
	}
}
