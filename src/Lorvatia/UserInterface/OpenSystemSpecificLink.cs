using UnityEngine;

namespace Lorvatia.UserInterface
{
    public class OpenSystemSpecificLink : MonoBehaviour
    {
        [SerializeField] protected string androidUrl = string.Empty;
        [SerializeField] protected string iosUrl = string.Empty;
        
        /// <summary>
        /// Opens iosUrl on iOS and androidUrl on every other platform.
        /// </summary>
        public void OpenSpecificUrl()
        {
#if UNITY_IOS
            Application.OpenURL(iosUrl);
#else
            Application.OpenURL(androidUrl);
#endif
        }
    }
}
