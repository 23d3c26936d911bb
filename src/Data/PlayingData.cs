/*
 * Holds in-memory state for an endless-mode run. It is never read from or written to PlayerPrefs,
 * and Save does nothing.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Component.Page;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class PlayingData
	{
		public static string SceneName = "Scene_Endless";
		
		public GameState gameState;
		public int endlessMoveTime;
		public List<int> takePros;

		public PlayingData ()
		{
		}

		private static PlayingData _instance;

		public static PlayingData Instance {
			get {

				if (_instance == null) {
					_instance = new PlayingData();
					_instance.Intial();
				}
				
				return _instance;
			}
		}

		public void Intial()
		{
			gameState = GameState.Start;
			endlessMoveTime = 0;

			// An existing list is reused, so calling Intial again keeps its entries.
			if (takePros == null)
			{
				takePros = new List<int>();
			}

		}

		public void Save()
		{

		}
	}

}
