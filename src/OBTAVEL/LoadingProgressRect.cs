/*
 * Progress bar that stretches a RectTransform with SceneLoader load progress while enabled.
 */
using UnityEngine;

namespace OBTAVEL
{
	[RequireComponent(typeof(RectTransform))]
	public class LoadingProgressRect : MonoBehaviour
	{
		RectTransform transform;

		void Awake()
		{
			transform = GetComponent<RectTransform>();
		}

		void OnEnable()
		{
			OnLoadProgressChange(0);
			SceneLoader.OnLoadProgressChange += OnLoadProgressChange;
		}

		void OnDisable()
		{
			SceneLoader.OnLoadProgressChange -= OnLoadProgressChange;
		}

		void OnLoadProgressChange(float percent)
		{
			// anchorMax.x sets how far across the parent the right edge sits: 0.25 puts it a
			// quarter of the way, when anchorMin.x is 0 and the offsets are zero.
			transform.anchorMax = new Vector2(percent, 1);
		}
	}
}
