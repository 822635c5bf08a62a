/*
 * Stores an int or float alongside an encoded copy, so a plain field changed without SetValue is
 * detected on read. On first write each instance picks a random base from 1000 to 9999 and stores
 * the value's complement offset by it. A read returns the value only when the decoded copy
 * matches. Otherwise it returns 0 and, for an instance with a log name, writes to
 * Main.I.hackingLog.
 */
using UnityEngine;

public class ProtectInt
{
	int _value;
	int _baseValue;
	int _tempValue;
	public string logName { get; private set; }

	public ProtectInt()
	{
		logName = string.Empty;
	}

	public ProtectInt(string log_name)
	{
		logName = log_name;
	}
	
	public int value
	{
		get { return GetValue(); }
		set { SetValue(value); }
	}

	void SetValue(int value_)
	{
		if(_baseValue == 0)
			_baseValue = Random.Range(1000, 10000);
		
		_value = value_;
		// For example, base 5000 and value 7: ~7 is -8, so the copy is 4992. A read gives 4992 -
		// 5000 = -8, and ~-8 = 7.
		_tempValue = _baseValue + ~value_;
	}

	int GetValue()
	{
		// A never-written instance stores 0 on first read and returns it.
		if (_baseValue == 0)
			SetValue(0);
		
		int temp_value = _tempValue - _baseValue;
		temp_value= ~temp_value;
		
		if (_value == temp_value)
			return _value;
		else
		{
			if(logName.Length > 0)
				Main.I.hackingLog = string.Format("{0} : {1} -> {2}", logName, temp_value, _value);
		}
		
		return 0;
	}
}

public class ProtectFloat
{
	float _value;
	int _baseValue;
	int _intValue;
	float _floatValue;

	public string logName { get; private set; }
	
	public ProtectFloat()
	{
		logName = string.Empty;
	}
	
	public ProtectFloat(string log_name)
	{
		logName = log_name;
	}
	
	public float value
	{
		get { return GetValue(); }
		set { SetValue(value); }
	}
	
	void SetValue(float value_)
	{
		if(_baseValue == 0)
			_baseValue = Random.Range(1000, 10000);
		
		_value = value_;
		// Only the integer part is encoded; the fraction is kept plain. For example, 2.25 splits
		// into 2 and 0.25.
		_intValue = (int)value_;
		_floatValue = value_ - _intValue;
		_intValue = _baseValue + ~_intValue;
	}

	float GetValue()
	{
		if (_baseValue == 0)
			SetValue(0);

		int int_value = _intValue - _baseValue;

		// Decodes the integer part and adds the stored fraction back before comparing.
		float float_value = ~int_value + _floatValue;
		
		if (_value == float_value)
			return _value;
		else
		{
			if(logName.Length > 0)
				Main.I.hackingLog = string.Format("{0} : {1} -> {2}", logName, float_value, _value);
		}
		
		return 0;
	}
}
