// Stand-in for Candlelight's HyperText, a Unity asset that can't be had here: a text whose links can be
// clicked. A click on a link hands the text and the link's info to the handler the scene wired.
using System;
using UnityEngine.UI;

namespace Candlelight.UI
{
    public class HyperText : Text
    {
        public struct LinkInfo
        {
            public string Name;
        }

        public Action<HyperText, LinkInfo> ClickedLink;

        /// <summary>The stand-in's own entry: a click on the link of that name.</summary>
        public void Click(string linkName)
        {
            if (ClickedLink != null) ClickedLink(this, new LinkInfo { Name = linkName });
        }
    }
}
