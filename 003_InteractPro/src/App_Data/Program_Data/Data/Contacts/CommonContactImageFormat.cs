/*
 * Holds a contact image taken from ContactImageParameters. The constructor copies the byte array,
 * so later changes to the caller's array do not reach it.
 */
namespace Singletons
{
    using System;
    using Fensatix.Interact.Data.Contacts;

    class ContactImageSnapshot : ReadonlyContactImageData, CommonContactImageFormat
    {
        readonly string uniqueId;
        string serverId;
        readonly byte[] bytes;

        public ContactImageSnapshot(
            ContactImageParameters cipf)
        {
            ServerId = cipf.ServerImageId;

            uniqueId = cipf.UniqueId;
            // This allocates a new array of the same length; a null Bytes throws here.
            bytes = new Byte[cipf.Bytes.Length];
            Array.Copy(cipf.Bytes, bytes, cipf.Bytes.Length);
        }

        #region ReadonlyContactImageData Members

        /// <summary>
        /// An empty array counts as having no image.
        /// </summary>
        public Boolean HasImage => (0 < Bytes.Length);

        public String UniqueId => uniqueId;

        /// <summary>
        /// This is the only member that can change after construction.
        /// </summary>
        public String ServerId
        {
            get => serverId;
            set => serverId = value;
        }

        public Byte[] Bytes => bytes;

        #endregion
    }
}
