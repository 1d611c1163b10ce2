/*
 * Filled Image that mirrors SceneLoader load progress through fillAmount, and is subscribed only
 * while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
	[RequireComponent(typeof(Image))]
	public class LoadingIndicator : MonoBehaviour
	{
		Image indicator;

		void Awake()
		{
			indicator = GetComponent<Image>();
		}

		void UpdateIndicator(float progress)
		{
			indicator.fillAmount = progress;
		}

		void OnEnable()
		{
			// Reset to empty on each enable, so a previous load's value is not shown.
			UpdateIndicator(0);
			SceneLoader.OnLoadProgressChange += UpdateIndicator;
		}

		void OnDisable()
		{
			SceneLoader.OnLoadProgressChange -= UpdateIndicator;
		}
	}
}
