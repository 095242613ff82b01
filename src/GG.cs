/*
 * Static wrapper around GoogleGPGS.Instance(). Achievement and score calls are silently skipped
 * unless the user is logged in. Login and the two show methods call through without that check.
 */
using UnityEngine;

public class GG
{
	public static void Init ()
	{
		Login ();
	}
	
	public static void Login ()
	{
		GoogleGPGS.Instance ().Login ();
	}
	
	public static void UnlockAchievement (string id)
	{
		if (GoogleGPGS.Instance ().IsUserLoggedIn ()) {
			GoogleGPGS.Instance().UnlockAchievement(id);			
		}
	}
	
	public static void SubmitScore (string id, float time, int multiplyer = 1)
	{
		if (GoogleGPGS.Instance ().IsUserLoggedIn ()) {
			
			// Scales before truncating to long: time 12.345 with multiplyer 100 gives 1234, and
			// the default of 1 just drops the fraction.
			long time_converted = (long)(time * multiplyer);
			
			GoogleGPGS.Instance().SubmitScore(id, time_converted);
		}
		
	}
	
	public static void ShowAchievements ()
	{
		GoogleGPGS.Instance ().ShowAchievements ();
	}
	
	public static void ShowAllLeaderboards ()
	{
		GoogleGPGS.Instance ().ShowAllLeaderboards ();
	}
	
	public static bool IsUserLoggedIn ()
	{
		return GoogleGPGS.Instance().IsUserLoggedIn();	
	}
	
	public static void IncrementAchievement (string id, int amount)
	{
		if (GoogleGPGS.Instance ().IsUserLoggedIn ()) {
			GoogleGPGS.Instance().IncrementAchievement(id, amount);			
		}
	}
}
