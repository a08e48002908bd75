using Fensatix.Interact.Data.Contacts.Interfaces;

namespace Fensatix.Interact.Data.Contacts
{
    public class ContactImageParameters : CommonContactImageFormat
    {
        /// <summary>
        /// Bytes of the image
        /// </summary>
        private byte[] bytes;

        /// <summary>
        /// An image is unique. Once the ReadOnly data object has changed the unique Id changes.
        /// When comparing contacts underlying image data for differences this can be used to check for differences.
        /// </summary>
        private string uniqueId;

        /// <summary>
        /// The id of the image on the phone system.  When the system sends out update commands this must match or the update will be ignored.
        /// Added so that only contacts, who's images have changed get requeried.  Typically bandwidth won't be an issue.
        /// </summary>
        private string serverImageId;

        public ContactImageParameters()
        {
        }

        public byte[] Bytes
        {
            get => bytes;
            set => bytes = value;
        }

        public string UniqueId
        {
            get => uniqueId;
            set => uniqueId = value;
        }

        public string Description { get; set; }

        public string ServerImageId
        {
            get => serverImageId;
            set => serverImageId = value;
        }

        public override string ToString()
        {
            return string.Format("Parms(id: short: {0}, unique: {1}, bytes: {2})", ServerImageId, UniqueId, Bytes?.Length);
        }
    }

    public class NullContactImageParameters : ContactImageParameters
    {
        public static readonly NullContactImageParameters Instance = new NullContactImageParameters();

        private NullContactImageParameters()
        {
            Bytes = new byte[0];
        }
    }
}
