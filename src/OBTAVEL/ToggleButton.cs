using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
	/// <summary>
	/// Base for toggles: subclasses get the toggle's changes through OnValueChanged.
	/// </summary>
	[RequireComponent(typeof(Toggle))]
	public abstract class ToggleButton : MonoBehaviour
	{
		protected Toggle toggle;

		protected virtual void Awake()
		{
			toggle = GetComponent<Toggle>();
			toggle.onValueChanged.AddListener(OnValueChanged);
		}

		protected abstract void OnValueChanged(bool param);

		/// <summary>
		/// Sets the toggle; a change raises OnValueChanged.
		/// </summary>
		public void SetToggle(bool param)
		{
			toggle.isOn = param;
		}
	}
}
