using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.UI.Framework.Contacts;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Tile of a lightweight Outlook contact: shown and dialled like a personal contact,
    /// but read-only in Interact (it is edited in Outlook).
    /// </summary>
    public class LightWeightContactControlProxy : PersonalContactControlProxy
    {
        public LightWeightContactControlProxy(ContactMouseEvents mouseEvents, ReadonlyContactData contactData)
            : base(mouseEvents, contactData)
        {
        }

        public override bool CanEdit => false;
    }
}
