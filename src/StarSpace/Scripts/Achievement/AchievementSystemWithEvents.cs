/*
 * Marks each point of interest as an achievement the first time the player enters it, using a
 * PlayerPrefs flag per name; the handler is subscribed in Start and removed in OnDestroy.
 */
using UnityEngine;

public class AchievementSystemWithEvents : MonoBehaviour
{
    private void Start()
    {
        // Clears every PlayerPrefs key, not only achievement flags, so each run starts with
        // nothing unlocked.
        PlayerPrefs.DeleteAll();
        PointOfInterestWithEvents.OnPointOfInterestEntered += PointOfInterestWithEvents_OnPointofInterestEntered;
    }

    private void OnDestroy()
    {
        PointOfInterestWithEvents.OnPointOfInterestEntered -= PointOfInterestWithEvents_OnPointofInterestEntered;
    }

    private void PointOfInterestWithEvents_OnPointofInterestEntered(PointOfInterestWithEvents poi)
    {
        string key = "achievement-" + poi.PoiName;

        // GetInt returns 0 for a missing key, so only a stored 1 skips the unlock.
        if (PlayerPrefs.GetInt(key) == 1) return;

        PlayerPrefs.SetInt(key, 1);

        Debug.Log("Unlocked " + poi.PoiName);
    }
}
