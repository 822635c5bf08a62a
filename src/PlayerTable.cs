/*
 * Reads Xml/Player in document order into list: each ID element starts a PlayerData stored under
 * that id, and the elements after it fill that row until the next ID. The seven stats and the
 * skill values are floats parsed in the invariant culture; the equipment ids and MaxLevel are
 * integers. Init returns false only when the resource is missing; an unparsable value, or a field
 * element before the first ID, throws.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Globalization;

/// <summary>
/// Every hero row from Xml/Player, keyed by player id: base stats, the ids of the five pieces of
/// equipment, the max level and the two skills.
/// </summary>
public class PlayerTable
{
	/// <summary>
	/// Holds one skill's numbers: mp from SkillN_MP and atk from SkillN_ATK.
	/// </summary>
	public class SkillData
	{
		public ProtectFloat mp { get; internal set; }
		public ProtectFloat atk { get; internal set; }

		public SkillData()
		{
			this.mp = new ProtectFloat("pt.sd.mp");
			this.atk = new ProtectFloat("pt.sd.atk");
		}
	}

	public class PlayerData
	{
		public int id { get; internal set; }
		public ProtectFloat vitality { get; internal set; }
		public ProtectFloat intelligence { get; internal set; }
		public ProtectFloat stamina { get; internal set; }
		public ProtectFloat strength { get; internal set; }
		public ProtectFloat constitution { get; internal set; }
		public ProtectFloat dexterity { get; internal set; }
		public ProtectFloat agility { get; internal set; }
		/// <summary>
		/// The five equipment ids are plain ints, unlike the stats, which sit in ProtectFloat.
		/// </summary>
		public int helmetId { get; internal set; }
		public int armorId { get; internal set; }
		public int pantsId { get; internal set; }
		public int shoesId { get; internal set; }
		public int weaponId { get; internal set; }
		public ProtectInt maxLevel { get; internal set; }
		/// <summary>
		/// Index 0 is the skill, index 1 the jump skill.
		/// </summary>
		public SkillData[] skillData { get; internal set; }

		public PlayerData()
		{
			this.vitality = new ProtectFloat("pt.pd.vit");
			this.intelligence = new ProtectFloat("pt.pd.int");
			this.stamina = new ProtectFloat("pt.pd.stm");
			this.strength = new ProtectFloat("pt.pd.str");
			this.constitution = new ProtectFloat("pt.pd.con");
			this.dexterity = new ProtectFloat("pt.pd.dex");
			this.agility = new ProtectFloat("pt.pd.agl");
			this.maxLevel = new ProtectInt("pt.pd.mlv");
			// Both SkillData entries exist from construction, so Skill1_* and Skill2_* elements
			// can write into skillData[0] and [1] in any order without a null check.
			this.skillData = new SkillData[2];

			for( int i = 0; i < skillData.Length; i++ )
			{
				skillData[i] = new SkillData();
			}
		}
	}

	public ListEx<int, PlayerData> list = new ListEx<int, PlayerData>();

	public PlayerTable()
	{
	}

	public bool Init()
	{
		string xml = string.Empty;

		TextAsset asset = (TextAsset)Resources.Load("Xml/Player");

		if(asset == null)
		{
			return false;
		}

		xml = asset.text;

		// Cleared first so a second Init replaces rows instead of keeping earlier ones.
		list.Clear();

		PlayerData tableData = null;

		using( XmlTextReader schemaReader = new XmlTextReader(new StringReader(xml)))
		{
			// The reader resolves no external DTDs or entities.
			schemaReader.XmlResolver = null;

			while (schemaReader.Read())
			{
				// Whitespace and text nodes have an empty name and enclosing elements match no
				// case; ReadString leaves the reader on the end tag, which the next Read passes,
				// so each field is handled once.
				string node = schemaReader.Name;

				switch (node)
				{
					// Only ID creates a PlayerData, so every later element writes into the most
					// recent row.
					case "ID": tableData = new PlayerData(); tableData.id = int.Parse(schemaReader.ReadString()); list.Add(tableData.id, tableData); break;
					case "VIT": tableData.vitality.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "INT": tableData.intelligence.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "STM": tableData.stamina.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "STR": tableData.strength.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "CON": tableData.constitution.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "DEX": tableData.dexterity.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "AGL": tableData.agility.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Helmet_ID": tableData.helmetId = int.Parse(schemaReader.ReadString()); break;
					case "Armor_ID": tableData.armorId = int.Parse(schemaReader.ReadString()); break;
					case "Pants_ID": tableData.pantsId = int.Parse(schemaReader.ReadString()); break;
					case "Shoes_ID": tableData.shoesId = int.Parse(schemaReader.ReadString()); break;
					case "Weapon_ID": tableData.weaponId = int.Parse(schemaReader.ReadString()); break;
					case "MaxLevel": tableData.maxLevel.value = int.Parse(schemaReader.ReadString()); break;
					// Skill1 is the skill, Skill2 the jump skill. MP is its cost, ATK multiplies the
					// hero's attack.
					case "Skill1_MP": tableData.skillData[0].mp.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Skill1_ATK": tableData.skillData[0].atk.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					// Skill2 values land in skillData[1], the jump skill.
					case "Skill2_MP": tableData.skillData[1].mp.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
					case "Skill2_ATK": tableData.skillData[1].atk.value = float.Parse(schemaReader.ReadString(), CultureInfo.InvariantCulture); break;
				}
			}
		}

		// Returns true once the whole file is read, even when it held no ID and list stays empty.
		return true;
	}
}
