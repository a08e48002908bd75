/*
 * Connects three keyboard shortcuts from a keyboard and mouse configuration to phone handlers
 * named for answering, redialing and disconnecting. The constructor hands three change handlers to
 * binders on the configuration: one reinstalls the hooks, one only removes them, and one removes
 * and then reinstalls them. InstallHooks first removes any existing hooks, then creates one hook
 * per shortcut, and SetupKeyEvent attaches a handler only where the shortcut is enabled and
 * registers without error. UninstallHooks detaches each handler, calls Marker046 on each hook and
 * clears the fields. The shared hooksInstalled flag decides whether each path does any teardown.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Phone;
using Fensatix.Utility;
using System;

namespace Singletons
{
	class KeyboardShortcutController
	{
		private readonly Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement configuration;
		private readonly Fensatix.Interact.Phone.Phone phone;
		private Fensatix.Interact.Utility.KeyboardHook answerHook;
		private Fensatix.Interact.Utility.KeyboardHook redialHook;
		private Fensatix.Interact.Utility.KeyboardHook disconnectHook;
		/// <summary>
		/// Both install and uninstall check this flag, and each takes the new value from
		/// EmbeddedBinaryReader rather than from a literal.
		/// </summary>
		private bool hooksInstalled;

		public KeyboardShortcutController(
			Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement configurationElement,
			Fensatix.Interact.Phone.Phone phone)
		{
			this.configuration = configurationElement;
			this.phone = phone;

			ShortcutEnabledBinder.Invoke(configuration, CloseCallKeysChanged);
			SingletonHolder0334.Invoke(
				configuration,
				EnabledChanged);
			InstanceHolder1214.Invoke(configuration, KeyboardShortcutsChanged);
		}

		// Keymap event handlers
		private void CloseCallKeysChanged(object sender, EventArgs e)
		{
			InstallHooks();
		}

		private void EnabledChanged(object sender, EventArgs e)
		{
			UninstallHooks();
		}

		private void KeyboardShortcutsChanged(object sender, EventArgs e)
		{
			UninstallHooks();

			InstallHooks();
		}

		/// <summary>
		/// Resets all keyboard eavesdropping as a result of user settings changes.
		/// </summary>
		public void InstallHooks()
		{
			// Existing hooks are removed before the fields are overwritten, so the old hook
			// objects have their handlers detached and Marker046 called instead of just being
			// replaced.
			if (hooksInstalled)
			{
				InstanceHolder58.Invoke(
				   Trace.Instance, "KeyboardHook.MuteHook: Muted and reset!");
				UninstallHooks();
			}

			hooksInstalled = EmbeddedBinaryReader.ReadInt32(421280) != 0;

			// A hook object is created for every shortcut, enabled or not; SetupKeyEvent decides
			// whether it gets wired up, and UninstallHooks later processes all three.
			answerHook = new Fensatix.Interact.Utility.KeyboardHook();
			SetupKeyEvent(
				SingletonHolder1112.Invoke(configuration), answerHook,
				AnswerHookAction);

			redialHook = new Fensatix.Interact.Utility.KeyboardHook();
			SetupKeyEvent(
				SelfHolder107.Invoke(configuration), redialHook,
				RedialHookAction);

			disconnectHook = new Fensatix.Interact.Utility.KeyboardHook();
			SetupKeyEvent(
				Sentinel0732.Invoke(configuration), disconnectHook,
				DisconnectHookAction);
		}

		private static void SetupKeyEvent(
			Fensatix.Interact.Data.KeyboardAndMouseConfigurationElement.KeyboardShortcutsConfiguration.KeyboardShortcutSet shortcutSet,
			Fensatix.Interact.Utility.KeyboardHook hook, System.EventHandler<Fensatix.Interact.Utility.KeyPressedEventArgs> handler)
		{
			// A disabled shortcut set leaves its hook with no key and no handler attached.
			if (!shortcutSet.Enabled)
				return;
			// If Keystone throws, the error text is traced with ex.Message appended and the
			// handler is not attached; only that one shortcut stays inactive, and the remaining
			// shortcuts are still set up.
			try
			{
				Keystone.Invoke(hook,
				   shortcutSet.ModifierKeys, shortcutSet.Key);
			}
			catch (Exception ex)
			{
				InstanceHolder58.Invoke(Trace.Instance,
					EmbeddedStringTable.ReadString(1401131) + ex.Message);
				return;
			}

			HookEventBinder.Invoke(hook, handler);
		}

		public void UninstallHooks()
		{
			// When the flag is false, this only traces and returns, leaving the hook fields
			// untouched.
			if (!hooksInstalled)
			{
				InstanceHolder58.Invoke(Trace.Instance, "KeyboardHook.Reset: reset attempt when not muted - ignoring.");
				return;
			}

			hooksInstalled = EmbeddedBinaryReader.ReadInt32(421284) != 0;

			// Deregister the hooks.
			Emblem.Invoke(answerHook, AnswerHookAction);
			Marker046.Invoke(answerHook);
			answerHook = null;
			Emblem.Invoke(redialHook, RedialHookAction);
			Marker046.Invoke(redialHook);
			redialHook = null;
			Emblem.Invoke(disconnectHook, DisconnectHookAction);
			Marker046.Invoke(disconnectHook);
			disconnectHook = null;
		}

		private void AnswerHookAction(object sender, Fensatix.Interact.Utility.KeyPressedEventArgs e)
		{
			InstanceHolder0496.Invoke(Trace.Instance, "KeyboardHook.AnswerHookAction: Activated!");
			HeatherMarker.Invoke(TreeNodeControl.Call(), "Answering call via keyboard shortcut!");
			SingletonHolder123.Invoke(phone);
		}

		private void RedialHookAction(object sender, Fensatix.Interact.Utility.KeyPressedEventArgs e)
		{
			InstanceHolder0496.Invoke(Trace.Instance, "KeyboardHook.RedialHookAction: Activated!");
			HeatherMarker.Invoke(TreeNodeControl.Call(), "Redialing call via keyboard shortcut!");
			// When Marker017 is true for the phone, the redial is refused and only traced.
			if (Marker017.Invoke(phone))
			{
				InstanceHolder38.Invoke(Trace.Instance,
					"KeyboardHook.RedialHookAction: Tried to redial when multiple calls were already active.", new object[EmbeddedBinaryReader.ReadInt32(421288)]);
				return;
			}

			InstanceHolder0522.Invoke(phone);
		}

		private void DisconnectHookAction(object sender, Fensatix.Interact.Utility.KeyPressedEventArgs e)
		{
			InstanceHolder0496.Invoke(Trace.Instance, "KeyboardHook.DisconnectHookAction: Activated!");
			// A null result from StaticHolder0382 ends the handler after the trace, with no
			// message shown and no phone action taken.
			Fensatix.Interact.Phone.Call call = StaticHolder0382.Invoke(phone);
			if (call == null)
				return;

			HeatherMarker.Invoke(
				TreeNodeControl.Call(), "Disconnecting call via keyboard shortcut!");
			// When Vertex is true for the call, the disconnect is skipped; the trace text ties
			// this case to a call that is on hold.
			if (Vertex.Invoke(call))
			{
				InstanceHolder38.Invoke(Trace.Instance,
					"KeyboardHook.DisconnectHookAction: Tried to disconnect the focused call that was already on hold.", new object[EmbeddedBinaryReader.ReadInt32(421292)]);
				return;
			}

			CallTransferAction.Invoke(phone, call, EmbeddedBinaryReader.ReadInt32(421296) != 0);
		}
	}
}
