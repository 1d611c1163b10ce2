/*
 * Button that sets the pause state to its pause field, so one button can pause and another can
 * resume.
 */
namespace OBTAVEL
{
	public class PauseButton : ButtonClickHandler
	{
		public bool pause;

		protected override void OnButtonClick()
		{
			PauseManager.SetPause(pause);
		}
	}
}
