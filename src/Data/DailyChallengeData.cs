/*
 * Property bag holding the result of one daily challenge: passed flag, star count, reward string
 * and score.
 */
using UnityEngine;

namespace Assets.Scripts.Data
{
	public class DailyChallengeData
	{
		public DailyChallengeData()
		{
		}

		public bool IsPassed{get;set;}

		public int Star{get;set;}

		public string Rewards{get;set;}

		public int Score{get;set;}
	}
}
