/*
 * Defines the commands used to transfer calls. Transfer sends a call to a dialed number, and
 * TransferCall targets another Call by its ID; both share the cmdCallTransfer code through
 * TransferCmd. TransferSetupCmd is a separate cmdXferSetup command that holds the call to transfer
 * and the dial command for the consult call. Each constructor of the two transfer variants sets
 * ProcessEvents.
 */
using System;
using System.Collections.Generic;

namespace Fensatix.Interact.Phone
{

    public class Transfer : TransferCmd
    {
        private string transferNumber;
        private Call transferredCall;
        private bool useServerDialPlan;

        public Transfer(Call call, string number) : base(call)
        {
            TransferNumber = number;
            ProcessEvents = true;
        }

        public Transfer() : base()
        {
            ProcessEvents = true;
        }
        
        public string TransferNumber {
            get{return transferNumber;}
            set{transferNumber = value;}
        }
        
        public Call TransferredCall {
            get{return transferredCall;}
            set{transferredCall = value;}
        }

        public bool UseServerDialPlan {
            get {return useServerDialPlan;}
            set {useServerDialPlan = value;}
        }

        public override byte[] ToBytes() {
            var tags = new List<PCPTag>();
            // A null ID falls back to 1, so a command without a call ID still sends TransferCallId
            // = 1.
            tags.Add(new PCPTag(Tag.TransferCallId){UInt = ID.GetValueOrDefault(1)});
            tags.Add(new PCPTag(Tag.TelephoneNumber){String = TransferNumber});
            if (UseServerDialPlan) {
                // The dial-plan tag appears only when the flag is enabled; false is expressed by
                // leaving the tag out.
                tags.Add(new PCPTag(Tag.UseServerDialPlan) {Boolean = true });
            }
            return ToBytes(tags.ToArray());
        }
    }

    public class TransferCall : TransferCmd
    {
        private Call transferredCall;

        public TransferCall(Call call, Call transferCall) : base(call)
        {
            TransferredCall = transferCall;
            ProcessEvents = true;
        }

        public TransferCall() : base()
        {
            ProcessEvents = true;
        }

        public Call TransferredCall {
            get{return transferredCall;}
            set{transferredCall = value;}
        }

        public override byte[] ToBytes() {
            PCPTag[] tags = new PCPTag[2];
            tags[0] = new PCPTag(Tag.TransferDstCallId);
            // TransferredCall must be set, and both its ID and this command's ID must hold values
            // before serializing, or these reads throw. The parameterless constructor leaves
            // TransferredCall null, so it must be assigned first.
            tags[0].UInt = TransferredCall.ID.Value.Value;
            tags[1] = new PCPTag(Tag.TransferCallId);
            tags[1].UInt = ID.Value;

            return ToBytes(tags);
        }
    }

    #region TransferCmds
    public abstract class TransferCmd : PCPCallCommand
    {
        public TransferCmd() : this(null) {}

        public TransferCmd(Call call) : base(Command.cmdCallTransfer, call) {
        }

        protected override bool isValidCommand(Command cmd) {
            return cmd == Command.cmdCallTransfer;
        }
    }

    public class TransferSetupCmd : PCPCommand
    {
        private Call callToTransfer;

        public TransferSetupCmd(Call call) : base(Command.cmdXferSetup) {
            CallToTransfer = call;
        }

        protected override bool isValidCommand(Command cmd) {
            return cmd == Command.cmdXferSetup;
        }

        /// <summary>
        /// Internal, so only this assembly can read or replace the call to transfer.
        /// </summary>
        internal Call CallToTransfer {
            get {return callToTransfer;}
            set {callToTransfer = value;}
        }

        /// <summary>
        /// The digits of the consult call, sent once its line is seized
        /// </summary>
        internal PCPCommand DialCommand { get; set; }
    }
    #endregion
}
