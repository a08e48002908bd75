using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using IPCInterface;
using GlobalResources = OutlookPresenceSyncAddIn.Properties.Resources;

namespace OutlookAddins
{
    /// <summary>
    /// The settings dialog: whether appointments set the Fensatix presence, and which presence the default setting stands for.
    /// </summary>
    public class AppointmentSyncSettings : Form
    {
        private readonly PresenceSettings _settings;

        private CheckBox chkEnabled;
        private Label lblDefault;
        private ComboBox cboDefault;
        private Button btnOk;
        private Button btnCancel;

        public AppointmentSyncSettings(PresenceSettings settings)
        {
            _settings = settings;
            InitializeComponent();
            foreach (OutlookPresenceSetting setting in PresenceInfoMapper.SettingSelections)
            {
                cboDefault.Items.Add(PresenceInfoMapper.LabelForSetting(setting));
            }
        }

        /// <summary>
        /// Places the dialog over the centre of the given window.
        /// </summary>
        public void CenterOn(IntPtr windowHandle)
        {
            Rectangle bounds;
            try
            {
                if (windowHandle == IntPtr.Zero || !GetWindowRect(windowHandle, out Rect rect))
                {
                    StartPosition = FormStartPosition.CenterScreen;
                    return;
                }
                bounds = Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                StartPosition = FormStartPosition.CenterScreen;
                return;
            }
            StartPosition = FormStartPosition.Manual;
            Location = new Point(bounds.Left + (bounds.Width - Width) / 2, bounds.Top + (bounds.Height - Height) / 2);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                chkEnabled.Checked = _settings.AppointmentSyncEnabled.GetValue();
                int index = PresenceInfoMapper.SettingSelections.IndexOf(_settings.DefaultPresenceSetting.GetValue());
                cboDefault.SelectedIndex = index >= 0 ? index : PresenceInfoMapper.SettingSelections.IndexOf(OutlookPresenceSetting.InOffice);
                UpdateEnabled();
            }
            base.OnVisibleChanged(e);
        }

        private void OnOkClicked(object sender, EventArgs e)
        {
            _settings.AppointmentSyncEnabled.SetValue(chkEnabled.Checked);
            _settings.DefaultPresenceSetting.SetValue(PresenceInfoMapper.SettingSelections[cboDefault.SelectedIndex]);
        }

        private void UpdateEnabled()
        {
            lblDefault.Enabled = chkEnabled.Checked;
            cboDefault.Enabled = chkEnabled.Checked;
        }

        private void InitializeComponent()
        {
            chkEnabled = new CheckBox();
            lblDefault = new Label();
            cboDefault = new ComboBox();
            btnOk = new Button();
            btnCancel = new Button();
            SuspendLayout();

            // chkEnabled
            chkEnabled.AutoSize = true;
            chkEnabled.Location = new Point(12, 12);
            chkEnabled.Name = "chkEnabled";
            chkEnabled.Text = "Set my Fensatix presence from my calendar appointments";
            chkEnabled.CheckedChanged += (sender, e) => UpdateEnabled();

            // lblDefault
            lblDefault.AutoSize = true;
            lblDefault.Location = new Point(12, 46);
            lblDefault.Name = "lblDefault";
            lblDefault.Text = "Default presence for appointments:";

            // cboDefault
            cboDefault.DropDownStyle = ComboBoxStyle.DropDownList;
            cboDefault.Location = new Point(12, 66);
            cboDefault.Name = "cboDefault";
            cboDefault.Size = new Size(336, 21);

            // btnOk
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(192, 104);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(75, 23);
            btnOk.Text = "OK";
            btnOk.Click += OnOkClicked;

            // btnCancel
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(273, 104);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Cancel";

            // AppointmentSyncSettings
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new Size(360, 139);
            Controls.Add(chkEnabled);
            Controls.Add(lblDefault);
            Controls.Add(cboDefault);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AppointmentSyncSettings";
            ShowInTaskbar = false;
            Text = GlobalResources.DefaultSelectionScreentip;
            ResumeLayout(false);
            PerformLayout();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct Rect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out Rect lpRect);
    }
}
