/*
 * Adds presence controls for Outlook appointments. They appear in four ribbon galleries (the
 * appointment window, two appointment context tabs and the calendar table view), in a dynamic
 * calendar-item context menu and in a form region. The constructor builds and labels the controls.
 * The startup event then fills the galleries, hooks their actions and subscribes to explorers,
 * inspectors and two shared settings. Every gallery shows the presence of whichever appointment is
 * current. Selection changes, new inspectors and settings changes refresh the galleries by
 * invalidating them, which makes the ribbon ask for values again through
 * OnGalleryPropertyChanging. Shutdown disposes the tracked explorer wrappers and stops settings
 * monitoring.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.OL;
using OutlookAccess;
using OutlookAddins;
using IPCInterface;
using Application = System.Windows.Forms.Application;
using Image = System.Drawing.Image;
using GlobalResources = OutlookPresenceSyncAddIn.Properties.Resources;

namespace OutlookPresenceSyncAddIn
{
    /// <summary>
    /// Add-in module that lets appointments carry Fensatix presence information.
    /// </summary>
    [ProgId("Fensatix.PresenceSynchronization")]
    [Guid("8E8B8C84-84DE-4A21-8697-77963FA78348")]
    public class AddinModule : ADXAddinModule
    {
        //Every contstructor code here is performed before ribbon contructor code - so ribbon code has no access to this info during construction.
        static AddinModule()
        {
            //Need to do this here to overload the default logging...
            OutlookAccessLogger.Instance.Verbose = AddInHandler.Debug;
            // Info and warning output from the Outlook access layer go to the add-in's handlers
            // too, so all three levels share one log path from the first use of that layer.
            OutlookAccessLogger.Instance.Warn = AddInHandler.Warn;
            OutlookAccessLogger.Instance.Info = AddInHandler.Info;
        }

        /// <summary>
        /// Re-read from the shared settings instance on each access. Its ValueChanged event drives
        /// OnEnabledChanged, and its value gates every gallery's Enabled state.
        /// </summary>
        private static SynchronizedRegistryEntry<bool> AppointmentSyncEnabled => PresenceInfoMapper.PresenceSettingsInstance.AppointmentSyncEnabled;

        /// <summary>
        /// Re-read on each access. A change re-labels the last, "default" entry of every gallery
        /// through OnDefaultPresenceChanged.
        /// </summary>
        private static SynchronizedRegistryEntry<OutlookPresenceSetting> DefaultPresenceSetting
            => PresenceInfoMapper.PresenceSettingsInstance.DefaultPresenceSetting;

        /// <summary>
        /// Holds the one wrapper reference per explorer that owns the SelectionChange and Close
        /// subscriptions. Entries are added in AddExplorerEventHandlers and removed and disposed in
        /// OnExplorerClosed, or disposed all together in OnApplicationQuit.
        /// </summary>
        private readonly HashSet<BelletorOutlookExplorer> _explorerSet = new HashSet<BelletorOutlookExplorer>();

        /// <summary>
        /// Kept for the add-in's lifetime so the NewExplorer subscription stays attached and the
        /// collection can be disposed at shutdown.
        /// </summary>
        private BelletorOutlookExplorers _explorers;
        private AppointmentSyncSettings _appointmentSyncSettings;
        /// <summary>
        /// Kept for the same reason as _explorers, for the NewInspector subscription.
        /// </summary>
        private BelletorOutlookInspectors _inspectors;
        private BelletorOutlookApplication _outlookApp;
        private BelletorOutlookFactory _outlookFactory;

        private IContainer components;
        private ADXRibbonTab tabAppointments;
        private ADXRibbonGroup grpPresence;
        private ADXRibbonGallery galPresence;
        private ADXRibbonButton btnSettings;
        private ADXRibbonDialogBoxLauncher launchSettings;
        private ADXRibbonTab tabContextAppointments;
        private ADXRibbonGroup grpContextPresence;
        private ADXRibbonGallery galContextPresence;
        private ADXRibbonButton btnContextSettings;
        private ADXRibbonDialogBoxLauncher launchContextSettings;
        private ADXRibbonTab tabRecurAppointments;
        private ADXRibbonGroup grpRecurPresence;
        private ADXRibbonGallery galRecurPresence;
        private ADXRibbonButton btnRecurSettings;
        private ADXRibbonDialogBoxLauncher launchRecurSettings;
        private ADXRibbonContextMenu menuAppointmentItem;
        private ADXRibbonMenu menuPresence;
        private ADXOlFormsManager adxOlFormsManager1;
        private ADXOlFormsCollectionItem presenceFormsCollection;
        private ImageList presenceImages;
        private ADXRibbonTab tabMainRibbon;
        private ADXRibbonGroup grpMainPresence;
        private ADXRibbonGallery galMainPresence;
        private ADXRibbonButton btnMainSettings;
        private ADXRibbonDialogBoxLauncher launchMainSettings;

        /// <summary>
        /// Created on the first settings click and then reused, so every later click shows the same
        /// dialog instance.
        /// </summary>
        private AppointmentSyncSettings AppointmentSyncSettings =>
            _appointmentSyncSettings ?? (_appointmentSyncSettings = new AppointmentSyncSettings(PresenceInfoMapper.PresenceSettingsInstance));

        /// <summary>
        /// Fetches the current appointment, reads its stored presence id and disposes the wrapper
        /// before returning, so each read is a fresh lookup.
        /// </summary>
        private string SelectedPresenceId
        {
            get
            {
                using (BelletorOutlookAppointmentItem appointmentItem = OutlookUtils.GetCurrentAppointmentItem(OutlookApp))
                {
                    return PresencePropertyHelper.GetPresenceIdForAppointment(appointmentItem);
                }
            }
        }

        /// <summary>
        /// Derived on every access, so callers that need the value more than once store it in a
        /// local.
        /// </summary>
        private OutlookPresenceSetting SelectedPresenceSetting => OutlookPresenceSettings.IdToSetting(SelectedPresenceId);

        /// <summary>
        /// InitializeComponent has to run first because it creates the controls that the Init*Tab
        /// methods set up. A failure is logged and shown in a message box rather than thrown, so
        /// the object can end up only partly initialised.
        /// </summary>
        public AddinModule()
        {
            try
            {
                Application.EnableVisualStyles();
                InitializeComponent();
                InitInspectorTab();
                InitContextTab();
                InitRecurTab();
                InitMainTab();

                menuPresence.Caption = GlobalResources.FensatixPresenceMenuCaption;
                // Gallery items, actions and Outlook events are left until startup completes,
                // because the host application objects they need are read there.
                AddinStartupComplete += OnAddinStartupComplete;
                AddInHandler.Debug($"Presence Sync Add-In Express version: {menuPresence.GetType().Assembly.GetName().Version}");
            }
            catch (Exception e)
            {
                AddInHandler.HandleExceptionNoMessageBox(e);
                MessageBox.Show(e.Message, GlobalResources.Error_Initialization);
            }
        }

        /// <summary>
        /// Gives the inspector gallery its dynamic property callback and sends both of its settings
        /// entry points (the button and the dialog launcher) to the one settings dialog. The three
        /// Init methods below do the same for the other galleries.
        /// </summary>
        private void InitInspectorTab()
        {
            galPresence.PropertyChanging += OnGalleryPropertyChanging;
            grpPresence.Caption = GlobalResources.FensatixPresenceGroupCaption;
            btnSettings.Caption = GlobalResources.DefaultSelectionLabel;
            btnSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            btnSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            btnSettings.OnClick += OnSettingsClicked;
            launchSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            launchSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            launchSettings.OnAction += OnSettingsClicked;
        }

        private void InitContextTab()
        {
            galContextPresence.PropertyChanging += OnGalleryPropertyChanging;
            grpContextPresence.Caption = GlobalResources.FensatixPresenceGroupCaption;
            btnContextSettings.Caption = GlobalResources.DefaultSelectionLabel;
            btnContextSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            btnContextSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            btnContextSettings.OnClick += OnSettingsClicked;
            launchContextSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            launchContextSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            launchContextSettings.OnAction += OnSettingsClicked;
        }

        private void InitRecurTab()
        {
            galRecurPresence.PropertyChanging += OnGalleryPropertyChanging;
            grpRecurPresence.Caption = GlobalResources.FensatixPresenceGroupCaption;
            btnRecurSettings.Caption = GlobalResources.DefaultSelectionLabel;
            btnRecurSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            btnRecurSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            btnRecurSettings.OnClick += OnSettingsClicked;
            launchRecurSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            launchRecurSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            launchRecurSettings.OnAction += OnSettingsClicked;
        }

        private void InitMainTab()
        {
            galMainPresence.PropertyChanging += OnGalleryPropertyChanging;
            grpMainPresence.Caption = GlobalResources.FensatixPresenceGroupCaption;
            btnMainSettings.Caption = GlobalResources.DefaultSelectionLabel;
            btnMainSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            btnMainSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            btnMainSettings.OnClick += OnSettingsClicked;
            launchMainSettings.ScreenTip = GlobalResources.DefaultSelectionScreentip;
            launchMainSettings.SuperTip = GlobalResources.DefaultSelectionSupertip;
            launchMainSettings.OnAction += OnSettingsClicked;
        }

        /// <summary>
        /// Shows the current presence before the OnAction handlers are attached. Only the inspector
        /// gallery leaves the change unsaved. Images are appended in SettingSelections order, so
        /// image index n belongs to the nth selection. Any failure stops the remaining steps and is
        /// reported like a constructor failure.
        /// </summary>
        private void OnAddinStartupComplete(object sender, EventArgs e)
        {
            try
            {
                UpdatePresenceGalleryDisplay();
                galPresence.OnAction += OnPresenceSelectionChanged;
                galContextPresence.OnAction += OnContextRecurPresenceSelectionChanged;
                galRecurPresence.OnAction += OnContextRecurPresenceSelectionChanged;
                galMainPresence.OnAction += OnContextRecurPresenceSelectionChanged;
                AddGalleryItems();
                menuPresence.OnCreate += OnMenuCreate;
                foreach (OutlookPresenceSetting setting in PresenceInfoMapper.SettingSelections)
                {
                    presenceImages.Images.Add(PresenceInfoMapper.ImageForSetting(setting));
                }
                RegisterEvents();
            }
            catch (Exception ex)
            {
                AddInHandler.HandleExceptionNoMessageBox(ex);
                MessageBox.Show(ex.Message, GlobalResources.Error_Initialization);
            }
        }

        /// <summary>
        /// Settings subscriptions come before StartMonitoring, so no change notification fires
        /// without a handler attached.
        /// </summary>
        private void RegisterEvents()
        {
            //These events monitor indirect changes to gallery
            AppointmentSyncEnabled.ValueChanged += OnEnabledChanged;
            DefaultPresenceSetting.ValueChanged += OnDefaultPresenceChanged;
            PresenceInfoMapper.PresenceSettingsInstance.StartMonitoring();

            _explorers = OutlookApp.Explorers;
            _explorers.NewExplorer += OnNewExplorer;
            // Outlook collections are indexed from 1, so the loop runs 1..Count. Each indexed
            // wrapper is disposed right away because AddExplorerEventHandlers keeps its own
            // reference.
            for (var i = 1; i <= _explorers.Count; i++)
            {
                using (BelletorOutlookExplorer explorer = _explorers[i])
                {
                    AddExplorerEventHandlers(explorer);
                }
            }
            _inspectors = OutlookApp.Inspectors;
            _inspectors.NewInspector += OnNewInspector;

            // Shutdown cleanup is hooked last, only once everything it releases has been acquired.
            AddinBeginShutdown += OnApplicationQuit;
        }

        /// <summary>
        /// Skips explorers already tracked, so NewExplorer and the startup loop never attach the
        /// same handlers twice. AddReference gives a separate wrapper owned by _explorerSet,
        /// independent of the caller's disposable one.
        /// </summary>
        private void AddExplorerEventHandlers(BelletorOutlookExplorer explorer)
        {
            if (_explorerSet.Contains(explorer))
            {
                return;
            }
            var addedExplorer = explorer.AddReference();
            addedExplorer.SelectionChange += OnSelectionChanged;
            addedExplorer.Close += OnExplorerClosed;
            _explorerSet.Add(addedExplorer);
        }

        /// <summary>
        /// Undoes AddExplorerEventHandlers for the closing explorer: it detaches both handlers,
        /// drops the set entry and releases the owned wrapper. Senders of any other type are
        /// ignored.
        /// </summary>
        private void OnExplorerClosed(object sender, EventArgs e)
        {
            if (!(sender is BelletorOutlookExplorer explorer))
            {
                return;
            }

            explorer.Close -= OnExplorerClosed;
            explorer.SelectionChange -= OnSelectionChanged;

            _explorerSet.Remove(explorer);
            explorer.Dispose();
        }

        /// <summary>
        /// A newly opened inspector may hold a different appointment, so the gallery captions,
        /// images and Enabled state are recomputed at once.
        /// </summary>
        private void OnNewInspector(object sender, BelletorOutlookInspector inspector)
        {
            try
            {
                UpdatePresenceGalleryDisplay();
            }
            catch (Exception e)
            {
                AddInHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Everything runs in one try block, so an exception from any dispose skips the
        /// unsubscriptions and StopMonitoring that follow.
        /// </summary>
        private void OnApplicationQuit(object sender, EventArgs eventArgs)
        {
            try
            {
                foreach (BelletorOutlookExplorer explorer in _explorerSet)
                {
                    explorer.Dispose();
                }

                _explorers.Dispose();
                _inspectors.Dispose();

                AppointmentSyncEnabled.ValueChanged -= OnEnabledChanged;
                DefaultPresenceSetting.ValueChanged -= OnDefaultPresenceChanged;
                PresenceInfoMapper.PresenceSettingsInstance.StopMonitoring();
            }
            catch (Exception e)
            {
                AddInHandler.HandleException(e);
            }
        }

        private void AddGalleryItems()
        {
            AddGalleryItems(galPresence);
            AddGalleryItems(galContextPresence);
            AddGalleryItems(galRecurPresence);
            AddGalleryItems(galMainPresence);
        }

        /// <summary>
        /// Items are added in SettingSelections order with the default entry last. With four
        /// selections, indexes 0–3 are those settings and index 4 is the default.
        /// SetPresenceBasedOnIndex and UpdateDefaultGalleryItem rely on
        /// DefaultPresenceSettingSelectionIndex matching that last position.
        /// </summary>
        private void AddGalleryItems(ADXRibbonGallery gallery)
        {
            ADXRibbonCustomControlCollection items = gallery.Items;
            foreach (OutlookPresenceSetting outlookPresenceSetting in PresenceInfoMapper.SettingSelections)
            {
                items.Add(MakeGalleryItem(outlookPresenceSetting));
            }
            items.Add(MakeGalleryItem(OutlookPresenceSetting.DefaultSetting));
        }

        /// <summary>
        /// The item image is an index into the shared presenceImages list, not a bitmap, so it only
        /// renders once OnAddinStartupComplete has filled that list.
        /// </summary>
        private ADXRibbonItem MakeGalleryItem(OutlookPresenceSetting setting)
        {
            return new ADXRibbonItem
            {
                Caption = PresenceInfoMapper.LabelForSetting(setting),
                ImageList = presenceImages,
                Image = PresenceInfoMapper.ImageIndexForSetting(setting),
                ScreenTip = PresenceInfoMapper.ShortDescriptionForSetting(setting),
                SuperTip = PresenceInfoMapper.LongDescriptionForSetting(setting)
            };
        }

        /// <summary>
        /// The menu is marked Dynamic, so this runs whenever the menu is built. Errors are logged
        /// instead of reaching the ribbon.
        /// </summary>
        private void OnMenuCreate(object sender, ADXRibbonCreateMenuEventArgs e)
        {
            try
            {
                CreateMenu(e);
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        private void CreateMenu(ADXRibbonCreateMenuEventArgs e)
        {
            // Clearing first stops each rebuild from appending a second copy of every button.
            e.Clear();

            foreach (OutlookPresenceSetting setting in PresenceInfoMapper.SettingSelections)
            {
                e.AddControl(MakeMenuButton(setting));
            }
            e.AddControl(MakeMenuButton(OutlookPresenceSetting.DefaultSetting));
            e.AddControl(new ADXRibbonSeparator
            {
                Id = "menuSeparator"
            });
            var settingsButton = new ADXRibbonButton
            {
                Id = "menuBtnSettings",
                Caption = GlobalResources.DefaultSelectionLabel,
                ImageMso = "ComAddInsDialog"
            };
            settingsButton.OnClick += OnSettingsClicked;
            e.AddControl(settingsButton);
        }

        /// <summary>
        /// The closure captures the setting itself, so a menu click needs no index lookup the way
        /// gallery actions do.
        /// </summary>
        private ADXRibbonButton MakeMenuButton(OutlookPresenceSetting setting)
        {
            var button = new ADXRibbonButton
            {
                Id = "menuBtn" + setting,
                Caption = PresenceInfoMapper.LabelForSetting(setting),
                Glyph = PresenceInfoMapper.ImageForSetting(setting),
                ScreenTip = PresenceInfoMapper.ShortDescriptionForSetting(setting),
                SuperTip = PresenceInfoMapper.LongDescriptionForSetting(setting)
            };
            button.OnClick += (sender, control, pressed) => OnMenuPresenceSelectionChanged(setting);
            return button;
        }

        /// <summary>
        /// Invalidation alone is enough here: the ribbon re-queries Enabled through
        /// OnGalleryPropertyChanging, which reads the new value.
        /// </summary>
        private void OnEnabledChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateRibbon();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// The default entry's static label and image are rewritten in all four galleries before
        /// invalidation, so the redraw shows the new default.
        /// </summary>
        private void OnDefaultPresenceChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateDefaultGalleryItem(galPresence);
                UpdateDefaultGalleryItem(galContextPresence);
                UpdateDefaultGalleryItem(galRecurPresence);
                UpdateDefaultGalleryItem(galMainPresence);
                UpdateRibbon();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Finds the default entry by its fixed index. If that slot holds no plain ribbon item, for
        /// example before AddGalleryItems has run, it returns without changes.
        /// </summary>
        private static void UpdateDefaultGalleryItem(ADXRibbonGallery gallery)
        {
            if (!(gallery.Items[PresenceInfoMapper.DefaultPresenceSettingSelectionIndex] is ADXRibbonItem galleryItem))
            {
                return;
            }
            galleryItem.Caption = PresenceInfoMapper.LabelForSetting(OutlookPresenceSetting.DefaultSetting);
            galleryItem.Image = PresenceInfoMapper.ImageIndexForSetting(OutlookPresenceSetting.DefaultSetting);
            galleryItem.ScreenTip = PresenceInfoMapper.ShortDescriptionForSetting(OutlookPresenceSetting.DefaultSetting);
            galleryItem.SuperTip = PresenceInfoMapper.LongDescriptionForSetting(OutlookPresenceSetting.DefaultSetting);
        }

        /// <summary>
        /// Reads the selected setting once and applies it to all four galleries, so each one shows
        /// the same appointment's presence.
        /// </summary>
        private void UpdatePresenceGalleryDisplay()
        {
            OutlookPresenceSetting setting = SelectedPresenceSetting;
            UpdateGallery(galPresence, setting);
            UpdateGallery(galContextPresence, setting);
            UpdateGallery(galRecurPresence, setting);
            UpdateGallery(galMainPresence, setting);
        }

        /// <summary>
        /// Enabled needs both a current appointment with a non-blank GlobalAppointmentID and sync
        /// turned on. If either is missing, the gallery is greyed out but still labelled.
        /// </summary>
        private void UpdateGallery(ADXRibbonGallery gallery, OutlookPresenceSetting setting)
        {
            gallery.Caption = PresenceInfoMapper.LabelForSetting(setting);
            gallery.Glyph = PresenceInfoMapper.ImageForSetting(setting);
            gallery.ScreenTip = PresenceInfoMapper.ShortDescriptionForSetting(setting);
            gallery.SuperTip = PresenceInfoMapper.LongDescriptionForSetting(setting);
            gallery.Enabled = CurrentAppointmentItemIsValid && AppointmentSyncEnabled.GetValue();
        }

        /// <summary>
        /// False when there is no current appointment (the null-conditional yields null, which
        /// counts as blank), when its GlobalAppointmentID is blank, or when Outlook throws a
        /// COMException while it is read.
        /// </summary>
        private bool CurrentAppointmentItemIsValid
        {
            get
            {
                try
                {
                    using (BelletorOutlookAppointmentItem appointmentItem = OutlookUtils.GetCurrentAppointmentItem(OutlookApp))
                    {
                        return !string.IsNullOrWhiteSpace(appointmentItem?.GlobalAppointmentID);
                    }
                }
                catch (COMException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The ribbon calls this when it needs a gallery property, for example after Invalidate.
        /// Enabled here only needs a current appointment, not a GlobalAppointmentID as
        /// UpdateGallery does. Property types not listed keep their value.
        /// </summary>
        private void OnGalleryPropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e)
        {
            try
            {
                OutlookPresenceSetting setting = SelectedPresenceSetting;
                using (BelletorOutlookAppointmentItem appointmentItem = OutlookUtils.GetCurrentAppointmentItem(OutlookApp))
                {
                    switch (e.PropertyType)
                    {
                        case ADXRibbonControlPropertyType.ADXLabel:
                            e.Value = PresenceInfoMapper.LabelForSetting(setting);
                            break;
                        case ADXRibbonControlPropertyType.ADXImage:
                            e.Value = PresenceInfoMapper.ImageForSetting(setting);
                            break;
                        case ADXRibbonControlPropertyType.ADXScreenTip:
                            e.Value = PresenceInfoMapper.ShortDescriptionForSetting(setting);
                            break;
                        case ADXRibbonControlPropertyType.ADXSuperTip:
                            e.Value = PresenceInfoMapper.LongDescriptionForSetting(setting);
                            break;
                        case ADXRibbonControlPropertyType.ADXEnabled:
                            e.Value = appointmentItem != null && AppointmentSyncEnabled.GetValue();
                            break;
                        case ADXRibbonControlPropertyType.ADXVisible:
                            e.Value = true;
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Explorers opened after startup get the same tracking as the ones found in
        /// RegisterEvents.
        /// </summary>
        private void OnNewExplorer(object sender, BelletorOutlookExplorer explorer)
        {
            try
            {
                AddExplorerEventHandlers(explorer);
            }
            catch (Exception e)
            {
                AddInHandler.HandleException(e);
            }
        }

        /// <summary>
        /// A new selection in any tracked explorer can change the current appointment, so all
        /// galleries are told to refresh.
        /// </summary>
        private void OnSelectionChanged(object sender, EventArgs e)
        {
            try
            {
                UpdateRibbon();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Invalidate only marks the controls; the new values come later from
        /// OnGalleryPropertyChanging.
        /// </summary>
        private void UpdateRibbon()
        {
            galPresence.Invalidate();
            galContextPresence.Invalidate();
            galRecurPresence.Invalidate();
            galMainPresence.Invalidate();
        }

        /// <summary>
        /// Created lazily in case the framework asks for the container before InitializeComponent
        /// has assigned it.
        /// </summary>
        public override IContainer GetContainer()
        {
            return components ?? (components = new Container());
        }

        /// <summary>
        /// Called by COM registration; hands the add-in's registration work to the base module.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        /// <summary>
        /// Null when the framework's current module is not this type.
        /// </summary>
        public static AddinModule CurrentInstance => ADXAddinModule.CurrentInstance as AddinModule;

        /// <summary>
        /// Created once from the host application object and then cached.
        /// </summary>
        private BelletorOutlookFactory OutlookFactory => _outlookFactory ?? (_outlookFactory = BelletorOutlookFactory.GetInstance(HostApplication));

        /// <summary>
        /// The wrapper built from the host object is cached. If that gives null,
        /// CreateApplication's result is returned uncached, so every later access tries both routes
        /// again.
        /// </summary>
        private BelletorOutlookApplication OutlookApp
        {
            get
            {
                if (_outlookApp != null)
                {
                    return _outlookApp;
                }
                _outlookApp = OutlookFactory?.CreateApplicationFromObject(HostApplication);
                return _outlookApp ?? OutlookFactory?.CreateApplication();
            }
        }

        /// <summary>
        /// Declared so the active Outlook window can be cast to it and its native window handle
        /// read for positioning the settings dialog.
        /// </summary>
        [ComImport, Guid("00000114-0000-0000-C000-000000000046"),
         InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        // ReSharper disable once PossibleInterfaceMemberAmbiguity
        public interface IOleWindow
        {
            void GetWindow(out IntPtr phwnd);

            void ContextSensitiveHelp([In, MarshalAs(UnmanagedType.Bool)] bool fEnterMode);
        }

        /// <summary>
        /// Handles the inspector gallery. It sets the presence on the open item without calling
        /// Save, unlike the explorer-side handlers.
        /// </summary>
        private void OnPresenceSelectionChanged(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            try
            {
                using (BelletorOutlookAppointmentItem appointmentItem = OutlookUtils.GetCurrentAppointmentItem(OutlookApp))
                {
                    SetPresenceBasedOnIndex(appointmentItem, selectedIndex);
                }
                UpdateRibbon();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Maps a gallery index to a setting. With four selections, index 4 becomes DefaultSetting
        /// and index 2 becomes SettingSelections[2]. An index past either fails the list lookup.
        /// </summary>
        private void SetPresenceBasedOnIndex(BelletorOutlookAppointmentItem appointment, int selectedIndex)
        {
            PresencePropertyHelper.SetPresenceTo(appointment,
                selectedIndex == PresenceInfoMapper.DefaultPresenceSettingSelectionIndex
                    ? OutlookPresenceSetting.DefaultSetting
                    : PresenceInfoMapper.SettingSelections[selectedIndex]);
        }

        /// <summary>
        /// Handles menu clicks from the calendar context menu. The item is saved at once because no
        /// inspector is open to save it later.
        /// </summary>
        private void OnMenuPresenceSelectionChanged(OutlookPresenceSetting setting)
        {
            try
            {
                using (BelletorOutlookAppointmentItem appointmentItem = OutlookUtils.GetCurrentAppointmentItem(OutlookApp))
                {
                    PresencePropertyHelper.SetPresenceTo(appointmentItem, setting);
                    appointmentItem.Save();
                }
                UpdateRibbon();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Shared by the two context-tab galleries and the calendar table view gallery. The change
        /// is saved at once because these act on explorer selections rather than an open window.
        /// </summary>
        private void OnContextRecurPresenceSelectionChanged(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            try
            {
                using (BelletorOutlookAppointmentItem appointmentItem = OutlookUtils.GetCurrentAppointmentItem(OutlookApp))
                {
                    SetPresenceBasedOnIndex(appointmentItem, selectedIndex);
                    appointmentItem.Save();
                }
                UpdateRibbon();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// The native handle of the active Outlook window centres the dialog over it before it is
        /// shown modally. If the window does not implement IOleWindow, the cast throws and the
        /// error is logged.
        /// </summary>
        private void OnSettingsClicked(object sender, IRibbonControl control, bool pressed)
        {
            try
            {
                ((IOleWindow)OutlookApp.ActiveWindow()).GetWindow(out IntPtr hWindow);
                AppointmentSyncSettings.CenterOn(hWindow);
                AppointmentSyncSettings.ShowDialog();
            }
            catch (Exception exception)
            {
                AddInHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Disposes the container and with it every component registered in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every control is created with the components container, so Dispose releases all of them.
        /// Placeholder captions are replaced by resource text in the Init methods and the
        /// constructor. Each control's Ribbons value picks where it appears: the appointment window
        /// for the inspector set, the main Outlook window for the others.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            tabAppointments = new ADXRibbonTab(components);
            grpPresence = new ADXRibbonGroup(components);
            galPresence = new ADXRibbonGallery(components);
            btnSettings = new ADXRibbonButton(components);
            launchSettings = new ADXRibbonDialogBoxLauncher(components);
            tabContextAppointments = new ADXRibbonTab(components);
            grpContextPresence = new ADXRibbonGroup(components);
            galContextPresence = new ADXRibbonGallery(components);
            btnContextSettings = new ADXRibbonButton(components);
            launchContextSettings = new ADXRibbonDialogBoxLauncher(components);
            tabRecurAppointments = new ADXRibbonTab(components);
            grpRecurPresence = new ADXRibbonGroup(components);
            galRecurPresence = new ADXRibbonGallery(components);
            btnRecurSettings = new ADXRibbonButton(components);
            launchRecurSettings = new ADXRibbonDialogBoxLauncher(components);
            menuAppointmentItem = new ADXRibbonContextMenu(components);
            menuPresence = new ADXRibbonMenu(components);
            adxOlFormsManager1 = new ADXOlFormsManager(components);
            presenceFormsCollection = new ADXOlFormsCollectionItem(components);
            presenceImages = new ImageList(components);
            tabMainRibbon = new ADXRibbonTab(components);
            grpMainPresence = new ADXRibbonGroup(components);
            galMainPresence = new ADXRibbonGallery(components);
            btnMainSettings = new ADXRibbonButton(components);
            launchMainSettings = new ADXRibbonDialogBoxLauncher(components);

            // tabAppointments
            tabAppointments.Caption = "Appointments";
            tabAppointments.Controls.Add(grpPresence);
            tabAppointments.Id = "adxRibbonTab_7189f30c1ed54f3296d2a65efc2c2a33";
            tabAppointments.IdMso = "TabAppointment";
            tabAppointments.Ribbons = ADXRibbons.msrOutlookAppointment;

            // grpPresence
            grpPresence.AutoScale = true;
            grpPresence.Caption = "Fensatix Presence";
            grpPresence.Controls.Add(galPresence);
            grpPresence.Controls.Add(launchSettings);
            grpPresence.Id = "adxRibbonGroup_4ff4fdc33e4246d6950fcddfc1519655";
            grpPresence.ImageTransparentColor = Color.Transparent;
            grpPresence.InsertBeforeIdMso = "GroupAppointmentMoreOptions";
            grpPresence.Ribbons = ADXRibbons.msrOutlookAppointment;

            // galPresence
            galPresence.Caption = "Presence";
            galPresence.Controls.Add(btnSettings);
            galPresence.Id = "adxRibbonGallery_69524bb00b824f69a49427a3e4329ef3";
            galPresence.ImageTransparentColor = Color.Transparent;
            galPresence.Ribbons = ADXRibbons.msrOutlookAppointment;
            galPresence.Rows = 10;
            galPresence.Size = ADXRibbonXControlSize.Large;

            // btnSettings
            btnSettings.Caption = "adxRibbonButton1";
            btnSettings.Id = "adxRibbonButton_3d0ce0fc09124f81a11fe66bfc663ae1";
            btnSettings.ImageMso = "ComAddInsDialog";
            btnSettings.ImageTransparentColor = Color.Transparent;
            btnSettings.Ribbons = ADXRibbons.msrOutlookAppointment;

            // launchSettings
            launchSettings.Id = "adxRibbonDialogBoxLauncher_68fe5abf541f437da89098bc4167c1e9";
            launchSettings.Ribbons = ADXRibbons.msrOutlookAppointment;

            // tabContextAppointments
            tabContextAppointments.Caption = "adxRibbonTab1";
            tabContextAppointments.Context = "Outlook.TabSetAppointment";
            tabContextAppointments.Controls.Add(grpContextPresence);
            tabContextAppointments.Id = "adxRibbonTab_78a5bf0c3448461094b099b1c70616a7";
            tabContextAppointments.IdMso = "TabAppointment";
            tabContextAppointments.Ribbons = ADXRibbons.msrOutlookExplorer;

            // grpContextPresence
            grpContextPresence.AutoScale = true;
            grpContextPresence.Caption = "adxRibbonGroup1";
            grpContextPresence.Controls.Add(galContextPresence);
            grpContextPresence.Controls.Add(launchContextSettings);
            grpContextPresence.Id = "adxRibbonGroup_aaa3500d44dc49dc83820fe91fe2c222";
            grpContextPresence.ImageTransparentColor = Color.Transparent;
            grpContextPresence.InsertBeforeIdMso = "GroupCalendarOptions";
            grpContextPresence.Ribbons = ADXRibbons.msrOutlookExplorer;

            // galContextPresence
            galContextPresence.Caption = "adxRibbonGallery1";
            galContextPresence.Controls.Add(btnContextSettings);
            galContextPresence.Id = "adxRibbonGallery_f04a5a29e99d43b5b742928687b74101";
            galContextPresence.ImageTransparentColor = Color.Transparent;
            galContextPresence.Ribbons = ADXRibbons.msrOutlookExplorer;
            galContextPresence.Rows = 10;
            galContextPresence.Size = ADXRibbonXControlSize.Large;

            // btnContextSettings
            btnContextSettings.Caption = "adxRibbonButton1";
            btnContextSettings.Id = "adxRibbonButton_c813662f2e4542388f81fcdeb1a07d13";
            btnContextSettings.ImageMso = "ComAddInsDialog";
            btnContextSettings.ImageTransparentColor = Color.Transparent;
            btnContextSettings.Ribbons = ADXRibbons.msrOutlookExplorer;

            // launchContextSettings
            launchContextSettings.Id = "adxRibbonDialogBoxLauncher_9972578325f5493b95c5ae4532a7bd30";
            launchContextSettings.Ribbons = ADXRibbons.msrOutlookExplorer;

            // tabRecurAppointments
            tabRecurAppointments.Caption = "adxRibbonTab1";
            tabRecurAppointments.Context = "Outlook.TabSetReccurringAppointment";
            tabRecurAppointments.Controls.Add(grpRecurPresence);
            tabRecurAppointments.Id = "adxRibbonTab_a49590d40a39455d96af3f44bd05ae16";
            tabRecurAppointments.IdMso = "TabRecurringAppointment";
            tabRecurAppointments.Ribbons = ADXRibbons.msrOutlookExplorer;

            // grpRecurPresence
            grpRecurPresence.AutoScale = true;
            grpRecurPresence.Caption = "adxRibbonGroup1";
            grpRecurPresence.Controls.Add(galRecurPresence);
            grpRecurPresence.Controls.Add(launchRecurSettings);
            grpRecurPresence.Id = "adxRibbonGroup_bcf205a181eb49c8a85aeff26966cade";
            grpRecurPresence.ImageTransparentColor = Color.Transparent;
            grpRecurPresence.InsertBeforeIdMso = "GroupCalendarOptions";
            grpRecurPresence.Ribbons = ADXRibbons.msrOutlookExplorer;

            // galRecurPresence
            galRecurPresence.Caption = "adxRibbonGallery1";
            galRecurPresence.Controls.Add(btnRecurSettings);
            galRecurPresence.Id = "adxRibbonGallery_22d2263186d3400381f4573b24fb50af";
            galRecurPresence.ImageTransparentColor = Color.Transparent;
            galRecurPresence.Ribbons = ADXRibbons.msrOutlookExplorer;
            galRecurPresence.Rows = 10;
            galRecurPresence.Size = ADXRibbonXControlSize.Large;

            // btnRecurSettings
            btnRecurSettings.Caption = "adxRibbonButton1";
            btnRecurSettings.Id = "adxRibbonButton_9d3ba3b529464a99b47fc18371e11eff";
            btnRecurSettings.ImageMso = "ComAddInsDialog";
            btnRecurSettings.ImageTransparentColor = Color.Transparent;
            btnRecurSettings.Ribbons = ADXRibbons.msrOutlookExplorer;

            // launchRecurSettings
            launchRecurSettings.Id = "adxRibbonDialogBoxLauncher_9cff02ce95984719a34ab81d2b8e26b9";
            launchRecurSettings.Ribbons = ADXRibbons.msrOutlookExplorer;

            // menuAppointmentItem
            menuAppointmentItem.ContextMenuNames.AddRange(new[]
            {
                "Outlook.Explorer.ContextMenuCalendarItem",
                "Outlook.Explorer.ContextMenuCalendarMoreActions"
            });
            menuAppointmentItem.Controls.Add(menuPresence);
            menuAppointmentItem.Ribbons = ADXRibbons.msrOutlookExplorer;

            // menuPresence
            menuPresence.Caption = "adxRibbonMenu1";
            menuPresence.Dynamic = true;
            menuPresence.Glyph = GlobalResources.fensatix_16;
            menuPresence.Id = "adxRibbonMenu_cfb0c73ddc97408fab06fce20ca7dca4";
            menuPresence.ImageTransparentColor = Color.Transparent;
            menuPresence.InsertAfterIdMso = "CategorizeMenu";
            menuPresence.Ribbons = ADXRibbons.msrOutlookExplorer;

            // adxOlFormsManager1
            adxOlFormsManager1.Items.Add(presenceFormsCollection);
            adxOlFormsManager1.SetOwner(this);

            // presenceFormsCollection
            presenceFormsCollection.FormClassName = "OutlookPresenceSyncAddIn.PresenceFormRegion";
            presenceFormsCollection.InspectorItemTypes = ADXOlInspectorItemTypes.olAppointment;
            presenceFormsCollection.InspectorLayout = ADXOlInspectorLayout.TopSubpane;
            presenceFormsCollection.UseOfficeThemeForBackground = true;

            // presenceImages
            presenceImages.ColorDepth = ColorDepth.Depth32Bit;
            presenceImages.ImageSize = new Size(32, 32);
            presenceImages.TransparentColor = Color.Transparent;

            // tabMainRibbon
            tabMainRibbon.Caption = "tabMainRibbon";
            tabMainRibbon.Controls.Add(grpMainPresence);
            tabMainRibbon.Id = "adxRibbonTab_4906f379a03641409b479b39f276622d";
            tabMainRibbon.IdMso = "TabCalendarTableView";
            tabMainRibbon.Ribbons = ADXRibbons.msrOutlookExplorer;

            // grpMainPresence
            grpMainPresence.AutoScale = true;
            grpMainPresence.Caption = "Fensatix Presence";
            grpMainPresence.Controls.Add(galMainPresence);
            grpMainPresence.Controls.Add(launchMainSettings);
            grpMainPresence.Id = "adxRibbonGroup_f03ba3971db74c749f8790cac077cc50";
            grpMainPresence.ImageTransparentColor = Color.Transparent;
            grpMainPresence.InsertBeforeId = "GroupCalendarOptions";
            grpMainPresence.Ribbons = ADXRibbons.msrOutlookExplorer;

            // galMainPresence
            galMainPresence.Caption = "Presence";
            galMainPresence.Controls.Add(btnMainSettings);
            galMainPresence.Id = "adxRibbonGallery_4eddd55d57f24cae8c80ec315b0c4e34";
            galMainPresence.ImageTransparentColor = Color.Transparent;
            galMainPresence.Ribbons = ADXRibbons.msrOutlookExplorer;
            galMainPresence.Rows = 10;
            galMainPresence.Size = ADXRibbonXControlSize.Large;

            // btnMainSettings
            btnMainSettings.Caption = "adxRibbonButton1";
            btnMainSettings.Id = "adxRibbonButton_75adf057c89e4306bb94b0791143b727";
            btnMainSettings.ImageTransparentColor = Color.Transparent;
            btnMainSettings.Ribbons = ADXRibbons.msrOutlookExplorer;

            // launchMainSettings
            launchMainSettings.Id = "adxRibbonDialogBoxLauncher_827dadac011a4aec9b8d3508d1adb5ef";
            launchMainSettings.Ribbons = ADXRibbons.msrOutlookExplorer;

            // AddinModule
            AddinName = "Fensatix Presence Synchronization Add-in";
            Description = "Allows for Fensatix Presence synchronization with Outlook calendar appointments";
            RegisterForAllUsers = true;
            SupportedApps = ADXOfficeHostApp.ohaOutlook;
        }
    }
}
