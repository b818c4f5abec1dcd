/*
 * Extension helpers that find the gameplay or game-over manager component by scene tag; the
 * GameObject they are called on is never used.
 */
using UnityEngine;

public static class ExtensionMethods
{
	public static gamePlayManager findGPM(this GameObject go)
	{
		// If no active object carries the tag, the lookup returns null and GetComponent throws.
		gamePlayManager gpm = GameObject.FindGameObjectWithTag("gpm").GetComponent<gamePlayManager>();
		return gpm;
	}

	public static gameoverManager findGOM(this GameObject go)
	{
		gameoverManager gom = GameObject.FindGameObjectWithTag("gom").GetComponent<gameoverManager>();
		return gom;
	}
}
