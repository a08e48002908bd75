// Stand-in for Add-in Express (AddinExpress.OL): Outlook form regions. The forms manager watches the host Outlook's
// inspectors once its module is connected; when an inspector opens on an item of a registered kind it creates the
// registered ADXOlForm class by name, gives it the inspector and application, and shows it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AddinExpress.MSO;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace AddinExpress.OL
{
    /// <summary>The kinds of Outlook item a form region is shown for.</summary>
    [Flags]
    public enum ADXOlInspectorItemTypes
    {
        olAppointment = 0x2
    }

    /// <summary>Where in the inspector a form region is placed.</summary>
    public enum ADXOlInspectorLayout
    {
        TopSubpane,
        BottomSubpane
    }

    /// <summary>Base class of a form region.</summary>
    public class ADXOlForm : Form
    {
        /// <summary>The Outlook inspector the form is shown in.</summary>
        public object InspectorObj { get; internal set; }

        /// <summary>The Outlook application.</summary>
        public object OutlookAppObj { get; internal set; }
    }

    /// <summary>One registered form region: which class to create, for which items, where.</summary>
    public class ADXOlFormsCollectionItem : Component
    {
        readonly Dictionary<object, ADXOlForm> _forms = new Dictionary<object, ADXOlForm>();

        public ADXOlFormsCollectionItem(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>Full name of the ADXOlForm class, looked up in the module's assembly.</summary>
        public string FormClassName { get; set; }

        public ADXOlInspectorItemTypes InspectorItemTypes { get; set; }

        public ADXOlInspectorLayout InspectorLayout { get; set; }

        public bool UseOfficeThemeForBackground { get; set; }

        /// <summary>The form shown in the given inspector, or null.</summary>
        public ADXOlForm GetForm(object inspector)
        {
            return inspector != null && _forms.TryGetValue(inspector, out ADXOlForm form) ? form : null;
        }

        internal bool IsFor(object item)
        {
            // Only appointment items get a form in this stub; Add-in Express also matches the
            // other Outlook item kinds that its flags name.
            return (InspectorItemTypes & ADXOlInspectorItemTypes.olAppointment) != 0 && item is Outlook.AppointmentItem;
        }

        internal void ShowIn(ADXAddinModule owner, Outlook.Inspector inspector)
        {
            Type formType = owner.GetType().Assembly.GetType(FormClassName) ?? Type.GetType(FormClassName, true);
            var form = (ADXOlForm)Activator.CreateInstance(formType);
            form.InspectorObj = inspector;
            form.OutlookAppObj = owner.HostApplication;
            form.BackColor = UseOfficeThemeForBackground ? SystemColors.Control : form.BackColor;
            _forms[inspector] = form;
            // The form opens here as a window of its own and InspectorLayout is ignored, whereas
            // Add-in Express embeds the form inside the inspector at that layout.
            form.Show();
        }

        internal void CloseAll()
        {
            foreach (ADXOlForm form in _forms.Values)
            {
                form.Close();
                form.Dispose();
            }
            _forms.Clear();
        }
    }

    /// <summary>Shows the registered form regions in the host Outlook's inspectors.</summary>
    public class ADXOlFormsManager : Component
    {
        ADXAddinModule _owner;
        Outlook.Inspectors _inspectors;

        public ADXOlFormsManager(IContainer container)
        {
            container?.Add(this);
        }

        public Collection<ADXOlFormsCollectionItem> Items { get; } = new Collection<ADXOlFormsCollectionItem>();

        /// <summary>Ties the manager to its module: it starts watching inspectors when the module is connected.</summary>
        public void SetOwner(ADXAddinModule owner)
        {
            _owner = owner;
            owner.HostConnected += OnHostConnected;
            owner.HostDisconnected += OnHostDisconnected;
        }

        void OnHostConnected(object sender, EventArgs e)
        {
            if (!(_owner.HostApplication is Outlook.Application application))
            {
                return;
            }
            _inspectors = application.Inspectors;
            ((Outlook.InspectorsEvents_Event)_inspectors).NewInspector += OnNewInspector;
        }

        void OnHostDisconnected(object sender, EventArgs e)
        {
            if (_inspectors != null)
            {
                ((Outlook.InspectorsEvents_Event)_inspectors).NewInspector -= OnNewInspector;
                _inspectors = null;
            }
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                item.CloseAll();
            }
        }

        void OnNewInspector(Outlook.Inspector inspector)
        {
            object currentItem = inspector.CurrentItem;
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                if (item.IsFor(currentItem))
                {
                    item.ShowIn(_owner, inspector);
                }
            }
        }
    }
}
