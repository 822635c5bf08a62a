/*
 * Builds each data table with Init and checks values it parsed from the shipped rows, one fact per
 * table. Lists are compared as sequences, so the order of keys and values matters as well as which
 * ones are present. Two tests change process-wide state: one points the app base directory at a
 * temporary folder holding a handmade Stage.xml, and one switches the current culture. Each
 * restores that state in a finally block, so later tests see the defaults even when an assertion
 * fails.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

public class TableTests : GameTest
{
	[Fact]
	public void StageTableReadsStagesAndSkipsEmptySlots()
	{
		StageTable table = new StageTable();
		Assert.True(table.Init());
		// Keys are compared in sequence, so a table that reordered its rows would fail here too.
		Assert.Equal(new[] { 90001, 90002, 90003 }, table.list.dic.Keys);
		StageTable.StageData first = table.list.dic[90001];
		Assert.Equal(1, first.open);
		Assert.Equal(30101, first.bossId);
		Assert.Equal(1000, first.gold.value);
		Assert.Equal(new[] { 40001, 40002, 40003 }, first.artifactDataList.dic.Keys);
		Assert.Equal(40f, first.artifactDataList.dic[40003].percent.value);
		Assert.Equal(new[] { 101, 102 }, first.subStageDataList.dic.Keys);
		Assert.Equal(1, first.subStageDataList.dic[102].bg);
		// Stage 90003 loads with open 0 and no sub-stages, so a closed stage with nothing under it
		// is still listed.
		Assert.Equal(0, table.list.dic[90003].open);
		Assert.Empty(table.list.dic[90003].subStageDataList.list);

		// The shipped rows have no empty slot: read one from a Resources folder of the test's own.
		string dir = Path.Combine(Path.GetTempPath(), "res-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "Resources", "Xml"));
		// The second artifact and second sub-stage have ID 0 but a nonzero percent or BG. The
		// asserts below show that the ID alone decides whether a slot is kept.
		File.WriteAllText(Path.Combine(dir, "Resources", "Xml", "Stage.xml"), "<Table><Row><ID>1</ID>"
			+ "<Artifact1_ID>40001</Artifact1_ID><Artifact1_Per>30</Artifact1_Per><Artifact2_ID>0</Artifact2_ID><Artifact2_Per>55</Artifact2_Per>"
			+ "<Artifact3_ID>40003</Artifact3_ID><Artifact3_Per>40</Artifact3_Per>"
			+ "<SS01_ID>101</SS01_ID><SS01_BG>1</SS01_BG><SS02_ID>0</SS02_ID><SS02_BG>5</SS02_BG><SS03_ID>103</SS03_ID><SS03_BG>0</SS03_BG>"
			+ "</Row></Table>");
		// The old value is saved so the finally block can restore it. Changing this key changes
		// where the base directory, and so the Resources folder, is taken from.
		object baseDirectory = AppContext.GetData("APP_CONTEXT_BASE_DIRECTORY");
		// The separator is appended so the override ends the way the base directory normally does.
		AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", dir + Path.DirectorySeparatorChar);
		try
		{
			// The same instance is initialised a second time, this time from the handmade file.
			Assert.True(table.Init());
		}
		finally
		{
			// Restoring before deleting leaves no test pointing at a folder that no longer exists,
			// even when Init throws.
			AppContext.SetData("APP_CONTEXT_BASE_DIRECTORY", baseDirectory);
			Directory.Delete(dir, true);
		}
		StageTable.StageData stage = table.list.dic[1];
		// 40002 is absent although its Artifact2_Per is 55, because its ID is 0.
		Assert.Equal(new[] { 40001, 40003 }, stage.artifactDataList.dic.Keys);
		Assert.Equal(30f, stage.artifactDataList.dic[40001].percent.value);
		Assert.Equal(new[] { 101, 103 }, stage.subStageDataList.dic.Keys);
		Assert.Equal(1, stage.subStageDataList.dic[101].bg);
		// SS03 is kept with BG 0, which shows that a zero BG does not mark an empty slot.
		Assert.Equal(0, stage.subStageDataList.dic[103].bg);
	}

	[Fact]
	public void SubStageTableReadsSections()
	{
		SubStageTable table = new SubStageTable();
		// The argument selects one sub-stage, and its sections are keyed from 0.
		Assert.True(table.Init(102));
		Assert.Equal(new[] { 0, 1, 2 }, table.list.dic.Keys);
		SubStageTable.SectionData normal = table.list.dic[1];
		Assert.Equal(SubStageTable.SectionType.NORMAL, normal.sectionType);
		Assert.Equal(2, normal.level);
		Assert.Equal(10f, normal.sectionTime);
		Assert.Equal(4f, normal.createMonsterTime);
		Assert.Equal(1, normal.itemBoxCount);
		// Unlike the stage slots, enemy slots with ID 0 are kept, so the array always has five
		// entries.
		Assert.Equal(new[] { 30001, 30003, 0, 0, 0 }, Array.ConvertAll(normal.emenyData, e => e.id));
		Assert.Equal(2, normal.emenyData[0].max);
		Assert.Equal(50f, normal.emenyData[1].percent);
		SubStageTable.SectionData boss = table.list.dic[2];
		Assert.Equal(SubStageTable.SectionType.BOSS, boss.sectionType);
		Assert.Equal(30101, boss.bossId);
		Assert.Equal(1, boss.bossLevel);
		Assert.Equal(1, boss.bossCount);

		// A second sub-stage replaces the first; a missing one leaves the list as it is.
		Assert.True(table.Init(202));
		// Sub-stage 202 has four sections and none of 102's remain, so Init replaces the list
		// rather than appending to it.
		Assert.Equal(4, table.list.list.Count);
		Assert.Equal(SubStageTable.SectionType.MINI_BOSS, table.list.dic[1].sectionType);
		// When the ID is unknown, Init returns false and the list from 202 stays untouched.
		Assert.False(table.Init(999));
		Assert.Equal(4, table.list.list.Count);
	}

	[Fact]
	public void SettingTableSplitsValues()
	{
		SettingTable table = new SettingTable();
		Assert.True(table.Init());
		// Each setting value splits into an array whose length depends on the key, for example 7,
		// 4 or 8 parts.
		Assert.Equal(7, table.list.dic["Player Basic Stats"].value.Length);
		Assert.Equal(500f, table.list.dic["Player Basic Stats"].value[0].value);
		Assert.Equal(0.5f, table.list.dic["Player Increase Stats"].value[5].value);
		Assert.Equal(4, table.list.dic["Player Extra Stats"].value.Length);
		Assert.Equal(7, table.list.dic["Monster Increase Stats"].value.Length);
		Assert.Equal(8, table.list.dic["Item Drop Object Stats"].value.Length);
	}

	[Fact]
	public void DecimalsReadAlikeOnADeviceWithADecimalComma()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// In de-DE the decimal separator is a comma, so values such as 0.5 would misparse under
		// culture-dependent parsing.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			SettingTable setting = new SettingTable();
			EquipTable equip = new EquipTable();
			MonsterTable monster = new MonsterTable();
			Assert.True(setting.Init() && equip.Init() && monster.Init());
			Assert.Equal(0.5f, setting.list.dic["Player Increase Stats"].value[5].value);
			Assert.Equal(0.2f, equip.list.dic[20004].valueList.dic[1].value1.value);
			Assert.Equal(3.5f, monster.list.dic[30003].speed.value);
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void LevelTableHasExpAndPricesUpToMaxLevel()
	{
		LevelTable table = new LevelTable();
		Assert.True(table.Init());
		// There are 30 rows, one per level up to the hero's max level.
		Assert.Equal(30, table.list.list.Count);
		LevelTable.LevelData first = table.list.dic[1];
		Assert.Equal(30, first.exp.value);
		Assert.Equal(new[] { 100, 150, 120, 110, 200 }, new[] { first.helmet.value, first.armor.value, first.pants.value, first.shoes.value, first.weapon.value });
		Assert.True(table.list.dic[29].exp.value > 0);
		// The last level needs no experience, so its exp is 0, while level 29 still needs some.
		Assert.Equal(0, table.list.dic[30].exp.value);
	}

	[Fact]
	public void ArtifactTableIndexesRows()
	{
		ArtifactTable table = new ArtifactTable();
		Assert.True(table.Init());
		// Each row's index equals its position in the list.
		for(int i = 0; i < table.list.list.Count; i++)
			Assert.Equal(i, table.list.list[i].index);
		// Skipping the first enum member and sorting the types shows that every other ArtifactType
		// appears exactly once.
		Assert.Equal(Enum.GetValues<ArtifactType>()[1..], table.list.list.Select(a => a.type).OrderBy(t => t));   // one of each type
		ArtifactTable.ArtifactData shield = table.list.dic[40003];
		Assert.Equal(ArtifactType.INVINCIBILE_P, shield.type);
		Assert.Equal(2f, shield.value.value);
		Assert.Equal(50f, shield.percent.value);
		Assert.Equal(1, shield.effectFlag);
		Assert.Equal(1030002, shield.nameId);
		Assert.Equal(1030102, shield.descriptionId);
	}

	[Fact]
	public void EquipTableKeepsValuesPerLevelOfEachRow()
	{
		EquipTable table = new EquipTable();
		Assert.True(table.Init());
		EquipTable.EquipData helmet = table.list.dic[20001];
		Assert.Equal(5, helmet.maxLevel.value);
		Assert.Equal(StatType2.DEF, helmet.value1Type);
		Assert.Equal(StatType2.HP, helmet.value2Type);
		// Each equip row holds one value entry per level, from 1 up to maxLevel.
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, helmet.valueList.dic.Keys);
		Assert.Equal(6f, helmet.valueList.dic[3].value1.value);
		Assert.Equal(60f, helmet.valueList.dic[3].value2.value);
		// Level rows after the next ID belong to that row.
		Assert.Equal(5, table.list.dic[20002].valueList.list.Count);
		Assert.Equal(0.2f, table.list.dic[20004].valueList.dic[1].value1.value);
	}

	[Fact]
	public void MonsterTableReadsStats()
	{
		MonsterTable table = new MonsterTable();
		Assert.True(table.Init());
		Assert.Equal(8, table.list.list.Count);
		MonsterTable.MonsterData witch = table.list.dic[30003];
		Assert.Equal(new[] { 70f, 25f, 4f, 3.5f, 80f }, new[] { witch.hp.value, witch.attack.value, witch.defence.value, witch.speed.value, witch.goldPercent.value });
		Assert.Equal(new[] { 15, 15, 8, 20 }, new[] { witch.exp.value, witch.score.value, witch.goldMin.value, witch.goldMax.value });
	}

	[Fact]
	public void PlayerTableReadsHeroAndSkills()
	{
		PlayerTable table = new PlayerTable();
		Assert.True(table.Init());
		// The hero is the first row, and its five equipment IDs match the EquipTable rows 20001 to
		// 20005.
		PlayerTable.PlayerData hero = table.list.list[0];
		Assert.Equal(10001, hero.id);
		Assert.Equal(10f, hero.agility.value);
		Assert.Equal(new[] { 20001, 20002, 20003, 20004, 20005 }, new[] { hero.helmetId, hero.armorId, hero.pantsId, hero.shoesId, hero.weaponId });
		Assert.Equal(30, hero.maxLevel.value);
		Assert.Equal(20f, hero.skillData[0].mp.value);
		Assert.Equal(3f, hero.skillData[0].atk.value);
		Assert.Equal(30f, hero.skillData[1].mp.value);
	}
}
