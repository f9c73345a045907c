// Stand-in for the host's HearthMirror assembly: only what the plug-in uses.
namespace HearthMirror.Objects
{
	public class BattlegroundRatingInfo
	{
		public int Rating { get; set; }
	}
}
