/*
 * Keeps one file name in static state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class ReplayLoader
{
    /// <summary>
    /// Null until set; scene loads leave it unchanged.
    /// </summary>
    public static string fileToLoad;
}
