using System;
using System.Windows.Forms;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class ContactMouseEvents
    {
        internal MouseEventHandler SpecialMouseClickHandler { get; set; }
        internal MouseEventHandler SpecialMouseDownHandler { get; set; }
        internal MouseEventHandler SpecialMouseDoubleClickHandler { get; set; }
        internal EventHandler SpecialMouseEnter { get; set; }
    }
}
