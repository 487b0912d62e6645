/*
 * Process-wide holder for player and level JSON strings; the properties only store and return the
 * text unparsed, and both stay null until set.
 */
using UnityEngine;

public static class GlobalDatabase
{
    private static string playerJsonString;
    public static string PlayerJson
    {
        get
        {
            return playerJsonString;
        }
        set
        {
            playerJsonString = value;
        }
    }
    private static string levelJsonString;
    public static string LevelJson
    {
        get
        {
            return levelJsonString;
        }
        set
        {
            levelJsonString = value;
        }
    }
}
