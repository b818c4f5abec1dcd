using UnityEngine;

//NOTE: gameobject's script of a particle image: it flies in its direction and removes itself
public class particleBehaviour : MonoBehaviour
{
	//NOTE: units per second
	[Tooltip("particle speed")]
	public float speed;
	//NOTE: seconds before the particle is removed
	[Tooltip("particle life time")]
	public float lifeTime = 0.5f;
	private Vector2 direction;

	//NOTE: set direction and remove the particle after its life time
	public void applyDirection(Vector2 direction)
	{
		this.direction = direction;
		Destroy(gameObject, lifeTime);
	}

	void Update()
	{
		transform.position += (Vector3)(direction * speed * Time.deltaTime);
	}
}
