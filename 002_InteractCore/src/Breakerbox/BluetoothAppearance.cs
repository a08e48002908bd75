using System;
using Fensatix.Utility;
using Fensatix.ComLib;
using Fensatix.Interact.UI;
using System.Collections.Generic;
using System.Linq;
using Fensatix.Interact.Phone.Models;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Ring appearance representing the Bluetooth link to the tablet
    /// </summary>
    public class BluetoothAppearance : RingAppearance
    {
        #region Private fields

        /// <summary>
        /// List of devices
        /// </summary>
        private List<BluetoothDeviceJson> _DeviceList = new List<BluetoothDeviceJson>();

        /// <summary>
        /// State of whether Bluetooth calls should be routed to the Fensatix
        /// </summary>
        private bool _Visible = false;

        #endregion // Private fields

        #region Events

        /// <summary>
        /// Notify subscribers that the device list or a device's state has changed
        /// </summary>
        public event EventHandler DeviceInfoChanged;

        /// <summary>
        /// Raised when a connection report names a device missing from the current list.
        /// </summary>
        public event EventHandler NeedNewConfigInfo;

        /// <summary>
        /// Notify subscribers that there is an incoming bluetooth call
        /// </summary>
        public event EventHandler<BluetoothCallInfo> NewCall;

        /// <summary>
        /// Notification that the call initiated by the tablet has ended
        /// </summary>
        public event EventHandler EndCall;

        /// <summary>
        /// Notification of the user's request to attach the tablet to the currently active call
        /// </summary>
        public event EventHandler SendAttachToCall;

        #endregion // Events

        #region Constructor

        public BluetoothAppearance(PfkTypeJson fields) : base(fields, fields.LinkedExtensionNo != 0)
        {
            // A nonzero linked extension makes the appearance inbound-only and initially visible;
            // tablet reports in UpdateEnabledState can change visibility later.
            InboundOnly = (fields.LinkedExtensionNo != 0);

            _Visible = fields.LinkedExtensionNo != 0;
        }

        #endregion // Constructor

        #region Properties

        public override string Name { get { return "Bluetooth"; } }
        public override string ID { get { return "Bluetooth"; } }

        public override string DisplayName
        {
            get
            {
                // Shows the first connected device in list order. The fallback also applies when
                // that device's Name is null.
                return _DeviceList.Where(device => device.Connected)
                                                    .Select(device => device.Name)
                                                    .FirstOrDefault() ?? UIStrings.Bluetooth_Disconnected;
            }
        }

        public override bool Visible
        {
            get { return _Visible; }
        }

        public override bool Enabled
        {
            // An empty list, or one with no connected device, disables the appearance.
            get { return _DeviceList.Any(device => device.Connected); }
        }

        public override bool RequiresPfkIndex
        {
            get { return false; }
        }

        #endregion // Properties

        #region Public methods

        public void UpdateDeviceList(List<BluetoothDeviceJson> deviceList)
        {
            // The list is kept by reference, so UpdateConnectionInfo later changes the Connected
            // flag on the caller's own device objects.
            _DeviceList = deviceList;
            this.DeviceInfoChanged?.Invoke(this, EventArgs.Empty); 
        }

        public void UpdateConnectionInfo(BluetoothConnectionJson info)
        {
            // A report for an address not in the list is dropped, not added; the owner must
            // refresh the list through UpdateDeviceList, and the report is not replayed
            // afterwards.
            var device = _DeviceList.FirstOrDefault(d => d.Address == info.Address);
            if (device == null)
            {
                Trace.Instance.TraceVerbose("Device not found in device list, need to refresh: " + info.Address);
                this.NeedNewConfigInfo?.Invoke(this, EventArgs.Empty);
                return;
            }

            // Repeated reports of the same state raise no event, so subscribers only hear about
            // real transitions.
            if (device.Connected == info.Connected)
            {
                return;
            }

            device.Connected = info.Connected;
            this.DeviceInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        public void UpdateEnabledState(BluetoothEnabledJson info)
        {
            // The tablet's enabled flag drives Visible, and an unchanged value raises no event.
            if (info.Enabled == _Visible)
            { return; }

            _Visible = info.Enabled;

            this.DeviceInfoChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The tablet reports that a Phone application call has started or ended
        /// </summary>
        public void OnActiveCall(BluetoothActiveCallJson info)
        {
            if (info.IsActive)
            {
                this.NewCall?.Invoke(this, new BluetoothCallInfo(info.CallerId));
            }
            else
            {
                this.EndCall?.Invoke(this, EventArgs.Empty);
            }
        }
        
        /// <summary>
        /// Send back a signal to the Phone monitoring this user's call that the user wants to attach the PC to the call
        /// </summary>
        public void AttachCall()
        {
            this.SendAttachToCall?.Invoke(this, EventArgs.Empty);
        }

        #endregion // Public methods
    }

    #region Public helper classes
   
    /// <summary>
    /// Class used to transmit bluetooth call info; it currently carries only the caller id
    /// </summary>
    public class BluetoothCallInfo
    {
        private readonly string _CallerId;

        public BluetoothCallInfo(string callerId)
        {
            _CallerId = callerId;
        }

        public string CallerId { get { return _CallerId; } }
    }

    #endregion // Public helper classes
}
