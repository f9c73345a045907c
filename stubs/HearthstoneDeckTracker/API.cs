// Stand-in for the host's HearthstoneDeckTracker assembly: only what the plug-in uses.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Hearthstone_Deck_Tracker.Enums.Hearthstone;
using Hearthstone_Deck_Tracker.Hearthstone;

namespace Hearthstone_Deck_Tracker.API
{
	public class Core
	{
		public static GameV2 Game { get; } = new GameV2();
		/// <summary>
		/// This canvas is in no window, unlike the host's overlay canvas.
		/// </summary>
		public static Canvas OverlayCanvas { get; } = new Canvas();
	}

	public class GameEvents
	{
		public static readonly ActionList OnGameStart = new ActionList();
		public static readonly ActionList OnGameEnd = new ActionList();
		public static readonly ActionList<Mode> OnModeChanged = new ActionList<Mode>();
	}

	public class ActionList
	{
		private readonly List<Action> actions = new List<Action>();

		public void Add(Action action)
		{
			actions.Add(action);
		}

		public void Execute()
		{
			foreach (Action action in actions)
			{
				action();
			}
		}
	}

	public class ActionList<T>
	{
		private readonly List<Action<T>> actions = new List<Action<T>>();

		public void Add(Action<T> action)
		{
			actions.Add(action);
		}

		public void Execute(T arg)
		{
			foreach (Action<T> action in actions)
			{
				action(arg);
			}
		}
	}
}
