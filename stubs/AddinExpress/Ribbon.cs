// Stand-in for Add-in Express (AddinExpress.MSO): the Office ribbon components an add-in module creates (tabs, groups,
// galleries, buttons, dialog box launchers, context menus and dynamic menus) and their events. The host's part is
// played by the public Perform*/Select*/Open calls: a click or a gallery selection raises the component's event,
// opening a dynamic menu raises OnCreate, and Invalidate asks PropertyChanging for every value the ribbon shows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AddinExpress.MSO
{
    /// <summary>The Office ribbons a component appears on.</summary>
    [Flags]
    public enum ADXRibbons
    {
        msrOutlookAppointment = 0x1,
        msrOutlookExplorer = 0x2
    }

    public enum ADXRibbonXControlSize
    {
        Regular,
        Large
    }

    /// <summary>The values the ribbon asks a control for when it draws it.</summary>
    public enum ADXRibbonControlPropertyType
    {
        ADXLabel,
        ADXImage,
        ADXScreenTip,
        ADXSuperTip,
        ADXEnabled,
        ADXVisible
    }

    /// <summary>The control the ribbon reports an action on, with the window (explorer or inspector) it was shown in.</summary>
    public interface IRibbonControl
    {
        string Id { get; }

        object Context { get; }
    }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);

    public delegate void ADXRibbonGalleryOnAction_EventHandler(object sender, IRibbonControl control, string selectedId, int selectedIndex);

    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);

    public delegate void ADXRibbonCreateMenu_EventHandler(object sender, ADXRibbonCreateMenuEventArgs e);

    /// <summary>Lets a handler replace a value before the ribbon shows it.</summary>
    public class ADXRibbonPropertyChangingEventArgs : EventArgs
    {
        public ADXRibbonPropertyChangingEventArgs(ADXRibbonControlPropertyType propertyType, object value)
        {
            PropertyType = propertyType;
            Value = value;
        }

        public ADXRibbonControlPropertyType PropertyType { get; }

        public object Value { get; set; }
    }

    /// <summary>Lets a handler fill a dynamic menu as it opens.</summary>
    public class ADXRibbonCreateMenuEventArgs : EventArgs
    {
        readonly ADXRibbonCustomControlCollection _controls;

        internal ADXRibbonCreateMenuEventArgs(ADXRibbonCustomControlCollection controls)
        {
            _controls = controls;
        }

        public void Clear()
        {
            _controls.Clear();
        }

        public void AddControl(ADXRibbonControl control)
        {
            _controls.Add(control);
        }
    }

    /// <summary>The controls held by a tab, group, gallery or menu, or the items of a gallery.</summary>
    public class ADXRibbonCustomControlCollection : Collection<ADXRibbonControl>
    {
    }

    /// <summary>Base of every ribbon component.</summary>
    public abstract class ADXRibbonControl : Component, IRibbonControl
    {
        protected ADXRibbonControl()
        {
        }

        protected ADXRibbonControl(IContainer container)
        {
            container?.Add(this);
        }

        public string Id { get; set; }

        public ADXRibbons Ribbons { get; set; }

        public string Caption { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public Image Glyph { get; set; }

        public Color ImageTransparentColor { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>The explorer or inspector the control was last used in.</summary>
        public object Context { get; protected set; }
    }

    public class ADXRibbonTab : ADXRibbonControl
    {
        public ADXRibbonTab(IContainer container) : base(container)
        {
        }

        public ADXRibbonCustomControlCollection Controls { get; } = new ADXRibbonCustomControlCollection();

        /// <summary>The built-in tab this one adds to.</summary>
        public string IdMso { get; set; }

        /// <summary>The contextual tab set the tab belongs to.</summary>
        public new string Context { get; set; }
    }

    public class ADXRibbonGroup : ADXRibbonControl
    {
        public ADXRibbonGroup(IContainer container) : base(container)
        {
        }

        public ADXRibbonCustomControlCollection Controls { get; } = new ADXRibbonCustomControlCollection();

        public bool AutoScale { get; set; }

        public string InsertBeforeIdMso { get; set; }

        public string InsertBeforeId { get; set; }
    }

    public class ADXRibbonButton : ADXRibbonControl
    {
        public ADXRibbonButton()
        {
        }

        public ADXRibbonButton(IContainer container) : base(container)
        {
        }

        public event ADXRibbonOnAction_EventHandler OnClick;

        public string ImageMso { get; set; }

        /// <summary>Host call: the user clicked the button in the given window.</summary>
        public void PerformClick(object context = null)
        {
            Context = context;
            if (Enabled)
            {
                OnClick?.Invoke(this, this, false);
            }
        }
    }

    public class ADXRibbonDialogBoxLauncher : ADXRibbonControl
    {
        public ADXRibbonDialogBoxLauncher(IContainer container) : base(container)
        {
        }

        public event ADXRibbonOnAction_EventHandler OnAction;

        /// <summary>Host call: the user clicked the launcher in the given window.</summary>
        public void PerformClick(object context = null)
        {
            Context = context;
            OnAction?.Invoke(this, this, false);
        }
    }

    public class ADXRibbonSeparator : ADXRibbonControl
    {
    }

    /// <summary>An item of a gallery.</summary>
    public class ADXRibbonItem : ADXRibbonControl
    {
        public ImageList ImageList { get; set; }

        /// <summary>Index of the item's image in <see cref="ImageList"/>.</summary>
        public int Image { get; set; } = -1;
    }

    public class ADXRibbonGallery : ADXRibbonControl
    {
        readonly Dictionary<ADXRibbonControlPropertyType, object> _shownValues = new Dictionary<ADXRibbonControlPropertyType, object>();

        public ADXRibbonGallery(IContainer container) : base(container)
        {
        }

        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;

        public event ADXRibbonGalleryOnAction_EventHandler OnAction;

        /// <summary>The buttons shown below the items.</summary>
        public ADXRibbonCustomControlCollection Controls { get; } = new ADXRibbonCustomControlCollection();

        public ADXRibbonCustomControlCollection Items { get; } = new ADXRibbonCustomControlCollection();

        public int Rows { get; set; }

        public ADXRibbonXControlSize Size { get; set; }

        /// <summary>Tells the ribbon the gallery changed: it asks again for every value it shows.</summary>
        public void Invalidate()
        {
            foreach (ADXRibbonControlPropertyType type in Enum.GetValues(typeof(ADXRibbonControlPropertyType)))
            {
                var e = new ADXRibbonPropertyChangingEventArgs(type, OwnValue(type));
                PropertyChanging?.Invoke(this, e);
                _shownValues[type] = e.Value;
            }
        }

        /// <summary>Host side: the value the ribbon shows for the gallery.</summary>
        public object GetShownValue(ADXRibbonControlPropertyType type)
        {
            return _shownValues.TryGetValue(type, out object value) ? value : OwnValue(type);
        }

        /// <summary>Host call: the user picked the item at <paramref name="index"/> in the given window.</summary>
        public void SelectItem(int index, object context = null)
        {
            if (index < 0 || index >= Items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }
            Context = context;
            if (!(bool)GetShownValue(ADXRibbonControlPropertyType.ADXEnabled))
            {
                return;
            }
            OnAction?.Invoke(this, this, Items[index].Id ?? Id + "_item" + index, index);
        }

        object OwnValue(ADXRibbonControlPropertyType type)
        {
            switch (type)
            {
                case ADXRibbonControlPropertyType.ADXLabel:
                    return Caption;
                case ADXRibbonControlPropertyType.ADXImage:
                    return Glyph;
                case ADXRibbonControlPropertyType.ADXScreenTip:
                    return ScreenTip;
                case ADXRibbonControlPropertyType.ADXSuperTip:
                    return SuperTip;
                case ADXRibbonControlPropertyType.ADXEnabled:
                    return Enabled;
                default:
                    return true;
            }
        }
    }

    /// <summary>A menu; a dynamic one is filled by its OnCreate handler each time it opens.</summary>
    public class ADXRibbonMenu : ADXRibbonControl
    {
        public ADXRibbonMenu(IContainer container) : base(container)
        {
        }

        public event ADXRibbonCreateMenu_EventHandler OnCreate;

        public ADXRibbonCustomControlCollection Controls { get; } = new ADXRibbonCustomControlCollection();

        public bool Dynamic { get; set; }

        public string InsertAfterIdMso { get; set; }

        /// <summary>Host call: the user opened the menu in the given window; returns what it shows.</summary>
        public IList<ADXRibbonControl> Open(object context = null)
        {
            Context = context;
            if (Dynamic)
            {
                OnCreate?.Invoke(this, new ADXRibbonCreateMenuEventArgs(Controls));
            }
            return Controls;
        }
    }

    /// <summary>Controls added to the host's built-in context menus.</summary>
    public class ADXRibbonContextMenu : ADXRibbonControl
    {
        public ADXRibbonContextMenu(IContainer container) : base(container)
        {
        }

        /// <summary>The built-in context menus (e.g. Outlook.Explorer.ContextMenuCalendarItem) the controls go into.</summary>
        public List<string> ContextMenuNames { get; } = new List<string>();

        public ADXRibbonCustomControlCollection Controls { get; } = new ADXRibbonCustomControlCollection();
    }
}
