/*
 * Adds destroyFire to the IWeapon contract, so implementers provide five methods.
 */
using UnityEngine;

public interface FireWeapon : IWeapon
{
    void destroyFire();
}
