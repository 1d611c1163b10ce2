/*
 * Hooks a Button's click, or else a Toggle's value change, to play a pause-ignoring click sound
 * and a short vibration.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    public class ButtonClickSound : MonoBehaviour
    {
        //[Debug]Whether this button should make a click sound

         [HideInInspector]   public bool enabled = true;


        void Awake()
        {
            Button button = GetComponent<Button>();
            if (button)
                button.onClick.AddListener(PlayOnCLick);
            else
            {
                Toggle toggle = GetComponent<Toggle>();
                // A Toggle plays on every change, whether switched on or off.
                if (toggle)
                    toggle.onValueChanged.AddListener(param => PlayOnCLick());
            }
        }

        void PlayOnCLick()
        {
            // Read at each click, so clearing it mutes later clicks without removing the listener.
            if (enabled)
            {
                AudioController.Play("Button - Click").IgnorePause().Start();
                Vibration.Vibrate(20);
            }
        }
    }
}
