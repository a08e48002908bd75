/*
 * Adapts a personal contact record into a contact tile, supplying the names, numbers, tooltip
 * text, image, colour and density that the shared contact control base displays. The wrapped data
 * object is the single source of state: favorites, primary number and visibility flags read and
 * write through it, and derived label strings are rebuilt from it whenever name order, the primary
 * number or the contact itself changes. A one-shot selected number lets a caller pick which number
 * the next dial uses without changing the primary number. Controls are drawn from a cache keyed by
 * a remembered id, so repeated requests reuse the same control.
 */
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using DevComponents.DotNetBar;
using Singletons;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public class PersonalContactControlProxy : ContactControlProxy
    {
        private readonly PersonalContactData PersonalContact;
        private ReadonlyContactPhoneNumberData SelectedNumber;

        /// <summary>
        /// Starting id for the cache lookup; GetContactControl overwrites it with the id of
        /// whatever control it gets back.
        /// </summary>
        private int _ControlId = Services.EmbeddedBinaryReader.ReadInt32(417724);

        public PersonalContactControlProxy(ContactMouseEvents mouseEvents, PersonalContactData contact) 
            : base(mouseEvents, null, CalculateTiny(DensityLevel.Empty, contact))
        {
            PersonalContact = contact;
            BgColor = StatusConverter.ToColor(PersonalContact);
            SetImage(PersonalContact.Image.Bytes);
            // Must follow the assignment above, because the derived labels read Contact, which
            // returns PersonalContact.
            InitDerivedMembers();
        }

        public PersonalContactControlProxy(ContactMouseEvents mouseEvents, ReadonlyContactData contactData)
            : this(mouseEvents, new PersonalContactData(contactData))
        {
            SetInitialIsFavoriteFlag(contactData.UserPreferences.IsFavorite);
        }

        private static readonly Image DefaultGhostSmall = Resources.DefaultContactSmall;
        private static readonly Image DefaultGhostLarge = Resources.DefaultContactLarge;

        protected override Image SmallGhostImage => DefaultGhostSmall;
        protected override Image LargeGhostImage => DefaultGhostLarge;

        public override ReadonlyContactData Contact => PersonalContact;

        /// <summary>
        /// For non-work contacts this reads FullNameForLabel itself, so InitDerivedMembers rewrites
        /// the label from its own current value.
        /// </summary>
        private string PhoneFullNameName => Contact.ContactType == ContactType.WorkNumber ? CallerID.PhoneName : FullNameForLabel;

        public override bool CanEdit => Contact.CanEdit;

        /// <summary>
        /// One tooltip line per phone number, each as its label plus the translated number, joined
        /// with newlines.
        /// </summary>
        protected override string ToolTipExtraInfo => string.Join("\n", Contact.PhoneNumbers.Select(num => this.Translate(FormatNumberWithLabel(num))));

        private string NameAndExtension
        {
            get
            {
                string name = ProfessionalString;
                string ext = string.Empty;
                if (!string.IsNullOrWhiteSpace(PersonalContact.Extension))
                {
                    // The extension goes on its own line and is added only when it is not blank;
                    // otherwise just the title text is returned.
                    ext = "\n" + ExtString;
                }
                return name + ext;
            }
        }

        private string ExtString => this.Translate(string.Format(Language.ContactExtensionFormat, PersonalContact.Extension));

        private string ProfessionalString => this.Translate(string.Format(Language.ContactTitleFormat, PersonalContact.ProfessionalTitle));

        protected override string FullNameForToolTip => PhoneFullNameName;

        public override List<string> Numbers => Contact.PhoneNumbers.Select(num => num.PhoneNumber).ToList();

        internal override List<ReadonlyContactPhoneNumberData> PhoneNumberDataList => Contact.PhoneNumbers.ToList();

        public override string DisplayedNumber => FirstNumberWithLabel;

        private string FirstNumberWithLabel
        {
            get
            {
                var primaryNumber = PersonalContact.PrimaryNumber;
                if (primaryNumber == null)
                {
                    // A contact without a primary number shows an empty number rather than
                    // failing.
                    return string.Empty;
                }
                return FormatNumberWithLabel(primaryNumber);
            }
        }

        private string FormatNumberWithLabel(ReadonlyContactPhoneNumberData number)
        {
            string label = number.Label;
            return string.Format(ContactPhoneNumberFormatter.NumberWithLabelFormat, label, FormatNumber(number.PhoneNumber));
        }

        private static string FormatNumber(string number)
        {
            return ContactCache.PhoneNumbers.Translate(number);
        }

        public override string Organization => !PersonalContact.ShowOrganization ? string.Empty : Contact.Organization;

        public override bool IsFavorite
        {
            get { return PersonalContact.AllowFavorite; }
            // The favorite state is stored on the data object's AllowFavorite flag, so it travels
            // with the contact data.
            protected set { PersonalContact.AllowFavorite = value; }
        }

        /// <summary>
        /// Both permissions also require CanEdit, so a read-only contact reports neither even if
        /// the data flag is set.
        /// </summary>
        public override bool IsBluetoothCallAllowed => CanEdit && PersonalContact.IsBluetoothCallAllowed;

        public override bool IsIntercomAllowed => CanEdit && PersonalContact.IsIntercomAllowed;

        public event PrimaryNumberChangeHandler PrimaryNumberChanged
        {
            // Subscriptions are forwarded straight to the wrapped data object, which raises the
            // event.
            add { PersonalContact.PrimaryNumberChanged += value; }
            remove { PersonalContact.PrimaryNumberChanged -= value; }
        }

        public override void UpdateNameOrder(DisplayOrder order)
        {
            base.UpdateNameOrder(order);
            // The base update may change the name label, so the cleaned label and number label are
            // rebuilt afterwards.
            InitDerivedMembers();
        }

        internal override void PopulateTooltip(SuperTooltipEventArgs superTooltip)
        {
            superTooltip.TooltipInfo.BodyText = this.GetTooltipInfoBodyText();
            if (!this.IsVertical)
            {
                // The status icon goes into the tooltip only for horizontal tiles.
                superTooltip.TooltipInfo.BodyImage = ContactStatusIcon;
            }
        }

        protected string GetTooltipInfoBodyText()
        {
            string addendum = string.Empty;
            // The organization line appears only when ShowOrganization is true, matching the
            // Organization property.
            if (PersonalContact.ShowOrganization)
            {
                addendum = "\n" + this.Translate(string.Format(Language.UserMenuOptionNumberAdded, Contact.Organization));
            }

            string nameAndExtension = "\n" + NameAndExtension;

            // Wraps everything in the tooltip font tag and closes it with a literal font end tag.
            return string.Concat(ToolTipFont, NameAndTitle, addendum, nameAndExtension, "</font>");
        }

        private void InitDerivedMembers()
        {
            // Apostrophes become spaces, so "O'Neil" is shown as "O Neil".
            FullNameForLabel = Regex.Replace(PhoneFullNameName, "( |'| - )", " ");
            // When formatting yields null, the no-number text from Language is used instead.
            PrimaryNumberForLabel = FormatNumber(PersonalContact.PrimaryNumber?.PhoneNumber) ?? Language.ContactNoNumber;
        }

        /// <summary>
        /// The second argument is 1 when the organization is blank and 0 otherwise;
        /// DetermineDensity turns that and the level into the tiny flag value.
        /// </summary>
        private static int CalculateTiny(DensityLevel densityLevel, ReadonlyContactData posCon) => ContactStructHelper.DetermineDensity(densityLevel, string.IsNullOrWhiteSpace(posCon.Organization) ? 1 : 0);

        protected override void OnZoomLevelParametersChanged()
        {
            base.OnZoomLevelParametersChanged();
            SetIsTinyFlag(CalculateTiny(CurrentAnalyticDensityLevel, Contact));
        }

        protected override ContactControl GetContactControl()
        {
            // Reuses a cached control for this proxy and id when one is available, otherwise
            // creates a new one; the id is stored so the next request finds the same control.
            var personalContactControl = (Cache.GetAvailableControl<PersonalContactControl>(this, _ControlId) ?? new PersonalContactControl(this));
            _ControlId = personalContactControl.ControlId;
            return personalContactControl;
        }

        public override ReadonlyContactPhoneNumberData DefaultNumber
        {
            get
            {
                if(SelectedNumber == null)
                {
                    // With no pending selection, the contact's primary number is the default.
                    return PersonalContact.PrimaryNumber;
                }
                else
                {
                    // one-shot
                    var ret = SelectedNumber;
                    // Clearing it makes the selection apply to one read only; the next read falls
                    // back to the primary number.
                    SelectedNumber = null;
                    return ret;
                }
            }
        }

        internal override void ApplyPhoneNumber(ReadonlyContactPhoneNumberData number)
        {
            // Takes effect only for the next DefaultNumber read.
            SelectedNumber = number;
        }

        internal override void RefreshContactControl()
        {
            InitDerivedMembers();
            base.RefreshContactControl();
        }

        public override void SetDefaultNumber(ReadonlyContactPhoneNumberData number)
        {
            // Changes the primary number on the data object itself, then refreshes so the number
            // label matches it.
            PersonalContact.PrimaryNumber = number;
            RefreshContactControl();
        }

        public override void ModifyFromContact(ReadonlyContactData contact, bool syncUserPreferences)
        {
            // Order matters: data is updated first, so colour, image and labels are derived from
            // the new values; the tiny flag is recomputed last from the incoming contact's
            // organization.
            PersonalContact.ModifyFromContact(contact, syncUserPreferences);
            BgColor = StatusConverter.ToColor(PersonalContact);
            SetInitialIsFavoriteFlag(contact.UserPreferences.IsFavorite);
            SetImage(PersonalContact.Image.Bytes);
            InitDerivedMembers();
            RefreshContactControl();
            SetIsTinyFlag(CalculateTiny(CurrentAnalyticDensityLevel, contact));
        }
    }
}
