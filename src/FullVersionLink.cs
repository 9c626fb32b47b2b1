/*
 * Two button handlers each record a full-version press through the GameManager's tracking
 * controller, then open a full-version store page, one per app store.
 */
using UnityEngine;

public class FullVersionLink : MonoBehaviour
{

    public void GoToFullVersionPlayStore()
    {
        TrackInGameAnalytics();
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_PACKAGE_ID");
    }

    public void GoToFullVersionAmazonAppShop()
    {
        TrackInGameAnalytics();
        Application.OpenURL("amzn://apps/android?asin=YOUR_ASIN");
    }

    private void TrackInGameAnalytics()
    {
        Lorvatia.GameManager.TrackingController.TrackFullVersionButtonPressed();
    }
}
