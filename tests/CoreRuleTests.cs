/*
 * Checks core helpers without loading a scene. Protected int and float holders must round-trip
 * values and react when their private field is written directly. A list-plus-dictionary container
 * must keep its two views matched, and the Util random and digit helpers must stay in range.
 * Through GameTest each test gets fresh prefs and a reset engine seeded with 0. Main.I is used
 * only to clear and read the hacking log.
 */
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class CoreRuleTests : GameTest
{
	/// <summary>
	/// Writes the private _value field by reflection, bypassing the value setter. The boxed value
	/// must match the field's type or SetValue throws, which is why callers pass 8 for ProtectInt
	/// and 8f for ProtectFloat.
	/// </summary>
	static void Tamper(object protect, object stored)
	{
		protect.GetType().GetField("_value", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(protect, stored);
	}

	[Fact]
	public void ProtectedValuesRoundTripAndLogTampering()
	{
		ProtectInt i = new ProtectInt();
		// The two int extremes check that the round trip holds at both ends of the range.
		foreach(int v in new[] { 0, 7, -42, int.MaxValue, int.MinValue })
		{
			i.value = v;
			Assert.Equal(v, i.value);
		}
		ProtectFloat f = new ProtectFloat();
		foreach(float v in new[] { 12.75f, -3.5f, 0.05f, 1234.125f })
		{
			f.value = v;
			Assert.Equal(v, f.value);
		}

		// The log is cleared first so the StartsWith checks below see only entries written by this
		// test.
		Main.I.hackingLog = string.Empty;
		Tamper(i, 8);
		Tamper(f, 8f);
		// A tampered holder reads back 0; unnamed holders write nothing to the log, and only the
		// named ones below do.
		Assert.Equal(0, i.value);
		Assert.Equal(0f, f.value);
		Assert.Equal(string.Empty, Main.I.hackingLog);

		ProtectInt namedInt = new ProtectInt("t.int");
		namedInt.value = 5;
		Tamper(namedInt, 6);
		Assert.Equal(0, namedInt.value);
		Assert.StartsWith("t.int", Main.I.hackingLog);

		ProtectFloat namedFloat = new ProtectFloat("t.float");
		namedFloat.value = 2.5f;
		Tamper(namedFloat, 3.5f);
		Assert.Equal(0f, namedFloat.value);
		Assert.StartsWith("t.float", Main.I.hackingLog);
	}

	[Fact]
	public void ListExKeepsListAndDictionaryInStep()
	{
		ListEx<int, string> l = new ListEx<int, string>();
		l.Add(1, "a");
		l.Add(2, "b");
		// A duplicate key is ignored: key 1 keeps "a" and "c" never reaches the list, so the list
		// stays a, b, d.
		l.Add(1, "c");
		l.Add(3, "d");
		Assert.Equal("a", l.dic[1]);
		Assert.Equal(new[] { "a", "b", "d" }, l.list);

		l.Remove(2);
		// Removing an absent key changes nothing and must not throw.
		l.Remove(9);
		Assert.Equal(new[] { "a", "d" }, l.list);
		Assert.Equal(new[] { 1, 3 }, l.dic.Keys);

		l.Clear();
		Assert.Empty(l.list);
		Assert.Empty(l.dic);
	}

	[Fact]
	public void UtilRollsAndDigits()
	{
		HashSet<int> minMax = new HashSet<int>();
		HashSet<float> percent = new HashSet<float>();
		// 5000 draws are enough for every value of both ranges to turn up: RandomMinMax(1, 3)
		// includes 3, and GetPercent gives the 100 whole numbers 0 to 99.
		for(int n = 0; n < 5000; n++)
		{
			minMax.Add(Util.RandomMinMax(1, 3));
			percent.Add(Util.GetPercent());
		}
		Assert.Equal(new HashSet<int> { 1, 2, 3 }, minMax);
		Assert.Equal(100, percent.Count);
		Assert.All(percent, p => Assert.True(p >= 0 && p <= 99 && p == (int)p));

		// GetCipher counts decimal digits, with 0 counting as one. GetCipherNum(n, k) gives the
		// k-th digit from the right, so 347 yields 7, 4 and 3, and a position past the last digit
		// yields 0.
		Assert.Equal(1, Util.GetCipher(0));
		Assert.Equal(1, Util.GetCipher(9));
		Assert.Equal(2, Util.GetCipher(10));
		Assert.Equal(6, Util.GetCipher(100000));
		Assert.Equal(7, Util.GetCipherNum(347, 1));
		Assert.Equal(4, Util.GetCipherNum(347, 2));
		Assert.Equal(3, Util.GetCipherNum(347, 3));
		Assert.Equal(0, Util.GetCipherNum(347, 4));
	}
}
