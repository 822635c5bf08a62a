/*
 * Checks the player's save data and the stats derived from it. One test sets progress, calls
 * SaveData, resets the host and reads the hero again, so every value asserted afterwards comes
 * from what was stored. The other tests recompute stats with SetValue, seed the random source to
 * predict artifact rolls, and check which artifact slots unlock at which level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UserInfoTests : GameTest
{
	[Fact]
	public void SavedProgressComesBackAfterRestart()
	{
		UserInfo.PlayerData hero = Hero;
		UserInfo.I.gold.value = 1234;
		UserInfo.I.jewelry.value = 56;
		hero.level.value = 12;
		hero.strength.value = 17;
		hero.dexterity.value = 10.5f;
		hero.weaponLevel.value = 4;
		hero.statPoint.value = 5;
		hero.hpPotion.value = 7;
		// Zero is saved on purpose, so the check covers a zero surviving the round trip.
		hero.mpPotion.value = 0;
		hero.equipArtifactDataArray[2].artifactId = 40001;
		hero.obtainArtifactDataList.dic[40002].obtain = true;
		// Stage 90001 has sub-stages 101 and 102, so clearing index 1 clears the last one.
		// Clearing index 0 of 90002 does not finish that stage.
		hero.ClearStage(90001, 1);
		hero.ClearStage(90002, 0);
		UserInfo.I.SaveData();

		UnityHost.Reset();
		hero = Hero;
		Assert.Equal(1234, UserInfo.I.gold.value);
		Assert.Equal(56, UserInfo.I.jewelry.value);
		Assert.Equal(12, hero.level.value);
		Assert.Equal(17f, hero.strength.value);
		Assert.Equal(10.5f, hero.dexterity.value);
		Assert.Equal(4, hero.weaponLevel.value);
		Assert.Equal(5, hero.statPoint.value);
		Assert.Equal(7, hero.hpPotion.value);
		Assert.Equal(0, hero.mpPotion.value);
		Assert.Equal(40001, hero.equipArtifactDataArray[2].artifactId);
		Assert.True(hero.obtainArtifactDataList.dic[40002].obtain);
		// 40001 was equipped in slot 2 but never marked obtained, and it stays unobtained.
		Assert.False(hero.obtainArtifactDataList.dic[40001].obtain);
		// Derived stats are rebuilt from what was loaded: base 20 + 2 x 17 STR + weapon Lv.4 20 + artifact 10.
		Assert.Equal(84f, hero.attack.value);
		// Slot 2 is unlocked because the loaded level 12 is at least 10.
		Assert.True(hero.equipArtifactDataArray[2].unlock);

		// Clearing the last sub-stage clears the stage; the keys keep the saved format.
		UserInfo.ClearStageData first = hero.clearStageDataList.dic[90001];
		Assert.Equal(new List<int> { 0, 1 }, first.subStageClearList);
		Assert.Equal(1, first.stageClear);
		UserInfo.ClearStageData second = hero.clearStageDataList.dic[90002];
		Assert.Equal(new List<int> { 1, 0 }, second.subStageClearList);
		Assert.Equal(0, second.stageClear);
		// Per-hero keys start with the hero ID, followed by the stage ID and the sub-stage index
		// padded to two digits.
		Assert.Equal(1, PlayerPrefs.GetInt("10001:ui.csd.ssc.90002.00"));
		Assert.Equal(1, PlayerPrefs.GetInt("10001:ui.csd.scr.90001"));
	}

	[Fact]
	public void SetValueAddsEquipmentAndArtifacts()
	{
		UserInfo.PlayerData hero = Hero;
		// Fresh hero: basic stats + growth x 10 points + Lv.1 gear.
		Assert.Equal(1070f, hero.maxHp.value);
		Assert.Equal(100f, hero.maxMp.value);
		Assert.Equal(170f, hero.maxSp.value);
		Assert.Equal(45f, hero.attack.value);
		Assert.Equal(22f, hero.defence.value);
		Assert.Equal(11f, hero.critical.value);
		Assert.Equal(5.7f, hero.speed.value, 4);
		Assert.Equal(30, hero.maxExp.value);

		// The fresh stats already include the Lv.1 gear, so the expected values add only the
		// difference between the new level's row and the Lv.1 row.
		ListEx<int, EquipTable.EquipValueData> weapon = Main.I.equipTable.list.dic[20005].valueList;
		ListEx<int, EquipTable.EquipValueData> helmet = Main.I.equipTable.list.dic[20001].valueList;
		hero.weaponLevel.value = 3;
		hero.helmetLevel.value = 5;
		hero.equipArtifactDataArray[0].artifactId = 40001;
		hero.equipArtifactDataArray[1].artifactId = 40002;
		hero.SetValue();
		// The extra 10 attack and 200 max HP come from the two equipped artifacts.
		Assert.Equal(45f + weapon.dic[3].value1.value - weapon.dic[1].value1.value + 10f, hero.attack.value);
		Assert.Equal(11f + weapon.dic[3].value2.value - weapon.dic[1].value2.value, hero.critical.value);
		Assert.Equal(22f + helmet.dic[5].value1.value - helmet.dic[1].value1.value, hero.defence.value);
		Assert.Equal(1070f + helmet.dic[5].value2.value - helmet.dic[1].value2.value + 200f, hero.maxHp.value);
	}

	[Fact]
	public void GetArtifactValueAppliesByPercentRoll()
	{
		UserInfo.PlayerData hero = Hero;
		hero.equipArtifactDataArray[0].artifactId = 40001;
		hero.equipArtifactDataArray[1].artifactId = 40005;
		HashSet<float> rolls = new HashSet<float>();
		for(int seed = 0; seed < 1000; seed++)
		{
			// Seeding, drawing a roll, then reseeding lets GetArtifactValue draw the same roll the
			// test saw.
			UnityHost.Seed(seed);
			float roll = Util.GetPercent();
			rolls.Add(roll);
			UnityHost.Seed(seed);
			// EXP_UP_P: value 2, percent 30; the empty slots 2 and 3 are skipped.
			Assert.Equal(roll < 30 ? 2f : 0f, hero.GetArtifactValue(ArtifactType.EXP_UP_P));
			// ATK_UP: percent 0 always applies.
			Assert.Equal(10f, hero.GetArtifactValue(ArtifactType.ATK_UP));
			// No equipped artifact has DEF_UP, so the value is 0.
			Assert.Equal(0f, hero.GetArtifactValue(ArtifactType.DEF_UP));
		}
		// Seeing rolls of both 29 and 30 shows the strict below-30 boundary was tested from both
		// sides.
		Assert.Contains(29f, rolls);
		Assert.Contains(30f, rolls);

		// MP_NOT_CONSUME_P (percent 30) in two slots: 1 when either applies, never the sum.
		hero.equipArtifactDataArray[0].artifactId = 40006;
		hero.equipArtifactDataArray[1].artifactId = 40006;
		int both = 0;
		for(int seed = 0; seed < 1000; seed++)
		{
			// Each slot draws its own roll in order, so two draws predict the two slots.
			UnityHost.Seed(seed);
			float roll1 = Util.GetPercent();
			float roll2 = Util.GetPercent();
			both += roll1 < 30 && roll2 < 30 ? 1 : 0;
			UnityHost.Seed(seed);
			Assert.Equal(roll1 < 30 || roll2 < 30 ? 1f : 0f, hero.GetArtifactValue(ArtifactType.MP_NOT_CONSUME_P));
		}
		// At least one seed had both slots apply, so the case where a sum would give 2 was
		// actually tested.
		Assert.True(both > 0);
	}

	[Theory]
	[InlineData(9, false, false)]
	[InlineData(10, true, false)]
	[InlineData(19, true, false)]
	[InlineData(20, true, true)]
	public void ArtifactSlotsUnlockAtLevel10And20(int level, bool third, bool fourth)
	{
		UserInfo.PlayerData hero = Hero;
		hero.level.value = level;
		hero.CheckArtifactSlot();
		Assert.True(hero.equipArtifactDataArray[0].unlock && hero.equipArtifactDataArray[1].unlock);
		Assert.Equal(third, hero.equipArtifactDataArray[2].unlock);
		Assert.Equal(fourth, hero.equipArtifactDataArray[3].unlock);
	}
}
