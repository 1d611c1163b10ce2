/*
 * Button that loads the scene chosen in target through SceneLoader when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
	[RequireComponent(typeof(Button))]
	public class GoToSceneButton : ButtonClickHandler
	{
		public Scenes target;
		
		protected override void OnButtonClick()
		{
			SceneLoader.SwitchToScene(target);
		}
	}
}
