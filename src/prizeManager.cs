/*
 * Runs a prize machine screen that allows one spin each time it is enabled: OnEnable resets the UI
 * and starts an idle wobble, randomGift plays a timed chain of sounds and shakes that ends on a
 * gift, and getGift shows the character that gamePlayManager picks. If the player already owns
 * that character, they can trade it for half of the last prize's coins. Timing uses nested
 * DOVirtual.DelayedCall callbacks, movement uses iTween, and sounds go through an AudioSource
 * added in Start, muted unless the "audio" setting is "enable".
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class prizeManager : MonoBehaviour
{
	[Tooltip ("put prize machine here")]
	public GameObject prizeMachine;
	[Tooltip ("put prize text here")]
	public GameObject winaprizeText;
	[Tooltip ("put gift here")]
	public GameObject gift;
	[Tooltip ("put small gift here")]
	public GameObject smallGift;
	[Tooltip ("put avatar here")]
	public GameObject avatar;
	[Tooltip ("put play button here")]
	public GameObject playButton;
	[Tooltip ("put exchange text here")]
	public GameObject exchangeText;
	[Tooltip ("put exchange button here")]
	public GameObject exchangeButton;
	[Tooltip ("put exchange play button here")]
	public GameObject exchangePlay;
	[Tooltip ("put flash object here")]
	public GameObject flash;
	[Tooltip ("put game sounds here")]
	public AudioClip[] sounds;

	public List<Color> colors;
	public Image particle;

	/// <summary>
	/// Found by the "gpm" tag in Start; it supplies the prize character, the coin amounts,
	/// analytics and menu navigation.
	/// </summary>
	gamePlayManager gpm;
	Vector3 initialPosition;
	Quaternion initialRotation;
	AudioSource au;

	private bool openGatcha = false;

	void Start ()
	{
		gpm = GameObject.FindGameObjectWithTag ("gpm").GetComponent<gamePlayManager> ();
		au = gameObject.AddComponent<AudioSource> ();

		// Stored so the machine can be put back exactly where it was after the shake in randomGift
		// moves it.
		initialPosition = prizeMachine.transform.position;
		initialRotation = prizeMachine.transform.rotation;
	}

	void OnEnable ()
	{
		//NOTE: each opening of the menu allows one spin
		openGatcha = false;
		winaprizeText.SetActive (true);
		winaprizeText.GetComponent<Text> ().text = "WIN A PRIZE!";
		playButton.SetActive (false);
		smallGift.SetActive (false);
		gift.SetActive (false);
		avatar.SetActive (false);

		exchangeButton.SetActive (false);
		exchangeText.SetActive (false);
		exchangePlay.SetActive (false);

		prizeMachine.SetActive (true);
		flash.SetActive (false);

		// The first turn is half a step, so the alternating callbacks below swing between +0.01
		// and -0.01 around the start: 0 → 0.01 → -0.01 → 0.01 and so on, until iTween.Pause stops
		// it.
		iTween.RotateBy (prizeMachine, iTween.Hash ("z", 0.01f, "time", 0.2f, "easetype", "linear", "oncomplete", "rotateAnimation", "oncompletetarget", gameObject));
	}

	void rotateAnimation ()
	{
		iTween.RotateBy (prizeMachine, iTween.Hash ("z", -0.02f, "time", 0.2f, "easetype", "linear", "oncomplete", "rotateOnComplete", "oncompletetarget", gameObject));
	}

	void rotateOnComplete ()
	{
		iTween.RotateBy (prizeMachine, iTween.Hash ("z", 0.02f, "time", 0.2f, "easetype", "linear", "oncomplete", "rotateAnimation", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// The openGatcha guard makes repeat taps do nothing until OnEnable resets it.
	/// </summary>
	public void randomGift ()
	{
		if (!openGatcha)
		{
			// Unity returns 0 for a missing key, so the first spin logs "0" and then stores 1.
			var gatchasCount = PlayerPrefs.GetInt ("gatchaSpin");
			var dict = new Dictionary<string, string> ();
			dict.Add ("spin", gatchasCount.ToString ());
			gpm.trackCoreEvent (Analytics.CORELOOP_EVENTS.GatchaSpin, dict);
			PlayerPrefs.SetInt ("gatchaSpin", gatchasCount + 1);

			playOnce (sounds [1]);
			// Inside this branch the flag is false, so this sets it to true.
			openGatcha = !openGatcha;

			DOVirtual.DelayedCall (0.7f, () =>
			{
				playOnce (sounds [2]);

				DOVirtual.DelayedCall (1.5f, () =>
				{
					playOnce (sounds [2]);
				});

				// The ping-pong shake loops until the Pause call 3 seconds later; the second sound
				// plays 1.5 seconds into it.
				iTween.ShakePosition (prizeMachine, iTween.Hash ("y", 20f, "x", 20f, "loopType", iTween.LoopType.pingPong));

				DOVirtual.DelayedCall (3, () =>
				{
					// This pauses every iTween on the machine, including the idle wobble, before
					// its position and rotation are restored.
					iTween.Pause (prizeMachine);

					DOVirtual.DelayedCall (0.1f, () =>
					{
						prizeMachine.transform.position = initialPosition;
						prizeMachine.transform.rotation = initialRotation;

						playOnce (sounds [3]);
						smallGift.SetActive (true);

						DOVirtual.DelayedCall (1, () =>
						{
							winaprizeText.GetComponent<Text> ().text = "OPEN YOUR PRIZE!";
							smallGift.SetActive (false);
							prizeMachine.SetActive (false);
							gift.SetActive (true);
							// ScaleBy multiplies the current scale, so x and y double over 2
							// seconds while z stays the same.
							iTween.ScaleBy (gift, new Vector3 (2, 2, 1), 2);

							DOVirtual.DelayedCall (2, () =>
							{
								DOShake ();
							});

							DOFlash ();
						});
					});
				});
			});
		}
	}

	void DOFlash ()
	{
		flash.SetActive (true);
		DOVirtual.DelayedCall (0.1f, () =>
		{
			flash.SetActive (false);
		});
	}

	public void getGift ()
	{
		winaprizeText.SetActive (false);
		// The character is chosen and recorded by gamePlayManager; this method only shows the
		// result.
		winCharacter currentCharacter = gpm.winCharacter ();

		DOFlash ();
		DOParticle (60);

		showAvatar (currentCharacter.character);

		if (currentCharacter.isAlreadyOpened)
		{
			gpm.money.SetActive (false);
			gpm.kills.SetActive (false);
			exchangeButton.SetActive (true);
			exchangeText.SetActive (true);
			exchangePlay.SetActive (true);
			// The same half value is shown here and paid out in onExchangeClick.
			exchangeText.GetComponent<Text> ().text = "Gunman already owned,\nexchange for " + gpm.getLastPrizeCoins () / 2 + " coins?";
		} else
		{
			playButton.SetActive (true);
		}
	}

	public void showAvatar (character character)
	{
		playOnce (sounds [0]);
		gift.SetActive (false);
		avatar.SetActive (true);
		avatar.GetComponent<Image> ().sprite = character.avatar;
	}

	public void onPlayClick ()
	{
		gpm.backToMenu ();
	}

	public void onExchangeClick ()
	{
		//NOTE: one exchange per prize
		exchangeButton.SetActive (false);
		// The button is hidden first, so a second tap cannot pay again during the 1.5 second delay
		// before returning to the menu.
		DOFlash ();
		gpm.popUpText ("+" + gpm.getLastPrizeCoins () / 2 + " coins!");

		gpm.winCoins (gpm.getLastPrizeCoins () / 2);
		DOMoneyParticles (60);

		DOVirtual.DelayedCall (1.5f, () =>
		{
			gpm.backToMenu ();
		});
	}

	void DOShake ()
	{
		iTween.ShakePosition (gift, iTween.Hash ("y", 20f, "x", 20f, "loopType", iTween.LoopType.pingPong));
	}

	void DOParticle (int count)
	{
		for (int i = 0; i < count; i++)
		{
			Vector2 position = gift.transform.position;
			// Every particle starts at the gift's position, becomes a child of this object, and
			// gets a random speed from 100 to 199 and a random direction.
			Image _particle = Instantiate (particle, position,  Quaternion.identity);
			_particle.transform.SetParent (transform);
			// The integer Range excludes the maximum, so any entry in colors can be picked, and an
			// empty list throws.
			_particle.color = colors [Random.Range (0, colors.Count)];
			_particle.GetComponent<particleBehaviour> ().speed = Random.Range (100, 200);
			_particle.GetComponent<particleBehaviour> ().applyDirection (Random.insideUnitCircle);
		}
	}

	void DOMoneyParticles (int count)
	{
		for (int i = 0; i < count; i++)
		{
			Vector2 position = gift.transform.position;
			Image _particle = Instantiate (particle, position,  Quaternion.identity);
			_particle.transform.SetParent (gameObject.transform);
			// The integer Range(3, 4) only returns 3, so money particles always use colors[3] and
			// the list needs at least four entries.
			_particle.color = colors [Random.Range (3, 4)];
			_particle.GetComponent<particleBehaviour> ().speed = Random.Range (100, 200);
			_particle.GetComponent<particleBehaviour> ().applyDirection (Random.insideUnitCircle);
		}
	}

	void playOnce (AudioClip sound)
	{
		// A null clip is skipped, and so is any sound while the "audio" preference is anything
		// other than "enable".
		if (sound && PlayerPrefs.GetString ("audio").Equals ("enable"))
		{
			au.volume = 0.8f;
			au.PlayOneShot (sound);
		}
	}
}
