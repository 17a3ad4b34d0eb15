/*
 * Copies values out of deserialized server JSON (string-keyed dictionaries and lists of objects)
 * into typed variables passed by ref. Subclasses override the virtual Decode(Dictionary) to fill
 * their fields, and Decode(object) casts its argument to a dictionary first. The static families
 * differ on bad input: ListDecode reads by index and lets exceptions through, CheckDecode leaves
 * the variable untouched when the key is absent, and Decode always assigns, falling back to the
 * default that the toX helper returns after logging. The DateTime overloads keep the previous
 * value when the text is empty.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;

public class JsonDecode {

	public JsonDecode(){
	}
	/// <summary>
	/// Throws InvalidCastException if _data is not a Dictionary&lt;string, object&gt;.
	/// </summary>
	public void Decode(object _data){
		Decode((Dictionary<string, object>)_data);
	}
	public virtual void Decode(Dictionary<string, object> _data){
	}

#region 서버 에서 받은 데이터 리스트일 경우 
	/// <summary>
	/// Nothing in this region catches: an out-of-range index or an unconvertible value throws to
	/// the caller.
	/// </summary>
	public static void ListDecode(ref int _value, int _key, List<object> _data){
		_value = Convert.ToInt32(_data[_key]);
	}
	
	public static void ListDecode(ref string _value, int _key, List<object> _data){
		_value = Convert.ToString(_data[_key]);
	}
	
	public static void ListDecode(ref long _value, int _key, List<object> _data){
		_value = Convert.ToInt64(_data[_key]);
	}
	
	public static void ListDecode(ref bool _value, int _key, List<object> _data){
		_value = Convert.ToBoolean(_data[_key]);
	}
	
	public static void ListDecode(ref float _value, int _key, List<object> _data){
		_value = Convert.ToSingle(_data[_key]);
	}
	public static void ListDecode(ref double _value, int _key, List<object> _data){
		_value = Convert.ToDouble(_data[_key]);
	}
	/// <summary>
	/// Direct cast; the element must already be exactly this list type or an InvalidCastException
	/// is thrown.
	/// </summary>
	public static void ListDecode (ref List<object>_value, int _key, List<object> _data){
		_value = (List<object>)_data [_key];
	}
	public static void ListDecode (ref List<string>_value, int _key, List<object> _data){
		_value = (List<string>)_data [_key];
	}
	/// <summary>
	/// A null element converts to an empty string, so like empty text it leaves _value unchanged;
	/// any other text goes to DateTime.Parse, which throws on an unrecognised format.
	/// </summary>
	public static void ListDecode (ref DateTime _value, int _key, List<object> _data){
		string dateTime = Convert.ToString(_data[_key]);
		if (dateTime != string.Empty) {
			_value = DateTime.Parse(dateTime);
		}
	}



#endregion

#region 서버에서 받은 데이터일 경우 체크가 필요할 때..
	/// <summary>
	/// Only the key's presence is checked; a present key with a bad value still overwrites _value
	/// with the helper's fallback, for example 0 for an int.
	/// </summary>
	public static void CheckDecode(ref int _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){return; }
		_value = toInt(_key, _data);
	}
	
	public static void CheckDecode(ref string _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){return; }
		_value = toString(_key, _data);
	}

	public static void CheckDecode(ref long _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){return; }		
		_value = toLong(_key, _data);
	}

	public static void CheckDecode(ref bool _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){return; }
		_value = toBool(_key, _data);
	}

	public static void CheckDecode(ref float _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){return; }
		_value = toFloat(_key, _data);
	}
	
	public static void CheckDecode(ref double _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){return; }
		_value = toDouble(_key, _data);
	}

	public static void CheckDecode(ref List<object> _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){
			return; 
		}
		_value = toList(_key, _data);
	}

	public static void CheckDecode (ref List<string> _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){
			return; 
		}
		_value = toListString(_key, _data);
	}
	
	/// <summary>
	/// A missing key and an empty string both keep the previous _value.
	/// </summary>
	public static void CheckDecode (ref DateTime _value, string _key, Dictionary<string, object> _data){
		if(!_data.ContainsKey(_key)){
			return;
		}
		string dateTime = toString(_key, _data);
		if(dateTime != string.Empty){
			_value = DateTime.Parse(dateTime);
		}
	}
#endregion

#region 서버 에서 받은 데이터 일때...
	/// <summary>
	/// Keys are not pre-checked here, so a missing key makes toX catch the KeyNotFoundException and
	/// _value becomes the fallback, replacing whatever it held.
	/// </summary>
	public static void Decode (ref int _value, string _key, Dictionary<string, object> _data){
		_value = toInt(_key, _data);
	}
	
	public static void Decode (ref string _value, string _key, Dictionary<string, object> _data){
		_value = toString(_key, _data);
	}

	public static void Decode (ref long _value, string _key, Dictionary<string, object> _data){
		_value = toLong(_key, _data);
	}

	public static void Decode (ref bool _value, string _key, Dictionary<string, object> _data){
		_value = toBool(_key, _data);
	}
	
	public static void Decode (ref float _value, string _key, Dictionary<string, object> _data){
		_value = toFloat(_key, _data);
	}
	public static void Decode(ref double _value, string _key, Dictionary<string, object> _data){
		_value = toDouble(_key, _data);
	}
	public static void Decode (ref List<object>_value, string _key, Dictionary<string, object> _data){
		_value = toList(_key, _data);
	}
	public static void Decode (ref List<string>_value, string _key, Dictionary<string, object> _data){
		_value = toListString(_key, _data);
	}
	/// <summary>
	/// With a missing key toString returns an empty string, so _value is kept rather than reset.
	/// </summary>
	public static void Decode (ref DateTime _value, string _key, Dictionary<string, object> _data){
		string dateTime = toString(_key, _data);
		if(dateTime != string.Empty){
			_value = DateTime.Parse(dateTime);
		}
	}
#endregion

	/// <summary>
	/// toDic, toList and toListString cast without a catch, so a missing key or a value of another
	/// type throws.
	/// </summary>
	public static Dictionary<string, object> toDic (string _key, Dictionary<string, object> _data){
		return (Dictionary<string, object>)_data[_key];
	}

	/// <summary>
	/// Convert.ToInt32 rounds a double to even: 2.5 gives 2 and 3.5 gives 4. Any exception is
	/// logged with the key and 0 is returned.
	/// </summary>
	public static int toInt (string _key, Dictionary<string, object> _data){
		try {
			return Convert.ToInt32 (_data [_key]);
		} catch {
			Debug.LogError ("toInt Key == " + _key);
			return 0;
		}
	}
	/// <summary>
	/// Convert.ToString of a null value returns an empty string without reaching the catch.
	/// </summary>
	public static string toString (string _key, Dictionary<string, object> _data){
		try {
			return Convert.ToString (_data [_key]);
		} catch {
			Debug.LogError ("toString Key == " + _key);
			return string.Empty;
		}
	}
	public static long toLong (string _key, Dictionary<string, object> _data){
		try {
			return Convert.ToInt64 (_data [_key]);
		} catch {
			Debug.LogError ("ToInt64 Key == " + _key);
			return 0;
		}
	}
	/// <summary>
	/// Convert.ToBoolean accepts "true" or "false" text and numbers, but the string "1" throws
	/// FormatException, so it is logged and false is returned.
	/// </summary>
	public static bool toBool (string _key, Dictionary<string, object> _data){

		try {
			return Convert.ToBoolean (_data [_key]);
		} catch {
			Debug.LogError ("toBool Key == " + _key);
			return false;
		}
	}

	public static float toFloat (string _key, Dictionary<string, object> _data){
		try {
			return Convert.ToSingle (_data [_key]);
		} catch {
			Debug.LogError ("toFloat Key == " + _key);
			return 0.0f;
		}
	}
	public static double toDouble (string _key, Dictionary<string , object>_data){
		try {
			return Convert.ToDouble (_data [_key]);
		} catch {
			Debug.LogError ("toDouble Key == " + _key);
			return 0.0;
		}
	}

	public static List<object> toList (string _key, Dictionary<string, object> _data){
		return (List<object>)_data[_key];
	}
	public static List<string> toListString (string _key, Dictionary<string, object> _data){
		return (List<string>)_data[_key];
	}
}
