/*
 * Defines phone-protocol commands that turn their settings into framed byte messages and decide
 * which incoming events match them. Subclasses pass a command code to their base constructor, and
 * PCPCommand keeps that code only if the subclass's isValidCommand accepts it. Each ToBytes
 * override builds the tags it carries and hands them to the PCPCommand overloads. Those overloads
 * concatenate the tag bytes and wrap them in a two-byte header, a one-byte command code and a
 * fixed four-byte trailer. MatchesEvent overrides use HandleResponse or HandleCallStateEvent to
 * decide whether an event belongs to the command, recording the outcome in ResponseResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Fensatix.Interact.Phone;

namespace App
{
    #region Hold command
    /// <summary>
    /// Hold-button command whose payload is one SAID tag carrying the SAID string; the string
    /// constructor chains to the parameterless one, so the command code is set before SAID is
    /// assigned.
    /// </summary>
    class SaidCommand : Fensatix.Interact.Phone.PCPCommand
    {
        public SaidCommand() : base( Fensatix.Interact.Phone.Command.HoldButton ) { }
        public SaidCommand(string said) : this() { SAID = said; }

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.HoldButton == cmd; }
        public override byte[] ToBytes()
        {
            PCPTag t = new PCPTag(Tag.SAID) { String = SAID };    //< Hold button cmd currently uses this tag
            return base.ToBytes(t);
        }
    }
    #endregion
}
namespace App
{
    #region Host IP command
    /// <summary>
    /// Set-host-IP command whose frame carries one EventPort tag holding the address and port as
    /// text.
    /// </summary>
    class AddressCommand : Fensatix.Interact.Phone.PCPCommand
    {
        public AddressCommand() : base( Fensatix.Interact.Phone.Command.SetHostIP ) { }
        public AddressCommand(uint id) : this() { ID = id; }
        public AddressCommand(int port, System.Net.IPAddress ipAddress)
            : this() { Port = port; IPAddress = ipAddress; }

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.SetHostIP == cmd; }

        /// <summary>
        /// Callers outside the class hierarchy can only write these values, because both getters
        /// are protected.
        /// </summary>
        public int Port { protected get; set; }
        public System.Net.IPAddress IPAddress { protected get; set; }

        public override byte[] ToBytes()
        {
            // String concatenation joins the two with a colon, so port 5060 appends ":5060"; a
            // null IPAddress contributes an empty string, giving just ":5060".
            string address = IPAddress + ":" + Port;
            PCPTag t = new PCPTag(Tag.EventPort, address);
            return base.ToBytes(t);
        }
    }
    #endregion
}
namespace App
{
    #region Mute command
    /// <summary>
    /// Mute command carrying one SetBool tag whose boolean is the Muted flag passed to the
    /// constructor.
    /// </summary>
    class MuteCommand : Fensatix.Interact.Phone.PCPCommand
    {
        private bool muted;

        public MuteCommand(bool muted) : base(Fensatix.Interact.Phone.Command.Mute) { Muted = muted; }

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.Mute == cmd; }

        internal bool Muted
        {
            set { this.muted = value; }
            get { return muted; }
        }

        public override byte[] ToBytes()
        {
            PCPTag mute = new PCPTag(Tag.SetBool);
            mute.Boolean = Muted;
            return base.ToBytes(mute);
        }
    }
    #endregion
}
namespace App
{
    #region Call Contact command
    /// <summary>
    /// Call command carrying an optional call ID and contact extension
    /// </summary>
    class CallContactCommand : Fensatix.Interact.Phone.PCPCallCommand
    {
        private string contactExtension;

        public CallContactCommand() : this( (Fensatix.Interact.Phone.Call)null ) { }
        public CallContactCommand( Fensatix.Interact.Phone.Call call )
            : base( Fensatix.Interact.Phone.Command.CallContact, call )
        {
            // Clears ProcessEvents; because that setter only ORs into EventProcessingRequired,
            // this leaves that flag as the base constructor left it.
            ProcessEvents = false;
        }

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.CallContact == cmd; }

        public string ContactExtension
        {
            get { return contactExtension; }
            set { contactExtension = value; }
        }

        /// <summary>
        /// Matches a call error, a call-ended event, or a status event whose check against OFFERED
        /// succeeds; the rules are in HandleCallStateEvent.
        /// </summary>
        internal override bool MatchesEvent(Fensatix.Interact.Phone.PCPEvent e) { return HandleCallStateEvent( e, Fensatix.Interact.Phone.CallState.State.OFFERED ); }

        public override byte[] ToBytes()
        {
            // Both tags are optional: with no ID and an empty extension the array is empty, and
            // the frame carries only the header, command code and trailer.
            List<PCPTag> tags = new List<PCPTag>();

            if (ID.HasValue)
            {
                tags.Add( new PCPTag( Tag.CallCmdCallID, ID.Value ) );
            }

            if (!string.IsNullOrEmpty( ContactExtension ))
            {
                tags.Add( new PCPTag( Tag.ContactExt, ContactExtension ) );
            }

            return base.ToBytes( tags.ToArray() );
        }
    }
    #endregion
}
namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Base command that holds the command code, the result recorded by event matching and the two
    /// event-processing flags, and frames tag data into a byte message.
    /// </summary>
    public class PCPCommand : PCPBaseCmd
    {
        #region Static Fields
        /// <summary>
        /// Matches the length of MagicCookieTrailer and sizes the trailer slot at the end of every
        /// frame.
        /// </summary>
        public const int TrailerLength = 4;
        private const int CmdVersion = 1;
        /// <summary>
        /// Filled once by the static constructor and copied into the last four bytes of each frame
        /// the raw ToBytes overload builds.
        /// </summary>
        public static readonly byte[] MagicCookieTrailer;
        #endregion

        #region Fields
        private Command command;
        private CmdResult responseResult;
        private bool eventProcessingRequired;
        private bool processEvents;
        #endregion

        #region Constructors
        public PCPCommand() : this(Command.NULL) { }

        /// <summary>
        /// isValidCommand is virtual and runs here before any subclass constructor body, so
        /// overrides must depend only on the argument; a code they reject is stored as
        /// Command.NULL.
        /// </summary>
        public PCPCommand(Command cmd)
        {
            if (this.isValidCommand(cmd))
            {
                this.Command = cmd;
            }
            else
            {
                this.Command = Command.NULL;
            }

            // Initialize command members
            this.UniqueID = new CallID(); // Generate a unique command ID
            // Assigning false leaves EventProcessingRequired at its default false, because the
            // setter only ORs the value in.
            ProcessEvents = false;
        }
        #endregion

        #region Static Constructors
        /// <summary>
        /// Builds the trailer array once per type before its first use.
        /// </summary>
        static PCPCommand()
        {
            byte[] trailer = new byte[4];
            // Magic Cookie Value
            trailer[0] = 0xba;
            trailer[1] = 0xba;
            trailer[2] = 0xbe;
            trailer[3] = 0xbe;

            MagicCookieTrailer = trailer;
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Property for Command
        /// </summary>
        internal Command Command
        {
            get { return command; }
            set { command = value; }
        }

        /// <summary>
        /// Property for ResponseResult
        /// </summary>
        protected CmdResult ResponseResult
        {
            get { return responseResult; }
            set { responseResult = value; }
        }

        /// <summary>
        /// Flag to track command-specific event processing 
        /// </summary>
        internal virtual bool EventProcessingRequired { get { return eventProcessingRequired; } set { eventProcessingRequired = value; } }

        /// <summary>
        /// Flag that, when set, also marks the command as requiring event processing
        /// </summary>
        internal bool ProcessEvents
        {
            get { return processEvents; }
            // The OR makes the requirement sticky: setting true forces EventProcessingRequired to
            // true, and a later false does not clear it.
            set { processEvents = value; EventProcessingRequired |= value; }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Function to determine if the command type is supported by the command
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        protected virtual bool isValidCommand(Command cmd) { return true; }
        #endregion

        #region Public Methods
        public virtual byte[] ToBytes()
        {
            // The cast selects the private byte[] overload, producing a frame with no tag data.
            return this.ToBytes((byte[])null);
        }

        protected byte[] ToBytes(PCPTag tag)
        {
            // Serializes the one tag and frames its bytes directly, skipping the array
            // concatenation.
            return this.ToBytes(tag.ToBytes());
        }

        /// <summary>
        /// Works in two passes. The first serializes each tag and sums the lengths. The second
        /// copies the bytes back to back in argument order, so tags of 6 and 8 bytes give a 14-byte
        /// buffer with the second tag at offset 6. An empty array yields a frame with no tag data.
        /// </summary>
        protected byte[] ToBytes(params PCPTag[] tags)
        {
            int tags_bytes = 0;
            int tag_count = 0;
            byte[][] tagba = new byte[tags.Length][];

            foreach (PCPTag tag in tags)
            {
                tagba[tag_count] = tag.ToBytes();
                tags_bytes += tag.ToBytes().Length;
                ++tag_count;
            }

            byte[] tag_bytes = new byte[tags_bytes];

            tags_bytes = 0;
            tag_count = 0;
            for (tag_count = 0; tag_count < tags.Length; ++tag_count)
            {
                byte[] tmp_tag_bytes = tagba[tag_count];
                Array.Copy(tmp_tag_bytes, 0, tag_bytes, tags_bytes, tmp_tag_bytes.Length);
                tags_bytes += tmp_tag_bytes.Length;
            }

            return this.ToBytes(tag_bytes);
        }

        /// <summary>
        /// Bytes 0-1 come from a PacketHeader built with the payload count, byte 2 is the command
        /// code, tag data starts at byte 3 and the trailer fills the last four bytes. For 6 tag
        /// bytes the count is 8 and the array is 14 bytes: tags at 3-8, byte 9 left zero, trailer
        /// at 10-13.
        /// </summary>
        private byte[] ToBytes(byte[] tagData)
        {

            int hdr_length = 2;                                     // PCP Version + Command Code Length (2 Bytes)
            int tag_bytes = (tagData != null) ? tagData.Length : 0; // Tag Data Length in Bytes
            int hdr_pl_byte_count = 2 + tag_bytes;                  // Header Payload Length (2 Bytes)

            App.PacketHeader hdra = new App.PacketHeader(hdr_pl_byte_count);
            byte[] cmd_bytes = new byte[hdr_length + hdr_pl_byte_count + TrailerLength]; //< +4 Trailer

            // Only the first two bytes of the header's serialization are copied.
            Array.Copy(hdra.ToBytes(), cmd_bytes, hdr_length);
            
            // Populate Data Fields
            cmd_bytes[hdr_length] = (byte)this.Command;  // CMD Field (1 Byte)

            if (tagData != null)
            {
                Array.Copy(tagData, 0, cmd_bytes, hdr_length + 1, tag_bytes);
            }

            Array.Copy(MagicCookieTrailer, 0, cmd_bytes, hdr_length + hdr_pl_byte_count, TrailerLength);

            return cmd_bytes;

        }

        /// <summary>
        /// Generic implemenation that returns true
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        internal virtual bool MatchesEvent(PCPEvent e) { return true; }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Convenience method to apply standard rules for processing events
        /// </summary>
        /// <param name="e">Event object passed to MatchesEvent method</param>
        /// <param name="responseType">CallCommand specific response type</param>
        /// <param name="commandResult">Cmd Result to set when response type is matched</param>
        /// <returns>True if an event matches the command associated response type</returns>
        internal bool HandleResponse(PCPEvent e, Type responseType, CmdResult commandResult)
        {
            // A CallErrorEvent takes precedence and supplies its own result. Otherwise, only an
            // event whose exact runtime type equals responseType matches, so subclasses of it do
            // not, and an invalid match is recorded as InternalError. Any other event resets
            // ResponseResult to Unknown and returns false.
            bool ret = false;

            if (e is CallErrorEvent)  // May be used by more commands than currently expected
            {
                ResponseResult = ((CallErrorEvent)e).Result;
                ret = true;
            }
            else if (e.GetType() == responseType)
            {
                if (e.Valid) ResponseResult = commandResult;
                else ResponseResult = CmdResult.InternalError;
                ret = true;
            }
            else
            {
                ResponseResult = CmdResult.Unknown;
            }

            return ret;
        }

        /// <summary>
        /// Convenience method to apply standard rules for processing events
        /// </summary>
        /// <param name="e">Event object passed to MatchesEvent method</param>
        /// <param name="callState">Call state the command waits for</param>
        /// <returns>True if an event matches the command associated call state</returns>
        internal bool HandleCallStateEvent(PCPEvent e, CallState.State callState)
        {
            // Uses the same precedence as HandleResponse, with is checks instead of exact types: a
            // valid CallEndedEvent counts as Success, and for a CallStatusEvent both the match and
            // the result come from TryCheckState against the awaited state.
            bool ret = false;

            if (e is CallErrorEvent)  // May be used by more commands than currently expected
            {
                ResponseResult = ((CallErrorEvent)e).Result;
                ret = true;
            }
            else if (e is CallEndedEvent)
            {
                if (e.Valid) ResponseResult = CmdResult.Success;
                else ResponseResult = CmdResult.InternalError;
                ret = true;
            }
            else if (e is App.CallStatusEvent)
            {
                CmdResult cr;
                ret = ((App.CallStatusEvent)e).TryCheckState(callState, out cr);
                // ResponseResult takes the out value even when TryCheckState returns false.
                ResponseResult = cr;
            }
            else
            {
                ResponseResult = CmdResult.Unknown;
            }

            return ret;
        }
        #endregion
    }
    #region Conference Command
    /// <summary>
    /// Nested command whose UniqueID is replaced by the conference ID; its frame carries a single
    /// ConferenceID tag built from ID converted to uint.
    /// </summary>
    public class PCPConferenceCommand : PCPNestedCommand
    {
        #region Constructors
        public PCPConferenceCommand( Command cmd, CallID conferenceID, PCPCommand nextCmd = null ) : base( cmd, nextCmd ) => UniqueID = conferenceID;
        #endregion

        #region Public Methods
        /// <summary>
        /// Convert PCPConferenceCommand to byte Array for transmission to PCPServer
        /// </summary>
        /// <returns></returns>
        public override byte[] ToBytes()
        {
            PCPTag id = new PCPTag(Tag.ConferenceID, (uint)this.ID);
            return base.ToBytes(id);
        }
        #endregion
    }
    #endregion
}
namespace App
{
    #region Off Hold command
    /// <summary>
    /// Off-hold command with the same SAID-tag payload as the hold-button command, but the OffHold
    /// code.
    /// </summary>
    class SaidTextCommand : Fensatix.Interact.Phone.PCPCommand
    {
        public SaidTextCommand() : base( Fensatix.Interact.Phone.Command.OffHold ) { }
        public SaidTextCommand(string said) : this() { SAID = said; }

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.OffHold == cmd; }
        public override byte[] ToBytes()
        {
            PCPTag t = new PCPTag(Tag.SAID) { String = SAID };    //< Off Hold cmd currently uses this tag
            return base.ToBytes(t);
        }
    }
    #endregion
}
namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Station-settings command that sends an optional presence index and an optional
    /// do-not-disturb flag as tags; both constructors assign DND, so it starts non-null.
    /// </summary>
    public class SetStationCmd : PCPCommand
    {
        #region Constructors
        public SetStationCmd(bool dnd) : base(Command.SetStation) { DND = dnd; }
        public SetStationCmd(int presenceIndex, bool dnd) : this(dnd) { PresenceIdx = presenceIndex; }
        #endregion

        #region Protected Methods
        protected override bool isValidCommand(Command cmd) { return Command.SetStation == cmd; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Nullable so each setting can be left out of the message; if both are null, ToBytes
        /// returns an empty array with no header or trailer.
        /// </summary>
        public int? PresenceIdx { get; set; }
        public bool? DND { get; set; }
        #endregion

        #region Public Methods

        public override byte[] ToBytes()
        {
            // numParams sizes the array exactly, so no slot stays null, and the tag order is
            // presence index first, then DND.
            PCPTag[] tags;
            int tag_idx = 0;
            int numParams = 0;

            // Process parameters here
            if (this.PresenceIdx != null) ++numParams;
            if (this.DND != null) ++numParams;

            // Construct tag array
            if (numParams == 0) return new byte[0];

            tags = new PCPTag[numParams];

            if (this.PresenceIdx != null)
            {
                tags[tag_idx] = new PCPTag(Tag.BxPresenceStatusIndex);
                tags[tag_idx].UInt = (uint)this.PresenceIdx;
                ++tag_idx;
            }

            if (this.DND != null)
            {
                tags[tag_idx] = new PCPTag(Tag.BxPresenceDnd);
                tags[tag_idx].Boolean = (bool)this.DND;
            }

            return base.ToBytes(tags);
        }
        #endregion
    }
}
namespace App
{
    #region Outgoing Call command
    /// <summary>
    /// Petition to make outgoing call
    /// </summary>
    class CallStateCommand2 : Fensatix.Interact.Phone.PCPCallCommand
    {
        /// <summary>
        /// Outgoing-call command with no ToBytes override of its own, so serialization comes from
        /// PCPCallCommand; its MatchesEvent waits for OFFERED, as CallContactCommand's does.
        /// </summary>
        public CallStateCommand2( Fensatix.Interact.Phone.Call call = null,
                             Fensatix.Interact.Phone.PCPCommand nextCmd = null )
            : base(Fensatix.Interact.Phone.Command.NewOutCall, call, nextCmd)
        {
            ProcessEvents = false;
        }

        protected override bool isValidCommand(Fensatix.Interact.Phone.Command cmd) { return Fensatix.Interact.Phone.Command.NewOutCall == cmd; }

        internal override bool MatchesEvent(Fensatix.Interact.Phone.PCPEvent e) { return HandleCallStateEvent( e, Fensatix.Interact.Phone.CallState.State.OFFERED ); }

    }
    #endregion
}
namespace App
{
    #region Command w/ContactExt implementation
    /// <summary>
    /// Abstract base for nested commands tied to a line appearance. The constructor copies
    /// appearance.ID as the line identifier, so appearance must be non-null. It also turns on
    /// ProcessEvents, which marks event processing as required too.
    /// </summary>
    internal abstract class PfkCommandBase : PCPNestedCommand
    {
        #region Private Members
        private readonly string lineSaid;
        private int pfkIndex;
        #endregion

        #region Constructors
        protected PfkCommandBase( Command command, Appearance appearance ) : base( command ) { lineSaid = appearance.ID; ProcessEvents = true; }
        #endregion

        #region Private Properties
        private string LineSaid { get => lineSaid; }

        /// <summary>
        /// Subclasses can only set the index, and ToBytes reads it. It defaults to 0, so a
        /// LineIndex tag is sent unless a negative value is set.
        /// </summary>
        protected int PfkIndex
        {
            private get => pfkIndex;
            set => pfkIndex = value;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The tag order is fixed: ContactExt with the line identifier, then CallCmdCallID with ID
        /// (0 when ID is null), then LineIndex if PfkIndex &gt;= 0. PfkIndex 2 yields three tags,
        /// and -1 yields two.
        /// </summary>
        public override byte[] ToBytes()
        {
            // Populate Data Fields
            List<PCPTag> tags = new List<PCPTag>() { new PCPTag( Tag.ContactExt, LineSaid ), new PCPTag( Tag.CallCmdCallID, (uint)(ID ?? 0) ) };
            List<PCPTag> p = tags;

            if (PfkIndex >= 0)
            {
                p.Add( new PCPTag( Tag.LineIndex, (uint)PfkIndex ) );
            }

            return base.ToBytes( p.ToArray() );
        }

        /// <summary>
        /// Matches a CallErrorEvent or an event whose exact type is NewOutCallEvent; the latter is
        /// recorded as Success when valid.
        /// </summary>
        internal override bool MatchesEvent( PCPEvent e )
        {
            return HandleResponse( e, typeof( NewOutCallEvent ), CmdResult.Success );
        }
        #endregion
    }
    #endregion
}
