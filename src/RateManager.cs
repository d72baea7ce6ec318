/*
 * Lazily created singleton behind the rating flow. It decides whether a low star rating should
 * lead to a feedback email, opens a mailto link with escaped fields, or opens the store rating
 * page.
 */
using System;
using UnityEngine;

public class RateManager
{
	private static RateManager instance = null;

	public static RateManager GetInstance()
	{

		if (instance == null)
			instance = new RateManager();

		return instance;
	}

	public bool ChceckIsNeedSendEmail(int starNum)
	{
		bool isNeedSend = false;
		// For example, if targetMinStarNum is 4, a rating of 3 returns true and a rating of 4
		// returns false.
		if (starNum < GameConfig.targetMinStarNum)
			isNeedSend = true;

		return isNeedSend;
	}

	public void SendEmail(){
		string email = MyEscapeURL("feedback@studio.example");
		string subject = MyEscapeURL ("My Subject");
		string body = MyEscapeURL ("My Body");
		string url = "mailto:" + email + "?subject=" + subject + "&body=" + body;
		// 发送
		Debug.Log("url to open : " + url);
		Application.OpenURL( url );
	}

	private string MyEscapeURL(string url)
	{
		// EscapeURL encodes spaces as '+', which mail clients would show as written, so they are
		// changed to %20; "My Subject" becomes "My%20Subject".
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	public void RateGame()
	{
		Application.OpenURL(GameConfig.GoogleRateUrl);
	}
}
