using System;
using Microsoft.WindowsAPICodePack.Shell;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;
using Fensatix.Utility;

namespace Fensatix.Interact.Data
{
    public class Handset
    {
        public const ushort UnassignedPort = 0;

        // temporarily hang on to unchanged values so changes can be easily discerned
        internal string OriginalExtension { get; set; }     // protected until or unless it's decided to
                                                            // make this change composite for the configTool
        internal string OriginalOwner { get; private set; } // protected until or unless it's decided to make
                                                            // this change composite for the configTool
        private string OriginalDescription { get; set; }    // protected until or unless it's decided to make
                                                            // this change composite for the configTool.
        private string OriginalCallerID { get; set; }
        internal bool HasChanges { get { return StateChanged || DndChanged; } }
        private bool StateChanged { get; set; }
        private bool DndChanged { get; set; }
        internal bool OwnerChanged { get { return Owner != OriginalOwner; } }

        public BLFID ID { get; private set; }              // handset (i.e., phone) node ID
                                                           // private to the class so it can't be changed

        internal string Extension { get; set; }            // allows Unknown status nodes
                                                           // class internal so changes are communicated beyond
                                                           //    the handset class
        internal string Owner { get; set; }                // User "name.uid" initially the original owner then changed
                                                           // when user is deleted or changed by the phone move/swap interface
                                                           // class internal so changes are communicated beyond
                                                           //    the handset class
        internal bool BlfSupported { get; set; }
        internal bool DND { get; set; }
        internal UserState State { get; set; }
        internal bool Assigned { get; set; }      // was the handset associated with a user initially?
        internal bool HasNoOwner { get { return Owner != null ? Owner.Equals(String.Empty) : true; } }
        private string callerIDNum { get; set; }           // the number part of the caller ID: description <callerIDNum>
        public string Description { get; set; }            // the description part of the caller ID: description <callerIDNum>

        public Handset()
        {
            State = UserState.Unknown;
            ClearChanges();
        }

        public Handset(BLFID id, string descript, string origOwner, string isBLFSupported, string callerID)
        {
            ID = id;

            OriginalDescription = Description = descript;

            OriginalOwner = Owner = origOwner;

            OriginalCallerID = callerIDNum = callerID;

            BlfSupported = convertBlfSupportString(isBLFSupported);

            Assigned = (OriginalOwner != null && OriginalOwner != String.Empty) ? true : false;
        }

        private static bool convertBlfSupportString(string info)
        {
            if (info == "0")
            {
                return false;
            }
            else if (info == "1")
            {
                return true;
            }
            else
            {
                bool temp;
                try
                {
                    temp = bool.Parse(info);
                }
                catch (FormatException)
                {
                    temp = info.Equals("1") ? true : false;
                }

                return temp;
            }
        }

        public override bool Equals(object obj)
        {
            Handset h = obj as Handset;
            if (null != h)
            {
                return ID.ID == h.ID.ID;
            }
            else
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return (int)ID.ID;
        }

        // clears the state to Unregistered before the next status call but tells
        // the caller whether its value has changed
        public bool Reset()
        {
            if (StateChanged = State > UserState.Unregistered)
            {
                State = UserState.Unregistered;
            }

            if (DND)
            {
                DND = false;
                DndChanged = true;
            }

            return HasChanges;
        }

        internal bool ApplyStatus(StatusNode node)
        {
            if (node is HandsetStatusNode)
            {
                Trace log = Trace.Instance;
                HandsetStatusNode hsNode = node as HandsetStatusNode;
                if (ID.Equals(hsNode.ID))
                {
                    // Update the extension
                    Extension = hsNode.ExtensionStr;

                    // Update the state
                    UserState nodeUserState = UserStateMgr.ToUserState(hsNode.State);
                    if (nodeUserState != State)
                    {

                        if (State != UserState.Talking ||
                            (   State == UserState.Talking &&
                                nodeUserState != UserState.Ringing) )
                        {
                            State = nodeUserState;
                            StateChanged = true;
                        }
                        else
                        {
                            log.TraceVerbose(String.Format("{0},{1} Talking->Ringing not processed", State, nodeUserState));
                        }
                    }

                    // update the DND setting
                    if (hsNode.IsDND != DND)
                    {
                        DND = hsNode.IsDND;
                        DndChanged = true;
                    }
                }
                else
                {
                    log.TraceVerbose(String.Format("Ignoring status node for ID {0}. Handset ID: {1}",
                        ID.ID,
                        hsNode.ID.ID));
                }
            }

            return HasChanges;
        }

        public void ClearChanges()
        {
            StateChanged = false;
            DndChanged = false;
        }

        internal void SetExtension(string newExten)
        {
            Extension = OriginalExtension = newExten;
        }

        internal void AssignUser(User newOwner)
        {
            if (newOwner != null)
            {
                Assigned = true;
                if (newOwner.Name.Uid != OriginalOwner)
                {
                    Extension = newOwner.Extension;
                    Owner = newOwner.Name.Uid;
                    Description = newOwner.FullName;
                    callerIDNum = Extension;
                }
                else
                {
                    revertOwner();
                }
            }
            else
            {
                Assigned = false;
                revertOwner();
            }
        }

        private void revertOwner()
        {
            Extension = OriginalExtension;
            Owner = OriginalOwner;
            Description = OriginalDescription;
            callerIDNum = OriginalCallerID;
        }
    }

    public class HandsetEventArgs : EventArgs
    {
        private Handset _handset;
        public HandsetEventArgs(Handset handset)
        {
            Handset = handset;
        }

        public Handset Handset
        {
            get { return _handset; }
            set { _handset = value; }
        }
    }
}
