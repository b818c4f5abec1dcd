/*
 * Serializable settings for a weapon's barrel offset and shoot angle.
 */
using UnityEngine;

[System.Serializable]
public class gun {

    [Tooltip("where barrel is located relatively to weapon")]
    public Vector3 deltaPos;

    [Tooltip("shoot angle")]
    public float scale;

}
