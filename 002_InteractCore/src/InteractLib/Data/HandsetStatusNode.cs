using System;

namespace Fensatix.Interact.Data
{
    // STATUS NODE DEFINTION FOR HANDSETS (PHONES)
    public class HandsetStatusNode : StatusNode
    {
        public System.Nullable<System.Int16> Extension   // policy is that lower 8 bits for Handset,
                                                         // lower 10 bits for User
                                                         // upper bits for extentions 16 bits
        { get; private set; }
                                                         // but upper bits also used for tag value display
                                                         // 11 bits for precision up to 65535

        public String TagExtStr { get; private set; }     // tag value as string

        public String ExtensionStr       // for sake of consistency with Extension, which may
                                         //      remain null even if a tagged value is present
        {
            get { return Extension.HasValue ? Extension.Value.ToString() : TagExtStr; }

            set
            {
                TagExtStr = value;
                Extension = null;
            }
        }

        // construct with BLFID
        public HandsetStatusNode(BLFID id) : base(id) { DataInitialized = false; }

        // construct from a StatusNode
        public HandsetStatusNode(StatusNode node) : base(node) { }

        public override bool update(StatusNode node)
        {
            bool rc = base.update(node);

            if (DataInitialized)
            {
                if (node is HandsetStatusNode)
                {
                    string newExt = ((HandsetStatusNode)(node)).ExtensionStr;
    
                    if (ExtensionStr != newExt)
                    {
                        ExtensionStr = newExt;
                        rc = true;
                    }
                }
            }

            return rc;
        }

        protected override void copy(StatusNode node)
        {
            if (node is HandsetStatusNode)
            {
                Extension = (node as HandsetStatusNode).Extension;
            }

            base.copy(node);
        }

        protected override BLFTag parseTag(byte id, byte[] tagData)
        {
            BLFTag rc = null;

            switch ((BLFStatusTagID)id)
            {
                case BLFStatusTagID.SUPPORTED_UTIL:     // BLF Extension; override the base class version
                    {
                        if (tagData.Length == 2)
                        {
                            Extension = (Int16)generateUint(tagData, 0, 2);
                        }
                        break;
                    }

                case BLFStatusTagID.AUTH_NAME:          // Auth user name, is extension\0 for devices
                    {
                        TagExtStr = generateString(tagData);
                        break;
                    }
            }

            return rc;
        }
    }
}
