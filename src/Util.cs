using UnityEngine;

public static class Util
{
	public const int SCREEN_WIDTH = 1280;

	/// <summary>
	/// Both ends included: RandomMinMax(1, 3) gives 1, 2 or 3.
	/// </summary>
	public static int RandomMinMax(int min_, int max_)
	{
		return Random.Range(min_, max_ + 1);
	}

	public static float RandomMinMax(float min_, float max_)
	{
		return Random.Range(min_, max_);
	}

	/// <summary>
	/// A roll of 0 to 99: with percent 30, a roll of 29 applies and a roll of 30 does not.
	/// </summary>
	public static float GetPercent()
	{
		return Random.Range(0, 100);
	}

	/// <summary>
	/// Number of digits; 0 has one.
	/// </summary>
	public static int GetCipher(int number_)
	{
		int cipher = 1;

		while(number_ >= 10)
		{
			number_ /= 10;
			cipher++;
		}

		return cipher;
	}

	/// <summary>
	/// The digit at a position counted from 1 at the units: GetCipherNum(347, 2) is 4.
	/// </summary>
	public static int GetCipherNum(int number_, int cipher_)
	{
		for(int i = 1; i < cipher_; i++)
		{
			number_ /= 10;
		}

		return number_ % 10;
	}

	/// <summary>
	/// A value from 0 to 1 that swings back and forth with time at the given speed.
	/// </summary>
	public static float T(float speed_)
	{
		return (Mathf.Sin(Time.time * speed_) + 1.0f) * 0.5f;
	}
}
