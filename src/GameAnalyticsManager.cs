/*
 * Static switch that always reports game analytics as enabled.
 */
using GA_SimpleJSON;
using UnityEngine;


public class GameAnalyticsManager
{

    public static bool UseGameAnalytics()
    {
        return true;
    }

}
