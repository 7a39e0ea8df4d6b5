/*
 * Loads money, statistics and level progress once and counts one session, with a flag that makes
 * later calls do nothing.
 */
using UnityEngine;

namespace PlayerInfo {
public static class Initializer
{
    static bool initialized = false;

    public static void Init()
    {
        if(initialized) return;

        Money.Init();
        PlayerStatistics.Init();
        PlayerStatistics.Add(PlayerStatistics.ParamType.Session);
        LevelProgress.Init();

        initialized = true;
    }
}
}
