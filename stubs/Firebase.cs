// Stand-in for Firebase Analytics (Firebase.Analytics): no analytics service here. Each event is
// logged with its parameters and kept in events, so that a test can read what was sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		string name;
		object value;

		public Parameter(string name, string value) { this.name = name; this.value = value; }

		public Parameter(string name, long value) { this.name = name; this.value = value; }

		public override string ToString() { return name + "=" + value; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventLevelUp = "level_up";
		public const string EventSelectContent = "select_content";
		public const string EventUnlockAchievement = "unlock_achievement";
		public const string EventTutorialComplete = "tutorial_complete";
		public const string ParameterLevel = "level";
		public const string ParameterCharacter = "character";
		public const string ParameterItemId = "item_id";
		public const string ParameterAchievementId = "achievement_id";

		//NOTE: "name key=value ..." for each event sent
		public static readonly List<string> events = new List<string>();

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			string sent = string.Join(" ", new[] { name }.Concat(parameters.Select(p => p.ToString())));
			events.Add(sent);
			Debug.Log("[Analytics] " + sent);
		}
	}
}
