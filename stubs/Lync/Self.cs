// Stand-in for the Microsoft Lync 2013 client model (Microsoft.Lync.Model): the signed-in user (Self) and the
// publishing of their presence. A publication is applied on a worker thread, as the real client completes it
// asynchronously, and reports back through an IAsyncResult and the caller's callback.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Microsoft.Lync.Model
{
    /// <summary>Presence items the user may publish.</summary>
    public enum PublishableContactInformationType
    {
        /// <summary>
        /// This stub has only three items, unlike the Lync SDK enum, which has more, such as
        /// PersonalNote.
        /// </summary>
        Availability,
        ActivityId,
        CustomActivityId
    }

    /// <summary>A custom presence state offered to the user: its id, the availability it shows and its text.</summary>
    public class CustomAvailabilityState
    {
        internal CustomAvailabilityState(int id, ContactAvailability availability, string activity)
        {
            Id = id;
            Availability = availability;
            Activity = activity;
        }

        public int Id { get; private set; }

        public ContactAvailability Availability { get; private set; }

        public string Activity { get; private set; }
    }

    /// <summary>The signed-in user.</summary>
    public class Self
    {
        private readonly Contact m_contact = new Contact();

        internal Self()
        {
        }

        /// <summary>The user's own contact, holding their current presence.</summary>
        public Contact Contact
        {
            get { return m_contact; }
        }

        /// <summary>The custom states the user may publish, each with its text in the given locale where it has one.</summary>
        public IList<CustomAvailabilityState> GetPublishableCustomAvailabilityStates(int localeId)
        {
            var states = new List<CustomAvailabilityState>();
            foreach (CustomStateDefinition definition in CustomStateDefinition.Load())
            {
                states.Add(new CustomAvailabilityState(definition.Id, definition.Availability, definition.TextFor(localeId)));
            }
            return states;
        }

        /// <summary>Starts publishing the given presence items; the callback runs once they are applied or refused.</summary>
        public IAsyncResult BeginPublishContactInformation(IDictionary<PublishableContactInformationType, object> values,
                                                           AsyncCallback callback, object state)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            var publication = new Dictionary<PublishableContactInformationType, object>(values);
            var result = new PublishResult(callback, state);
            ThreadPool.QueueUserWorkItem(delegate
            {
                LyncClientException error = null;
                try
                {
                    m_contact.Publish(publication);
                }
                catch (LyncClientException ex)
                {
                    error = ex;
                }
                result.Complete(error);
            });
            return result;
        }

        /// <summary>Waits for a publication to finish and throws if the client refused it.</summary>
        public void EndPublishContactInformation(IAsyncResult asyncResult)
        {
            var result = asyncResult as PublishResult;
            if (result == null)
            {
                throw new ArgumentException("The result does not come from BeginPublishContactInformation.", "asyncResult");
            }

            result.AsyncWaitHandle.WaitOne();
            if (result.Error != null)
            {
                throw result.Error;
            }
        }

        private sealed class PublishResult : IAsyncResult
        {
            private readonly AsyncCallback m_callback;
            private readonly ManualResetEvent m_done = new ManualResetEvent(false);
            private volatile bool m_isCompleted;

            public PublishResult(AsyncCallback callback, object state)
            {
                m_callback = callback;
                AsyncState = state;
            }

            public object AsyncState { get; private set; }

            public WaitHandle AsyncWaitHandle
            {
                get { return m_done; }
            }

            public bool CompletedSynchronously
            {
                get { return false; }
            }

            public bool IsCompleted
            {
                get { return m_isCompleted; }
            }

            public LyncClientException Error { get; private set; }

            public void Complete(LyncClientException error)
            {
                Error = error;
                m_isCompleted = true;
                m_done.Set();
                if (m_callback != null)
                {
                    m_callback(this);
                }
            }
        }
    }
}
