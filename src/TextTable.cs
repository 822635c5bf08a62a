/*
 * Loads the localized text table, choosing Text_Kr, Text_Jp or Text_En under Xml/Text by system
 * language, into a list of TextData keyed by id. Init works like the stage tables: ID opens a
 * record, and the Text and FontScale elements after it fill that record. A missing resource
 * returns false.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

public class TextTable
{
	public class TextData
	{
		public int id { get; internal set; }
		public string text { get; internal set; }
		public float fontScale { get; internal set; }

		public TextData()
		{
		}

		public override string ToString()
		{
			string info = string.Empty;

			info += "id" + " : " + this.id + "\n";
			info += "text" + " : " + this.text + "\n";
			info += "fontScale" + " : " + this.fontScale + "\n";

			info += "\n";

			return info;
		}
	}

	public ListEx<int, TextData> list = new ListEx<int, TextData>();

	public TextTable ()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;
		
		string fileName;

		// Only Korean and Japanese have their own files; every other system language falls back to
		// Text_En.
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			fileName = "Text_Kr";
		}
		else
		if(Application.systemLanguage == SystemLanguage.Japanese)
		{
			fileName = "Text_Jp";
		}
		else
		{
			fileName = "Text_En";
		}

		TextAsset asset = (TextAsset)Resources.Load("Xml/Text/" + fileName);

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		TextData tableData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				string node = schemaReader.Name;

				switch (node)
				{
					case "ID": tableData = new TextData(); tableData.id = int.Parse(schemaReader.ReadString()); list.Add(tableData.id, tableData); break;

					// A literal backslash followed by n in the XML becomes a real line break, so
					// Hello\nWorld shows on two lines.
					case "Text": tableData.text = schemaReader.ReadString().Replace("\\n", "\n"); break;
						case "FontScale": tableData.fontScale = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
				}
			}
		}

		return true;
	}
}
