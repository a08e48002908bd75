// The contacts part of the Outlook access, which ContactsMgr imports by name. Its Outlook contact
// types are the OutlookAccess interfaces themselves (OutlookAccess namespace), so this part declares none.
namespace OutlookAccess.Contacts
{
}
