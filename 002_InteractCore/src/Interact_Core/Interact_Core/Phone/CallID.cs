using System.Threading;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Identifier of a call or of a PC/P command. The phone names calls by number;
    /// a new command takes the next number the client hands out.
    /// </summary>
    public class CallID
    {
        /// <summary>
        /// Id of the call that rings on a Bluetooth phone before the phone reports it
        /// </summary>
        public static readonly CallID BluetoothUnansweredCallId = new CallID(uint.MaxValue - 1);

        private static int lastGenerated;
        private readonly uint? value;

        /// <summary>
        /// A new, unique command id
        /// </summary>
        public CallID()
        {
            uint next = (uint)Interlocked.Increment(ref lastGenerated);
            if (next == 0 || next >= uint.MaxValue - 1)
            {
                Interlocked.Exchange(ref lastGenerated, 1);
                next = 1;
            }
            value = next;
        }

        public CallID(uint id)
        {
            value = id;
            HasCallerID = true;
        }

        /// <summary>
        /// The id was given (it names an existing call) rather than handed out for a new command
        /// </summary>
        public bool HasCallerID { get; private set; }

        public uint? Value
        {
            get { return value; }
        }

        /// <summary>
        /// True when the id names a call (0 is the blank id)
        /// </summary>
        public bool Valid
        {
            get { return value.HasValue && value.Value != 0; }
        }

        public override bool Equals(object obj)
        {
            CallID other = obj as CallID;
            return !ReferenceEquals(other, null) && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public static bool operator ==(CallID a, CallID b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.value == b.value;
        }

        public static bool operator !=(CallID a, CallID b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return value.HasValue ? value.Value.ToString() : string.Empty;
        }
    }
}
