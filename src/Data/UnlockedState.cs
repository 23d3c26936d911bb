/*
 * Pairs an item name with whether it is unlocked, stored in RoleBatteryData's unlock lists.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class UnlockedState
	{
		[XmlElement] 
		public string Name;
		[XmlElement]
		public bool IsUnlocked;

		public UnlockedState()
		{

		}

		public UnlockedState(string name, bool isUnlocked)
		{
			Name = name;
			IsUnlocked = isUnlocked;
		}
	}
}
