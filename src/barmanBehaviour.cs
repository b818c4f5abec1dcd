/*
 * Moves a character back and forth at random intervals and, on request, plays a heal animation and
 * then has levelDesigner add a heart at the character's position. The isMoving and isHealthing
 * flags keep these two actions from overlapping. Whichever one finds the other busy retries after
 * one second through Invoke.
 */
using UnityEngine;
using DG.Tweening;

public class barmanBehaviour : MonoBehaviour {
	
	private levelDesigner lvl;
	private bool isMoving,isHealthing;
	private Vector2 screen;

	// Use this for initialization
	void Start () {

		lvl = GameObject.FindGameObjectWithTag("lvl").GetComponent<levelDesigner>();
		Invoke ("DOMove",Random.Range(10f,30f));

		// World coordinates of the screen's top-right corner, used to bound the walk.
		screen=(Vector2)Camera.main.ScreenToWorldPoint(new Vector2(Screen.width,Screen.height));

	}
	
	public void giveLife () {
		
		DOGiveLife ();
	}

	void DOMove(){

		if (!isHealthing) {
			isMoving = true;
			gameObject.GetComponent<Animator> ().SetTrigger ("move");

			float time = Random.Range (5f, 10f);

		if(transform.position.x < 0){

				rotateRight();

		}

			if (transform.position.x >= 0) {

				rotateLeft ();

			}

			// From the left half, the target x is between 0 and three quarters of the right edge;
			// from the right half, the range is mirrored. For example, screen.x 8 gives 0 to 6 or
			// -6 to 0.
			gameObject.MoveTo (new Vector3 (transform.position.x < 0 ? Random.Range(0,screen.x - screen.x/4 ) : Random.Range(-(screen.x - screen.x/4 ),0)
				,transform.position.y),time);


			DOVirtual.DelayedCall (time, () => {

				isMoving = false;

				gameObject.GetComponent<Animator> ().SetTrigger ("stop");

				// The next walk is scheduled only after this one ends.
				Invoke("DOMove",Random.Range(10f,30f));

			});

		} else {

			Invoke ("DOMove",1);
		}
	}
	void DOGiveLife(){

		if (!isMoving) {
			isHealthing = true;
			gameObject.GetComponent<Animator> ().SetTrigger ("health");

			DOVirtual.DelayedCall (1.6f, () => {

				isHealthing = false;
				gameObject.GetComponent<Animator> ().SetTrigger ("stop");
				// The heart appears after the 1.6-second delay, not when the heal is requested.
				lvl.addHeart (transform.position);
			});

		} else {
			Invoke ("DOGiveLife", 1);
		}
	}

	void rotateRight(){
		
		transform.rotation =  Quaternion.Euler (0, 180, 0);

	}

	void rotateLeft(){
		transform.rotation =  Quaternion.Euler (0, 0, 0);

	}

}
