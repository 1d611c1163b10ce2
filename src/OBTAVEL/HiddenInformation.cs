/*
 * Counts taps on its Button and, on the eighth tap within eight seconds of the first, builds a
 * full-screen debug window in code. The window shows build and engine versions, the last
 * popularity rating and the saved notifications text. It also offers a music toggle, a test push,
 * and buttons that show, hide and move ads through ManagerGoogle. Close or Escape both run
 * OnClose, which unhooks the key handler and destroys the window's object.
 */
using System.Text;
using OBTAVEL;
using OBTAVEL.ADS;
using OBTAVEL.PopularNotify;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace OBTAVEL
{
    [RequireComponent(typeof(Button))]
    public class HiddenInformation : MonoBehaviour
    {
        public HiddenWindow openWindow;

        /// <summary>
        /// Taps since the first tap of the current burst; reset to zero by the 8-second timer or
        /// when the window opens.
        /// </summary>
        int countClicks;

        /// <summary>
        /// CanvasWindow subclass whose whole layout is built in its constructor; the handlers below
        /// read the fields it fills.
        /// </summary>
        public class HiddenWindow : CanvasWindow
        {
            /// <summary>
            /// Its isOn is passed as the first argument to every interstitial, rewarded and banner
            /// show call, read at the moment of each press; starts off.
            /// </summary>
            public Toggle homeOrCommercial;
            /// <summary>
            /// On selects the small banner calls and off selects the native banner calls, for
            /// showing, hiding and moving alike; starts on.
            /// </summary>
            public Toggle bannerOrNative;

            public RectTransform mainContentViewRect;

            public HiddenWindow(UnityAction onClose)
            {
                Image img = baseObject.AddComponent<Image>();
                img.color = new Color32(115, 200, 215, 255);

                //Main content view
                RectTransform contentView = AddRectView(baseTran, 800f, out mainContentViewRect);
                // Zero sizeDelta with anchors from (0,0) to (1,1) makes the view exactly match its
                // parent's rect.
                mainContentViewRect.sizeDelta = Vector2.zero;
                mainContentViewRect.anchorMin = Vector2.zero;
                mainContentViewRect.anchorMax = Vector2.one;
                
                //Info
                RectTransform infoView = AddRectView(contentView, 800f, out RectTransform infoTran);
                // Anchored along the parent's top edge, so the info block is a 250-unit strip
                // across the full width.
                infoTran.sizeDelta = new Vector2(0f, 250f);
                infoTran.anchorMin = Vector2.up;
                infoTran.anchorMax = Vector2.one;
                Text infoText = AddText(infoView, Vector2.zero, Vector2.one);
                infoText.alignment = TextAnchor.UpperCenter;
            
                StringBuilder sb = new StringBuilder();
                sb.Append("Game v: ");
                sb.Append(Application.version);
                sb.Append("\nUnity v: ");
                sb.Append(Application.unityVersion);
                sb.Append(" Prototype v: ");
                sb.Append("4.3g");
                
                // Button rows stack vertically here, pivoted at the top-left and placed 250 units
                // down so the 500-unit block starts just below the info strip.
                RectTransform buttons = AddVertical(contentView);
                buttons.pivot = Vector2.up;
                buttons.sizeDelta = new Vector2(0f, 500f);
                buttons.anchorMin = Vector2.up;
                buttons.anchorMax = Vector2.one;
                buttons.anchoredPosition = new Vector2(0f, -250f);

                RectTransform mediaControlButtons = AddHorizontal(buttons);
                // The toggle starts on when music is playing, and its label names the action it
                // would take: turning music off while on, on while off.
                bool isMusicMuted = AudioController.GetGroup(StreamGroup.MUSIC).IsMuted();
                AddToggle(mediaControlButtons, isMusicMuted ? "Вкл Музыку" : "Выкл Музыку", !isMusicMuted, ToggleMusic);

                sb.Append("\nRating:");
                // The rating object is disposed as soon as its last position is read.
                using(PopularityRating rating = PopularityRating.Builder())
                {
                    int position = rating.GetLastRatingPosition();
                    // Only positions 1 to 7 are printed; 0, negatives and 8 or more all show as
                    // not popular.
                    if(position < 1 || position > 7)
                    {
                        sb.Append("Not popular\n");
                    }
                    else
                    {
                        sb.Append(position + "\n");
                    }
                }

                sb.Append(NativeNotifications.CallNative<string>("getAllSavedNotificationsString"));
                
                AddButton(mediaControlButtons, "Test Push", CallNotification);
                AddButton(mediaControlButtons, "Close", onClose);

                RectTransform modeGroupButtons = AddHorizontal(buttons);
                homeOrCommercial = AddToggle(modeGroupButtons, 
                                             "Home/Commercial", false);
                bannerOrNative = AddToggle(modeGroupButtons, 
                                           "Banner/Native",   true);

                RectTransform showButtons = AddHorizontal(buttons);
                AddButton(showButtons, "Show Interstitial", OnShowInterstitial);
                AddButton(showButtons, "Show Rewarded",     OnShowRewarded);
                
                RectTransform showHideButtons = AddHorizontal(buttons);
                AddButton(showHideButtons, "Show Ad", OnShowAdBanner);
                AddButton(showHideButtons, "Hide Ad", OnHideAdBanner);
                
                RectTransform banberPosButtons = AddHorizontal(buttons);
                AddButton(banberPosButtons, "To left",   MoveBannerLeft);
                AddButton(banberPosButtons, "To center", MoveBannerCenter);
                AddButton(banberPosButtons, "To right",  MoveBannerRight);
                
                infoText.text = sb.ToString();
            }
            
            /// <summary>
            /// Called with the new state: the label swaps to the opposite action and the music
            /// group is muted exactly when the toggle is off.
            /// </summary>
            void ToggleMusic(ChangeToggle toggle, bool isEnabled)
            {
                toggle.label.text = isEnabled ? "Выкл Музыку" : "Вкл Музыку";
                AudioController.GetGroup(StreamGroup.MUSIC).Mute(!isEnabled);
            }
            
            private void CallNotification()
            {
                // Schedules a test notification five seconds out, then quits the app two seconds
                // after that, at seven seconds.
                new NativeNotifications
                    .Builder("Test Title", "Test message")
                    .DelaySeconds(5L)
                    .OpenIntent("NotificationPushAds")
                    .StyleType(1).Background(string.Empty)
                .Build();
                DelayedCallHandler.Invoke(this, Application.Quit, 7f);
            }

            private void OnShowAdBanner()
            {
                if(bannerOrNative.isOn)
                {
                    ManagerGoogle.ShowSmallBanner(homeOrCommercial.isOn, AdPosition.Undefined);
                }
                else
                {
                    ManagerGoogle.ShowNativeBanner(homeOrCommercial.isOn);
                }
                // With stretched anchors, a sizeDelta y of -100 makes the content 100 units
                // shorter than the window, leaving space for the banner; hiding resets it to zero.
                mainContentViewRect.sizeDelta = new Vector2(0f, -100f);
            }
            
            private void OnHideAdBanner()
            {
                if(bannerOrNative.isOn)
                {
                    ManagerGoogle.HideSmallBanner();
                }
                else
                {
                    ManagerGoogle.HideNativeBanner();
                }
                mainContentViewRect.sizeDelta = Vector2.zero;
            }
            
            private void OnShowRewarded()
            {
                ManagerGoogle.ShowRewardedVideoAd(homeOrCommercial.isOn);
            }

            private void OnShowInterstitial()
            {
                ManagerGoogle.ShowInterstitial(homeOrCommercial.isOn);
            }

            private void MoveBannerRight()
            {
                MoveBannerTo(AdPosition.Bottom_Right);
            }

            private void MoveBannerCenter()
            {
                MoveBannerTo(AdPosition.Bottom_Centered);
            }

            private void MoveBannerLeft()
            {
                MoveBannerTo(AdPosition.Bottom_Left);
            }

            /// <summary>
            /// Refreshes whichever banner kind the mode toggle selects at the given position, with
            /// a fixed size per kind: 320x50 standard or 320x80 native minimal.
            /// </summary>
            private void MoveBannerTo(AdPosition pos)
            {
                if(bannerOrNative.isOn)
                {
                    ManagerGoogle.RefreshSmallBanner(pos, ADS.AdSize.Standard_banner_320x50);
                }
                else
                {
                    ManagerGoogle.RefreshNativeBanner(pos, ADS.AdSize.Native_banner_minimal_320x80);
                }
            }
        }

        private void Awake()
        {
            Button button = GetComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        /// <summary>
        /// Example: the first tap starts an 8-second timer that clears the count; taps two to seven
        /// only count; an eighth tap before the timer cancels it, resets the count, opens the
        /// settings panel a second later if one exists, opens the window and listens for Escape.
        /// </summary>
        protected virtual void OnButtonClick()
        {
            if(countClicks == 0)
            {
                Invoke("ClearCountClicks", 8f);
            }
            countClicks++;
            if(countClicks > 7)
            {
                CancelInvoke();
                countClicks = 0;
                var settingsPanel = FindObjectOfType<SettingsPanel>();
                if(settingsPanel)
                {
                    DelayedCallHandler.Invoke(this, settingsPanel.OpenSettingsPannel, 1f);
                }
                openWindow = new HiddenWindow(OnClose);
                KeyListener.AddKey(KeyCode.Escape, KeyListener_OnKeyPressed);
            }
        }

        private void KeyListener_OnKeyPressed(KeyCode key)
        {
            if(key == KeyCode.Escape)
            {
                OnClose();
            }
        }

        private void OnClose()
        {
            // Unhooks the Escape handler first, so a later Escape does not reach a destroyed
            // window.
            KeyListener.OnKeyPressed -= KeyListener_OnKeyPressed;
            Destroy(openWindow.baseObject);
            openWindow = null;
        }

        private void ClearCountClicks()
        {
            countClicks = 0;
        }
    }
}
