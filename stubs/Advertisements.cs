// Stand-in for Unity's ad service (not the service): no ad is shown; an ad is ready the frame after
// Initialize, and Show hands the options' callback the viewer's result, Finished unless the host
// part set another.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public enum DebugLevel { NONE }

		public static DebugLevel debugLevel;
		/// <summary>What the viewer does with the ad, set by the host part.</summary>
		public static ShowResult viewerResult = ShowResult.Finished;
		static int initializedFrame = -1;

		public static void Initialize(string gameId, bool testMode) { initializedFrame = Time.frameCount; }
		public static bool isReady() => initializedFrame >= 0 && Time.frameCount > initializedFrame;

		public static void Show(string zoneId, ShowOptions options)
		{
			Console.WriteLine("Ad shown: " + viewerResult);
			options.resultCallback?.Invoke(viewerResult);
		}
	}
}
