using UnityEngine;

//NOTE: gameobject's script (tag 'lvl') puts pickups on the level
public class levelDesigner : MonoBehaviour
{
	//NOTE: heart object to hand out
	[Tooltip("heart object")]
	public heartBehaviour heart;

	//NOTE: put the heart on the position and start its animation
	public void addHeart(Vector3 position)
	{
		heart.transform.position = position;
		heart.gameObject.SetActive(true);
		heart.startAnimation();
	}
}
