/*
 * On a click, plays the cuckoo sound effect and the animator's "cuckoo" state; both are skipped
 * when no animator is assigned.
 */
using UnityEngine;
using Lorvatia.Audio;
using UnityEngine.EventSystems;

namespace Lorvatia.Module
{
	public class CuckooAnimationTrigger : MonoBehaviour, IPointerClickHandler
	{
		[SerializeField]
		protected Animator animator;


		#region IPointerClickHandler implementation

		public void OnPointerClick (PointerEventData eventData)
		{
			if (animator != null) {
				GameManager.audioController.Play (AudioFile.Effect_Cuckoo, AudioCategory.Effect);
				animator.Play ("cuckoo");
			}
		}

		#endregion
	}
}
