// Stand-in for the Microsoft Lync 2013 client model (Microsoft.Lync.Model): a contact and its presence information.
// The user's own contact keeps the availability, activity and custom activity last published, and raises
// ContactInformationChanged with the items a publication changed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Lync.Model
{
    /// <summary>Availability of a contact, in the presence protocol's availability codes.</summary>
    public enum ContactAvailability
    {
        Invalid = -1,
        None = 0,
        Free = 3500,
        FreeIdle = 5000,
        Busy = 6500,
        BusyIdle = 7500,
        DoNotDisturb = 9500,
        TemporarilyAway = 12500,
        Away = 15500,
        Offline = 18500
    }

    /// <summary>Items of a contact's information.</summary>
    public enum ContactInformationType
    {
        Availability,
        ActivityId,
        CustomActivity
    }

    /// <summary>Kinds of a contact's phone endpoints.</summary>
    public enum ContactEndpointType
    {
        WorkPhone,
        MobilePhone,
        HomePhone,
        OtherPhone,
        Work,
        Cell,
        Home,
        Custom
    }

    /// <summary>A text in one locale.</summary>
    public class LocaleString
    {
        internal LocaleString(int localeId, string value)
        {
            LocaleId = localeId;
            Value = value;
        }

        public int LocaleId { get; private set; }

        public string Value { get; private set; }
    }

    /// <summary>Lists the items of a contact's information that changed.</summary>
    public class ContactInformationChangedEventArgs : EventArgs
    {
        internal ContactInformationChangedEventArgs(IList<ContactInformationType> changed)
        {
            ChangedContactInformation = changed;
        }

        public IList<ContactInformationType> ChangedContactInformation { get; private set; }
    }

    /// <summary>A contact; the user's own contact holds their published presence.</summary>
    public class Contact
    {
        private readonly object m_lock = new object();
        private ContactAvailability m_availability = ContactAvailability.Free;
        private string m_activityId = ContactAvailability.Free.ToString();
        private List<LocaleString> m_customActivity = new List<LocaleString>();

        internal Contact()
        {
        }

        public event EventHandler<ContactInformationChangedEventArgs> ContactInformationChanged;

        /// <summary>Availability (a ContactAvailability), ActivityId (a string) or CustomActivity (a list of LocaleString).</summary>
        public object GetContactInformation(ContactInformationType type)
        {
            lock (m_lock)
            {
                switch (type)
                {
                    case ContactInformationType.Availability:
                        return m_availability;
                    case ContactInformationType.ActivityId:
                        return m_activityId;
                    case ContactInformationType.CustomActivity:
                        return m_customActivity.Cast<object>().ToList();
                    default:
                        throw new ArgumentOutOfRangeException("type");
                }
            }
        }

        /// <summary>
        /// Applies a publication of the user's presence. A custom state brings its availability and text; an availability
        /// without an activity takes the availability's own activity; a standard activity clears the custom text.
        /// Availability and activity are one published state, so a change of either reports both.
        /// </summary>
        internal void Publish(IDictionary<PublishableContactInformationType, object> values)
        {
            ContactAvailability availability;
            string activityId;
            List<LocaleString> customActivity;
            lock (m_lock)
            {
                availability = m_availability;
                activityId = m_activityId;
                customActivity = m_customActivity;
            }

            object value;
            if (values.TryGetValue(PublishableContactInformationType.CustomActivityId, out value))
            {
                int id = Convert.ToInt32(value);
                CustomStateDefinition custom = CustomStateDefinition.Load().FirstOrDefault(s => s.Id == id);
                if (custom == null)
                {
                    throw new LyncClientException("No custom availability state has the id " + id + ".");
                }
                availability = custom.Availability;
                activityId = availability.ToString();
                customActivity = custom.Texts;
            }
            if (values.TryGetValue(PublishableContactInformationType.Availability, out value))
            {
                availability = (ContactAvailability)Convert.ToInt32(value);
                if (availability != ContactAvailability.Free && availability != ContactAvailability.Busy &&
                    availability != ContactAvailability.DoNotDisturb && availability != ContactAvailability.Away &&
                    availability != ContactAvailability.Offline)
                {
                    throw new LyncClientException("The availability " + value + " cannot be published.");
                }
                activityId = availability.ToString();
            }
            if (values.TryGetValue(PublishableContactInformationType.ActivityId, out value))
            {
                activityId = Convert.ToString(value) ?? string.Empty;
            }
            if (!values.ContainsKey(PublishableContactInformationType.CustomActivityId) &&
                (values.ContainsKey(PublishableContactInformationType.Availability) ||
                 values.ContainsKey(PublishableContactInformationType.ActivityId)))
            {
                customActivity = new List<LocaleString>();
            }

            var changed = new List<ContactInformationType>();
            lock (m_lock)
            {
                if (availability != m_availability || activityId != m_activityId)
                {
                    changed.Add(ContactInformationType.Availability);
                    changed.Add(ContactInformationType.ActivityId);
                }
                if (!customActivity.Select(s => s.LocaleId + ":" + s.Value)
                                   .SequenceEqual(m_customActivity.Select(s => s.LocaleId + ":" + s.Value)))
                {
                    changed.Add(ContactInformationType.CustomActivity);
                }
                m_availability = availability;
                m_activityId = activityId;
                m_customActivity = customActivity;
            }

            // The event is raised here before Publish returns. In the Lync client model,
            // publication is asynchronous and the change event comes later from the client.
            EventHandler<ContactInformationChangedEventArgs> handler = ContactInformationChanged;
            if (changed.Count > 0 && handler != null)
            {
                handler(this, new ContactInformationChangedEventArgs(changed));
            }
        }
    }
}
