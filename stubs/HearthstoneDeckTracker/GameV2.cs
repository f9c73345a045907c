// Stand-in for the host's HearthstoneDeckTracker assembly: only what the plug-in uses.
using HearthMirror.Objects;
using Hearthstone_Deck_Tracker.Enums;

namespace Hearthstone_Deck_Tracker.Hearthstone
{
	public class GameV2
	{
		public GameMode CurrentGameMode { get; set; }
		public BattlegroundRatingInfo BattlegroundsRatingInfo { get; set; }
	}
}
