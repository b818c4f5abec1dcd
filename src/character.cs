using UnityEngine;

//NOTE: gameobject's script of the hero (tag 'Player')
public class character : MonoBehaviour
{
	//NOTE: hero's picture for the prize machine
	[Tooltip("character's avatar")]
	public Sprite avatar;

	//NOTE: weapons call it with SendMessage; the hero loses health through the game manager
	public void applyDamage(float damage)
	{
		gameObject.findGPM().applyDamage(damage);
	}
}
