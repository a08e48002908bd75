using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class ContactMouseEvents
    {
        internal MouseEventHandler SpecialMouseClickHandler { get; set; }

        /// <summary>
        /// A contact or voicemail control was clicked (sender is the control).
        /// </summary>
        public event MouseEventHandler MouseClick
        {
            add { SpecialMouseClickHandler += value; }
            remove { SpecialMouseClickHandler -= value; }
        }
        internal MouseEventHandler SpecialMouseDownHandler { get; set; }
        internal MouseEventHandler SpecialMouseDoubleClickHandler { get; set; }
        internal EventHandler SpecialMouseEnter { get; set; }

        /// <summary>
        /// True while the tiles show the routing log view (the number of each system contact beside its name).
        /// </summary>
        public static bool IsRoutingLogMode { get; set; }
    }
}
