using UnityEngine;

namespace Lorvatia.UserInterface
{
    public class OpenSystemSpecificLink : MonoBehaviour
    {
        [SerializeField] protected string androidUrl = string.Empty;
        [SerializeField] protected string iosUrl = string.Empty;
        
        /// <summary>
        /// Always opens androidUrl on every platform; iosUrl is not read.
        /// </summary>
        public void OpenSpecificUrl()
        {
            Application.OpenURL(androidUrl);
        }
    }
}
