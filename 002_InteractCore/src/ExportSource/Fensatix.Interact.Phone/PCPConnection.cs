using System;
using System.Net;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Handles a PC/P event; true when the event was taken
    /// </summary>
    public delegate bool PhoneEventHandler(object sender, PCPEvent ev);

    /// <summary>
    /// The connection to the phone closed or the phone asked the client to stop
    /// </summary>
    public delegate void ShutdownEventHandler(object sender, PhoneShutdownEventArgs e);

    /// <summary>
    /// The PC/P connection to the phone system: commands out, events in.
    /// </summary>
    public interface PCPConnection
    {
        event PhoneEventHandler PhoneUpdate;
        event PhoneEventHandler ACDUpdate;
        event ShutdownEventHandler DisconnectHandler;
        event ConnectionEventHandler ConnectionNotifyHandler;
        event EventHandler ContactsUpdated;
        event EventHandler<byte[]> BlfReceived;
        event EventHandler ReconfigureReceived;
        event EventHandler<int> RebootTimerUpdate;

        bool IsConnected { get; }
        bool IsPhoneAlreadyInUse { get; }
        bool IsSoftphoneHandset { get; }

        /// <summary>
        /// True when the phone is the Vortex/Verge kind (its parameters name that model)
        /// </summary>
        bool? IsVortexCompatible { get; }

        IPAddress IPAddress { get; }
        int Port { get; }
        ACDLoginCommand ACDLoginCmd { get; }
        AuthReason WelcomeFailureCode { get; set; }
        PfkAndAppearanceConfiguration Configuration { get; }
        PhoneParameters Parameters { get; }
        bool SimulateDisconnect { set; }

        int Send(PCPCommand cmd);
        void SetPingTime(int timeInSeconds);
        void StartProcessingEvents();
        void Disconnect(bool shutdown);
        bool Reconnect();
        void ClearAcdState();
        void ShutdownPhoneApps();
    }
}
