// Stand-in for the phone's share sheet: no phone here, so what would be shared is logged.
using UnityEngine;

public static class NativeShare
{
	public static void Share(string text) { Debug.Log("[Share] " + text); }
}
