/*
 * Decides when to show a one-time rate-the-game dialog and handles the answer. The constructor
 * finds the tagged gamePlayManager and, on first run, stores a due time five minutes ahead as
 * separate date fields plus a "yes" flag. showRateUsPopup shows the dialog only if the flag is not
 * "no" and the stored time has been reached. The answer is logged through the manager, and a yes
 * opens the store page.
 */
using UnityEngine;
using System;

public class Rater {

	//NOTE: the game's store page
	public const string storePage = "https://play.google.com/store/apps/details?id=com.mimeren.tiny.wild.west";
	private gamePlayManager gpm;

	public Rater(){

		// Needs an object tagged "gpm" with a gamePlayManager in the scene; otherwise the
		// GetComponent call throws.
		gpm = GameObject.FindGameObjectWithTag ("gpm").GetComponent<gamePlayManager> ();
		if (!PlayerPrefs.HasKey ("rateus_expirationtime")) {
			saveNewRateTime ();
		}

	}

	public void showRateUsPopup(){

		if( PlayerPrefs.GetString("rateus_expirationtime").Equals("no") || !checkForARateTime() )
			return;

		// The flag is set before the dialog appears, so the popup never shows again, whatever the
		// answer.
		PlayerPrefs.SetString("rateus_expirationtime","no");
		gpm.trackUserEvent (Analytics.MENU_EVENTS.RateUsPopup);
		MobileNativeDialog dialog = new  MobileNativeDialog("RATE US","If you are enjoying Tiny Wild West please give us a good rating! It would mean a lot for us!\nThank you","Yes","No thanks");

	    dialog.OnComplete += OnDialogRateApp;

	}

	void OnDialogRateApp(MNDialogResult result) {

		switch (result) {
			case MNDialogResult.YES:
				gpm.trackUserEvent (Analytics.MENU_EVENTS.RateUsYES);
				showRate ();
				break;
			case MNDialogResult.NO:
				gpm.trackUserEvent (Analytics.MENU_EVENTS.RateUsNO);
				break;
		}

		PlayerPrefs.SetInt ("mimeRen.TinyWildWest.RateApp", 1001);
		PlayerPrefs.Save();

	}

	void showRate(){
		Application.OpenURL(storePage);
	}

	//is called to check if the time to show the rate us popup has come
	bool checkForARateTime(){

		DateTime expires = getRateTime ();
		// At or after the due time counts as due, e.g. due 12:05:00 and now 12:05:00 gives 0.
		int cmp = System.DateTime.Now.CompareTo (expires);
		if (cmp >= 0)
			return true;


		return false;

	}

	 DateTime getRateTime(){

		string s = "rateusDate";
		int day = PlayerPrefs.GetInt (s + "_day");
		int month = PlayerPrefs.GetInt (s + "_month");
		int year = PlayerPrefs.GetInt (s + "_year");
		int hour = PlayerPrefs.GetInt (s + "_hour");
		int minute = PlayerPrefs.GetInt (s + "_minute");
		int second = PlayerPrefs.GetInt (s + "_second");
		// Missing keys read as 0, so the fallback date lies in the past and the check passes.
		if (day < 1 || month < 1 || year < 1)
			return new DateTime (1, 1, 1);
		return new DateTime (year, month, day, hour, minute, second);
	}


	//chose next time we ask for the review
	void saveNewRateTime(){

		DateTime expires = System.DateTime.Now.AddMinutes (5.0d);
		string str = "rateusDate";
		PlayerPrefs.SetInt (str + "_day", expires.Day);
		PlayerPrefs.SetInt (str + "_month", expires.Month);
		PlayerPrefs.SetInt (str + "_year", expires.Year);
		PlayerPrefs.SetInt (str + "_hour", expires.Hour);
		PlayerPrefs.SetInt (str + "_minute", expires.Minute);
		PlayerPrefs.SetInt (str + "_second", expires.Second);

		PlayerPrefs.SetString ("rateus_expirationtime", "yes");

	}


}
