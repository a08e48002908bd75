using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI.Invoke;
using Fensatix.Interact.Server;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// The user's own state on the status bar's menu panel: do not disturb, mute, presence (named by the
    /// server's presence legend) and ACD busy reason. Each shows what the server sends back.
    /// </summary>
    public partial class StatusBar
    {
        private CheckedDNDButtonX _DndButton;
        private CheckedDNDButtonX _MuteButton;
        private ComboBox _PresenceList;
        private ComboBox _BusyReasonList;
        private Phone.Phone _Phone;
        private bool _ShowingState;

        /// <summary>The phone whose state the bar shows and sets.</summary>
        public Phone.Phone Phone
        {
            get { return _Phone; }
            set
            {
                _Phone = value;
                if (_Phone == null)
                    return;
                _Phone.DNDUpdated += (sender, dndOn) => this.UI(() => _DndButton.Checked = dndOn);
                _Phone.PresenceUpdated += (sender, presenceIndex) => this.UI(() => ShowState(_PresenceList, presenceIndex));
                _Phone.MuteEnableUpdate += (sender, enable) => this.BeginInvokeIfRequired(() => _MuteButton.Checked = _Phone.CurrentCall?.Mute ?? _MuteButton.Checked);
                _DndButton.Checked = _Phone.DoNotDisturbEnabled;
                ThreadPool.QueueUserWorkItem(state => LoadPresenceLegend());
            }
        }

        private void InitializeUserState()
        {
            _DndButton = new CheckedDNDButtonX { Name = "_DndButton", Text = StatusBarResources.DoNotDisturb, Size = new Size(130, 27), Location = new Point(2, 2) };
            _MuteButton = new CheckedDNDButtonX { Name = "_MuteButton", Text = StatusBarResources.Mute, Size = new Size(80, 27), Location = new Point(136, 2) };
            _PresenceList = new ComboBox { Name = "_PresenceList", DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(150, 27), Location = new Point(222, 4) };
            _BusyReasonList = new ComboBox { Name = "_BusyReasonList", DropDownStyle = ComboBoxStyle.DropDownList, Size = new Size(150, 27), Location = new Point(378, 4) };
            _DndButton.Click += (sender, e) => _Phone?.setDND(!_DndButton.Checked);
            _MuteButton.Click += (sender, e) =>
            {
                if (_Phone == null)
                    return;
                _MuteButton.Checked = !_MuteButton.Checked;
                _Phone.setMute(_MuteButton.Checked);
            };
            _PresenceList.SelectedIndexChanged += PresenceList_SelectedIndexChanged;
            _BusyReasonList.DropDown += (sender, e) => FillBusyReasons();
            _BusyReasonList.SelectedIndexChanged += BusyReasonList_SelectedIndexChanged;
            FillBusyReasons();
            _MenuPanel.Controls.AddRange(new Control[] { _DndButton, _MuteButton, _PresenceList, _BusyReasonList });
            QueueManager.Instance.QueueUpdate += (sender, queue) => this.BeginInvokeIfRequired(() => ShowState(_BusyReasonList, BusyReasonItem(QueueManager.Instance.CurrentBusyReason)));
        }

        /// <summary>The presences of the user, named by the server's BLF user legend.</summary>
        private void LoadPresenceLegend()
        {
            try
            {
                FensatixServer sr = ServerManager.Instance.Server;
                var legend = new BLFUserLegendRequest();
                sr.Invoke(delegate (AuthenticationErrorHandler aeh)
                {
                    if (legend.Initialize(sr.Credentials))
                        legend.Invoke(aeh);
                });
                string userName = sr.CurrentUser == null ? null : sr.CurrentUser.Name.Uid;
                LegendData mine = legend.UserPresenceList.FirstOrDefault(ld => ld.name == userName);
                string[] presences = mine.presences ?? legend.UserPresenceList.Select(ld => ld.presences).FirstOrDefault() ?? new string[0];
                this.UI(() =>
                {
                    _ShowingState = true;
                    _PresenceList.Items.Clear();
                    _PresenceList.Items.AddRange(presences);
                    _ShowingState = false;
                    ShowState(_PresenceList, _Phone.CurrentPresence);
                });
            }
            catch (Exception ex)
            {
                Trace.Instance.writeException(ex);
            }
        }

        private void PresenceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int presence = _PresenceList.SelectedIndex;
            if (_ShowingState || _Phone == null || presence < 0)
                return;
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (!_Phone.SetPresence(presence))
                    this.UI(() => ShowState(_PresenceList, _Phone.CurrentPresence));
            });
        }

        /// <summary>"Available", then the phone's ACD busy reasons.</summary>
        private void FillBusyReasons()
        {
            IList<string> reasons = ACDBusyReasons.Reasons;
            if (_BusyReasonList.Items.Count == reasons.Count + 1)
                return;
            int selected = _BusyReasonList.SelectedIndex;
            _ShowingState = true;
            _BusyReasonList.Items.Clear();
            _BusyReasonList.Items.Add(StatusBarResources.Available);
            _BusyReasonList.Items.AddRange(reasons.ToArray());
            _BusyReasonList.SelectedIndex = Math.Max(0, Math.Min(selected, reasons.Count));
            _ShowingState = false;
        }

        private void BusyReasonList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int item = _BusyReasonList.SelectedIndex;
            if (_ShowingState || _Phone == null || item < 0)
                return;
            _Phone.SetBusyReason(item == 0 ? 0 : ACDBusyReasons.BusyReasonIndex + item - 1);
        }

        private static int BusyReasonItem(int reason)
        {
            return reason <= 0 ? 0 : reason - ACDBusyReasons.BusyReasonIndex + 1;
        }

        /// <summary>Selects what the server sent without sending it back.</summary>
        private void ShowState(ComboBox list, int index)
        {
            if (list == _BusyReasonList)
                FillBusyReasons();
            if (index < 0 || index >= list.Items.Count || list.SelectedIndex == index)
                return;
            _ShowingState = true;
            list.SelectedIndex = index;
            _ShowingState = false;
        }
    }
}
