// Stand-in for the Renmetra game services (Google Play Games / Game Center): sign-in, achievements and leaderboards, in memory.
using System.Collections.Generic;
using UnityEngine;

public static class GameServicesBase
{
    public static bool LoggedIn;
    // What the signed-in player was given: achievement ids, and (leaderboard, score) pairs, in order.
    public static List<string> Achievements = new List<string>();
    public static List<KeyValuePair<string, int>> Scores = new List<KeyValuePair<string, int>>();
    // The service screens opened: "achievements" or "leaderboard <id>".
    public static List<string> Shown = new List<string>();

    public static bool isLoggedGames()
    {
        return LoggedIn;
    }

    public static void signInGames()
    {
        LoggedIn = true;
        Debug.Log("GameServices: signInGames");
    }

    // Signed out, the service takes nothing.
    public static void setAchievement(string id)
    {
        Debug.Log("GameServices: setAchievement " + id + (LoggedIn ? "" : " (not signed in)"));
        if (LoggedIn && !Achievements.Contains(id)) Achievements.Add(id);
    }

    public static void sendScore(int score, string board)
    {
        Debug.Log("GameServices: sendScore " + score + " " + board + (LoggedIn ? "" : " (not signed in)"));
        if (LoggedIn) Scores.Add(new KeyValuePair<string, int>(board, score));
    }

    public static void showAchievements()
    {
        Debug.Log("GameServices: showAchievements" + (LoggedIn ? "" : " (not signed in)"));
        if (LoggedIn) Shown.Add("achievements");
    }

    public static void showLeaderBoard(string id)
    {
        Debug.Log("GameServices: showLeaderBoard " + id + (LoggedIn ? "" : " (not signed in)"));
        if (LoggedIn) Shown.Add("leaderboard " + id);
    }

    // Signed out, nothing recorded (for tests).
    public static void Reset()
    {
        LoggedIn = false;
        Achievements.Clear();
        Scores.Clear();
        Shown.Clear();
    }
}
