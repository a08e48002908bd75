using System;
using System.Windows.Forms;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;
using System.Xml.Schema;
using Fensatix.Interact.Server;
using App;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// This class represents the main interface between the system configuration and
	/// program usage.
	/// The intention is to encapsulate the effects of each configuration setting.  E.g. the
	/// configuration element provides feed-back functions, which display the value once
	/// created; one goal of ConfigurationExpert is to provide a low-level implementation of the
	/// actual change to be initiated by the configuration, e.g. sound filters, notify events, etc.
	/// </summary>
	public class ConfigurationExpert
	{
        #region Member Variables
        private readonly UserImageUpdater m_imageUpdater;
		private readonly NotificationConfigurationElement notificationConfigurationElement;
        private readonly OptionsWindowConfigurationElement optionsWindowConfigurationElement;
        private readonly ContactsConfigElement contactsConfigElement;
        private readonly SupportConfigurationElement supportConfigurationElement;
        #endregion // Member Variables

        #region Public Constructor
        public ConfigurationExpert(UserImageUpdater imageUpdater)
        {
            m_imageUpdater = imageUpdater;
			notificationConfigurationElement = new NotificationConfigurationElement();
            Configuration config = Configuration.Instance;
            config.RegisterConfigurationElement(this.NotificationElement);

            this.optionsWindowConfigurationElement = new OptionsWindowConfigurationElement();
            config.RegisterConfigurationElement(this.OptionsWindowElement);

			this.supportConfigurationElement = new SupportConfigurationElement();
            config.RegisterConfigurationElement(this.SupportElement);
			this.supportConfigurationElement.SupportOptionsChanged += delegate (object sender, EventArgs e)
			{
				this.SupportOptionsChanged?.Invoke(this, EventArgs.Empty);
			};

            this.contactsConfigElement = new ContactsConfigElement();
            config.RegisterConfigurationElement(this.ContactsElement);
        }
        #endregion // Public Constructor

        #region Public Properties
        public UserImageUpdater ImageUpdater => m_imageUpdater;

        /// <summary>
        /// List of prefixes that indicate an external line group (or
        /// telephone number).
        /// </summary>
        public virtual string ExternalPrefix
		{
			set
			{
			}
		}

		public NotificationConfigurationElement NotificationElement
		{
			get
			{
				return notificationConfigurationElement;
			}
		}

		/// <summary>
		/// Describes the appearance of the tabs in the "Options" window.
		/// </summary>
		protected OptionsWindowConfigurationElement OptionsWindowElement
		{
			get
			{
				return optionsWindowConfigurationElement;
			}
		}

		public ContactsConfigElement ContactsElement
		{
			get
			{
				return contactsConfigElement;
			}
		}

        public virtual string SyncVersion => string.Empty;

        public virtual string SoftphoneVersion => string.Empty;

        public SupportConfigurationElement SupportElement => supportConfigurationElement;

        #endregion

		#region Public Events
        public event EventHandler SupportOptionsChanged;
		#endregion

		#region Public Methods
		public virtual ConfigForm CreateConfigForm()
		{
			return new ConfigForm(new ConfigFormHandler(this, ImageUpdater), optionsWindowConfigurationElement);
		}

        public virtual void NewCall(object sender, Call e)
        {
		}

		public virtual void Dispose()
		{
			Configuration configuration = Configuration.Instance;
			if (this.NotificationElement != null)
			{
				configuration.UnRegisterConfigurationElement(this.NotificationElement);
			}

			if (this.OptionsWindowElement != null)
			{
				configuration.UnRegisterConfigurationElement(this.OptionsWindowElement);
			}

			if (this.SupportElement != null)
			{
				configuration.UnRegisterConfigurationElement(this.SupportElement);
			}

            if (this.ContactsElement != null)
            {
                configuration.UnRegisterConfigurationElement(this.ContactsElement);
            }
        }

		/// <summary>
		/// Prepare file for synchronization
		/// </summary>
		public virtual void StartSync(Form form)
        {
		}

		/// <summary>
		/// Return the synchronization software to a stopped state
		/// </summary>
		public virtual void StopSync()
        {
		}

        /// <summary>
        /// If client has support for sync, check to see if software needs to be installed.
        /// </summary>
        /// <param name="form">Parent form for any dialogs that get displayed.</param>
        public virtual void CheckForSyncInstall(Form form)
        {
        }

		/// <summary>
		/// Performs the install of the SYNC software
		/// </summary>
		/// <param name="callback">Runs after install is successfully completed.</param>
		public virtual void PromptToInstallSync(Form form, System.Action callback)
		{
		}

		/// <summary>
		/// Whether or not the client should register user defined keyboard shortcuts.
		/// </summary>
		public virtual void StartKeyboardShortcutMonitoring()
		{
		}

		/// <summary>
		/// Whether or not the client should unregister user defined keyboard shortcuts.
		/// </summary>
		public virtual void StopKeyboardShortcutMonitoring()
		{
		}
        #endregion // Public Methods
    }
}
