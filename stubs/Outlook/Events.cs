// Stand-in for Microsoft.Office.Interop.Outlook: the event interfaces and handler delegates OutlookAccess subscribes to.
namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ApplicationEvents_11_QuitEventHandler();

    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    public delegate void ExplorersEvents_NewExplorerEventHandler(Explorer Explorer);

    public interface ExplorersEvents_Event
    {
        event ExplorersEvents_NewExplorerEventHandler NewExplorer;
    }

    public delegate void ExplorerEvents_10_CloseEventHandler();

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();

    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_CloseEventHandler Close;

        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
    }

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    public interface InspectorsEvents_Event
    {
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    public delegate void ItemsEvents_ItemAddEventHandler(object Item);

    public delegate void ItemsEvents_ItemChangeEventHandler(object Item);

    public delegate void ItemsEvents_ItemRemoveEventHandler();

    public interface ItemsEvents_Event
    {
        event ItemsEvents_ItemAddEventHandler ItemAdd;

        event ItemsEvents_ItemChangeEventHandler ItemChange;

        event ItemsEvents_ItemRemoveEventHandler ItemRemove;
    }

    public delegate void ItemEvents_10_CustomPropertyChangeEventHandler(string Name);

    public delegate void ItemEvents_10_BeforeDeleteEventHandler(object Item, ref bool Cancel);

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_CustomPropertyChangeEventHandler CustomPropertyChange;

        event ItemEvents_10_BeforeDeleteEventHandler BeforeDelete;
    }
}
