/*
 * Represents a paging extension whose contact label is its trimmed description and whose type
 * always reports PAGING.
 */
using System;

namespace Fensatix.Interact.Data
{
    public class PagingZone : Data.SystemExt
    {
        public PagingZone() : base() { }
        public PagingZone(string ext, string descript = "", Int32 displayValue = 0) : base(ext, ExtensionType.PAGING)
        {
            // Trim would throw on an explicit null descript; the default empty string yields an
            // empty label.
            Description = descript.Trim();
            DisplayValue = displayValue;
        }

        public string Description { get; private set; }     // max length == 15

        public override string ContactLabelText { get { return Description; } }

        public override SystemExt.ExtensionType Type
        {
            get { return Data.SystemExt.ExtensionType.PAGING; }
        }

    }
}
