/*
 * Plays a voice clip and keeps the animator's isTalking flag on until the clip's length has
 * passed. The length comes from LocalizationManager. A wait coroutine then clears the flag.
 */
using OBTAVEL;
using System.Collections;
using UnityEngine;

public class PeppaAmbulance : MonoBehaviour
{
	[SerializeField] private Animator _hippyAnimator;

	private Coroutine _speechCoroutine;

	public void InitHippyAmbulance()
	{
		// This replaces the animator set in the Inspector with the Animator on this same object.
		_hippyAnimator = GetComponent<Animator>();
	}

	public void Speak(string speechName)
	{
		if (speechName != string.Empty)
		{
			// Stopping the earlier wait stops it from clearing isTalking while the new clip is
			// still playing.
			if (_speechCoroutine != null)
			{
				StopCoroutine(_speechCoroutine);
			}
			_hippyAnimator.SetBool("isTalking", true);
			AudioController.Release(StreamGroup.VOICE);
			AudioController.PlaySound(speechName, StreamGroup.VOICE);
			float clipDuration = LocalizationManager.GetSound(speechName).length;
			_speechCoroutine = StartCoroutine(Waiter(clipDuration, () => {
				_hippyAnimator.SetBool("isTalking", false);
			}));
		}
	}

	private IEnumerator Waiter(float secondToWait, System.Action onWaitingEnd)
	{
		// WaitForSeconds uses scaled time, so a changed Time.timeScale changes when the flag is
		// cleared.
		yield return new WaitForSeconds(secondToWait);
		if (onWaitingEnd != null)
		{
			onWaitingEnd.Invoke();
		}
		yield break;
	}
}
