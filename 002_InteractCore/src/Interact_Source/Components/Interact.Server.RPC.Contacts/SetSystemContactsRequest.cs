/*
 * Sends the contacts RPC call "set_system_contacts" with a batch of contacts and parses the reply
 * into the shared JSONSetContactsResult. Callers set Contacts. Invoke then sets Method, builds URL
 * in initialize and runs the base Invoke, with createContent and generateObjects as this request's
 * overrides. Each contact becomes a private JSONContact carrying its server UID, changeset id,
 * favorite and park-notification flags. It carries an image only when one has to go to the server.
 * Logging goes through LogRequest and LogResponse instead of direct trace calls.
 */
using Fensatix.Interact.Data.ServerProfile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Fensatix.Utility;
using Fensatix.Interact.Utility;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;

namespace Fensatix.Interact.Server.RPC.Contacts
{
    public class SetSystemContactsRequest : ContactsRpcServerRequest, ContactsRpcRequestWithContacts<JSONSetContactsResult>
    {
        const string RPC_PATH = "/rpc/contacts/contacts.rpc";

        private IEnumerable<ReadonlyContactDataWithDirtyFlag> contacts;


        public string ContactsRequestMethod { get { return "set_system_contacts"; } }

        /// <summary>
        /// Write-only for callers; must be non-null when createContent runs, since JSONRequest
        /// calls Select on it.
        /// </summary>
        public IEnumerable<ReadonlyContactDataWithDirtyFlag> Contacts
        {
            private get { return contacts; }
            set { contacts = value; }
        }

        //Application reads this only
        //Results are deserialized from Fensatix servers json response

        public JSONSetContactsResult Results
        {
            get;
            private set;
        }

        //Invoke will generate the request and send it to the Fensatix server.
        //After this method runs, your results object will have been generated from the JsonResponse
        public InvokeResult Invoke(ServerLoginInfo serverInfo, AuthenticationErrorHandler handler)
        {
            Method = ContactsRequestMethod;

            if (!initialize(serverInfo)) return InvokeResult.InitializationError;

            // Resolves to the base class's one-argument Invoke, as this class defines only the
            // two-argument form.
            return Invoke(handler);
        }

        /// <summary>
        /// User and pwd are ignored; only the URL built in initialize is returned.
        /// </summary>
        protected override string requestDetails(string user, string pwd)
        {
            return URL;
        }

        protected override byte[] createContent()
        {
            var requestObj = new JSONRequest(Contacts);

            MemoryStream requestBytes = new MemoryStream();
            DataContractJsonSerializer requestSerializer = new DataContractJsonSerializer(typeof(JSONRequest));
            requestSerializer.WriteObject(requestBytes, requestObj);

            byte[] bytes = requestBytes.ToArray();

            LogRequest(bytes);

            return bytes;
        }


        protected override bool generateObjects(byte[] bytes)
        {
            bool success = false;
            LogResponse(bytes);

            MemoryStream responseBytes = new MemoryStream(bytes);
            DataContractJsonSerializer responseSerializer = new DataContractJsonSerializer(typeof(JSONSetContactsResult));

            responseBytes.Position = 0;

            try
            {
                // On a parse error the raw body and message are logged and false is returned, so
                // Results keeps its earlier value; a null result also counts as failure.
                Results = (JSONSetContactsResult)responseSerializer.ReadObject(responseBytes);

                if (Results != null) success = true;

            }
            catch (Exception e)
            {
                Trace.Instance.TraceError("Error converting Json :\n" + CharacterEncoder.GetString(bytes));
                Trace.Instance.TraceError("Error message :\n" + e.Message);
            }

            return success;


        }

        //The private initialize method sets the URL, the specific API method, and other aspects of the request that are not generic to all requests.
        private bool initialize(ServerLoginInfo serverInfo)
        {
            // For this call the URL becomes
            // "/rpc/contacts/contacts.rpc?method=set_system_contacts".
            URL = RPC_PATH + "?method=" + Method;

            return base.Initialize(serverInfo);
        }



        [DataContract]
        private class JSONRequest
        {
            [DataMember(Name = "contacts")]
            internal JSONContact[] Contacts;

            internal JSONRequest(IEnumerable<ReadonlyContactDataWithDirtyFlag> contactsSource)
            {


                // One JSONContact per source contact, in source order; an empty source gives an
                // empty array.
                Contacts = contactsSource.Select(contact => new JSONContact(contact)).ToArray();
            }
        }

        [DataContract]
        private class JSONContact
        {
            private string uid;
            [DataMember(Name = "UID")]
            internal string Uid
            {
                get { return uid; }
                set { uid = value; }
            }

            private string changesetId;
            [DataMember(Name = "changesetId")]
            internal string ChangesetId
            {
                get { return changesetId; }
                set { changesetId = value; }
            }
            private JSONImage image;
            /// <summary>
            /// With EmitDefaultValue false, a null Image leaves the "image" key out of the JSON
            /// entirely instead of writing null.
            /// </summary>
            [DataMember(EmitDefaultValue = false, Name = "image")]
            internal JSONImage Image
            {
                get { return image; }
                set { image = value; }
            }
            private bool isFavorite;
            [DataMember(Name = "isFavorite")]
            internal bool IsFavorite
            {
                get { return isFavorite; }
                set { isFavorite = value; }
            }

            private bool notifyOnPark;
            [DataMember(Name = "notifyOnPark")]
            public bool NotifyOnPark
            {
                get { return notifyOnPark; }
                set { notifyOnPark = value; }
            }

            public JSONContact(ReadonlyContactDataWithDirtyFlag sourceContact)
            {
                Uid = sourceContact.ServerUid;
                ChangesetId = sourceContact.ChangesetId;

                // The image is sent when the contact's source does not share images, or when the
                // image is dirty. With ImagesShared true and ImageDirty false, Image is null and
                // no key is written. With ImagesShared false, the image is sent whatever the dirty
                // flag says. When it is sent, sourceContact.Image must be non-null or JSONImage's
                // constructor throws.
                Image = (!sourceContact.Source.ImagesShared || sourceContact.ImageDirty ? new JSONImage(sourceContact.Image) : null);
                IsFavorite = sourceContact.IsFavorite;

                NotifyOnPark = sourceContact.NotifyOnPark;
            }
        }
    }
}
