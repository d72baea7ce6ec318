/*
 * Tracks a daily sign-in count and the last sign-in date, both kept through ArchiveData.
 * SiginSuccessToday increases the count and saves the date. CheckIsNeedCleanSignData resets both
 * when the saved date falls in a different Monday-to-Sunday week from now, or when a reset is
 * forced. Dates are saved with DateTime.ToString and read back with DateTime.Parse, both using the
 * current culture.
 */
using PlayFab.ClientModels;
using PlayFab;
using System;
using UnityEngine;

public class SignInManager {
	private static SignInManager instance = null;

	private bool isSignToday = false;
	private int signNum;
	private DateTime today;
	private DateTime signDate;

	public static SignInManager GetInstance ()
	{
		
		if (instance == null)
			instance = new SignInManager ();
		
		return instance;
	}

	public int GetSignInNum()
	{
		signNum = ArchiveData.GetInstance ().GetSignInDayNum ();
		return signNum;
	}

	public DateTime GetSignInDateTime()
	{
		// DateTime.Parse throws if the stored text is not a date the current culture can read.
		signDate = DateTime.Parse(ArchiveData.GetInstance ().GetSignInDateTime ());
		return signDate;
	}

	public DateTime GetTodayDateTime()
	{
		today = DateTime.Now;
		return today;
	}

	public bool IsSignInToday()
	{
		return IsOneDay(GetTodayDateTime (), GetSignInDateTime ());
	}

	public void CheckIsNeedCleanSignData (bool isForcedClean = false)
	{
		if (NeedClean () || isForcedClean) {
			
			Debug.Log ("Clean");
			ArchiveData.GetInstance ().SetSignInDayNum (0);
			ArchiveData.GetInstance ().SetSignInDateTime (DateTime.MinValue.ToString ());
		}
	}

	public void SiginSuccessToday()
	{
		GetSignInNum ();

		// The incremented count is written back, and the signNum field also keeps the new value.
		ArchiveData.GetInstance ().SetSignInDayNum (signNum += 1);

		// today holds whatever the last GetTodayDateTime call stored, so IsSignInToday or
		// CheckIsNeedCleanSignData must run first; otherwise the default DateTime is saved.
		ArchiveData.GetInstance ().SetSignInDateTime (today.ToString ());

	}

	private DateTime GetMonday (DateTime t)
	{
		int dayOfWeek = (int)t.DayOfWeek;
		// Sunday is 0 in DayOfWeek, so it is treated as 7. A Wednesday (3) steps back 2 days, and
		// a Sunday steps back 6 days, both to the Monday that starts the week.
		dayOfWeek = dayOfWeek == 0 ? 7 : dayOfWeek;

		return t.AddDays (1 - dayOfWeek);
	}

	private bool NeedClean ()
	{
		bool isSameDay = IsOneDay (GetTodayDateTime (), GetSignInDateTime ());

		DateTime thisMonday = GetMonday (GetTodayDateTime ());

		DateTime lastMonday = GetMonday (GetSignInDateTime ());

		// The Mondays are compared by calendar day only, so two times in the same week always
		// produce the same Monday, and a reset happens only when the week changes.
		return !IsOneDay (thisMonday, lastMonday);
	}

	public bool IsOneDay (DateTime t1, DateTime t2)
	{
		// Compares the calendar date and ignores the time of day.
		return (t1.Year == t2.Year) && (t1.Month == t2.Month) && (t1.Day == t2.Day);
	}
}
