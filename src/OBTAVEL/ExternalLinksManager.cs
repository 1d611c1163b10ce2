using System;
using System.Collections.Generic;

namespace OBTAVEL
{
    /// <summary>
    /// Keeps the external links on screen and tells when the first appears and the last goes.
    /// </summary>
    public static class ExternalLinksManager
    {
        public static event Action<bool> OnExternalLinksVisible;

        static List<IExternalLink> links = new List<IExternalLink>();

        public static void AddLink(IExternalLink link)
        {
            if (links.Contains(link))
                return;

            links.Add(link);
            if (links.Count == 1 && OnExternalLinksVisible != null)
                OnExternalLinksVisible(true);
        }

        public static void DeleteLink(IExternalLink link)
        {
            if (links.Remove(link) && links.Count == 0 && OnExternalLinksVisible != null)
                OnExternalLinksVisible(false);
        }
    }
}
