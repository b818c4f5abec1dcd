/*
 * Maps game enum values to Firebase Analytics events. trackCoreEvent logs gameplay milestones and
 * reads its parameters from the opts dictionary, which must contain the keys the chosen case uses.
 * trackUserEvent logs menu actions under fixed event names with no parameters. Neither method
 * keeps state, and the constructor does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class Analytics{

public enum CORELOOP_EVENTS {Play,GatchaSpin,FreeGift,Wave,Character,Achievements}
public enum MENU_EVENTS {Leaderboard,SoundON,SoundOFF,RateUsPopup, RateUsYES, RateUsNO,RateUs,Achievements,Share,Tutorial}

public Analytics(){



}
/// <summary>
/// Keys read: Wave needs "wave" (an integer string) and "character", GatchaSpin needs "spin",
/// Character needs "character", and Achievements needs "achievement". Play and FreeGift ignore
/// opts. A missing key throws KeyNotFoundException, and a non-numeric wave makes int.Parse throw
/// FormatException.
/// </summary>
public void trackCoreEvent(CORELOOP_EVENTS logEvent, Dictionary<string,string> opts){

			switch (logEvent) {
			case CORELOOP_EVENTS.Play:

					FirebaseAnalytics.LogEvent ("play");

				break;
		

			case CORELOOP_EVENTS.FreeGift:

				FirebaseAnalytics.LogEvent ("free_gift_open");

				break;
			case CORELOOP_EVENTS.Wave:

				// A wave is logged twice, once as the standard level-up event and once as a custom
				// event. For example, wave "5" gives level 5 and wave_number "wave_5".
				FirebaseAnalytics.LogEvent (
					FirebaseAnalytics.EventLevelUp,
					new Parameter ( FirebaseAnalytics.ParameterLevel, int.Parse(opts["wave"])),
					new Parameter ( FirebaseAnalytics.ParameterCharacter, opts["character"])
				);

				FirebaseAnalytics.LogEvent (
					"level_complete",new Parameter( "wave_number", "wave_"+opts["wave"]));

				break;

			case CORELOOP_EVENTS.GatchaSpin:

				// For example, spin "2" is logged as spin_number "spin_2".
				FirebaseAnalytics.LogEvent (
					"gatcha_spin",new Parameter( "spin_number", "spin_"+opts["spin"]));

				break;

			case CORELOOP_EVENTS.Character:

				FirebaseAnalytics.LogEvent (
					FirebaseAnalytics.EventSelectContent,
					new Parameter ( FirebaseAnalytics.ParameterItemId, opts["character"])
				);

				break;

			case CORELOOP_EVENTS.Achievements:

				FirebaseAnalytics.LogEvent (
					FirebaseAnalytics.EventUnlockAchievement,
					new Parameter ( FirebaseAnalytics.ParameterAchievementId, opts["achievement"])
				);

				break;
			}

		}

/// <summary>
/// Each MENU_EVENTS value has its own case, and all except Tutorial use a custom event name.
/// </summary>
public void trackUserEvent(MENU_EVENTS logEvent){

			switch (logEvent) {
			case MENU_EVENTS.Leaderboard:

				FirebaseAnalytics.LogEvent ("check_leaderboard");

				break;
			case MENU_EVENTS.SoundON:

				FirebaseAnalytics.LogEvent ("sound_on");

				break;


			case MENU_EVENTS.SoundOFF:

				FirebaseAnalytics.LogEvent ("sound_off");

				break;


			case MENU_EVENTS.RateUs:

				FirebaseAnalytics.LogEvent ("rate_us");

				break;


			case MENU_EVENTS.RateUsPopup:

				FirebaseAnalytics.LogEvent ("rate_us_popup");

				break;


			case MENU_EVENTS.RateUsYES:

				FirebaseAnalytics.LogEvent ("rate_us_popup_yes");

				break;


			case MENU_EVENTS.RateUsNO:

				FirebaseAnalytics.LogEvent ("rate_us_popup_no");

				break;


			case MENU_EVENTS.Achievements:

				FirebaseAnalytics.LogEvent ("check_achievements");

				break;


			case MENU_EVENTS.Share:

				FirebaseAnalytics.LogEvent ("share");

				break;

			case MENU_EVENTS.Tutorial:

				// Finishing the tutorial maps to Firebase's standard tutorial-complete event.
				FirebaseAnalytics.LogEvent (FirebaseAnalytics.EventTutorialComplete);

				break;

			}

		}
}
