using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// Switches scenes: asks the offers first, then loads the target with a transition, reporting
    /// the progress and waiting for the loadables added meanwhile.
    /// </summary>
    public static class SceneLoader
    {
        public enum TransitionMethod
        {
            Default,
            Tween
        }

        public static event Action<float> OnLoadProgressChange;

        static List<LoadableObject> loadables = new List<LoadableObject>();
        static Image fader;

        public static void SwitchToScene(Scenes target)
        {
            SwitchToScene(target, OBTAVELSettings.settings.transition_method);
        }

        /// <summary>
        /// A negative duration takes the one in the settings.
        /// </summary>
        public static void SwitchToScene(Scenes target, TransitionMethod method, float duration = -1f)
        {
            Scenes current;
            if (!Enum.TryParse(SceneManager.GetActiveScene().name, out current))
                current = Scenes.None;

            switch (OffersManager.ShowOffers(current, target))
            {
                case OfferReply.Skipped:
                    ShowScene(target, method, duration);
                    break;

                case OfferReply.ShowWithAds:
                    // The interstitial is on screen: the target follows when it closes.
                    Action on_closed = null;
                    on_closed = () =>
                    {
                        ManagerGoogle.OnInterstitialClosed -= on_closed;
                        ShowScene(target, method, duration);
                    };
                    ManagerGoogle.OnInterstitialClosed += on_closed;
                    break;

                // ShownNoAds: the offer has shown its own scene, the target waits in
                // OffersManager.suspendedScene.
            }
        }

        /// <summary>
        /// Loads a scene without asking the offers (the offers show their own scenes this way).
        /// </summary>
        internal static void ShowScene(Scenes scene, TransitionMethod method, float duration = -1f)
        {
            if (duration < 0f)
                duration = OBTAVELSettings.settings.transition_duration;
            ServiceContainer.StartCoroutine(Load(scene.ToString(), method, duration));
        }

        public static bool IsSceneActive(string name)
        {
            return SceneManager.GetActiveScene().name == name;
        }

        /// <summary>
        /// The next scene load waits until the loadable is done.
        /// </summary>
        public static void AddLoadable(LoadableObject loadable)
        {
            if (!loadables.Contains(loadable))
                loadables.Add(loadable);
        }

        static IEnumerator Load(string scene, TransitionMethod method, float duration)
        {
            if (method == TransitionMethod.Tween)
                yield return Fade(1f, duration);

            SetProgress(0f);
            if (OBTAVELSettings.settings.async_load)
            {
                AsyncOperation operation = SceneManager.LoadSceneAsync(scene);
                while (!operation.isDone || !LoadablesDone())
                {
                    SetProgress(Progress(operation.progress));
                    yield return null;
                }
            }
            else
            {
                SceneManager.LoadScene(scene);
                yield return null;
                while (!LoadablesDone())
                {
                    SetProgress(Progress(1f));
                    yield return null;
                }
            }
            loadables.Clear();
            SetProgress(1f);

            if (method == TransitionMethod.Tween)
                yield return Fade(0f, duration);
        }

        static bool LoadablesDone()
        {
            for (int i = 0; i < loadables.Count; i++)
            {
                if (!loadables[i].isDone)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The scene and each loadable weigh the same.
        /// </summary>
        static float Progress(float scene_progress)
        {
            float sum = scene_progress;
            for (int i = 0; i < loadables.Count; i++)
            {
                sum += loadables[i].progress;
            }
            return sum / (loadables.Count + 1);
        }

        static void SetProgress(float progress)
        {
            if (OnLoadProgressChange != null)
                OnLoadProgressChange(progress);
        }

        /// <summary>
        /// Fades a black screen on the service canvas in (1) or out (0), on unscaled time.
        /// </summary>
        static IEnumerator Fade(float alpha, float duration)
        {
            if (!fader)
            {
                RectTransform tran;
                GameObject obj = CanvasWindow.AddObject("SceneFader", ServiceContainer.canvas, out tran);
                tran.sizeDelta = Vector2.zero;
                tran.anchorMin = Vector2.zero;
                tran.anchorMax = Vector2.one;
                fader = obj.AddComponent<Image>();
                fader.color = new Color(0f, 0f, 0f, 0f);
            }
            fader.gameObject.SetActive(true);

            Color color = fader.color;
            float start = color.a;
            for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
            {
                color.a = Mathf.Lerp(start, alpha, time / duration);
                fader.color = color;
                yield return null;
            }
            color.a = alpha;
            fader.color = color;
            fader.gameObject.SetActive(alpha > 0f);
        }
    }
}
