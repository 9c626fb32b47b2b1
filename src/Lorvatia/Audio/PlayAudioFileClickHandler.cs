/*
 * Plays the configured audio file on a pointer click; subclasses may override this.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lorvatia.Audio
{
    public class PlayAudioFileClickHandler : PlayAudioFile, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            Play();
        }
    }
}
