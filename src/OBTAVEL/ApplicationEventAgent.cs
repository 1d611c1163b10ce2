/*
 * Forwards Unity's application pause, focus and quit callbacks to static events. Each add accessor
 * first calls CheckAgent, which creates the agent component through ServiceContainer when none
 * exists, so the Unity messages have an object to arrive on. Remove accessors skip that check.
 * Each callback invokes its delegate only when subscribers exist. Quit also logs a
 * CloseApplication analytics event before notifying them.
 */
using System;
using UnityEngine;

namespace OBTAVEL
{
   
    public class ApplicationEventAgent : AgentObject<ApplicationEventAgent>
    {
        /// <summary>
        /// Событие паузы
        /// </summary>
        public static event Action<bool> OnPause
        {
            add
            {
                CheckAgent();
                applicationPause += value;
            }
            remove { applicationPause -= value; }
        }

        /// <summary>
        /// Событие фокуса
        /// </summary>
        public static event Action<bool> OnFocus
        {
            add
            {
                CheckAgent();
                applicationFocus += value;
            }
            remove { applicationFocus -= value; }
        }
        
        /// <summary>
        /// Событие выхода
        /// </summary>
        public static event Action OnQuit
        {
            add
            {
                CheckAgent();
                applicationQuit += value;
            }
            remove { applicationQuit -= value; }
        }
        /// <summary>
        /// Static backing delegates, so subscriptions belong to the type and not to any one agent
        /// instance.
        /// </summary>
        private static Action<bool> applicationPause;
        private static Action<bool> applicationFocus;
        private static Action applicationQuit;

        /// <summary>
        /// Вызов при паузе
        /// </summary>
        /// <param name="pause">Пауза активна?</param>
        private void OnApplicationPause(bool pause)
        {
            if (applicationPause != null)
            {
                applicationPause(pause);
            }
        }

        /// <summary>
        /// Вызов при фокусе
        /// </summary>
        /// <param name="focus">Игра в фокусе?</param>
        private void OnApplicationFocus(bool focus)
        {
            if (applicationFocus != null)
            {
                applicationFocus(focus);
            }
        }

        /// <summary>
        /// Вызов при выходе из игры
        /// </summary>
        private void OnApplicationQuit()
        {
            // The analytics event is logged before the subscribers run, and whether or not there
            // are any.
            AnalyticsManager.LogEvent(AnalyticsEvents.CloseApplication, string.Empty);
            if (applicationQuit != null)
            {
                applicationQuit();
            }
        }

    }

}
