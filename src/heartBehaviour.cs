using UnityEngine;
using DG.Tweening;

//NOTE: gameobject's script controls the heart object. Heart can be picked up
public class heartBehaviour : MonoBehaviour
{
	//NOTE: layer for picking up. Find the character or the ground with this layer and act depends on it
	[Tooltip("Gameobjects with this layers will be hitted")]
	public LayerMask target;
	private Collider2D t;
	private bool hitted;
	private gamePlayManager gpm;

	//NOTE: blink animation properties
	private bool blink;
	/// <summary>
	/// 16 calls 0.1 s apart give 8 off/on pairs over about 1.5 s, then the heart is disabled;
	/// startAnimation resets it.
	/// </summary>
	private int blinkTimes = 16;
	private float blinkAnimationTime = 0.1f;

	void Start ()
	{
		gpm = GameObject.FindGameObjectWithTag("gpm").GetComponent<gamePlayManager>();
	}

	/// <summary>
	/// Each frame checks a box 30 units wide reaching 180 units below the heart; any collider on
	/// the target layers counts as a pickup.
	/// </summary>
	void Update()
	{
		//NOTE: Find the character or the ground with current layers
		t = Physics2D.OverlapArea( transform.position - new Vector3(15f,0) , transform.position + new Vector3(15f,-180f), target);

		//NOTE: heart has been hitted - disable heart gameobject
		if(t)
		{
			// Set before disabling so the delayed call from startAnimation does not start blinking
			// after a pickup.
			hitted = true;
			gameObject.SetActive(false);

			//NOTE: call for some stats update
			gpm.applyHealth();
		}
	}

	//MARK: blinking animation

	//NOTE: start animation
	public void startAnimation()
	{
		//NOTE: prepare gameobject for the animation
		Color new_color = gameObject.GetComponent<Renderer>().material.color;
		new_color.a = 1f;
		gameObject.GetComponent<Renderer>().material.color = new_color;
		hitted = false;
		blink = false;
		blinkTimes = 16;

		//NOTE: after some time do animation circle
		DOVirtual.DelayedCall( 4f, delegate()
			{
				if(!hitted)
				{
					blinkAnimation();
				}
			});
	}

	//NOTE: blinking cicle animation for destroying the heart
	void blinkAnimation()
	{
		Color new_color = gameObject.GetComponent<Renderer>().material.color;
		new_color.a = blink ? 1f : 0f;
		gameObject.GetComponent<Renderer>().material.color = new_color;

		blink = !blink;

		blinkTimes--;
		if(blinkTimes == 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			// Invoked by name, so renaming blinkAnimation breaks the loop without a compile error.
			Invoke("blinkAnimation", blinkAnimationTime);
		}
	}
}
