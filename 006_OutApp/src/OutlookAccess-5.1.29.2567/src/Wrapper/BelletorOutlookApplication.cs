using System;

namespace OutlookAccess
{
  /// <summary>
  /// Ole Automation object model interface for the Outlook 
  /// application object.
  /// </summary>
  public interface BelletorOutlookApplication : IDisposable
  {
    /// <summary>
    /// Returns the current version of the Microsoft Outlook client application.
    /// </summary>
    string Version { get; }

    /// <summary>
    /// Gets the Explorers collection for the current session. Explorers 
    /// contains all open Explorer objects that display Outlook items. 
    /// Read-only.
    /// </summary>
    /// <example><code>
    /// Explorers oExplorers = oNamespace.Application().Explorers();
    /// </code></example>
    BelletorOutlookExplorers Explorers { get; }

    /// <summary>
    /// Gets the Inspectors collection for the current session. Inspectors
    /// contains all open Inspector objects that display Outlook items, such
    /// as mail or appointment items. Read-only.
    /// </summary>
    /// <example><code>
    /// Inspectors oAllInspectors = oNamespace.Application().Inspectors();
    /// </code></example>
    BelletorOutlookInspectors Inspectors { get; }

    /// <summary>
    /// Gets the MAPI session used to log on to Microsoft Outlook. Read-only.
    /// </summary>
    /// <example><code>
    /// NameSpace oNamespace = oApplication.Session();
    /// </code></example>
    BelletorOutlookNameSpace Session { get; }

    /// <summary>
    /// Gets a NameSpace object of the specified type. Currently the only 
    /// supported value for Type is "MAPI".
    /// </summary>
    /// <returns>A NameSpace object.</returns>
    /// <example><code>
    ///   NameSpace oNamespace = oApplication.GetNamespace("MAPI");
    /// </code></example>
    BelletorOutlookNameSpace GetNamespace(string type);

    /// <summary>
    /// Event that occurs immediately before the Application object quits. 
    /// Instead of using this event to prevent a user from closing Outlook, 
    /// you should use the Application object’s ItemSend event or the ActiveInspector 
    /// object’s Close event.
    /// </summary>
    event EventHandler Quit;

    /// <summary>
    /// Gets the active Explorer window. An Explorer object is created when 
    /// a folder is initially shown in any of several ways (for example, 
    /// clicking a folder in the Navigation Pane). An Explorer object is not 
    /// created when a folder is opened, such as when you double-click a 
    /// parent folder below the default folders in the Navigation Pane or 
    /// expand a folder to reveal its folders in the Folder List.
    /// </summary>
    /// <returns>Returns an Explorer object.</returns>
    /// <remarks>Closing all explorers also causes the application to stop running. 
    /// To avoid this problem and maintain the Outlook.Application object instance, 
    /// maintain a hidden anchored Explorer window.</remarks>
    /// <example><code>
    /// Explorer oActive = oApplication.ActiveExplorer();
    /// </code></example>
    BelletorOutlookExplorer ActiveExplorer();

    /// <summary>
    /// Gets the active Microsoft Outlook window—the window that has the 
    /// focus, or the last window that had the focus when none of the 
    /// Outlook windows has the focus. This can be either an Explorer or 
    /// Inspector object.
    /// </summary>
    /// <returns>Returns an Object that represents the active outlook window.</returns>
    /// <remarks>The following items are Inspectors: modeless Appointment item, 
    /// Contact item, Distribution List item, Journal item, Mail item, Note 
    /// item, Post item, and Task item. The following items are Explorers: 
    /// Calendar (holiday-view only), Contacts (address-card view only), Notes 
    /// (icon view only), and the first folder showing another type of 
    /// information. If a modeless Outlook item or a folder is not active, 
    /// this property returns whichever window was active most recently. 
    /// If a modal window (such as a dialog box) is active, it returns the 
    /// Inspector or Explorer window that was active when the modal window 
    /// was opened. </remarks>
    /// <example><code>
    /// object oActive = oApplication.ActiveWindow();
    /// </code></example>
    object ActiveWindow();

    /// <summary>
    /// Returns the active in the form of an Inspector object.
    /// </summary>
    /// <returns>The inspector object for the active item.</returns>
    BelletorOutlookInspector ActiveInspector();

    /// <summary>
    /// Creates an Outlook item.
    /// </summary>
    /// <param name="itemType">OlItemType constant.</param>
    /// <returns>The created Outlook Item.</returns>
    object CreateItem(BelletorOutlookItemType itemType);
  }
}
