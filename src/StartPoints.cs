/*
 * Starts the race when a collider under the player's root enters this trigger. It zeroes every
 * bike's velocity, places the position slider and locks player control. It then shows 3, 2, 1 and
 * Go one second apart and waits 0.6 s more. Finally it restores control, starts the race, moves
 * the checkpoint and points the pointer at it before deactivating this start point. Other
 * colliders start a coroutine that ends at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartPoints : MonoBehaviour
{
	public AudioSource countDown;
	void OnTriggerEnter(Collider other)
	{
		StartCoroutine (RaceStartCountDown (other));
	}

	IEnumerator RaceStartCountDown(Collider other)
	{
		if (other.gameObject.transform.root.CompareTag (Statics.Instance.player)) {
			transform.GetChild (0).gameObject.SetActive (false);
			for (int i = 0; i < GameManager.Instance.allBikes.Length; i++) {
				GameManager.Instance.allBikes [i].GetComponent<Rigidbody> ().velocity = Vector3.zero;
			}
            GameManager.Instance.AssignPositionSlider();
			this.enabled = false;
			GameManager.Instance.countDownText.enabled = true;
			GameManager.Instance.playerControl.activeControl = false;
			countDown.Play ();
			// i runs 3, 2, 1, 0, and 0 shows "Go", so the count takes four one-second steps.
			for (int i = 3; i > -1; i--) {
				// Turning the text off and on, then replaying the animator from time 0, restarts
				// its animation for each number.
				GameManager.Instance.countDownText.gameObject.SetActive (false);
				GameManager.Instance.countDownText.gameObject.SetActive (true);
				GameManager.Instance.countDownText.GetComponent<Animator> ().Play (0);
				GameManager.Instance.countDownText.text = i.ToString ();
				if (i < 1) {
					GameManager.Instance.countDownText.text = "Go";
				}
				yield return new WaitForSeconds (1);
			}
			yield return new WaitForSeconds (0.6f);
			GameManager.Instance.countDownText.enabled = false;
			GameManager.Instance.playerControl.activeControl = true;
			GameManager.Instance.onRace = true;
			GameManager.Instance.StartRace ();
			GameManager.Instance.ChangeCheckPointPosition ();
			GameManager.Instance.pointer.SetTarget (GameManager.Instance.checkPoint.transform);
			this.gameObject.SetActive (false);
		}
	}
}
