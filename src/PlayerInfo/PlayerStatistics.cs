/*
 * Keeps integer counters keyed by ParamType and a player name, saved in SavePrefs as two parallel
 * int arrays of keys and values. Init loads the name, generating and saving one if it is empty,
 * and then rebuilds the dictionary and the key order list from the arrays. Add and Set change a
 * counter and save both arrays at once. SetAmplitudeUserProperties sends every counter to
 * Amplitude as user properties, using 0 for counters that are unset.
 */
using System.Collections.Generic;
using Default;
using Default.Utils;
using UnityEngine;
using Dordevel;

namespace PlayerInfo {
public static class PlayerStatistics
{
	public enum ParamType
	{
		Session,
	    GameStart,       //кол-во запусков игры
	    GameOver,        //кол-во проигрышей на уровне
	    StarsGainTotal,  //собранные за всё время игры звезды
	    TutorialComplete,//обучение пройдено
	    Stars,           //текущее количество звёзд
	    LevelComplete,   //количество пройденных уровней
	    OrdersGain,      //получено заказов
	    OrdersSuccess,   //выполненные заказы
	    OrdersFailed     //проваленные заказы
	}

	static bool initialized = false;
	static string playerName;
	
	static readonly Dictionary<ParamType, int> values = new Dictionary<ParamType, int>();
	/// <summary>
	/// Records the order in which keys were added, so Save writes each key and its value at the
	/// same index.
	/// </summary>
	static readonly List<ParamType> usedKeys = new List<ParamType>();
	
	public static void Init()
	{
		if (initialized)
		{
			return;
		}
		playerName = SavePrefs.GetString("PlayerName", string.Empty, false);

		if (string.IsNullOrEmpty(playerName))
		{
			playerName = NameGenerator.GetName();
			SavePrefs.SetString("PlayerName", playerName, false);
			SavePrefs.Save();
		}

		var keys = SavePrefs.Get("PlayerStatistics_keys", new int[0], false);
		var vals = SavePrefs.Get("PlayerStatistics_values", new int[0], false);

		// Stops at the shorter array, so entries beyond it are dropped when the two lengths
		// differ.
		for (int i = 0; i < keys.Length && i < vals.Length; ++i)
		{
			values.Add((ParamType) keys[i], vals[i]);
			usedKeys.Add((ParamType)keys[i]);
		}
		initialized = true;
	}
	public static string Name
	{
		get { return playerName; }
	}

	public static int Get(ParamType type)
	{
		if (values.ContainsKey(type))
		{
			return values[type];
		}
		// Counters that were never set read as 0.
		return 0;
	}

	public static void Add(ParamType type, int value = 1)
	{
		if (!values.ContainsKey(type))
		{
			// The first Add stores the value as it is: Add(Session) on an empty table gives 1, and
			// a second call gives 2.
			values.Add(type, value);
			usedKeys.Add(type);
		}
		else
		{
			values[type] += value;
		}
		Save();
	}

	public static void Set(ParamType type, int value = 1)
	{
		if (!values.ContainsKey(type))
		{
			values.Add(type, value);
			usedKeys.Add(type);
		}
		else
		{
			values[type] = value;
		}
		Save();
	}

	static void Save()
	{
		// The arrays are sized from the dictionary and filled in usedKeys order. This works
		// because Add, Set and Init add each key to both collections together.
		var keys = new int[values.Count];
		var vals = new int[values.Count];
		for (int i = 0; i < usedKeys.Count; ++i)
		{
			keys[i] = (int)usedKeys[i];
			vals[i] = values[usedKeys[i]];
		}
		SavePrefs.Set("PlayerStatistics_keys", keys, false);
		SavePrefs.Set("PlayerStatistics_values", vals, false);
	}

	public static void SetAmplitudeUserProperties()
	{
		var amp = Amplitude.Instance;

		var props = new Dictionary<string, object>();

		props.Add("Session", Get(ParamType.Session));
        props.Add("GameStart", Get(ParamType.GameStart));
        props.Add("GameOver", Get(ParamType.GameOver));
        props.Add("StarsGainTotal", Get(ParamType.StarsGainTotal));
        props.Add("TutorialComplete", Get(ParamType.TutorialComplete));
        props.Add("Stars", Get(ParamType.Stars));
        props.Add("LevelComplete", Get(ParamType.LevelComplete));
        props.Add("OrdersGain", Get(ParamType.OrdersGain));
        props.Add("OrdersSuccess", Get(ParamType.OrdersSuccess));
        props.Add("OrdersFailed", Get(ParamType.OrdersFailed));

		amp.setUserProperties(props);
	}
}
}
