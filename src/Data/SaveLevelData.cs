/*
 * XML shapes for level layouts. SaveLevelDatas wraps the Items list, and each item's Rows text is
 * searched by SaveGameConfig's extension methods.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Assets.Scripts.Data
{
	[Serializable]
	public class SaveLevelDatas
	{
		[XmlElement]
		public List<SaveLevelData>Items;

	}

	[Serializable]
	public class SaveLevelData
	{
		[XmlElement]
		public string Rows;

		[XmlElement]
		public int Level;

		[XmlElement]
		public int InitRows;

		[XmlElement]
		public int EquipBubbleCount;

		public SaveLevelData()
		{
		}
	}
}
