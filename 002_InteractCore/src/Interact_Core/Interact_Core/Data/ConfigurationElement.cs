using System;
using System.Xml;

namespace Fensatix.Interact.Data
{
    /// <summary>
    /// All elements of Configuration (Users, Lines, Extensions, Options)
    /// need to implement this interface.
    /// </summary>
    public interface ConfigurationElement
    {
        /// <summary>
        /// Allow calling code to obtain basic information:
        /// whether the ConfigurationElement has pending changes.
        /// These are changes that have not been applied.
        /// </summary>
        bool HasPendingChanges { get; }

        /// <summary>
        /// Each object in the hierarchy has a name.
        /// The name of the Configuration is generally XmlConfig.XML_TAG_CONFIG.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Add an event handler for when changes are applied
        /// </summary>
        event EventHandler ChangesApplied;

        /// <summary>
        /// Add an event handler for when changes are saved
        /// </summary>
        event EventHandler ChangesSaved;

        /// <summary>
        /// Add an event handler for when the data is updated
        /// </summary>
        event EventHandler DataUpdated;

        /// <summary>
        /// Update the ConfigurationElement from a pulled XmlNode from Config
        /// </summary>
        /// <param name="dataNode">The XmlNode describing the ConfigurationElement</param>
        void ParseXmlNode(XmlNode dataNode);

        /// <summary>
        /// Add an XmlNode for this ConfigurationElement to the specified baseNode
        /// </summary>
        /// <param name="baseNode">The base XmlNode all ConfigurationElements allocate from</param>
        /// <returns>The XmlNode for the ConfigurationElement</returns>
        XmlNode AppendXmlNode(XmlNode baseNode);

        /// <summary>
        /// Throw away all the pending changes, so that the ConfigurationElement
        /// now reflects its original, unmodified state.
        /// </summary>
        void DropPendingChanges();

        /// <summary>
        /// Accept/Incorporate the current pending changes into the ConfigurationElement, tag it as dirty,
        /// but don't send it to the phone.
        /// </summary>
        void ApplyChanges();

        /// <summary>
        /// Send all the pending changes to the phone.
        /// </summary>
        void SaveChanges();

        /// <summary>
        /// Update the this object from another ConfigurationElement.  UpdateFrom will
        /// cause the objects to become dirty
        /// </summary>
        /// <param name="other">The ConfigurationElement to copy updated information from</param>
        void UpdateFrom(ConfigurationElement other);

        /// <summary>
        /// Update the this object from another ConfigurationElement without using the
        /// dirty flags mechanism.  This update will not cause the objects to become dirty
        /// </summary>
        /// <param name="other">The ConfigurationElement to copy updated information from</param>
        void UpdateFromWithoutDirtyFlag(ConfigurationElement other);
    }
}
