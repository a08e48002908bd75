/*
 * Adapts a read-only contact that wraps a speed dial for the contact control display, with the
 * company as the name label, the contact name as the tooltip, and a number text that can include
 * the dial string. The constructor and ModifyFromContact both go through LoadContact, which caches
 * the contact, its SpeedDial, a User, the first phone number and the default phone. The display
 * properties then read those cached fields. Name-order and zoom changes re-run the label and
 * tooltip setup.
 */
namespace Fensatix.Interact.UI
{
  using System.Linq;
  using System.Drawing;
  using System.Windows.Forms;
  using Fensatix.Interact.UI.Framework.Contacts;
  using Fensatix.Interact.Data;
  using Fensatix.Interact.Core;
  using Fensatix.Interact.Data.Contacts;
  using Fensatix.Utility;
  using Singletons;

  /// <summary>
  /// Proxies Speed Dials, implementing all the display logic
  /// </summary>
  public class SpeedDialContactControlProxy : SystemContactControlProxy
  {
    #region Statics
    private static readonly Image smallGhostImage = Interact.UI.Properties.Resources.SpeedDialSmallGhost;
    private static readonly Image largeGhostImage = Interact.UI.Properties.Resources.SpeedDialLargeGhost;
    protected override Image SmallGhostImage { get { return smallGhostImage; } }
    protected override Image LargeGhostImage { get { return largeGhostImage; } }
    #endregion

    #region Member Variables
    private SpeedDial speedDial;
    private ReadonlyContactData contact;
    private readonly string externalDialingPrefix;
    private User ContactUser { get; set; }
    #endregion

    public string NumToDial { get; private set; }
    public override bool Parkable { get { return contact.CanPark(); } }
    public override bool NotifyOnPark { get { return contact.CanNotifyOnPark(); } }
    /// <summary>
    /// In number-only mode this is just the formatted number. Otherwise it is the formatted number,
    /// then " &gt;", then the raw number with the external dialing prefix applied.
    /// </summary>
    public override string DisplayedNumber { get { return ShowNumberOnly ? DefaultPhone?.FormattedNumber : $"{DefaultPhone?.FormattedNumber} >{DialingUtilities.ApplyExternalDialingPrefix(DefaultPhone?.Number, externalDialingPrefix)}"; } }
    public override SystemExt Extension { get { return speedDial?.ToSystemExt(); } }
    public override string Organization { get { return contact.Company(); } }
    /// <summary>
    /// Only LastNameFirst gives last-first; any other order falls back to first-last.
    /// </summary>
    private string ContactName { get {return (NameOrder == DisplayOrder.LastNameFirst) ? contact.DisplayNameLastFirst() : contact.DisplayNameFirstLast(); } }
    protected override string ToolTipName { get { return ContactName; } }
    public override bool IsSpeedDial { get { return true; } }

    /// <summary>
    /// Gets the internal contact object this proxy is representing
    /// </summary>
    public override ReadonlyContactData Contact { get { return contact; } }



    /// <summary>
    /// Gets or sets if this disaply is favorite
    /// </summary>
    public override bool IsFavorite { get { return ContactUser.IsFavorite; } protected set { ContactUser.IsFavorite = value; } }


    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="mouseEvents">Reference to the mouseEvent class used in the main Form</param>
    /// <param name="contact">The SpeedDial (ExternalContact) to be displayed</param>
    public SpeedDialContactControlProxy(ContactMouseEvents mouseEvents, ReadonlyContactData contact, string externalDialingPrefix) 
                : base(mouseEvents)
    {
      this.externalDialingPrefix = externalDialingPrefix;
      LoadContact(contact);
      // Runs after LoadContact, so DefaultPhone is already set when the displayed number is
      // updated.
      UpdateDisplayedNumber(null);
    }

    #endregion

    #region Overrides of Display field updaters
    protected override void OnZoomLevelParametersChanged()
    {
      UpdateCompanyInformation();
      base.OnZoomLevelParametersChanged();
    }

    private void UpdateCompanyInformation()
    {
      SetupNameLabel(Organization);
    }
    private void UpdateToolTip()
    {
      SetupToolTip(ContactName);
    }
    public override void UpdateNameOrder(DisplayOrder order)
    {
      // The base call comes first, so ContactName reads NameOrder as the base leaves it when the
      // tooltip is rebuilt.
      base.UpdateNameOrder(order);
      UpdateToolTip();
      UpdateCompanyInformation();
    }
    #endregion

    #region Overrides of Modify method
    public override void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences)
    {
      // Reloads every cached field from the new contact before the control is redrawn.
      LoadContact(contact);
      RefreshContactControl();
    }
    #endregion

    private void LoadContact(ReadonlyContactData contact)
    {
      this.contact = contact;
      // The contact must wrap a SpeedDial; any other type makes this cast throw
      // InvalidCastException.
      speedDial = (SpeedDial)contact.UnderlyingSystemExt();
      // This is null when the contact has no phone numbers.
      PhoneNumber = contact.PhoneNumbers.FirstOrDefault()?.Number;

      // Legacy contacts already carry a User. Any other contact gets a new one that copies its
      // favorite flag, because IsFavorite reads and writes ContactUser.
      var ext = contact as LegacyContactDatasourceImpl.LegacyContactData;
      var u = ext?.User;
      if (u == null)
      {
        u = contact.ToUser();
        u.IsFavorite = contact.IsFavorite;
      }
      var user = u;
      if (string.IsNullOrEmpty(PhoneNumber))
      {
        // Loading goes on even without a number; the event is only logged.
        Trace.Instance.LogAppMessage("SpeedDialContactControlProxy empty name: " + user.ToString());
      }

      ContactUser = user;
      NumToDial = user.FaxSequence;
      // The user's number type is paired with the first contact number, which may be null.
      DefaultPhone = new PhoneNumberData(user.NumberType, PhoneNumber);

      // Both read the contact assigned above, so they must come after it.
      UpdateToolTip();
      UpdateCompanyInformation();

      DisplayName = user.DisplayName;
    }
  }
}
