// Stand-in for Add-in Express (AddinExpress.MSO): the base class of an Office COM add-in module. The Office host
// drives it through the IDTExtensibility2-like calls OnConnection, OnStartupComplete, OnBeginShutdown and
// OnDisconnection, which set the host application object and raise the module's startup and shutdown events.
// ADXRegister/ADXUnregister write and remove the Outlook add-in registry key that makes Outlook load the module.
// A new Outlook inspector loads its ribbon: the module's inspector galleries are asked again for every value they show.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.MSO
{
    /// <summary>The Office applications an add-in module can be loaded by.</summary>
    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaOutlook = 0x4
    }

    /// <summary>Base class of an add-in module: a component holding the add-in's ribbon and form components.</summary>
    public class ADXAddinModule : Component
    {
        const string OutlookAddinsKey = @"Software\Microsoft\Office\Outlook\Addins\";

        public ADXAddinModule()
        {
            CurrentInstance = this;
        }

        /// <summary>Raised when the host has finished loading and the add-in may use it.</summary>
        public event EventHandler AddinStartupComplete;

        /// <summary>Raised when the host begins to close.</summary>
        public event EventHandler AddinBeginShutdown;

        /// <summary>Raised for the framework's own components once the host application is known.</summary>
        internal event EventHandler HostConnected;

        /// <summary>Raised for the framework's own components when the host lets the module go.</summary>
        internal event EventHandler HostDisconnected;

        /// <summary>The module the host loaded last.</summary>
        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's application object (for Outlook, its Application), set while the module is connected.</summary>
        public object HostApplication { get; private set; }

        public string AddinName { get; set; }

        public string Description { get; set; }

        public bool RegisterForAllUsers { get; set; }

        public ADXOfficeHostApp SupportedApps { get; set; }

        /// <summary>The container the module's components live in.</summary>
        public virtual IContainer GetContainer()
        {
            return Container;
        }

        /// <summary>Host call: the host has loaded the module and hands it its application object.</summary>
        public void OnConnection(object application)
        {
            HostApplication = application ?? throw new ArgumentNullException(nameof(application));
            CurrentInstance = this;
            if (application is Outlook.Application outlook)
            {
                ((Outlook.InspectorsEvents_Event)outlook.Inspectors).NewInspector += OnNewInspector;
            }
            HostConnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The new inspector's window shows and loads its ribbon, which asks for every value its controls show.</summary>
        void OnNewInspector(Outlook.Inspector inspector)
        {
            inspector.Activate();
            foreach (ADXRibbonGallery gallery in GetContainer().Components.OfType<ADXRibbonGallery>()
                         .Where(g => (g.Ribbons & ADXRibbons.msrOutlookAppointment) != 0))
            {
                gallery.Invalidate();
            }
        }

        /// <summary>Host call: the host has finished starting up.</summary>
        public void OnStartupComplete()
        {
            if (HostApplication == null)
            {
                throw new InvalidOperationException("The module is not connected to a host.");
            }
            AddinStartupComplete?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Host call: the host is closing.</summary>
        public void OnBeginShutdown()
        {
            AddinBeginShutdown?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Host call: the host unloads the module.</summary>
        public void OnDisconnection()
        {
            HostDisconnected?.Invoke(this, EventArgs.Empty);
            if (HostApplication is Outlook.Application outlook)
            {
                ((Outlook.InspectorsEvents_Event)outlook.Inspectors).NewInspector -= OnNewInspector;
            }
            HostApplication = null;
        }

        /// <summary>Registers the module as an Outlook add-in that loads at startup.</summary>
        public static void ADXRegister(Type t)
        {
            string progId = ProgIdOf(t);
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            using (RegistryKey key = HiveFor(module).CreateSubKey(OutlookAddinsKey + progId))
            {
                key.SetValue("FriendlyName", module.AddinName ?? progId);
                key.SetValue("Description", module.Description ?? string.Empty);
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            }
        }

        /// <summary>Removes the add-in registration made by <see cref="ADXRegister"/>.</summary>
        public static void ADXUnregister(Type t)
        {
            string progId = ProgIdOf(t);
            using (var module = (ADXAddinModule)Activator.CreateInstance(t))
            {
                HiveFor(module).DeleteSubKeyTree(OutlookAddinsKey + progId, false);
            }
        }

        static string ProgIdOf(Type t)
        {
            return t.GetCustomAttribute<ProgIdAttribute>()?.Value ?? t.FullName;
        }

        static RegistryKey HiveFor(ADXAddinModule module)
        {
            return module.RegisterForAllUsers ? Registry.LocalMachine : Registry.CurrentUser;
        }
    }
}
