namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Result code of a PC/P command, as the phone returns it in the Result tag.
    /// 0 is success; the two highest values are set by the client itself.
    /// </summary>
    public class CmdResult
    {
        public static readonly CmdResult ErrNone = new CmdResult(0);
        public static readonly CmdResult Success = ErrNone;
        public static readonly CmdResult InternalError = new CmdResult(uint.MaxValue - 1);
        public static readonly CmdResult Unknown = new CmdResult(uint.MaxValue);

        private readonly uint value;

        public CmdResult(uint value)
        {
            this.value = value;
        }

        public uint Value
        {
            get { return value; }
        }

        public static implicit operator uint(CmdResult result)
        {
            return result == null ? Unknown.value : result.value;
        }

        public static bool operator ==(CmdResult a, CmdResult b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.value == b.value;
        }

        public static bool operator !=(CmdResult a, CmdResult b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            CmdResult other = obj as CmdResult;
            return !ReferenceEquals(other, null) && other.value == value;
        }

        public override int GetHashCode()
        {
            return (int)value;
        }

        public override string ToString()
        {
            if (value == ErrNone.value)
                return "Success";
            if (value == InternalError.value)
                return "InternalError";
            if (value == Unknown.value)
                return "Unknown";
            return "Error " + value;
        }
    }
}
