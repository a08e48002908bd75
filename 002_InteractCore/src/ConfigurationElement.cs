/*
 * Keeps a program's configuration as XML, where each section is read and written by a registered
 * element object and sections with no registered element are carried through unchanged.
 * ConfigurationStore fills registered elements from a loaded data node, keeps the other child
 * nodes, and writes both back under one "UserData" wrapper. The generic ConfigurationElement holds
 * a working copy and a saved copy of its data and moves between them through SaveChanges and
 * DropPendingChanges. Only the saved copy is serialized. RegistrySetting keeps a pending value
 * beside a synchronized registry entry and writes it when the owner saves.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using IPCInterface;
using System.Xml.Serialization;
using System.IO;
using Fensatix.Interact.Data;
using Fensatix.Interact.Threading;

namespace App
{
    internal class ConfigurationStore
    {
        public const string RootElementName = "Configuration";

        /// <summary>
        /// Registered elements keyed by their Name, which must match the XML element name of their
        /// section so LoadChildNodes can route nodes to them.
        /// </summary>
        private readonly Dictionary<string, ConfigurationElement> mConfigElements =
            new Dictionary<string, ConfigurationElement>();

        /// <summary>
        /// Sections with no registered element, keyed by element name, kept so they can be written
        /// back unchanged and handed to an element registered later.
        /// </summary>
        private readonly Dictionary<string, XmlNode> mUnknownElements = new Dictionary<string, XmlNode>();

        public ConfigurationStore()
        {
        }

        public event EventHandler ChangesSaved;

        public void Register(ConfigurationElement configElement)
        {
            // Dictionary.Add throws ArgumentException if an element with the same Name is already
            // registered.
            mConfigElements.Add(configElement.Name, configElement);
            // If a node for this name was loaded before the element existed, the element takes its
            // data from that node now and the node is dropped from the unknown store.
            ParseKnownElement(configElement);
            configElement.ChangesSaved += configElement_ChangesSaved;
        }

        public void Unregister(ConfigurationElement configElement)
        {
            // The element's current saved data goes back into the unknown store, so AppendAllXml
            // still writes its section and a later Register with the same name restores it.
            configElement.ChangesSaved -= configElement_ChangesSaved;
            AppendKnownElement(configElement);
            mConfigElements.Remove(configElement.Name);
        }

        private void ParseKnownElement(ConfigurationElement configElement)
        {
            if (mUnknownElements.ContainsKey(configElement.Name))
            {
                configElement.ParseXmlNode(mUnknownElements[configElement.Name]);
                mUnknownElements.Remove(configElement.Name);
            }
        }

        private void AppendKnownElement(ConfigurationElement configElement)
        {
            // AppendXmlNode needs a node with an owner document, so a scratch document and
            // detached root are used. The stored child belongs to that scratch document and is
            // imported again in AppendUnknownElements.
            var fakeDoc = new XmlDocument();
            var rootNode = fakeDoc.CreateNode(XmlNodeType.Element, "Configuration", "");
            configElement.AppendXmlNode(rootNode);
            mUnknownElements[configElement.Name] = rootNode.FirstChild;
        }

        private void configElement_ChangesSaved(object sender, EventArgs e)
        {
            if (ChangesSaved != null)
            {
                ChangesSaved(sender, e);
            }
        }

        public void LoadChildNodes(XmlNode dataNode)
        {
            foreach (XmlNode childNode in dataNode.ChildNodes)
            {
                // For a repeated child name, a registered element parses each node and ends with
                // the last one, and the unknown store keeps only the last node.
                if (mConfigElements.ContainsKey(childNode.Name))
                {
                    mConfigElements[childNode.Name].ParseXmlNode(childNode);
                }
                else
                {
                    //We don't have a handler to parse this currently.  We must store it untouched.
                    mUnknownElements[childNode.Name] = childNode;
                }
            }
        }

        public XmlNode AppendAllXml(XmlNode baseNode)
        {
            //We will create a wrapper node to put all of our data in.
            XmlNode thisNode = baseNode.OwnerDocument.CreateNode(XmlNodeType.Element, "UserData", "");
            // Registered sections are written first, followed by the stored unknown ones.
            thisNode = AppendKnownElements(thisNode);
            thisNode = AppendUnknownElements(thisNode);

            var completedNode = baseNode.AppendChild(thisNode);
            return baseNode;
        }

        private XmlNode AppendKnownElements(XmlNode dataNode)
        {
            foreach (var element in mConfigElements.Values)
            {
                element.AppendXmlNode(dataNode);
            }
            return dataNode;
        }

        private XmlNode AppendUnknownElements(XmlNode dataNode)
        {
            foreach (var elem in mUnknownElements.Values)
            {
                // Stored nodes belong to other documents, so they are deep-copied into this one,
                // and the stored originals stay as they are for later writes.
                var thisNode = dataNode.OwnerDocument.ImportNode(elem, true);
                var completedNode = dataNode.AppendChild(thisNode);
            }
            return dataNode;
        }

        internal void ResetRecordingConfiguration()
        {
            // Acts only while "Recordings" sits in the unknown store, meaning no element with that
            // name is registered. The stored node is parsed into a new
            // RecordingConfigurationElement, and Wipe is called on that.
            if (mUnknownElements.ContainsKey("Recordings"))
            {
                var recordingsData = new RecordingConfigurationElement();
                recordingsData.ParseXmlNode(mUnknownElements["Recordings"]);
                recordingsData.Wipe();
            }
        }

    }
}

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// TElement is the derived element type itself, so Clone and UpdateFrom can reach the protected
    /// data of another instance. TData must copy itself and have a parameterless constructor, so
    /// elementData starts as a default instance.
    /// </summary>
    public abstract class ConfigurationElement<TElement, TData> : ConfigurationElement
    where TElement : ConfigurationElement<TElement, TData>
    where TData : ConfigurationElement<TElement, TData>.ICopyableData, new()
    {
        private bool dirtyFlag;
        /// <summary>
        /// Baseline from the last parse, save or SetInitialData. It stays null until one of these
        /// runs, and AppendXmlNode and DropPendingChanges need it set.
        /// </summary>
        private TData savedData;
        protected abstract TElement NewElement();
        private TData elementData = new TData();

        protected ConfigurationElement()
        {
        }

        protected virtual TData ElementData
        {
            get { return elementData; }
            set { elementData = value; }
        }

        public bool Dirty
        {
            get { return dirtyFlag; }
            private set
            {
                dirtyFlag = value;
                // DataUpdated is raised on every set, including when the value stays the same,
                // such as the Dirty = false in each SetInitialData.
                RaiseDataUpdated();
            }
        }

        public bool HasPendingChanges
        {
            get { return Dirty; }
        }

        public string Name
        {
            // XmlSerializer names the root element after the type by default, so this usually
            // matches the element name the store routes on.
            get { return ElementData.GetType().Name; }
        }

        public event EventHandler ChangesApplied;
        public event EventHandler ChangesSaved;
        public event EventHandler DataUpdated;
        public interface ICopyableData
        {
            TData Copy();
        }

        protected event EventHandler BeforeApplyChanges;
        protected event EventHandler<TData> BeforeDropPendingChanges;
        protected event EventHandler AfterDropPendingChanges;

        protected void SetInitialData(ICopyableData data)
        {
            // Only the baseline is replaced and Dirty is cleared; the working data is left as it
            // is.
            savedData = (TData)data.Copy();
            Dirty = false;
        }

        protected void SetOriginalData(ICopyableData data)
        {
            SetInitialData(data);
        }

        /// <summary>
        /// The element's data as stored, without what a derived element does on reading or writing it
        /// </summary>
        protected TData Copyable
        {
            get { return elementData; }
            set { elementData = value; }
        }

        public void ParseXmlNode(XmlNode dataNode)
        {
            // The serializer uses the runtime type of the current data, so a subclass of TData set
            // by a derived element is deserialized as that subclass.
            var serializer = new XmlSerializer(ElementData.GetType());

            StringReader textReader = new StringReader(dataNode.OuterXml);
            TData input = (TData)serializer.Deserialize(textReader);
            input = PerformRestoreDataValidation(input);
            ElementData = input;
            // Handlers of ChangesApplied see the new data before the baseline is reset; after
            // SetInitialData the element is clean.
            RaiseChangesApplied();
            SetInitialData(ElementData);
        }

        public XmlNode AppendXmlNode(XmlNode baseNode)
        {
            // The saved copy is written, not the working data, so unsaved edits never reach the
            // XML. Validation works on a copy and leaves savedData unchanged.
            var cleanData = savedData.Copy();
            cleanData = PerformSaveDataValidation(cleanData);

            //Output the saved data
            XmlSerializer testSerializer = new XmlSerializer(typeof(TData));

            using (StringWriter textWriter = new StringWriter()) //use default encoding
            {
                using (XmlWriter output = XmlWriter.Create(textWriter))
                {
                    // The empty namespace mapping stops the serializer from adding its xsi and xsd
                    // declarations to the section's root element.
                    testSerializer.Serialize(output, cleanData, CreateEmptyNamespaces());
                }

                string outputString = textWriter.ToString();

                var fakeDoc = new XmlDocument();
                // The text is loaded into a scratch document and its root imported, because a node
                // from another document cannot be appended directly.
                fakeDoc.LoadXml(outputString);

                var importedNode = baseNode.OwnerDocument.ImportNode(fakeDoc.DocumentElement, true);
                var completedNode = baseNode.AppendChild(importedNode);

                return baseNode;
            }
        }

        private static XmlSerializerNamespaces CreateEmptyNamespaces()
        {
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            //Ensure we have an empty namespace definition
            ns.Add("", "");
            return ns;
        }

        protected void MarkDirty()
        {
            Dirty = true;
        }

        public void DropPendingChanges()
        {
            if (!Dirty)
                return;

            // Handlers get the baseline that is about to be restored; RegistrySetting uses this to
            // discard its pending value.
            if (BeforeDropPendingChanges != null)
                BeforeDropPendingChanges(this, savedData);

            // A copy is restored, so later edits to the working data cannot change the baseline.
            ElementData = (TData)savedData.Copy();
            RaiseChangesApplied();
            Dirty = false;
            if (AfterDropPendingChanges != null)
                AfterDropPendingChanges(this, EventArgs.Empty);
        }

        public void ApplyChanges()
        {
            SaveChanges();
        }

        private void RaiseChangesApplied()
        {
            var handler = ChangesApplied;
            if (handler == null)
                return;

            handler(this, EventArgs.Empty);
        }

        public void SaveChanges()
        {
            if (!Dirty)
                return;

            // Dirty is cleared before the handlers run. The BeforeApplyChanges handlers, such as
            // RegistrySetting, then write their pending values out before the new baseline is
            // copied.
            Dirty = false;

            if (BeforeApplyChanges != null)
                BeforeApplyChanges(this, EventArgs.Empty);

            RaiseChangesApplied();
            savedData = (TData)ElementData.Copy();

            // ConfigurationStore forwards this event as its own ChangesSaved.
            if (ChangesSaved != null)
                ChangesSaved(this, EventArgs.Empty);
        }

        private void RaiseDataUpdated()
        {
            if (DataUpdated != null)
                DataUpdated(this, EventArgs.Empty);
        }

        /// <summary>
        /// Holds an edited value locally until the owner saves. Example: the entry holds 5; setting
        /// 5 does nothing; setting 7 stores it locally and marks the owner dirty; SaveChanges
        /// writes 7 to the entry and raises ValueChanged; DropPendingChanges discards it and Value
        /// reads 5 again.
        /// </summary>
        protected class RegistrySetting<TRegistry>
        {
            private TRegistry registryValue;
            private bool hasLocalValue;
            private readonly TElement owner;
            private readonly SynchronizedRegistryEntry<TRegistry> registryEntry;

            public RegistrySetting(TElement element, SynchronizedRegistryEntry<TRegistry> entry)
            {
                owner = element;
                registryEntry = entry;
                owner.BeforeApplyChanges += OnBeforeApplyChanges;
                owner.BeforeDropPendingChanges += OnBeforeDropPendingChanges;
                registryEntry.ValueChanged += OnRegistryEntryChanged;
            }

            public event EventHandler ValueChanged;

            void OnBeforeApplyChanges(object sender, EventArgs e)
            {
                if (hasLocalValue)
                {
                    if (!Equals(registryValue, registryEntry.GetValue()))
                    {
                        registryEntry.SetValue(registryValue);
                        if (ValueChanged != null)
                            ValueChanged(this, EventArgs.Empty);
                    }
                }
                // The local value is cleared even when it matched the entry, so Value goes back to
                // reading the entry.
                hasLocalValue = false;
            }

            void OnBeforeDropPendingChanges(object sender, TData e)
            {
                hasLocalValue = false;
            }

            void OnRegistryEntryChanged(object sender, EventArgs e)
            {
                // The notification is passed through ThreadPoolWrapper.DoAction. hasLocalValue is
                // checked when that action runs, not when the entry changed.
                ThreadPoolWrapper.DoAction(new Action(NotifyValueChangedIfNotLocal), "RegistrySettingValueChanged");
            }

            public TRegistry Value
            {
                get { return hasLocalValue ? registryValue : registryEntry.GetValue(); }
                set
                {
                    // A value equal to what Value currently returns is ignored, so setting a value
                    // back to itself never marks the owner dirty.
                    if ((hasLocalValue && Equals(value, registryValue)) ||
                        (!hasLocalValue && Equals(value, registryEntry.GetValue())))
                        return;

                    registryValue = value;
                    hasLocalValue = true;
                    owner.MarkDirty();
                }
            }

            void NotifyValueChangedIfNotLocal()
            {
                // While a local edit is pending, outside changes to the entry are not reported,
                // because Value still returns the local value.
                if (!hasLocalValue && ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hook applied to a copy of the saved data before it is written; by default it returns the
        /// data unchanged.
        /// </summary>
        protected virtual TData PerformSaveDataValidation(TData data)
        {
            return data;
        }

        /// <summary>
        /// Hook applied to freshly deserialized data before it becomes the working data; by default
        /// it returns the data unchanged.
        /// </summary>
        protected virtual TData PerformRestoreDataValidation(TData data)
        {
            return data;
        }

        public virtual TElement Clone()
        {
            var clone = NewElement();
            clone.ElementData = ElementData.Copy();
            // Both copies are carried over, so the clone has the same pending difference, but the
            // Dirty flag itself is not copied.
            clone.savedData = savedData.Copy();

            return clone;
        }

        public void UpdateFrom(ConfigurationElement other)
        {
            // A null argument or one of another element type gives null here, so a warning is
            // traced and nothing changes.
            var element = other as TElement;
            if (element == null)
            {
                Fensatix.Utility.Trace.Instance.TraceWarning("Received incorrect type for updating configuration element");
                return;
            }

            ElementData = element.ElementData.Copy();
            // The copied data counts as a pending edit, so it is persisted only by a later
            // SaveChanges and can be undone by DropPendingChanges.
            MarkDirty();
        }

        public void UpdateFromWithoutDirtyFlag(ConfigurationElement other)
        {
            var element = other as TElement;
            if (element == null)
            {
                Fensatix.Utility.Trace.Instance.TraceWarning("Received incorrect type for updating configuration element");
                return;
            }
            ElementData = element.ElementData.Copy();
            // The baseline is set to match the working data, so the copy is not a pending edit.
            // The Dirty flag keeps whatever value it had before.
            savedData = ElementData.Copy();
        }
    }

}
