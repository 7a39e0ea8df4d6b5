/*
 * Serializable price and icon records, plus a ScriptableObject that maps each Money.Param to a
 * sprite. The asset is loaded from Resources the first time Instance is read, which also builds
 * the lookup dictionary from ResourceIcons, and GetIcon reads from that dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PlayerInfo {
[System.Serializable]
public class Price
{
    public Money.Param Type;
    public int Value;

    /// <summary>
    /// Each operator returns a new Price and leaves its operand unchanged: 3 * {Money, 10} gives
    /// {Money, 30}.
    /// </summary>
    public static Price operator- (Price x)
    {
        return new Price {Type = x.Type, Value = -x.Value };
    }

    public static Price operator * (Price x, int y)
    {
        return new Price{Type = x.Type, Value = x.Value * y};
    }

    public static Price operator *(int x, Price y)
    {
        return new Price { Type = y.Type, Value = y.Value * x };
    }
}

[System.Serializable]
public class MoneyIcon
{
    public Money.Param Type;
    public Sprite Icon;
}

[System.Serializable]
public class ResourceIcon
{
    public Sprite Icon;
    public Money.Param ResourceType;
}

[CreateAssetMenu(fileName = "Assets/Resources/Params/MoneyIconList", menuName = "GameConfigs/PlayerInfo/MoneyIconList", order = 1)]
public class MoneyIconList : ScriptableObject
{
    public ResourceIcon[] ResourceIcons;
    Dictionary<Money.Param, Sprite> icons;

    static MoneyIconList instance;
    public static MoneyIconList Instance
    {
        get
        {
            if (instance != null) return instance;

            instance = Resources.Load<MoneyIconList>("Params/MoneyIconList");
            instance.FillIcons();

            return instance;
        }
    }

    void FillIcons()
    {
        icons = new Dictionary<Money.Param, Sprite>();
        for(int i = 0; i < ResourceIcons.Length; ++i)
        {
            // A type listed twice makes Dictionary.Add throw. A type never listed makes GetIcon
            // throw a KeyNotFoundException.
            icons.Add(ResourceIcons[i].ResourceType, ResourceIcons[i].Icon);
        }
    }

    public static Sprite GetIcon(Money.Param type)
    {
        return Instance.icons[type];
    }
}
}
