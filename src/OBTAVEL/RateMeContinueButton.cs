using OBTAVEL;

namespace RateMePlugin
{
    /// <summary>
    /// The rate-me dialogue's Continue: goes on to the scene that the offer held back, or to the
    /// scene chosen in the inspector when nothing is held back.
    /// </summary>
    public class RateMeContinueButton : GoToSceneButton
    {
        protected override void OnButtonClick()
        {
            SceneLoader.SwitchToScene(OffersManager.suspendedScene != Scenes.None ? OffersManager.suspendedScene : target);
        }
    }
}
