using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Fensatix.Interact.Threading;

namespace Fensatix.Interact.BLF
{
    /// <summary>
    /// The local network as the BLF connection needs it: the address (and mask) the server is reached from,
    /// and the threads that serve the connection's listeners.
    /// </summary>
    public static class NetworkUtility
    {
        /// <summary>
        /// Makes the threads that serve the listeners restarted on a network change.
        /// </summary>
        public static class NetworkChangeThread
        {
            public static SerializedExecutionThread CreateOwnedThread(string name)
            {
                return new SerializedExecutionThread(name);
            }
        }

        /// <summary>
        /// Finds the local IPv4 address (and its mask) the server is reached from: one on the server's subnet,
        /// else the first of a working interface. False when the computer has no IPv4 address.
        /// </summary>
        public static bool HasIPAddress(IPAddress server, out IPAddress address, out IPAddress mask)
        {
            address = null;
            mask = null;
            if (server != null && IPAddress.IsLoopback(server))
            {
                address = IPAddress.Loopback;
                mask = IPAddress.Parse("255.0.0.0");
                return true;
            }

            foreach (NetworkInterface networkInterface in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (networkInterface.OperationalStatus != OperationalStatus.Up || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                foreach (UnicastIPAddressInformation unicast in networkInterface.GetIPProperties().UnicastAddresses)
                {
                    if (unicast.Address.AddressFamily != AddressFamily.InterNetwork)
                        continue;
                    IPAddress unicastMask = unicast.IPv4Mask ?? IPAddress.Any;
                    if (address == null)
                    {
                        address = unicast.Address;
                        mask = unicastMask;
                    }
                    if (server != null && SameSubnet(unicast.Address, server, unicastMask))
                    {
                        address = unicast.Address;
                        mask = unicastMask;
                        return true;
                    }
                }
            }
            return address != null;
        }

        private static bool SameSubnet(IPAddress a, IPAddress b, IPAddress mask)
        {
            byte[] first = a.GetAddressBytes();
            byte[] second = b.GetAddressBytes();
            byte[] bits = mask.GetAddressBytes();
            if (first.Length != second.Length || first.Length != bits.Length)
                return false;
            for (int i = 0; i < first.Length; i++)
            {
                if ((first[i] & bits[i]) != (second[i] & bits[i]))
                    return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Names of the client's network threads.
    /// </summary>
    public static class Client
    {
        public const string UDP_LISTENER_NAME = "UDP BLF listener";
    }

    /// <summary>
    /// Limits shared by the client's threads.
    /// </summary>
    public static class ALCommon
    {
        /// <summary>
        /// How long a stopping thread is waited for, in milliseconds.
        /// </summary>
        public const int THREAD_JOIN_TIMEOUT = 5000;
    }

    /// <summary>
    /// The listener threads' calls on a serialized execution thread.
    /// </summary>
    public static class SerializedExecutionThreadExtensions
    {
        /// <summary>
        /// Waits for the queued work to finish, then ends the thread.
        /// </summary>
        public static void Join(this SerializedExecutionThread thread)
        {
            thread.WaitAndDispose(ALCommon.THREAD_JOIN_TIMEOUT);
        }

        /// <summary>
        /// Queues the action on the thread.
        /// </summary>
        public static void Invoke(this SerializedExecutionThread thread, Action action)
        {
            thread.ExecAsync(action);
        }
    }
}
