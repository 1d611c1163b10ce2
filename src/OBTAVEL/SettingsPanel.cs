namespace OBTAVEL
{
	/// <summary>
	/// The settings dialogue.
	/// </summary>
	public class SettingsPanel : DialoguePanel
	{
		public void OpenSettingsPannel()
		{
			ShowPannel(true);
		}
	}
}
