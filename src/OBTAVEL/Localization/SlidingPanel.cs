/*
 * Slides a panel between a hidden position at the origin and a shown position offset by its own
 * size times slide_direction. The optional Rotator turns 180 degrees when the panel is shown.
 * ShowMenu toggles the state each time it is called, using a DOTween sequence that can be
 * interrupted midway. When a language list is shown, the ScrollRect scrolls so the current
 * language's toggle is in view.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;

namespace OBTAVEL.Localization
{
    public class SlidingPanel : MonoBehaviour
    {
        public bool default_hidden = true;
        public float sliderDeuration = 0.5f;

        protected bool sliderShown;
        protected bool isMoving;
        protected RectTransform Slider;
        public RectTransform Rotator;

        ScrollRect scroller;

        [Tooltip("Set y = 1 to slide up or y = -1 to slide down")]
        public Vector2 slide_direction;

        private Sequence seq;

        public LangToggle[] children;

        void Awake()
        {
            Slider = GetComponent<RectTransform>();
            scroller = GetComponentInChildren<ScrollRect>();
        }

        public virtual void Init()
        {
            if(scroller != null)
            {
                // Only toggles active at Init time are collected, and their order sets the scroll
                // positions.
                children = scroller.content.GetComponentsInChildren<LangToggle>(false);
            }
            else
            {
                Debug.Log("Scroller is null, not lang panel");
            }
                
            if(Rotator != null)
                Rotator.localRotation = Quaternion.identity;
            isMoving = false;
            // Hidden maps to the origin, so a default-hidden panel is snapped to (0,0) here.
            sliderShown = !default_hidden;
            if (Slider != null && default_hidden)
                Slider.localPosition = GetSlidingTarget(sliderShown, Slider);
        }

        void Start()
        {
            Init();
        }

        public void ShowMenu()
        {
            // A running sequence is killed without completing, so the new tween starts from
            // wherever the panel currently is.
            if (seq != null && isMoving)
            {
                seq.Kill(false);
            }

            sliderShown = !sliderShown;

            if(sliderShown && scroller != null && children != null && children.Length > 0)
            {
                var current_lang = Languages.GetLanguage();
                int active = -1;
                for (int i = 0; i < children.Length; i++)
                {
                    if(children[i].lang == current_lang)
                    {
                        active = i;
                        break;
                    }
                }
                if (active >= 0)
                {
                    StartCoroutine(ScrollToActive(GetScrollPos(active)));
                }
            }

            isMoving = true;
            seq = DOTween.Sequence();
            if (Rotator != null)
                seq.Join(Rotator.DOLocalRotate(sliderShown ? new Vector3(0f, 0f, 180f) : Vector3.zero, sliderDeuration));
            if (Slider != null)
                seq.Join(Slider.DOLocalMove(GetSlidingTarget(sliderShown, Slider), sliderDeuration, true).SetEase(Ease.OutSine));

            // isMoving is cleared only after both joined tweens have finished.
            seq.AppendCallback(() => {
                isMoving = false;
            });
        }

        private Vector2 GetSlidingTarget(bool show, RectTransform t)
        {
            // For example, a 300 by 200 rect with direction (0, -1) gives (0, -200) when shown,
            // and (0, 0) when hidden.
            return new Vector2(show ? t.rect.width * slide_direction.x : 0f, show ? t.rect.height * slide_direction.y : 0f);
        }

        float GetScrollPos(int active_item)
        {
            float value;
            if(children.Length <= 1)
            {
                value = 1f;
            }
            else
            {
                // For example, with five toggles and the active one at index 1, the position is 1
                // / 4 = 0.25.
                value = active_item / (children.Length - 1f);
            }
            return value;
        }

        IEnumerator ScrollToActive(float pos)
        {
            // The scroll is applied at the end of the frame, after this frame's updates.
            yield return new WaitForEndOfFrame();
            if(scroller.vertical)
            {
                // A vertical normalized position of 1 is the top, so it is inverted to keep the
                // first toggle at the top.
                scroller.verticalNormalizedPosition = 1f - pos;    
            }   
            if (scroller.horizontal)
            {
                scroller.horizontalNormalizedPosition = pos;
            }
            
        }

        void OnSlideComplete()
        {
            isMoving = false;
        }
    }
}
