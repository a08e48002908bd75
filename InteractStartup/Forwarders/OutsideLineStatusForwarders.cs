namespace Singletons
{
    // Static forwarders of the outside line status nodes.

    /// <summary>node.Extension</summary>
    internal static class InstanceHolder1109
    {
        public static short? Call(Fensatix.Interact.Data.OutsideLineStatusNode node)
        {
            return node.Extension;
        }

        public static short? Invoke(Fensatix.Interact.Data.OutsideLineStatusNode node)
        {
            return node.Extension;
        }
    }

    /// <summary>node.Extension = extension, through its private setter</summary>
    internal static class SoundBank
    {
        public static void Call(Fensatix.Interact.Data.OutsideLineStatusNode node, short? extension)
        {
            NonPublicMember.Set(typeof(Fensatix.Interact.Data.OutsideLineStatusNode), node, "Extension", extension);
        }
    }
}
