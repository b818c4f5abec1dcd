// Stand-in for Unity's mobile notifications (Unity.Notifications.Android): no phone here. Each
// notification is recorded in sent with its fire time and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
	public struct AndroidNotification
	{
		public string Title;
		public string Text;
		public DateTime FireTime;

		public AndroidNotification(string title, string text, DateTime fireTime) { Title = title; Text = text; FireTime = fireTime; }
	}

	public static class AndroidNotificationCenter
	{
		public static readonly List<AndroidNotification> sent = new List<AndroidNotification>();

		public static int SendNotification(AndroidNotification notification, string channelId)
		{
			sent.Add(notification);
			Debug.Log("[Notification] " + notification.Title + ": " + notification.Text + " at " + notification.FireTime.ToString("HH:mm:ss"));
			return sent.Count;
		}
	}
}
