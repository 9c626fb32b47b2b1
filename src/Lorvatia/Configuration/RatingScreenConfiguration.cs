/*
 * Inspector values for the rating screen: seconds needed before activation, support e-mail
 * defaults, and the store app ids for Android and iOS.
 */
using UnityEngine;

namespace Lorvatia.Configuration
{
    [CreateAssetMenu(menuName = "General/RatingScreenConfiguration")]
    public class RatingScreenConfiguration : ScriptableObject
    {
        public int neededSecondsForActivation;
        public string supportEmailAddress = "info@app-support.example";
        public string supportEmailSubject = string.Empty;
        public string supportEmailBody = string.Empty;
        public string androidAppId = string.Empty;
        public string iosAppId = string.Empty;
    }
}
