// Stand-in for the Android notification plug-in, the Java class com.psvplugins.notification.Notification,
// which the engine's AndroidJavaClass finds by this full name and calls by method name. Like the plug-in,
// it keeps the scheduled notifications and the last opened intent on the device (a file in the app's data
// folder). Notifications whose time has passed are delivered when restorePausedNotifications is called
// (the next start), unless showing is blocked; the intent of the last one delivered is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace com.psvplugins.notification
{
	public static class Notification
	{
		// The store: the last intent on the first line, then one notification a line, its fields tab
		// separated in this order.
		const int title = 0, message = 1, time = 2, repeat = 3, intent = 4, url = 7, channel = 10;

		static bool block_show;
		static string channel_name = string.Empty;

		static string StorePath => Path.Combine(Application.persistentDataPath, "psv_notifications.txt");

		public static void initNotificationToTime(string title, string message, long targetTime, long repeatRate,
			string intentInfo, byte sound, byte visibleIcon, string url, int style, string backgroundName)
		{
			var saved = Load(out string last_intent);
			saved.Add(new[] { title, message, targetTime.ToString(), repeatRate.ToString(), intentInfo, sound.ToString(),
				visibleIcon.ToString(), url, style.ToString(), backgroundName, channel_name });
			Save(last_intent, saved);
			Host.Print("[notification] scheduled \"" + title + "\" for " + When(targetTime));
		}

		public static void setNotifyChannelName(string name)
		{
			channel_name = name;
		}

		public static void cancelNotification(string message)
		{
			Cancel(Notification.message, message);
		}

		public static void cancelNotificationByTitle(string title)
		{
			Cancel(Notification.title, title);
		}

		public static void setBlockShow(byte isBlock)
		{
			block_show = isBlock != 0;
		}

		public static string getLastIntentContent()
		{
			Load(out string last_intent);
			return last_intent;
		}

		/// <summary>Delivers the notifications whose time has passed (none while showing is blocked): a repeating
		/// one moves to its next time, the others are deleted; the last one's intent is kept.</summary>
		public static void restorePausedNotifications()
		{
			if (block_show) return;
			long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
			var saved = Load(out string last_intent);
			foreach (var n in saved.ToArray())
			{
				long at = long.Parse(n[time]), rate = long.Parse(n[repeat]);
				if (at > now) continue;
				Host.Print("[notification] delivered \"" + n[title] + "\": " + n[message] + (n[url].Length > 0 ? " " + n[url] : ""));
				last_intent = n[intent];
				if (rate <= 0)
				{
					saved.Remove(n);
					continue;
				}
				while (at <= now) at += rate;
				n[time] = at.ToString();
			}
			Save(last_intent, saved);
		}

		public static string getAllSavedNotificationsString()
		{
			var sb = new StringBuilder();
			foreach (var n in Load(out _))
			{
				sb.Append(n[title]).Append(": ").Append(n[message]).Append(" at ").Append(When(long.Parse(n[time])));
				if (n[repeat] != "0") sb.Append(", every ").Append(long.Parse(n[repeat]) / 1000).Append(" s");
				if (n[intent].Length > 0) sb.Append(", intent ").Append(n[intent]);
				if (n[channel].Length > 0) sb.Append(", channel ").Append(n[channel]);
				sb.Append('\n');
			}
			return sb.ToString();
		}

		static void Cancel(int field, string value)
		{
			var saved = Load(out string last_intent);
			int count = saved.RemoveAll(n => n[field] == value);
			Save(last_intent, saved);
			Host.Print("[notification] cancelled " + count + " with " + (field == title ? "title" : "message") + " \"" + value + "\"");
		}

		static string When(long unixMillis)
		{
			return DateTimeOffset.FromUnixTimeMilliseconds(unixMillis).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
		}

		static List<string[]> Load(out string last_intent)
		{
			var saved = new List<string[]>();
			last_intent = string.Empty;
			if (!File.Exists(StorePath)) return saved;
			string[] lines = File.ReadAllLines(StorePath);
			last_intent = lines[0];
			for (int i = 1; i < lines.Length; i++)
				saved.Add(lines[i].Split('\t'));
			return saved;
		}

		static void Save(string last_intent, List<string[]> saved)
		{
			var lines = saved.ConvertAll(n => string.Join("\t", n));
			lines.Insert(0, last_intent);
			File.WriteAllLines(StorePath, lines);
		}
	}
}
