using System;
using System.Reflection;
using System.Reflection.Emit;
using Fensatix.Interact.Data;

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

    /// <summary>base.copy(node): the status node's own copy, called past the override that calls it</summary>
    internal static class VetchMarker
    {
        private static readonly Action<StatusNode, StatusNode> baseCopy = CreateBaseCopy();

        public static void Call(StatusNode node, StatusNode from)
        {
            baseCopy(node, from);
        }

        private static Action<StatusNode, StatusNode> CreateBaseCopy()
        {
            MethodInfo copy = typeof(StatusNode).GetMethod("copy", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(StatusNode) }, null);
            var method = new DynamicMethod("StatusNode_copy", null, new[] { typeof(StatusNode), typeof(StatusNode) }, typeof(StatusNode), true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Call, copy);
            il.Emit(OpCodes.Ret);
            return (Action<StatusNode, StatusNode>)method.CreateDelegate(typeof(Action<StatusNode, StatusNode>));
        }
    }
}
