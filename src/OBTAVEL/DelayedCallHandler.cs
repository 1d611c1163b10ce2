using System;
using System.Collections;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Calls an action after a delay on the service container, unless its owner is destroyed by
    /// then.
    /// </summary>
    public static class DelayedCallHandler
    {
        public static void Invoke(object owner, Action action, float seconds)
        {
            ServiceContainer.StartCoroutine(Call(owner, action, seconds));
        }

        static IEnumerator Call(object owner, Action action, float seconds)
        {
            yield return new WaitForSeconds(seconds);

            UnityEngine.Object unity_owner = owner as UnityEngine.Object;
            if (!ReferenceEquals(unity_owner, null) && !unity_owner)
                yield break;

            action();
        }
    }
}
