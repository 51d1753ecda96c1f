/*
 * Static state shared across scripts: drawing flags, the level's target line count, level
 * selection, and splash and ad coordination flags.
 */
using UnityEngine;

public static class GameData
{
    public static bool isLineCreated = false;
    public static bool isDotEntered = false;
    public static GameObject currentSelectedDot;

    public static int noOfLinesInLevel;

    public static int levelPack;
    public static int selectedLevel;

    public static bool isGameStarted;

    public static bool isVideoForDouble;

    public static bool isSplashReady;
    public static bool isFromSplash;

}
