// Stand-in for the share plug-in (SocialConnector): there is no share sheet here, so each call is
// logged and kept.
using System.Collections.Generic;
using UnityEngine;

namespace SocialConnector
{
    public class SocialConnector
    {
        public static readonly List<string[]> shared = new List<string[]>();

        public static void Share(string text, string url, string textureUrl)
        {
            shared.Add(new[] { text, url, textureUrl });
            Debug.Log("Share: " + text + " | " + url + " | " + textureUrl);
        }
    }
}
