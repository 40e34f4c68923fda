// Stand-in for the Umeng analytics SDK: each call prints one line with its values.
using System;

namespace Umeng
{
	public static class Analytics
	{
		public static string AppKey { get; private set; }

		public static string ChannelId { get; private set; }

		/// <summary>
		/// This stub only prints; the Umeng SDK starts an analytics session here.
		/// </summary>
		public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
		{
			AppKey = appKey;
			ChannelId = channelId;
			Console.WriteLine("Umeng StartWithAppKeyAndChannelId " + appKey + " " + channelId);
		}

		public static void SetLogEnabled(bool value)
		{
			Console.WriteLine("Umeng SetLogEnabled " + value);
		}

		public static void onResume(string appKey, string channelId)
		{
			Console.WriteLine("Umeng onResume " + appKey + " " + channelId);
		}

		public static void onPause()
		{
			Console.WriteLine("Umeng onPause");
		}

		public static void onKillProcess()
		{
			Console.WriteLine("Umeng onKillProcess");
		}
	}

	public static class GA
	{
		public static void StartLevel(string level)
		{
			Console.WriteLine("Umeng StartLevel " + level);
		}

		public static void FinishLevel(string level)
		{
			Console.WriteLine("Umeng FinishLevel " + level);
		}
	}
}
