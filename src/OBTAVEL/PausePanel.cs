/*
 * Dialogue panel that mirrors PauseManager: it shows while the game is paused, hides on resume,
 * and toggles pause on Escape when show_on_esc is set.
 */
using UnityEngine;

namespace OBTAVEL
{
	public class PausePanel : DialoguePanel
	{
		public bool show_on_esc = true;
        /// <summary>
        /// True by default, so going to the background pauses the game only after
        /// IgnoreApplicationPause(false) is called.
        /// </summary>
        private bool ignore_application_pause = true;

		protected override void OnEnable()
		{
			base.OnEnable();

			// Runs after base.OnEnable has hidden the panel, so a game that is already paused
			// tweens it back in.
			ShowPannel(PauseManager.IsPaused());
			PauseManager.OnPause += OnPause;

			if (show_on_esc)
			{
				// No callback is passed here; Escape reaches KeyListener_OnKeyPressed through the
				// OnKeyPressed event instead.
				KeyListener.AddKey(KeyCode.Escape, null);
				KeyListener.OnKeyPressed += KeyListener_OnKeyPressed;
			}
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			PauseManager.OnPause -= OnPause;

			// Leaving the panel resumes the game, so disabling it does not leave the game paused.
			if (PauseManager.IsPaused())
				PauseManager.SetPause(false);

			if (show_on_esc)
				KeyListener.OnKeyPressed -= KeyListener_OnKeyPressed;
		}

		void KeyListener_OnKeyPressed (KeyCode key)
		{
			if (key == KeyCode.Escape)
				PauseManager.TogglePause();
		}

		void OnPause (bool pause)
		{
			ShowPannel(pause);
		}
		
		protected override void OnBlockerClick()
		{
			// Resumes the game instead of only hiding; the panel then hides through the OnPause
			// callback.
			PauseManager.SetPause(false);
		}

        void OnApplicationPause(bool pause)
        {
            if (!ignore_application_pause && pause)
            {
                PauseManager.SetPause(true);
            }
        }

        public void IgnoreApplicationPause(bool param)
        {
            ignore_application_pause = param;
        }
	}
}
