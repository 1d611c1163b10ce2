using DG.Tweening;
using UnityEngine;

namespace OBTAVEL_Tutorials
{
    /// <summary>
    /// Shows the player a gesture: a hand that moves along the drag's route until stopped.
    /// </summary>
    public class FingerTutorial
    {
        readonly Drag drag;
        GameObject hand;
        Tween tween;

        public FingerTutorial(Drag drag)
        {
            this.drag = drag;
        }

        public void Play()
        {
            if (hand == null)
            {
                hand = new GameObject("TutorialFinger");
                hand.AddComponent<SpriteRenderer>().sortingOrder = 1000;
            }
            hand.SetActive(true);
            tween = drag.Perform(hand.transform);
        }

        public void Stop()
        {
            if (tween != null)
                tween.Kill();
            tween = null;
            if (hand != null)
                hand.SetActive(false);
        }
    }
}
