/*
 * Settings toggle bound through ToggleType to either sound effects or vibration; the music toggle
 * hides itself on Awake.
 */
using UnityEngine.UI;

namespace OBTAVEL
{
	public class AudioToggle : ToggleButton
	{
		public enum Toggles : int
		{
			Music,
			Sounds,
			Vibro
		}
		
		public Toggles ToggleType;

		bool active = false;

		protected override void Awake()
		{
			base.Awake();

			// Hide music toggle
			if (ToggleType == Toggles.Music)
			{
				gameObject.SetActive(false);
				return;
			}
		}

		void OnEnable()
		{
			SetValues();
		}

		void SetValues()
		{
			// active stays false while the current value is applied, so OnValueChanged ignores any
			// call made by SetToggle and does not write the setting back.
			active = false;

			// A true value means off: the FX group is muted, or vibration is disabled.
			bool start_value = false;
			switch (ToggleType)
			{
				case Toggles.Music:
					start_value = AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
					break;

				case Toggles.Sounds:
					start_value = AudioController.GetGroup(StreamGroup.FX).IsMuted();
					break;

				case Toggles.Vibro:
					start_value = !Vibration.IsEnabled();
					break;
			}
			SetToggle(start_value);

			active = true;
		}

		protected override void OnValueChanged(bool param)
		{
			if (!active)
				return;

			switch (ToggleType)
			{
				case Toggles.Sounds:
					AudioController.MuteAllStreams(param, false);
					break;

				case Toggles.Vibro:
					Vibration.SetEnabled(!param, true);
					break;
			}
		}
	}
}
