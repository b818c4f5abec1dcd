/*
 * Weapon contract: isPlayer, isEnemy with an int type, attack toward a Vector2, and triggerUp.
 */
using UnityEngine;

public interface IWeapon
{
    void isPlayer();
    void isEnemy(int type);
    void attack(Vector2 direction);
    void triggerUp();
}
