/*
 * Builds the click-to-dial settings section, a panel that lets the user choose whether a Lync call
 * is made, whether to close on completion, and which contact endpoint to dial. The user's choices
 * are written straight back into a shared SyncConfigurationElement. The endpoint combo box shows
 * localized strings, and a dictionary turns each string into a ContactEndpointType and back again.
 * Control enablement follows whether Lync is running. When Lync is not running, the section
 * subscribes to FensatixInterop.LyncRemoved so it can re-evaluate later. The section's height is
 * worked out from where a dummy panel sits.
 */
using DevComponents.DotNetBar.Controls;
using Microsoft.Lync.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Fensatix.Interact.Properties;
using Fensatix.Interact.Framework;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    /// <summary>
    /// Section header for the Click To Dial options
    /// </summary>
    public partial class SyncClickToDial : ExpandableSettingsSection
    {
        #region <<<<--------- DATA --------->>>>

        /// <summary>
        /// Stays null until SetControlsFromConfigurationElement runs, and both change handlers
        /// write into it, so that method must be called before the user edits anything.
        /// </summary>
        SyncConfigurationElement m_config;
        /// <summary>
        /// Keys are the localized display strings and values are the endpoint types. If two
        /// resource strings were equal, the collection initializer would throw while the control is
        /// being built.
        /// </summary>
        readonly Dictionary<string, ContactEndpointType> m_dEndpointMap = new Dictionary<string, ContactEndpointType>()
            {
                { Resources.Lync_Work, ContactEndpointType.Work },
                { Resources.Lync_Cell, ContactEndpointType.Cell },
                { Resources.Lync_Home, ContactEndpointType.Home },
                { Resources.Lync_Custom, ContactEndpointType.Custom }
            };

        #endregion <<<<--- END DATA ---->>>>

        #region <<<<--- CONSTRUCTOR ---->>>>

        /// <summary>
        /// Creates a new section
        /// </summary>
        public SyncClickToDial()
        {
            InitializeComponent();
            SetLabels();
            // Handlers are attached after the combo box items are added by SetLabels.
            SetEvents();
        }

        #endregion <<<<--- END CONSTRUCTOR ---->>>>

        #region <<<<----- PROPERTIES ------>>>>

        /// <summary>
        /// Sub class must provide a unique section id
        /// </summary>
        protected override string SectionId
        {
            get { return Resources.ExpandableSettingsSectionId_ClickToDial; }
        }

        #endregion <<<<--- END PROPERTIES ---->>>>

        #region <<<<------ EVENTS ------->>>>

        /// <summary>
        /// Sets the labels
        /// </summary>
        void SetLabels()
        {
            lblDefaultClickToDial.Text = Resources.SyncOptions_DefaultClickToDial;
            chkMakeLyncCall.Text = Resources.SyncOptions_MakeLyncCall;
            chkCloseOnCompletion.Text = Resources.SyncOptions_CloseOnCompletion;

            lblDefaultClickToDial.Font = chkMakeLyncCall.Font = chkCloseOnCompletion.Font = cmbEnpointType.Font =
                FontHelper.Instance.GetSettingsFont(System.Drawing.FontStyle.Bold);

            lblDefaultClickToDial.ForeColor = ColorTranslator.SettingsOptionText;
            cmbEnpointType.ForeColor = ColorTranslator.SettingsOptionsPanelForeground;

            cmbEnpointType.BackColor = ColorTranslator.SettingsOptionsPanelBackground;
            chkCloseOnCompletion.TextColor = chkMakeLyncCall.TextColor = ColorTranslator.SettingsSectionTitle;
            BackColor = ColorTranslator.Transparent;

            // Every map key becomes a combo item, so any selected Text can be looked up in the
            // map.
            cmbEnpointType.Items.AddRange(m_dEndpointMap.Keys.Cast<object>().ToArray());

        }

        /// <summary>
        /// Expand the panel when its size changes
        /// </summary>
        private void TriggerPanelExpandOnHeightChange(object sender, EventArgs e)
        {
            TriggerPanelExpand();
        }

        void TriggerPanelExpand()
        {
            // pnlDummy's top offset, plus the content panel's top, gives the height the section
            // needs to show all of its options.
            ContentHeight = pnlDummy.Top + panelContent.Top;
        }

        /// <summary>
        /// Sets control events
        /// </summary>
        void SetEvents()
        {
            cmbEnpointType.SelectedIndexChanged += cmbEnpointType_SelectedIndexChanged;
            chkMakeLyncCall.CheckedChanged += chkMakeLyncCall_CheckedChanged;
            pnlDummy.LocationChanged += TriggerPanelExpandOnHeightChange;
        }

        #endregion <<<<--- END EVENTS ---->>>>

        #region <<<<-------- PUBLIC -------->>>>

        /// <summary>
        /// Sets the controls to reflect the configuration element
        /// </summary>
        public void SetControlsFromConfigurationElement(SyncConfigurationElement config)
        {
            // Only the first element passed is kept. Later calls re-read the stored element and
            // ignore their argument.
            if (m_config == null)
                m_config = config;

            chkMakeLyncCall.Checked = m_config.MakeCall;
            // The close-on-completion box ends up checked exactly when MakeCall is true.
            chkCloseOnCompletion.Checked = (m_config.MakeCall ? CloseOnCompletion.True : CloseOnCompletion.False) == CloseOnCompletion.True;
            // Selecting by text, for example the Lync_Cell string for ContactEndpointType.Cell, is
            // how the map's value is turned back into what the combo box shows.
            cmbEnpointType.Text = GetComboBoxStringForEndpoint(m_config.CallEndpoint);

            UpdatePanelState();

        }

        string GetComboBoxStringForEndpoint(ContactEndpointType endpoint)
        {
            // An endpoint that isn't in the map gives an empty string instead of letting First
            // throw.
            if (!m_dEndpointMap.ContainsValue(endpoint))
                return string.Empty;
            // This is a reverse lookup by value. Each type appears once in the map, so exactly one
            // key matches.
            return m_dEndpointMap.Keys.First(s => m_dEndpointMap[s] == endpoint);
        }
        #endregion <<<<--- END PUBLIC ---->>>>

        #region <<<<------- PRIVATE ------->>>>

        /// <summary>
        /// Fire when the check box for make call changes
        /// </summary>
        private void chkMakeLyncCall_CheckedChanged(object sender, EventArgs e)
        {
            m_config.MakeCall = chkMakeLyncCall.Checked;
            UpdatePanelState();
        }

        /// <summary>
        /// Enable/Disable panel items
        /// </summary>
        void UpdatePanelState()
        {
            bool lyncRunning = FensatixInterop.IsLyncRunning();

            // Both check boxes are usable only while Lync is running.
            chkCloseOnCompletion.Enabled = chkMakeLyncCall.Enabled = lyncRunning;
            // The endpoint combo box also requires MakeCall, so with MakeCall false it stays
            // disabled even when Lync runs.
            cmbEnpointType.Enabled = (m_config.MakeCall ? CloseOnCompletion.True : CloseOnCompletion.False) 
                == CloseOnCompletion.True & lyncRunning;
            
            // The running check is made a second time. If Lync is absent, the handler is
            // subscribed so the state can be refreshed when LyncRemoved fires.
            if (!FensatixInterop.IsLyncRunning())
            {
                FensatixInterop.LyncRemoved += FensatixInterop_LyncRemoved;
            }
        }

        /// <summary>
        /// Fired when Lync is removed from scope
        /// </summary>
        void FensatixInterop_LyncRemoved(object sender, EventArgs e)
        {
            // The handler unsubscribes before it refreshes. UpdatePanelState subscribes it again
            // if Lync is still not running.
            FensatixInterop.LyncRemoved -= FensatixInterop_LyncRemoved;
            UpdatePanelState();
        }

        /// <summary>
        /// Fire when the combo box enpoint type changes
        /// </summary>
        private void cmbEnpointType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The text must be one of the map's keys; the dictionary indexer throws
            // KeyNotFoundException otherwise.
            m_config.CallEndpoint = m_dEndpointMap[cmbEnpointType.Text];
        }
        #endregion <<<<--- END PRIVATE ---->>>>

        #region <<<<-------- OVERRIDES ------->>>>

        /// <summary>
        /// Override the default
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Releases the designer-created components container before the base class
                    // disposes the control itself.
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion <<<<-- END OVERRIDES --->>>>
    }
}
