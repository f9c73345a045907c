using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using HDT.Plugins.Battlegrounds;
using HearthMirror.Objects;
using GameMode = Hearthstone_Deck_Tracker.Enums.GameMode;
using Mode = Hearthstone_Deck_Tracker.Enums.Hearthstone.Mode;
using API = Hearthstone_Deck_Tracker.API;

namespace Example
{
	/// <summary>
	/// Plays the host's part: shows the overlay canvas in a window, loads the plug-in, enters the
	/// Battlegrounds lobby and plays one game with each mouse click, taking the ratings from the
	/// command line.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			int[] ratings = Array.ConvertAll(args, int.Parse);
			int next = 1;

			API.Core.OverlayCanvas.Width = 800;
			API.Core.OverlayCanvas.Height = 450;
			var window = new Window
			{
				Content = API.Core.OverlayCanvas,
				SizeToContent = SizeToContent.WidthAndHeight,
				Background = Brushes.Black
			};

			API.Core.Game.CurrentGameMode = GameMode.Battlegrounds;
			API.Core.Game.BattlegroundsRatingInfo = new BattlegroundRatingInfo { Rating = ratings[0] };
			var plugin = new Plugin();
			plugin.OnLoad();
			API.GameEvents.OnModeChanged.Execute(Mode.BACON);

			var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
			timer.Tick += (sender, e) => plugin.OnUpdate();
			timer.Start();

			window.MouseDown += (sender, e) =>
			{
				if (next < ratings.Length)
				{
					API.GameEvents.OnGameStart.Execute();
					API.Core.Game.BattlegroundsRatingInfo.Rating = ratings[next++];
					API.GameEvents.OnGameEnd.Execute();
				}
				else
				{
					API.GameEvents.OnModeChanged.Execute(Mode.HUB);
				}
			};
			new Application().Run(window);
		}
	}
}
