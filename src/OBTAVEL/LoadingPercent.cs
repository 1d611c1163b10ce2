/*
 * Text label that shows SceneLoader load progress as a percentage while enabled; it stays blank
 * until the first update.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace OBTAVEL
{
	[RequireComponent(typeof(Text))]
	public class LoadingPercent : MonoBehaviour
	{
		Text percent_field;

		void Awake()
		{
			percent_field = GetComponent<Text>();
		}

		void OnEnable()
		{
			percent_field.text = String.Empty;
			SceneLoader.OnLoadProgressChange += UpdatePercent;
		}

		void OnDisable()
		{
			SceneLoader.OnLoadProgressChange -= UpdatePercent;
		}

		void UpdatePercent(float percent)
		{
			// P1 multiplies by 100 and shows one decimal, so 0.437 appears as 43.7 %; spacing and
			// symbol follow the current culture.
			percent_field.text = percent.ToString("P1");
		}
	}
}
