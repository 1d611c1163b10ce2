using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
	public class PauseToggleButton : ButtonClickHandler
	{
		/// <summary>
		/// Flips the pause state; PausePanel follows through PauseManager.OnPause.
		/// </summary>
		protected override void OnButtonClick()
		{
			PauseManager.TogglePause();
		}
	}
}
