using System;
using System.Windows.Forms;
using Fensatix.Interact.Logic;
using Fensatix.Interact.Logic.Sync;
using Fensatix.Interact.Phone;
using Fensatix.Interact.UI;
using Microsoft.Win32;
using Singletons;

namespace Fensatix.Interact.Data
{
	/// <summary>
	/// The Pro configuration: adds the third-party commands, keyboard shortcuts and Sync
	/// to the core configuration, and gives the options window the Pro tabs.
	/// </summary>
	public class ProConfigurationExpert : ConfigurationExpert
	{
		#region Member Variables
		private const string SyncRegistryPath = @"Software\Fensatix\Interact\Sync";
		private const string LyncSyncValueName = "LyncSync";

		private readonly ThirdpartyConfigurationElement thirdpartyConfigurationElement;
		private readonly KeyboardAndMouseConfigurationElement keyboardAndMouseConfigurationElement;
		private readonly RecordingConfigurationElement recordingConfigurationElement;
		private readonly ThirdpartyExecutor thirdpartyExecutor;
		private readonly KeyboardShortcutController keyboardShortcutController;
		private bool isLyncSync;
		private readonly PhoneType phoneType;
		private readonly Fensatix.Interact.Phone.Phone phone;
		private string externalPrefix = string.Empty;
		#endregion // Member Variables

		#region Public Constructor
		public ProConfigurationExpert(UserImageUpdater imageUpdater, Fensatix.Interact.Phone.Phone phone,
			PersonalContactIndex personalContactIndex, SysUserContactIndex sysUserContactIndex)
			: base(imageUpdater)
		{
			Configuration config = Configuration.Instance;

			thirdpartyConfigurationElement = new ThirdpartyConfigurationElement();
			config.RegisterConfigurationElement(thirdpartyConfigurationElement);

			keyboardAndMouseConfigurationElement = new KeyboardAndMouseConfigurationElement();
			config.RegisterConfigurationElement(keyboardAndMouseConfigurationElement);

			recordingConfigurationElement = new RecordingConfigurationElement();
			config.RegisterConfigurationElement(recordingConfigurationElement);

			thirdpartyExecutor = new ThirdpartyExecutor(thirdpartyConfigurationElement, personalContactIndex, sysUserContactIndex);
			keyboardShortcutController = phone == null ? null : new KeyboardShortcutController(keyboardAndMouseConfigurationElement, phone);

			isLyncSync = ReadLyncSyncSetting();
			phoneType = phone == null ? PhoneType.Interact : phone.PhoneType;
			this.phone = phone;
			if (phone != null)
			{
				// the third-party rules run on every new call of the phone
				phone.NewCall += NewCall;
			}
		}
		#endregion // Public Constructor

		#region Public Properties
		public override string ExternalPrefix
		{
			set
			{
				externalPrefix = value ?? string.Empty;
				ThirdpartyExecutor.ExternalPrefix = value;
			}
		}

		/// <summary>
		/// The phone whose settings the options window shows.
		/// </summary>
		public PhoneType PhoneType => (phone ?? Fensatix.Interact.UI.Main.Instance?.Phone)?.PhoneType ?? phoneType;

		/// <summary>
		/// The appearances of the user's phone, which the third-party rules can skip.
		/// </summary>
		public PfkAndAppearanceConfiguration PhoneConfig => phone?.Configuration;

		/// <summary>
		/// The external dialing prefix the third-party commands strip from numbers.
		/// </summary>
		public string DialFormat => externalPrefix;

		public ThirdpartyConfigurationElement ThirdpartyElement => thirdpartyConfigurationElement;

		public KeyboardAndMouseConfigurationElement KeyboardAndMouseElement => keyboardAndMouseConfigurationElement;

		/// <summary>
		/// Whether every call is recorded, and the folder the recordings go to.
		/// </summary>
		public RecordingConfigurationElement RecordingElement => recordingConfigurationElement;

		/// <summary>
		/// Whether the user chose Sync to connect to Lync/Skype for Business (rather than Outlook only).
		/// </summary>
		public bool IsLyncSync => isLyncSync;
		#endregion

		#region Public Methods
		public void SetIsLyncSync(bool value)
		{
			isLyncSync = value;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SyncRegistryPath))
			{
				key?.SetValue(LyncSyncValueName, value ? 1 : 0, RegistryValueKind.DWord);
			}
		}

		public override ConfigForm CreateConfigForm()
		{
			return new ConfigForm(new ProConfigTabProvider(this), OptionsWindowElement);
		}

		public override void NewCall(object sender, Call e)
		{
			if (string.IsNullOrEmpty(externalPrefix))
			{
				// the outside-line prefix of the server's dial plan, once logged on
				ExternalPrefix = Fensatix.Interact.Server.FensatixServerImpl.Instance.ExternalPrefix;
			}
			thirdpartyExecutor.NewCall(e);
		}

		public override void CheckForSyncInstall(Form form)
		{
			SyncInstaller.CheckForSyncInstall(this, form);
		}

		public override void PromptToInstallSync(Form form, Action callback)
		{
			SyncInstaller.PromptToInstall(this, form, callback);
		}

		public override void StartKeyboardShortcutMonitoring()
		{
			keyboardShortcutController?.InstallHooks();
		}

		public override void StopKeyboardShortcutMonitoring()
		{
			keyboardShortcutController?.UninstallHooks();
		}

		public override void Dispose()
		{
			StopKeyboardShortcutMonitoring();
			if (phone != null)
			{
				phone.NewCall -= NewCall;
			}
			Configuration configuration = Configuration.Instance;
			configuration.UnRegisterConfigurationElement(thirdpartyConfigurationElement);
			configuration.UnRegisterConfigurationElement(keyboardAndMouseConfigurationElement);
			configuration.UnRegisterConfigurationElement(recordingConfigurationElement);
			base.Dispose();
		}
		#endregion // Public Methods

		private static bool ReadLyncSyncSetting()
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SyncRegistryPath))
			{
				object value = key?.GetValue(LyncSyncValueName);
				return value is int i && i != 0;
			}
		}
	}
}
