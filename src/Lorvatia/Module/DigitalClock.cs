/*
 * Lets other code show, hide and query the active state of the clock's game object.
 */
using UnityEngine;

namespace Lorvatia.Module
{
    public class DigitalClock : MonoBehaviour
    {
        public void SetEnable(bool newValue = true)
        {
            this.gameObject.SetActive(newValue);
        }

        public bool IsEnabled()
        {
            return this.gameObject.activeSelf;
        }
    }
}
