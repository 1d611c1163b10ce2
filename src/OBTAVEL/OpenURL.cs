/*
 * Button that opens the URL field through Application.OpenURL when clicked.
 */
using UnityEngine;

namespace OBTAVEL
{
	public class OpenURL : ButtonClickHandler
	{
		public string URL = "http://www.developer.example/";

		void Action()
		{
			Application.OpenURL(URL);
		}
		
		protected override void OnButtonClick()
		{
			Action();
		}
	}
}
