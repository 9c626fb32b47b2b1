/*
 * Reports a pointer click on this object by raising the static OnButtonClicked event with the
 * GameObject's name, which listeners use as the button identifier.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia
{
    public class MainMenuButton : MonoBehaviour, IPointerClickHandler
    {
        public delegate void ButtonEvent(string colliderName);
        public static event ButtonEvent OnButtonClicked;

        public void OnPointerClick(PointerEventData data)
        {
            if (OnButtonClicked != null) OnButtonClicked(name);
        }
    }
}
