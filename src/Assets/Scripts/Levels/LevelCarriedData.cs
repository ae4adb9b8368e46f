/*
 * Static score kept across scene loads, reset or added to directly.
 */
using UnityEngine;
public static class LevelCarriedData
{
    public static int score = 0;
    public static void ResetScore() { score = 0; }
    public static void addIntToscore(int add) { score += add; }
}
