/*
 * Shows the Battlegrounds rating on the overlay as a number, a trend arrow, the session's high,
 * opening and low ratings, a game count, and a candlestick drawn from those values. The single
 * instance adds itself to the overlay canvas when first created. The host calls OnModeChanged to
 * show or hide it, OnUpdate to place, style and refresh it, and OnGameEnd to count a game and
 * record its rating. Calculate derives the arrow and colours from the rating history and the
 * open/high/low fields, then DrawCandlestick scales those values into the label column's height.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GameMode = Hearthstone_Deck_Tracker.Enums.GameMode;
using Mode = Hearthstone_Deck_Tracker.Enums.Hearthstone.Mode;
using API = Hearthstone_Deck_Tracker.API;

namespace HDT.Plugins.Battlegrounds
{
	/// <summary>
	/// Interaction logic for RatingView.xaml
	/// </summary>
	public partial class RatingView : UserControl
	{
		/// <summary>
		/// Arrow glyphs chosen in Calculate: the plain pair marks one step up or down, and the 2
		/// and 3 variants mark two or three steps in a row in the same direction.
		/// </summary>
		private static class TRENDS
		{
			public static string UPWARD = "⏶";
			public static string DOWN = "⏷";
			public static string UPWARD2 = "⭧";
			public static string DOWN2 = "⭨";
			public static string UPWARD3 = "⭡";
			public static string DOWN3 = "⭣";
		}

		/// <summary>
		/// The constructor is private and adds the control to the overlay canvas, so touching
		/// Instance has that side effect.
		/// </summary>
		public static readonly RatingView Instance = new RatingView();

		/// <summary>
		/// Last canvas height used for font sizing, so OnUpdate resizes text only when the height
		/// or the font size changes.
		/// </summary>
		private double overlayHeight = 0;
		private readonly double shadowThickness = 2;
		private readonly double bodyThickness = 10;
		private readonly Line shadow;
		private readonly Line openLine;
		private readonly Rectangle body;
		/// <summary>
		/// Combined height of the four side labels, set in OnSizeChanged; it stays 0 until the
		/// first size change, so the candlestick is drawn with no height before then.
		/// </summary>
		private double height;
		/// <summary>
		/// Only read by DrawCandlestick to colour a body whose current and open ratings are equal.
		/// </summary>
		public bool isPreviousDowntrend = false;
		private readonly Brush upwardBrush = Brushes.OrangeRed;
		private readonly Brush downBrush = Brushes.DodgerBlue;
		private readonly List<int> ratingHistory = new List<int>();
		public int openRating = 0;
		/// <summary>
		/// Starts at int.MaxValue so the first value compared replaces it.
		/// </summary>
		public int lowestRating = int.MaxValue;
		public int highestRating = 0;
		public int gameVolume = 0;
		public int previousVolume = 0;

		private RatingView()
		{
			InitializeComponent();
			// Vertical wick centred on the body; its bottom end is set in OnSizeChanged.
			shadow = new Line
			{
				X1 = bodyThickness / 2, Y1 = 0,
				X2 = bodyThickness / 2,
				StrokeThickness = shadowThickness
			};
			// Horizontal tick across the body at the open rating; DrawCandlestick sets its Y.
			openLine = new Line
			{
				X1 = 0,
				X2 = bodyThickness,
				StrokeThickness = shadowThickness
			};
			body = new Rectangle
			{
				Width = bodyThickness,
				StrokeThickness = shadowThickness
			};
			candlestick.Children.Add(shadow);
			candlestick.Children.Add(openLine);
			candlestick.Children.Add(body);
			highest.Foreground = upwardBrush;
			lowest.Foreground = downBrush;

			OnUpdate();
			API.Core.OverlayCanvas.Children.Add(this.ratingView);
		}

		private void OnInitialized(object sender, EventArgs e)
		{
		}

		private void OnLayoutUpdate(object sender, EventArgs e)
		{
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
		}

		private void OnSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The candlestick spans the same vertical extent as the label column beside it.
			height = highest.ActualHeight + open.ActualHeight + lowest.ActualHeight + volume.ActualHeight;
			shadow.Y2 = height;
		}

		internal void OnGameStart()
		{
		}

		internal void OnGameEnd()
		{
			if (API.Core.Game.CurrentGameMode == GameMode.Battlegrounds)
			{
				gameVolume += 1;
				volume.Text = gameVolume.ToString();
				
				int newRating = API.Core.Game.BattlegroundsRatingInfo.Rating;
				// Calculate runs before the rating is stored, so the arrow compares it with the
				// previous game; in the other order it would compare the rating with itself and
				// clear the arrow.
				Calculate(newRating);
				ratingHistory.Add(newRating);
			}
		}

		internal void OnModeChanged(Mode mode)
		{
			if (!Plugin.isEnabled)
			{
				ratingView.Visibility = Visibility.Hidden;
				return;
			}

			GameMode gameMode = API.Core.Game.CurrentGameMode;
			// Show the control after loading to lobby
			if (!ratingView.IsVisible)
			{
				// && binds tighter than ||, so this means the Battlegrounds lobby, or gameplay in
				// Battlegrounds mode; the hide test below is its negation.
				if (mode == Mode.BACON || mode == Mode.GAMEPLAY && gameMode == GameMode.Battlegrounds)
				{
					ratingView.Visibility = Visibility.Visible;
					OnUpdate();
				}
			}
			// Hide the control if is playing other game mode or quit
			else if (ratingView.IsVisible)
			{
				if (mode != Mode.BACON && (mode != Mode.GAMEPLAY || gameMode != GameMode.Battlegrounds))
				{
					ratingView.Visibility = Visibility.Hidden;
				}
			}
			// The opening rating is taken once, from the first rating info available while
			// openRating is still 0.
			if (openRating == 0 && API.Core.Game.BattlegroundsRatingInfo != null)
			{
				openRating = API.Core.Game.BattlegroundsRatingInfo.Rating;
			}
		}

		public void OnUpdate()
		{
			if (!Plugin.isEnabled)
			{
				ratingView.Visibility = Visibility.Hidden;
				return;
			}

			double width = API.Core.OverlayCanvas.Width;
			double height = API.Core.OverlayCanvas.Height;

			if (ratingView.IsVisible)
			{
				// Change the overlay position
				double left = PluginSettings.RatingX / 100 * width;
				// Position and font size are the settings divided by 100 and multiplied by the
				// canvas size, so they follow the overlay when it is resized.
				double top = PluginSettings.RatingY / 100 * height;

				// Change the overlay size
				double fontSize = PluginSettings.RatingFontSize / 100 * height;

				int rating = API.Core.Game.BattlegroundsRatingInfo?.Rating ?? 0;
				// A rating that OnGameEnd has just recorded keeps the trend shown there: compared
				// with itself, it would clear the arrow. Until the host has read the rating, the
				// view shows 0 and nothing is calculated.
				if (API.Core.Game.BattlegroundsRatingInfo != null &&
					(ratingHistory.Count == 0 || rating != ratingHistory[ratingHistory.Count - 1]))
				{
					Calculate(rating);
				}

				if (ratingView.Margin.Left != left || ratingView.Margin.Top != top)
				{
					ratingView.Margin = new Thickness(left, top, 0, 0);
				}
				
				if (ratingView.FontFamily.Source != PluginSettings.RatingFont)
				{
					var fontFamily = new FontFamily(PluginSettings.RatingFont);
					now.FontFamily = fontFamily;
					trend.FontFamily = fontFamily;
					highest.FontFamily = fontFamily;
					open.FontFamily = fontFamily;
					lowest.FontFamily = fontFamily;
					volume.FontFamily = fontFamily;
				}

				if (height != overlayHeight || fontSize != now.FontSize)
				{
					now.FontSize = trend.FontSize = fontSize;
					// Side labels use 0.175 of the main size, so a main size of 40 gives 7.
					highest.FontSize = open.FontSize = lowest.FontSize = volume.FontSize = fontSize * 0.175;
					overlayHeight = height;
				}

				if (now.Text != rating.ToString())
				{
					now.Text = rating.ToString();
				}
			}
		}

		/// <summary>
		/// A rating of 0 means the rating is read from the host. The arrow compares the rating with
		/// the last history entry, and extra matching steps upgrade it. For example, history
		/// [900,1000,1100] and rating 1200 gives UPWARD, then UPWARD2 because 1100 &gt; 1000, then
		/// UPWARD3 because 1000 &gt; 900.
		/// </summary>
		public void Calculate(int rating = 0)
		{
			if (rating == 0 && API.Core.Game.BattlegroundsRatingInfo != null)
			{
				rating = API.Core.Game.BattlegroundsRatingInfo.Rating;
			}

			if (rating > 0)
			{
				now.Text = rating.ToString();

				int lastIndex = ratingHistory.Count - 1;
				if (lastIndex < 0)
				{
					trend.Text = "0";
				}

				if (lastIndex >= 0)
				{
					trend.Text = rating > ratingHistory[lastIndex] ? TRENDS.UPWARD :
						rating < ratingHistory[lastIndex] ? TRENDS.DOWN : "";
				}
				if (lastIndex >= 1 && trend.Text != "")
				{
					if (trend.Text == TRENDS.UPWARD && ratingHistory[lastIndex] > ratingHistory[lastIndex-1])
					{
						trend.Text = TRENDS.UPWARD2;
					}
					if (trend.Text == TRENDS.DOWN && ratingHistory[lastIndex] < ratingHistory[lastIndex - 1])
					{
						trend.Text = TRENDS.DOWN2;
					}
				}
				if (lastIndex >= 2 && trend.Text != "")
				{
					if (trend.Text == TRENDS.UPWARD2 && ratingHistory[lastIndex - 1] > ratingHistory[lastIndex - 2])
					{
						trend.Text = TRENDS.UPWARD3;
					}
					if (trend.Text == TRENDS.DOWN2 && ratingHistory[lastIndex - 1] < ratingHistory[lastIndex - 2])
					{
						trend.Text = TRENDS.DOWN3;
					}
				}

				// The colour follows the change since the session opened, not the last step.
				if (rating > openRating)
				{
					now.Foreground = trend.Foreground = upwardBrush;
				}
				else if (rating < openRating)
				{
					now.Foreground = trend.Foreground = downBrush;
				}
				else
				{
					now.Foreground = trend.Foreground = Brushes.White;
				}

				if (rating >= highestRating)
				{
					highestRating = rating;
				}
				if (rating <= lowestRating)
				{
					lowestRating = rating;
				}
				DrawCandlestick(rating, openRating, highestRating, lowestRating);
			}
			else
			{
				// With no positive rating, high and low are only widened to include the opening
				// rating.
				if (openRating > highestRating)
				{
					highestRating = openRating;
				}
				if (openRating < lowestRating)
				{
					lowestRating = openRating;
				}
			}

			highest.Text = highestRating.ToString();
			open.Text = openRating.ToString();
			lowest.Text = lowestRating.ToString();

			volume.Text = gameVolume.ToString();
			// The game count is coloured against previousVolume.
			volume.Foreground = gameVolume > previousVolume ? upwardBrush :
				gameVolume < previousVolume ? downBrush : Brushes.White;
		}

		public void DrawCandlestick(int now, int open, int highest, int lowest)
		{
			// Hiding the candlestick when high equals low also avoids dividing by zero below.
			candlestick.Visibility = highest == lowest ? Visibility.Hidden : Visibility.Visible;
			if (candlestick.Visibility == Visibility.Visible)
			{
				var fill = now < open || now == open && isPreviousDowntrend ? downBrush : upwardBrush;
				// For example, with high 6000, low 5800, open 5900, now 6000 and height 100, the
				// body is 50 tall, the top margin is 0 and the open tick sits at 50.
				body.Height = (double)Math.Abs(now - open) / (highest - lowest) * this.height;
				body.Margin = new Thickness(0, (double)(highest - Math.Max(now, open)) / (highest - lowest) * this.height, 0, 0);
				body.Fill = fill;
				shadow.Stroke = fill;
				openLine.Stroke = fill;
				openLine.Y1 = openLine.Y2 = (double)(highest - open) / (highest - lowest) * this.height;
			}
		}

		public void AddRatingHistory(int rating)
		{
			ratingHistory.Add(rating);
			if (rating > highestRating)
			{
				highestRating = rating;
			}
			if (rating < lowestRating)
			{
				lowestRating = rating;
			}
			Calculate();
		}

		public void AddRatingHistory(string ratings)
		{
			// The list is cleared only if a comma appears after the first character, so a single
			// value is appended to the existing history; unparsable parts are skipped.
			if (ratings.IndexOf(',') > 0)
			{
				ratingHistory.Clear();
			}
			foreach (string rat in ratings.Split(','))
			{
				if (int.TryParse(rat, out int num))
				{
					ratingHistory.Add(num);
					if (num > highestRating)
					{
						highestRating = num;
					}
					if (num < lowestRating)
					{
						lowestRating = num;
					}
				}
			}
			Calculate();
		}

		public string GetRatingHistory()
		{
			// Produces the comma-separated format that AddRatingHistory(string) reads; an empty
			// history gives an empty string.
			StringBuilder builder = new StringBuilder();
			foreach(int num in ratingHistory)
			{
				builder.Append(num).Append(",");
			}
			if (builder.Length > 0)
			{
				builder.Remove(builder.Length - 1, 1);
			}
			return builder.ToString();
		}

		public void ClearRatingHistory()
		{
			// Open, high and low ratings are left as they are.
			ratingHistory.Clear();
			Calculate();
		}
	}
}
