/*
 * Reads Xml/Artifact element by element in document order: each ID starts a new ArtifactData, and
 * the elements after it fill that row until the next ID. Init returns false only when the resource
 * is missing; a bad number, or a field element before the first ID, throws instead. A second Init
 * clears list first.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

/// <summary>
/// Every artifact row from Xml/Artifact, keyed by artifact id. index is the row's position in the
/// file, which the inventory uses as the artifact's slot.
/// </summary>
public class ArtifactTable
{
	public class ArtifactData
	{
		public int id { get; internal set; }
		public int index { get; internal set; }
		public ArtifactType type { get; internal set; }
		public ProtectFloat value { get; internal set; }
		public ProtectFloat percent { get; internal set; }
		public int effectFlag { get; internal set; }
		public int nameId { get; internal set; }
		public int descriptionId { get; internal set; }

		public ArtifactData()
		{
			this.value = new ProtectFloat("at.ad.val");
			this.percent = new ProtectFloat("at.ad.per");
		}
	}

	public ListEx<int, ArtifactData> list = new ListEx<int, ArtifactData>();

	public ArtifactTable()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Artifact");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		list.Clear();

		ArtifactData tableData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			// Stops the reader from resolving external DTDs or entities.
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				// After ReadString the reader rests on the element's end tag, so the next Read
				// steps past it; whitespace and enclosing nodes match no case.
				string node = schemaReader.Name;

				switch (node)
				{
					// index is taken before Add, so the first row gets 0 and the second gets 1.
					case "ID": tableData = new ArtifactData(); tableData.id = int.Parse(schemaReader.ReadString()); tableData.index = list.list.Count; list.Add(tableData.id, tableData); break;
					// Type is the ArtifactType value as an integer, e.g. 1 is ATK_UP.
					case "Type": tableData.type = (ArtifactType)int.Parse(schemaReader.ReadString()); break;
					// Invariant culture, so "1.5" parses the same in any locale.
					case "Value": tableData.value.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Percent": tableData.percent.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "EffectFlag": tableData.effectFlag = int.Parse(schemaReader.ReadString()); break;
					case "NameID": tableData.nameId = int.Parse(schemaReader.ReadString()); break;
					case "DescriptionID": tableData.descriptionId = int.Parse(schemaReader.ReadString()); break;
				}
			}
		}

		return true;
	}
}
