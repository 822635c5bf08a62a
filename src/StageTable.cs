/*
 * Builds the stage table from the Xml/Stage resource as a list of StageData keyed by stage id,
 * each with artifact entries and sub-stages keyed by their own ids. Init streams the XML and
 * depends on element order: an ID element opens a record, and every later field, including the
 * numbered Artifact and SS elements, goes into the most recent record. The indexed ToString
 * overloads label each line with the entry's position.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

public class StageTable
{
	public class StageArtifactData
	{
		public int id { get; internal set; }
		public ProtectFloat percent { get; internal set; }

		public StageArtifactData()
		{
			this.percent = new ProtectFloat("st.sad.per");
		}

		public override string ToString()
		{
			string info = string.Empty;

			info += "artifact id" + " : " + this.id + "\n";
			info += "artifact percent" + " : " + this.percent.value + "\n";

			return info;
		}

		/// <summary>
		/// Prefixes each line with the position, unpadded, so index 3 gives artifact3_id and
		/// artifact3_percent.
		/// </summary>
		public string ToString(int index)
		{
			string info = string.Empty;

			info += "artifact" + index.ToString() + "_id" + " : " + this.id + "\n";
			info += "artifact" + index.ToString() + "_percent" + " : " + this.percent.value + "\n";

			return info;
		}
	}

	public class SubStageData
	{
		public int id { get; internal set; }
		public int bg { get; internal set; }

		public SubStageData()
		{
		}

		public override string ToString()
		{
			string info = string.Empty;

			info += "subStage id" + " : " + this.id + "\n";
			info += "subStage bg" + " : " + this.bg + "\n";

			return info;
		}

		/// <summary>
		/// Pads the index to two digits, unlike the artifact overload: index 3 gives subStage03_id
		/// and index 12 gives subStage12_id.
		/// </summary>
		public string ToString(int index)
		{
			string info = string.Empty;

			info += "subStage" + index.ToString("00") + "_id" + " : " + this.id + "\n";
			info += "subStage" + index.ToString("00") + "_bg" + " : " + this.bg + "\n";

			return info;
		}
	}

	public class StageData
	{
		public int id { get; internal set; }
		public int open { get; internal set; }
		public int bossId { get; internal set; }
		public ProtectInt gold { get; internal set; }
		public ListEx<int, StageArtifactData> artifactDataList { get; internal set; }
		public ListEx<int, SubStageData> subStageDataList { get; internal set; }

		public StageData()
		{
			this.gold = new ProtectInt("st.sd.gd");
			this.artifactDataList = new ListEx<int, StageArtifactData>();
			this.subStageDataList = new ListEx<int, SubStageData>();
		}

		public override string ToString()
		{
			string info = string.Empty;

			info += "id" + " : " + this.id + "\n";
			info += "open" + " : " + this.open + "\n";
			info += "bossId" + " : " + this.bossId + "\n";
			info += "gold" + " : " + this.gold.value + "\n";

			for( int i = 0; i < artifactDataList.list.Count; i++ )
			{
				info += artifactDataList.list[i].ToString( i );
			}

			for( int i = 0; i < subStageDataList.list.Count; i++ )
			{
				info += subStageDataList.list[i].ToString( i );
			}

			info += "\n";

			return info;
		}
	}

	public ListEx<int, StageData> list = new ListEx<int, StageData>();

	public StageTable()
	{
	}

	/// <summary>
	/// A missing resource returns false and leaves the list as it was; otherwise the list is
	/// cleared, refilled and true is returned.
	/// </summary>
	public bool Init()
	{
		string xml = string.Empty;
		
		TextAsset asset = (TextAsset)Resources.Load("Xml/Stage");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		StageData tableData = null;
		// Ids from the latest Artifact and SS id elements; they decide whether the following _Per
		// or _BG element has a slot to fill.
		int artIndex = 0;
		int subIndex = 0;

		StageArtifactData artData = null;
		SubStageData subData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			// Without a resolver, the reader fetches no external resources that the XML refers to.
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				string node = schemaReader.Name;

				switch (node)
				{
					// ID creates and registers the record before Open, BossID and Gold write into
					// it; a field seen before any ID finds tableData still null.
					case "ID": tableData = new StageData(); tableData.id = int.Parse(schemaReader.ReadString()); list.Add(tableData.id, tableData); break;
					case "Open": tableData.open = int.Parse(schemaReader.ReadString()); break;
					case "BossID": tableData.bossId = int.Parse(schemaReader.ReadString()); break;
					case "Gold": tableData.gold.value = int.Parse(schemaReader.ReadString()); break;
				}

				// Matched by prefix and suffix, so any number may sit between Artifact and _ID or
				// _Per.
				if( node.IndexOf( "Artifact" ) == 0 )
				{
					if( node.IndexOf( "_ID" ) != -1 )
					{
						artIndex = int.Parse(schemaReader.ReadString());

						// An id of 0 marks an empty slot: nothing is added and the next _Per is
						// skipped, so Artifact2_ID 0 followed by Artifact2_Per 0.3 adds nothing.
						if( artIndex != 0 )
						{
							artData = new StageArtifactData();
							artData.id = artIndex;
							tableData.artifactDataList.Add( artData.id, artData );
						}
					}
					else
					if( node.IndexOf( "_Per" ) != -1)
					{
						if( artIndex != 0 )
						{
							artData.percent.value = float.Parse( schemaReader.ReadString(), CultureInfo.InvariantCulture );
						}
					}
				}
				else
				if( node.IndexOf( "SS" ) == 0 )
				{
					if( node.IndexOf( "_ID" ) != -1 )
					{
						subIndex = int.Parse(schemaReader.ReadString());

						if( subIndex != 0 )
						{
							subData = new SubStageData();
							subData.id = subIndex;
							tableData.subStageDataList.Add( subData.id, subData );
						}
					}
					else
					if( node.IndexOf( "_BG" ) != -1)
					{
						if( subIndex != 0 )
						{
							subData.bg = int.Parse( schemaReader.ReadString() );
						}
					}
				}
			}
		}

		return true;
	}
}
