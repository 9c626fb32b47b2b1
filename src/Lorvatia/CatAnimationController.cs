/*
 * Plays a random cat animation when the left mouse button is released over a collider named
 * CatObject, found by a main-camera raycast in Update. A new trigger is chosen only while none of
 * the four Animator triggers is still set.
 */
using System;
using Lorvatia.Audio;
using UnityEngine;

namespace Lorvatia {
	public class CatAnimationController : MonoBehaviour {
		Animator animator;

		const string CAT_OBJECT = "CatObject";

		void Awake() {
			animator = GetComponent<Animator>();
		}

		void Update() {
			if(Input.GetMouseButtonUp(0)) {
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit)) {
					if(hit.collider.name == CAT_OBJECT && !IsAnyTriggerActive()) {
						SetNextTrigger();
					}
				}
			}
		}

		bool IsAnyTriggerActive() {
			if(animator.GetBool("TriggerCatIdle")) {
				return true;
			}
			if(animator.GetBool("TriggerCatBlink")) {
				return true;
			}
			if(animator.GetBool("TriggerCatTail")) {
				return true;
			}
			if(animator.GetBool("TriggerDefault")) {
				return true;
			}

			return false;
		}

		void SetNextTrigger() {

			// Integer Range excludes 49, so values run 1 to 48 in four bands of 12, each with a
			// one-in-four chance; 30 sets TriggerCatTail.
			int randomNumber = UnityEngine.Random.Range(1, 49);

			if(randomNumber <= 12) {
				animator.SetTrigger("TriggerCatIdle");
			}
			else {
				if(randomNumber <= 24) {
					animator.SetTrigger("TriggerCatBlink");
				}
				else {
					if(randomNumber <= 36) {
						animator.SetTrigger("TriggerCatTail");
					}
					else {
						animator.SetTrigger("TriggerDefault");
					}
				}
			}
		}

		public void PlayAudio() {
			GameManager.audioController.Play(AudioFile.Effect_Cat, AudioCategory.Effect, null, false);
		}
	}
}
