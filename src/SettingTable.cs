using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

/// <summary>
/// Named rows of numbers from Xml/Setting, keyed by name. A row's Value element holds its numbers
/// separated by commas, so "500,50" gives a value array of two.
/// </summary>
public class SettingTable
{
	public class SettingData
	{
		public string name { get; internal set; }
		public ProtectFloat[] value { get; internal set; }

		public SettingData()
		{
		}
	}

	public ListEx<string, SettingData> list = new ListEx<string, SettingData>();

	public SettingTable()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Setting");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		SettingData tableData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				string node = schemaReader.Name;

				switch (node)
				{
					// The ID is the row name, e.g. "Player Basic Stats".
					case "ID": tableData = new SettingData(); tableData.name = schemaReader.ReadString(); list.Add(tableData.name, tableData); break;
					case "Value":
						string[] values = schemaReader.ReadString().Split(',');
						tableData.value = new ProtectFloat[values.Length];

						for( int i = 0; i < values.Length; i++ )
						{
							tableData.value[i] = new ProtectFloat("st.set.val");
							tableData.value[i].value = float.Parse(values[i], CultureInfo.InvariantCulture);
						}
						break;
				}
			}
		}

		return true;
	}
}
