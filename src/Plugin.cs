/*
 * Connects the plug-in to the host. On load it sets the static isEnabled flag and, the first time
 * only, adds the game-start, game-end and mode-change handlers of the single RatingView instance
 * to the host's events. Each host update is passed on to RatingView.Instance.OnUpdate, and so is
 * unloading, after the flag is cleared.
 */
using System;
using System.Windows.Controls;
using Hearthstone_Deck_Tracker.Plugins;
using API = Hearthstone_Deck_Tracker.API;

namespace HDT.Plugins.Battlegrounds
{
	public class Plugin : IPlugin
	{
		public static bool isEnabled = false;
		/// <summary>
		/// The host keeps the actions added to its events when the plug-in is enabled again, so they
		/// are added once only.
		/// </summary>
		private bool isRegistered = false;

		public string Name => "Battlegrounds Rating";

		public string Description => "Shows the Battlegrounds rating with a trend arrow, the session's high, opening and low rating, the games played and a candlestick of the session.";

		public string ButtonText => "";

		public string Author => "";

		public Version Version => new Version(1, 0, 0);

		public MenuItem MenuItem => null;

		public void OnLoad()
		{
			isEnabled = true;
			if (!isRegistered)
			{
				API.GameEvents.OnGameStart.Add(RatingView.Instance.OnGameStart);
				API.GameEvents.OnGameEnd.Add(RatingView.Instance.OnGameEnd);
				API.GameEvents.OnModeChanged.Add(RatingView.Instance.OnModeChanged);
				isRegistered = true;
			}
		}

		public void OnUnload()
		{
			isEnabled = false;
			// Runs one more update after isEnabled is cleared, so that this update sees the
			// plug-in as disabled even though the host stops calling OnUpdate.
			RatingView.Instance.OnUpdate();
		}

		public void OnButtonPress()
		{
		}

		public void OnUpdate()
		{
			RatingView.Instance.OnUpdate();
		}
	}
}
