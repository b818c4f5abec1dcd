// Stand-in for the native pop-up plug-in (MobileNativeDialog, MobileNativeMessage, MNDialogResult):
// the phone's dialog isn't here. A dialog is logged and waits in open for an answer, typed at the
// start (yes or no) or given by a test.
using System;
using UnityEngine;

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	public static MobileNativeDialog open;

	public event Action<MNDialogResult> OnComplete;

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		Debug.Log("[Dialog] " + title + " | " + message + " | yes: " + yes + " | no: " + no);
		open = this;
	}

	//NOTE: answers the open dialog; false when none is open
	public static bool answer(MNDialogResult result)
	{
		MobileNativeDialog dialog = open;
		if (dialog == null)
			return false;
		open = null;
		dialog.OnComplete?.Invoke(result);
		return true;
	}
}

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message) { Debug.Log("[Message] " + title + " | " + message); }
}
