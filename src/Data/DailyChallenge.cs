/*
 * Plain property bag for one daily challenge level: row layout, initial rows, equipped bubble
 * count, mode and three star strings.
 */
using UnityEngine;

namespace Assets.Scripts.Data
{
	public class DailyChallenge
	{
		public DailyChallenge()
		{
		}

		public string Rows{get;set;}

		public int InitRows{get;set;}

		public int EquipBubbleCount{get;set;}

		public string Mode{get;set;}

		public string Star1{get;set;}

		public string Star2{get;set;}

		public string Star3{get;set;}
	}
}
