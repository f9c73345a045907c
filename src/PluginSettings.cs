namespace HDT.Plugins.Battlegrounds
{
	/// <summary>
	/// Where and how large the rating is drawn: position and font size are percentages of the
	/// overlay's width or height.
	/// </summary>
	public static class PluginSettings
	{
		public static double RatingX { get; } = 5;
		public static double RatingY { get; } = 10;
		public static double RatingFontSize { get; } = 6;
		public static string RatingFont { get; } = "Segoe UI";
	}
}
