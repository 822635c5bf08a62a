/*
 * Reads Xml/Level in document order: each ID element starts a LevelData stored under that level,
 * and the Exp and equipment elements after it fill that row until the next ID. Every value is an
 * integer wrapped in a ProtectInt. Init returns false only when the resource is missing; an
 * unparsable number throws.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;

/// <summary>
/// One row per player level from Xml/Level, keyed by level: the exp needed for the next level
/// (0 on the last level) and the gold each equipment upgrade costs from that level.
/// </summary>
public class LevelTable
{
	/// <summary>
	/// There is one ProtectInt per equipment piece, filled from the elements of the same names.
	/// </summary>
	public class LevelData
	{
		public int level { get; internal set; }
		public ProtectInt exp { get; internal set; }
		public ProtectInt helmet { get; internal set; }
		public ProtectInt armor { get; internal set; }
		public ProtectInt pants { get; internal set; }
		public ProtectInt shoes { get; internal set; }
		public ProtectInt weapon { get; internal set; }

		public LevelData()
		{
			this.exp = new ProtectInt("lt.ld.exp");
			this.helmet = new ProtectInt("lt.ld.hm");
			this.armor = new ProtectInt("lt.ld.am");
			this.pants = new ProtectInt("lt.ld.pt");
			this.shoes = new ProtectInt("lt.ld.sh");
			this.weapon = new ProtectInt("lt.ld.wp");
		}
	}

	public ListEx<int, LevelData> list = new ListEx<int, LevelData>();

	public LevelTable()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Level");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		// Cleared first so a repeated Init does not keep rows from an earlier load.
		list.Clear();

		LevelData tableData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			schemaReader.XmlResolver = null;

			// Each matched element is read whole with ReadString, which leaves the reader on its
			// end tag for the next Read to pass; whitespace and enclosing nodes match no case.
			while (schemaReader.Read())
			{
				string node = schemaReader.Name;

				switch (node)
				{
					// The ID is the level.
					case "ID": tableData = new LevelData(); tableData.level = int.Parse(schemaReader.ReadString()); list.Add(tableData.level, tableData); break;
					case "Exp": tableData.exp.value = int.Parse(schemaReader.ReadString()); break;
					case "Helmet": tableData.helmet.value = int.Parse(schemaReader.ReadString()); break;
					case "Armor": tableData.armor.value = int.Parse(schemaReader.ReadString()); break;
					case "Pants": tableData.pants.value = int.Parse(schemaReader.ReadString()); break;
					case "Shoes": tableData.shoes.value = int.Parse(schemaReader.ReadString()); break;
					case "Weapon": tableData.weapon.value = int.Parse(schemaReader.ReadString()); break;
				}
			}
		}

		return true;
	}
}
