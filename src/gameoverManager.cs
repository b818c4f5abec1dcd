using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//NOTE: Gameobject with this script called when game over's menu appear. It contains all logic of gifts, prizes and videos.
public class gameoverManager : MonoBehaviour 
{
	//NOTE: how much coins gift contains of
	[Tooltip("how much coins gift contains of")]
	public int[] giftCoins;
	//NOTE: how much video prize contains of
	[Tooltip("how much coins video contains of")]
	public int[] videoCoins;
	//NOTE: after this time gift timer will be rested
	[Tooltip("After this time player will get gift again (hours)")]
	public double giftIntervalHours;
	//NOTE: cost for prize
	[Tooltip("Coins per prize)")]
	public int[] prizeCoins;
	//NOTE: ui text current score
	[Tooltip("Current score)")]
	public Text currentScoreText;
	//NOTE: ui text best score
	[Tooltip("Best score)")]
	public Text bestScoreText;
	//NOTE: ui text time text
	[Tooltip("Time)")]
	public Text timeText;
	//NOTE: ui text money
	[Tooltip("Money)")]
	public Text moneyText;
	//NOTE: flash object
	[Tooltip("Flash object)")]
	public GameObject flash;
	//NOTE: list of the colors
	public List<Color> colors;
	//NOTE: particle object
	public Image particle;
	//NOTE: object of video button
	[Tooltip("Video Button)")]
	public GameObject videoButton;
	//NOTE: object of prize button
	[Tooltip("Prize Button)")]
	public GameObject prizeButton;
	//NOTE: object of gift button
	[Tooltip("Gift Button)")]
	public GameObject giftButton;
	private gamePlayManager gpm;
	//NOTE: all count variables
	private int spinNum;
	/// <summary>
	/// 0 means no gift has been opened yet; PlayerPrefs.GetInt also returns 0 when the key was
	/// never saved.
	/// </summary>
	private int giftNum;

	//NOTE: set values on gameenabling
	void OnEnable()
	{
		//NOTE: find object with tag 'gpm' and catch object's script
		gpm = GameObject.FindGameObjectWithTag("gpm").GetComponent<gamePlayManager>();

		//NOTE: prefs spin object
		spinNum = PlayerPrefs.GetInt("spinNumber");
		//NOTE: prefs gift object
		giftNum = PlayerPrefs.GetInt("giftNumber");

		//NOTE: disable flash effect
		flash.SetActive(false);

		//NOTE: display in view
		fillView();
	}

	//NOTE: fill the view 
	void fillView()
	{
		//NOTE: set scores texts
		currentScoreText.text = string.Empty + this.gpm.getCurrentScore();
		bestScoreText.text = string.Empty + this.gpm.getRecordScore();
		// spinNum comes from prefs and indexes prizeCoins; saveNewSpin keeps the saved value at
		// most prizeCoins.Length - 1.
		moneyText.text = string.Empty + gpm.getUserMoney() + " / " + prizeCoins[spinNum];

		//NOTE: disable gift/video/prize buttons
		giftButton.SetActive(false);
		// All three start hidden so actionLogic shows at most one, chosen in the order prize,
		// gift, video.
		videoButton.SetActive(false);
		prizeButton.SetActive(false);

		//NOTE: logic for choosing one of the actions
		actionLogic();
	}

	//MARK: logics for buttons

	void actionLogic()
	{
		//NOTE: when user has enough coins for the prize - show prize button
		if(checkForPrize())
		{
			//NOTE: present button
			presentPrize();
		}

		//NOTE: on time show gift button
		else if(checkForAGiftTime())
		{
			//NOTE: present button
			presentGift();
		}


		//NOTE: when video is loaded - show button
		else if(gpm.isRewardedCoinsLoaded())
		{
			//NOTE: present button
			presentVideo();
		}
	}

	//NOTE: check user for prize
	bool checkForPrize()
	{
		if(gpm.getUserMoney() >= prizeCoins[spinNum])
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	//NOTE: check user for gift time
	bool checkForAGiftTime()
	{
		//NOTE: if user does not have any prefs about gift time (first launch) - make it ready
		if(giftNum == 0)
		{
			// Before any gift is opened, the gift is offered at once without reading the saved
			// time.
			timeText.text = "READY!";
			return true;
		}

		//NOTE: check for the time from prefs. Get the gift when the time is ready
		int value = DateTime.Now.CompareTo(gpm.getGiftTime());
		// Non-negative means now is at or after the stored gift time, so the gift is available.
		if(value >= 0)
		{
			timeText.text = "READY!";
			return true;
		}

		//NOTE: calculate time difference and show it in hours/minutes
		TimeSpan resultTime = (System.DateTime.Now)-(gpm.getGiftTime());
		// Here the gift time is still ahead, so the span is negative and its parts are flipped.
		// Example: 2 h 40 m left gives Hours -2 and Minutes -40, shown as "2 h"; 0 h 25 m left
		// shows "25 m". Whole days are not part of Hours.
		int hours = resultTime.Hours * -1;
		int minutes = resultTime.Minutes * -1;

		//NOTE: we need to show minutes if there is less then 1 hours left
		if(hours < 1)
		{
			timeText.text = (""+minutes+" m");
		}
		else
		{
			timeText.text = ("" + hours + " h");
		}

		return false;
	}

	//NOTE: save new spin count to the prefs
	void saveNewSpin()
	{
		// At the last index the count stays put, so the last price repeats from then on and the
		// index never runs past the array.
		if(spinNum == (prizeCoins.Length-1))
		{
			PlayerPrefs.SetInt("spinNumber", spinNum);
		}
		else
		{
			PlayerPrefs.SetInt("spinNumber", spinNum+1);
		}
	}

	//NOTE: save new time to the prefs
	void saveNewGiftTime()
	{
		DateTime resultTime = DateTime.Now.AddHours(giftIntervalHours);

		// openGift increments giftNum before calling this, so 1 means the first gift was just
		// opened and the next one waits only 10 minutes.
		if(giftNum == 1)
		{
			resultTime = DateTime.Now.AddMinutes(10f);
			gpm.scheduleNotification(600);
		}
		else
		{
			gpm.scheduleNotification((int)(giftIntervalHours*60*60));
		}
			
		string saveKey = "giftDate";
		// Saved as six separate int keys under the "giftDate" prefix, to the whole second.
		PlayerPrefs.SetInt( saveKey+"_day" , resultTime.Day );
		PlayerPrefs.SetInt( saveKey+"_month" , resultTime.Month );
		PlayerPrefs.SetInt( saveKey+"_year" , resultTime.Year );
		PlayerPrefs.SetInt( saveKey+"_hour" , resultTime.Hour );
		PlayerPrefs.SetInt( saveKey+"_minute" , resultTime.Minute );
		PlayerPrefs.SetInt( saveKey+"_second" , resultTime.Second );
	}

	//MARK: show buttons functions

	//NOTE: show gift button
	void presentGift()
	{
		//NOTE: set object to enable
		giftButton.SetActive(true);

		//NOTE: iTween for beauty
		iTween.ScaleTo(giftButton, iTween.Hash("scale", new Vector3(1.07f ,1.07f , 0f), "speed", 2, "loopType", iTween.LoopType.loop));
	}

	//NOTE: show video button
	void presentVideo()
	{
		//NOTE: set object to enable
		videoButton.SetActive(true);

		//NOTE: iTween for beauty
		iTween.ScaleTo(videoButton, iTween.Hash("scale", new Vector3(1.07f ,1.07f , 0f), "speed", 2, "loopType", iTween.LoopType.loop));
	}

	//NOTE: show prize button
	void presentPrize()
	{
		//NOTE: set object to enable
		prizeButton.SetActive(true);

		//NOTE: iTween for beauty
		iTween.ScaleTo(prizeButton, iTween.Hash("scale", new Vector3(1.07f ,1.07f , 0f), "speed", 2, "loopType", iTween.LoopType.loop));
	}

	//MARK: buttons functions

	//NOTE: method for open gift button action
	public void openGift()
	{
		// giftNum is capped at 2 below, so giftCoins needs at least three entries; the first gift
		// pays giftCoins[0].
		this.gpm.trackCoreEvent(Analytics.CORELOOP_EVENTS.FreeGift, null);

		//NOTE: do not need to store gift count more then 2
		if(giftNum > 2)
			giftNum = 2;

		//NOTE: flash
		DOFlash();
		//NOTE: particles
		DOParticles(40);

		//NOTE: win the gift coins
		gpm.winCoins(giftCoins[giftNum]);

		//NOTE: remebrr new gift object count and times
		PlayerPrefs.SetInt("giftNumber",giftNum+=1);
		// Must follow the giftNum increment above, because saveNewGiftTime reads giftNum to choose
		// the short first wait.
		saveNewGiftTime();

		//NOTE: update ui
		fillView();
	}

	//NOTE: method for open video button action
	public void openVideo()
	{
		//NOTE: try to watch rewarded video 
		gpm.watchRewardedCoinsVideo(delegate(bool rewardUser) 
		{
			//NOTE: user complited watching. Win video coins
			if(rewardUser)
			{
				//NOTE: flash and particles with delay
				DOVirtual.DelayedCall( 0.5f, delegate()
					{
						//NOTE: flash
						DOFlash();
						//NOTE: particles
						DOParticles(40);

						//NOTE: win video coins
						gpm.winCoins(videoCoins[0]);
						// Video rewards always use videoCoins[0]; no other entry is read here.
						gpm.popUpText("+" + videoCoins[0] + " coins!");

						//NOTE: update ui
						fillView();
					});
			}
		});
	}

	//NOTE: method for open prize button action
	public void openPrize()
	{
		//NOTE: remember, what was the prize's coins
		gpm.setLastPrizeCoins(prizeCoins[spinNum]);
		//NOTE: appli changes for user's money
		gpm.applyCoins(prizeCoins[spinNum] * (-1));

		//NOTE: save new spin gameobject's count
		saveNewSpin();

		//NOTE: disable current menu's object and appear prize's menu
		gpm.openPrizeMenu();
	}

	//NOTE: method for open rate us action
	public void gotoRateUs()
	{
		gpm.openRateUs();
	}

	//NOTE: method for open achivements action
	public void gotoAchievements()
	{
		gpm.openAchivements();
	}

	//NOTE: method for open leaderboards action
	public void gotoLeaderboards()
	{
		gpm.openLeaderboards();
	}

	//NOTE: method for open share action
	public void gotoShare()
	{
		gpm.openShare();
	}

	//NOTE: method for back to the menu button
	public void backToMenu()
	{
		//NOTE: delayed function for transition before backing to menu
		DOVirtual.DelayedCall( 0.5f, delegate()
			{
				//NOTE: customs fast transition to the main menu
				gpm.backToMenu();
			});
	}

	//MARK: animations to make fun

	//NOTE: flash effect
	void DOFlash()
	{
		//NOTE: flash on
		flash.SetActive(true);

		//NOTE: flash off with delay
		DOVirtual.DelayedCall( 0.1f, delegate()
			{
				flash.SetActive(false);
			});
	}

	//NOTE: particle effect
	void DOParticles(int count)
	{
		//NOTE: cicle for particles count
		for (int i = 0; i < count; i++) 
		{
			//NOTE: start the particle on video button position
			Vector2 pos = videoButton.transform.position;

			//NOTE: instantiate the particle
			Image prt = Instantiate(particle, pos, Quaternion.identity);
			//NOTE: set gameobject's parent
			prt.transform.SetParent(this.gameObject.transform);

			//NOTE: get random color from the list
			prt.color = colors[UnityEngine.Random.Range(0 , colors.Count)];

			//NOTE: random particle speed
			prt.gameObject.GetComponent<particleBehaviour>().speed = UnityEngine.Random.Range(100 , 200);

			//NOTE: logic for move direction -> will be inside the circle
			prt.gameObject.GetComponent<particleBehaviour>().applyDirection(UnityEngine.Random.insideUnitCircle);
		}
	}
}
