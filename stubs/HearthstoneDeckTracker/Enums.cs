// Stand-in for the host's HearthstoneDeckTracker assembly: only what the plug-in uses.
namespace Hearthstone_Deck_Tracker.Enums
{
	public enum GameMode
	{
		Battlegrounds = 5
	}
}

namespace Hearthstone_Deck_Tracker.Enums.Hearthstone
{
	public enum Mode
	{
		HUB = 3,
		GAMEPLAY = 4,
		BACON = 16
	}
}
