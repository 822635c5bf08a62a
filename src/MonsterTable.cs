/*
 * Reads Xml/Monster in document order into list: an ID element starts a MonsterData stored under
 * that id, and the stat elements after it fill that row until the next ID. HP, Attack, Defence,
 * Speed and GoldPer parse as floats in the invariant culture; Exp, Score, GoldMin and GoldMax
 * parse as integers. Init returns false only when the resource is missing.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

/// <summary>
/// Level 1 stats of every monster from Xml/Monster, keyed by monster id. The id is also the
/// enemy prefab id: monster 30001 is Prefabs/Enemy/Enemy_30001.
/// </summary>
public class MonsterTable
{
	public class MonsterData
	{
		public int id { get; internal set; }
		public ProtectFloat hp { get; internal set; }
		public ProtectFloat attack { get; internal set; }
		public ProtectFloat defence { get; internal set; }
		public ProtectFloat speed { get; internal set; }
		public ProtectInt exp { get; internal set; }
		public ProtectInt score { get; internal set; }
		/// <summary>
		/// The range of gold, read from GoldMin and GoldMax; nothing here checks that min is at
		/// most max.
		/// </summary>
		public ProtectInt goldMin { get; internal set; }
		public ProtectInt goldMax { get; internal set; }
		public ProtectFloat goldPercent { get; internal set; }

		public MonsterData()
		{
			this.hp = new ProtectFloat("mt.md.hp");
			this.attack = new ProtectFloat("mt.md.atk");
			this.defence = new ProtectFloat("mt.md.def");
			this.speed = new ProtectFloat("mt.md.spd");
			this.exp = new ProtectInt("mt.md.exp");
			this.score = new ProtectInt("mt.md.scr");
			this.goldMin = new ProtectInt("mt.md.gmin");
			this.goldMax = new ProtectInt("mt.md.gmax");
			this.goldPercent = new ProtectFloat("mt.md.gper");
		}
	}

	public ListEx<int, MonsterData> list = new ListEx<int, MonsterData>();

	public MonsterTable()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Monster");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		MonsterData tableData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			// Keeps the reader from resolving external DTDs or entities.
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				// Name is empty for whitespace and text nodes, and enclosing elements match no
				// case, so only field elements are read; each ReadString leaves the reader on the
				// end tag, which the next Read passes.
				string node = schemaReader.Name;

				switch (node)
				{
					// A field element before the first ID would find tableData null and throw.
					case "ID": tableData = new MonsterData(); tableData.id = int.Parse(schemaReader.ReadString()); list.Add(tableData.id, tableData); break;
					// Invariant culture, so "12.5" reads the same in any locale.
					case "HP": tableData.hp.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Attack": tableData.attack.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Defence": tableData.defence.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Speed": tableData.speed.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Exp": tableData.exp.value = int.Parse(schemaReader.ReadString()); break;
					case "Score": tableData.score.value = int.Parse(schemaReader.ReadString()); break;
					case "GoldMin": tableData.goldMin.value = int.Parse(schemaReader.ReadString()); break;
					case "GoldMax": tableData.goldMax.value = int.Parse(schemaReader.ReadString()); break;
					// Chance in percent (0..100) that a kill drops gold.
					case "GoldPer": tableData.goldPercent.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
				}
			}
		}

		return true;
	}
}
