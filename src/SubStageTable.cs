/*
 * Loads one sub-stage's section table from the resource Xml/Stage/<id> into a list keyed by
 * section number. Each SectionData carries timing, item box and boss settings plus five fixed
 * enemy slots. Init streams the XML and writes every recognized element into the section opened by
 * the latest Section element, so the file is read as a run of sections, each starting with
 * Section. Unrecognized element names are ignored.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

public class SubStageTable
{
	/// <summary>
	/// Type values in the XML are these positions: 0 NONE, 1 NORMAL, 2 MINI_BOSS, 3 BOSS.
	/// </summary>
	public enum SectionType
	{ 
		NONE,
		NORMAL,
		MINI_BOSS, 
		BOSS, 
	}

	/// <summary>
	/// One enemy slot of a section; its fields stay 0 when the file gives no values for that slot.
	/// </summary>
	public class EnemyData
	{
		public int id { get; internal set; }
		public int min { get; internal set; }
		public int max { get; internal set; }
		public float percent { get; internal set; }

		public EnemyData()
		{
		}

		public override string ToString()
		{
			string info = string.Empty;

			info += "enemy id" + " : " + this.id + "\n";
			info += "enemy min" + " : " + this.min + "\n";
			info += "enemy max" + " : " + this.max + "\n";
			info += "enemy percent" + " : " + this.percent + "\n";
		
			return info;
		}
	}

	public class SectionData
	{
		/// <summary>
		/// Five slots, each created in the constructor so the Mon1 to Mon5 elements can be written
		/// without null checks; MonN goes to index N-1.
		/// </summary>
		public EnemyData[] emenyData = new EnemyData[5];

		public int section { get; internal set; }
		public SectionType sectionType { get; internal set; }
		public int level { get; internal set; }
		public float sectionTime { get; internal set; }
		public float createMonsterTime { get; internal set; }
		public int itemBoxCount { get; internal set; }
		public int bossId { get; internal set; }
		public int bossLevel { get; internal set; }
		public int bossCount { get; internal set; }

		public SectionData()
		{
			for( int i = 0; i < emenyData.Length; i++ )
			{
				emenyData[i] = new EnemyData();
			}
		}

		public override string ToString()
		{
			string info = string.Empty;

			info += "section" + " : " + this.section + "\n";
			info += "sectionType" + " : " + this.sectionType + "\n";
			info += "level" + " : " + this.level + "\n";
			info += "sectionTime" + " : " + this.sectionTime + "\n";
			info += "createMonsterTime" + " : " + this.createMonsterTime + "\n";
			info += "itemBoxCount" + " : " + this.itemBoxCount + "\n";
			info += "bossId" + " : " + this.bossId + "\n";
			info += "bossLevel" + " : " + this.bossLevel + "\n";
			info += "bossCount" + " : " + this.bossCount + "\n";

			// Prints all five slots, including ones the file left empty.
			for( int i = 0; i < emenyData.Length; i++ )
			{
				info += emenyData[i].ToString();
			}

			return info;
		}
	}

	public ListEx<int, SectionData> list = new ListEx<int, SectionData>();

	public SubStageTable()
	{
	}

	/// <summary>
	/// The id becomes part of the resource path, so 101 loads Xml/Stage/101. A missing resource
	/// returns false and leaves the list as it was; otherwise the list is cleared, refilled and
	/// true is returned.
	/// </summary>
	public bool Init(int sub_stage_id)
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Stage/" + sub_stage_id.ToString());

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		SectionData sectionData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				string node = schemaReader.Name;

				switch (node)
				{
					// Section opens a new record and registers it at once, so the fields after it
					// land in that record; any field before the first Section finds sectionData
					// still null.
					case "Section": sectionData = new SectionData(); sectionData.section = int.Parse(schemaReader.ReadString()); list.Add(sectionData.section, sectionData); break;
					// The integer is cast without a range check, so 3 becomes BOSS and 7 becomes a
					// SectionType value with no name.
					case "Type": sectionData.sectionType = (SectionType)int.Parse(schemaReader.ReadString()); break;
					case "Level": sectionData.level = int.Parse(schemaReader.ReadString()); break;
					// Time and CreateTime are parsed with the invariant culture, so 1.5 reads the
					// same under any device locale.
					case "Time": sectionData.sectionTime = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "CreateTime": sectionData.createMonsterTime = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "ItemBox": sectionData.itemBoxCount = int.Parse(schemaReader.ReadString()); break;
					case "Boss_ID": sectionData.bossId = int.Parse(schemaReader.ReadString()); break;
					case "Boss_Level": sectionData.bossLevel = int.Parse(schemaReader.ReadString()); break;
					case "Boss_Count": sectionData.bossCount = int.Parse(schemaReader.ReadString()); break;
					// Slot fields are set independently: a Mon3_Per with no Mon3_ID leaves id 0
					// alongside the percent.
					case "Mon1_ID": sectionData.emenyData[0].id = int.Parse(schemaReader.ReadString()); break;
					case "Mon1_Min": sectionData.emenyData[0].min = int.Parse(schemaReader.ReadString()); break;
					case "Mon1_Max": sectionData.emenyData[0].max = int.Parse(schemaReader.ReadString()); break;
					case "Mon1_Per": sectionData.emenyData[0].percent = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Mon2_ID": sectionData.emenyData[1].id = int.Parse(schemaReader.ReadString()); break;
					case "Mon2_Min": sectionData.emenyData[1].min = int.Parse(schemaReader.ReadString()); break;
					case "Mon2_Max": sectionData.emenyData[1].max = int.Parse(schemaReader.ReadString()); break;
					case "Mon2_Per": sectionData.emenyData[1].percent = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Mon3_ID": sectionData.emenyData[2].id = int.Parse(schemaReader.ReadString()); break;
					case "Mon3_Min": sectionData.emenyData[2].min = int.Parse(schemaReader.ReadString()); break;
					case "Mon3_Max": sectionData.emenyData[2].max = int.Parse(schemaReader.ReadString()); break;
					case "Mon3_Per": sectionData.emenyData[2].percent = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Mon4_ID": sectionData.emenyData[3].id = int.Parse(schemaReader.ReadString()); break;
					case "Mon4_Min": sectionData.emenyData[3].min = int.Parse(schemaReader.ReadString()); break;
					case "Mon4_Max": sectionData.emenyData[3].max = int.Parse(schemaReader.ReadString()); break;
					case "Mon4_Per": sectionData.emenyData[3].percent = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Mon5_ID": sectionData.emenyData[4].id = int.Parse(schemaReader.ReadString()); break;
					case "Mon5_Min": sectionData.emenyData[4].min = int.Parse(schemaReader.ReadString()); break;
					case "Mon5_Max": sectionData.emenyData[4].max = int.Parse(schemaReader.ReadString()); break;
					case "Mon5_Per": sectionData.emenyData[4].percent = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
				}
			}
		}

		return true;
	}
}
