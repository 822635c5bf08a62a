using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

/// <summary>
/// Every equipment row from Xml/Equip, keyed by equip id. Each row names its two stats and holds
/// one value row per level, keyed by level.
/// </summary>
public class EquipTable
{
	public class EquipValueData
	{
		public int level { get; internal set; }
		public ProtectFloat value1 { get; internal set; }
		public ProtectFloat value2 { get; internal set; }

		public EquipValueData()
		{
			this.value1 = new ProtectFloat("et.evd.v1");
			this.value2 = new ProtectFloat("et.evd.v2");
		}
	}

	public class EquipData
	{
		public int id { get; internal set; }
		public int nameId { get; internal set; }
		public ProtectInt maxLevel { get; internal set; }
		public StatType2 value1Type { get; internal set; }
		public StatType2 value2Type { get; internal set; }
		public ListEx<int, EquipValueData> valueList { get; internal set; }

		public EquipData()
		{
			this.maxLevel = new ProtectInt("et.ed.mlv");
			this.valueList = new ListEx<int, EquipValueData>();
		}
	}

	public ListEx<int, EquipData> list = new ListEx<int, EquipData>();

	public EquipTable()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Equip");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		EquipData tableData = null;
		EquipValueData valueData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				string node = schemaReader.Name;

				switch (node)
				{
					case "ID": tableData = new EquipData(); tableData.id = int.Parse(schemaReader.ReadString()); list.Add(tableData.id, tableData); break;
					case "NameID": tableData.nameId = int.Parse(schemaReader.ReadString()); break;
					case "MaxLevel": tableData.maxLevel.value = int.Parse(schemaReader.ReadString()); break;
					// Stat types are StatType2 values as integers, e.g. 4 is ATK.
					case "Value1Type": tableData.value1Type = (StatType2)int.Parse(schemaReader.ReadString()); break;
					case "Value2Type": tableData.value2Type = (StatType2)int.Parse(schemaReader.ReadString()); break;
					// Each Level starts a value row of the current equipment; Value1 and Value2 after
					// it belong to that row.
					case "Level": valueData = new EquipValueData(); valueData.level = int.Parse(schemaReader.ReadString()); tableData.valueList.Add(valueData.level, valueData); break;
					case "Value1": valueData.value1.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Value2": valueData.value2.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
				}
			}
		}

		return true;
	}
}
