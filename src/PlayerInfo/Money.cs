/*
 * Holds the player's money, premium money and experience, one SInt per Param, loaded from
 * SavePrefs keys made of "PlayerInfo_Money_" plus the enum name. Set writes through to SavePrefs
 * and raises OnParamChanged, and Add clamps the result at zero before calling Set. Init must run
 * before Get, Set, Add or Check, because they all index the dictionary that Init builds.
 */
using System.Collections.Generic;
using Default;
using Default.Utils;
using UnityEngine;
using Dordevel;

namespace PlayerInfo {
public static class Money
{
    public enum Param
    {
        Money,
        PremiumMoney,
        Experience
    }

    static Dictionary<Param, SInt> _values;

    public static Event<Param, int> OnParamChanged = new Event<Param, int>();

    public static void Init()
    {
        SetDefaults();
        _values = new Dictionary<Param, SInt>();

        // Turns each index into a Param, which matches the enum because its members take the
        // default values 0 to 2.
        for (int i = 0; i < System.Enum.GetNames(typeof(Param)).Length; ++i) 
        {
            _values.Add((Param)i, new SInt(SavePrefs.GetInt("PlayerInfo_Money_" + (Param)i, 0, true)));
        }
    }

    public static int Get(Param key)
    {
        return _values[key].Value;
    }

    public static void Set(Param key, int value)
    {
        SavePrefs.SetInt("PlayerInfo_Money_" + key, value, true);
        _values[key].Value = value;
        if (OnParamChanged != null)
        {
            OnParamChanged.Invoke(key, value);
        }
    }

    public static void Add(Param key, int value)
    {
        int val = _values[key].Value + value;
        // Spending more than the player holds stops at zero: 30 plus -50 stores 0.
        if(val < 0) val = 0;

        Set(key, val);
    }

    public static bool Check(Param key, int value)
    {
        return _values[key].Value >= value;
    }

    public static void SetDefaults()
    {
        if (!SavePrefs.HasKey("PlayerInfo_Money_" + Param.Money, true))
        {
            SavePrefs.SetInt("PlayerInfo_Money_" + Param.Money, 0, true);
        }

        if (!SavePrefs.HasKey("PlayerInfo_Money_" + Param.PremiumMoney, true))
        {
            SavePrefs.SetInt("PlayerInfo_Money_" + Param.PremiumMoney, 0, true);
        }

        if (!SavePrefs.HasKey("PlayerInfo_Money_" + Param.Experience, true))
        {
            SavePrefs.SetInt("PlayerInfo_Money_" + Param.Experience, 0, true);
        }
    }

    public static void Add(Price price)
    {
        Add(price.Type, price.Value);
    }

    /// <summary>
    /// With minus set, each price is subtracted and clamped at zero separately, so a list can be
    /// applied even when Check would fail for it.
    /// </summary>
    public static void Add(Price[] price, bool minus = false)
    {
        for (int i = 0; i < price.Length; ++i)
        {
            if(minus)
            {
                Add(price[i].Type, -price[i].Value);
            }
            else
            {
                Add(price[i].Type, price[i].Value);
            }
        }
    }

    public static bool Check(Price price)
    {
        return Check(price.Type, price.Value);
    }

    /// <summary>
    /// Returns true only if every price is covered on its own. Two prices of the same type are
    /// checked separately, not summed.
    /// </summary>
    public static bool Check(Price[] price)
    {
        for (int i = 0; i < price.Length; ++i)
        {
            if (!Check(price[i].Type, price[i].Value))
            {
                return false;
            }
        }
        return true;
    }
}
}
