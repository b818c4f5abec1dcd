using UnityEngine;

public class fireBehaviour : MonoBehaviour
{
    [Tooltip("damage weapon makes")]
    public float damage;
    // If the player touches the fire, the player gets damaged
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // By default SendMessage logs an error if nothing handles applyDamage.
            coll.gameObject.SendMessage("applyDamage", damage);
        }
    }
}
