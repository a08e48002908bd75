// Stand-in of the Fensatix phone-system server (PBX): one user's server-side contacts, source accounts
// and change sets, answering the contacts RPC methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PbxServer
{
    internal class ContactStore
    {
        private const string Ok = "success";
        /// <summary>Per-item status of a deleted contact or source account: the client compares it with its table text "OK".</summary>
        private const string Deleted = "OK";
        /// <summary>The personal account: the client sends SetContacts for it (its source id for contacts made by hand).</summary>
        private const int Personal = 5;
        /// <summary>The phone system's own account of its users (delete_source_accounts keeps it).</summary>
        private const int SystemAccount = 1;
        private int changeset = 1, nextUid = 1, nextAccount = Personal + 1;
        private readonly Dictionary<string, JObject> contacts = new Dictionary<string, JObject>();
        private readonly Dictionary<int, JObject> accounts = new Dictionary<int, JObject>();
        private readonly List<(string uid, int cs)> deleted = new List<(string, int)>();
        private const int MaxBytes = 1 << 20;

        public ContactStore()
        {
            accounts[Personal] = new JObject { ["id"] = Personal, ["source"] = "Server", ["group"] = "Personal", ["storageClass"] = 1 | 2 | 4,
                // the phone system's own account, made on no client's device ("guid:user - machine" is a client's)
                ["sourceDevice"] = "PBX", ["sourceDeviceDesc"] = "Phone system" };
        }

        public void Seed(JArray seed)
        {
            foreach (JObject c in seed) Store(c, Personal);
        }

        /// <summary>The phone system's own account (read-only for the clients): each user's contact record, its source id
        /// the user name, its number the extension, with the user's voicemail box (every user has one, Pbx.Mailbox).</summary>
        public void SeedUsers(IEnumerable<User> users)
        {
            accounts[SystemAccount] = new JObject { ["id"] = SystemAccount, ["source"] = "System", ["group"] = "Personal", ["storageClass"] = 1 | 2,
                ["sourceDevice"] = "PBX:System", ["sourceDeviceDesc"] = "Phone system" };
            foreach (var u in users)
            {
                var names = (u.FullName ?? u.Name).Split(new[] { ' ' }, 2);
                Store(new JObject { ["sourceGUID"] = u.Name, ["sourceAccountId"] = SystemAccount, ["firstName"] = names[0], ["lastName"] = names.Length > 1 ? names[1] : "",
                    ["phoneNumbers"] = new JArray(new JObject { ["numberType"] = "WORK", ["number"] = u.Extension }), ["voicemailEnabled"] = true }, SystemAccount);
            }
        }

        private string Store(JObject c, int defaultAccount)
        {
            var uid = (string)c["UID"];
            if (string.IsNullOrEmpty(uid) || uid == "NEW" || !contacts.ContainsKey(uid)) uid = "C" + nextUid++;
            var copy = (JObject)c.DeepClone();
            copy["UID"] = uid;
            if (string.IsNullOrEmpty((string)copy["sourceGUID"])) copy["sourceGUID"] = "G" + uid;
            copy["changesetId"] = (++changeset).ToString();
            if (copy["sourceAccountId"] == null || !accounts.ContainsKey((int)copy["sourceAccountId"])) copy["sourceAccountId"] = defaultAccount;
            if (copy["image"] is JObject img && img["contentBase64"] != null)
            {
                img["UID"] = "I" + uid;
                img["base64SizeInBytes"] = ((string)img["contentBase64"]).Length;
                // the phone system keeps the picture's hash: a client whose copy has another fetches it (imageget)
                var bytes = Convert.FromBase64String((string)img["contentBase64"]);
                img["originalHash"] = bytes.Length == 0 ? "" : BitConverter.ToString(MD5.Create().ComputeHash(bytes)).Replace("-", "");
            }
            contacts[uid] = copy;
            return uid;
        }

        private int UsedBytes => contacts.Values.Sum(c => c.ToString().Length);

        public JObject Enum(string lastChangeset)
        {
            int.TryParse(lastChangeset, out var since);
            if (since > changeset) return new JObject { ["status"] = "resetrequired", ["currentChangesetId"] = changeset.ToString(), ["reasonCode"] = "", ["reason"] = "changeset unknown" };
            var updated = contacts.Values.Where(c => int.Parse((string)c["changesetId"]) > since)
                .GroupBy(c => (int)c["sourceAccountId"])
                .Select(g => new JObject { ["sourceAccountId"] = g.Key, ["contactUIDs"] = new JArray(g.Select(c => (string)c["UID"])) });
            return new JObject
            {
                ["status"] = Ok, ["currentChangesetId"] = changeset.ToString(),
                ["sourceAccounts"] = new JObject { ["changesetId"] = changeset.ToString(), ["accounts"] = new JArray(accounts.Values) },
                ["maxPersonalContactsStorageInBytes"] = MaxBytes, ["freePersonalContactsStorageInBytes"] = Math.Max(0, MaxBytes - UsedBytes),
                ["updatedContacts"] = new JArray(updated), ["deletedContacts"] = new JArray(deleted.Where(d => d.cs > since).Select(d => d.uid)),
                ["reasonCode"] = "", ["reason"] = ""
            };
        }

        public JObject Get(JToken uids)
        {
            var list = new JArray();
            foreach (var uid in Uids(uids))
            {
                if (!contacts.TryGetValue(uid, out var c)) { list.Add(new JObject { ["requestStatus"] = "notfound", ["UID"] = uid }); continue; }
                var r = (JObject)c.DeepClone();
                r["requestStatus"] = Ok;
                if (r["image"] is JObject img)
                {
                    img.Remove("contentBase64");
                    img["originalVersion"] = int.TryParse((string)img["originalVersion"], out var v) ? v : 0;
                }
                list.Add(r);
            }
            return new JObject { ["status"] = Ok, ["sourceAccounts"] = new JObject { ["changesetId"] = changeset.ToString(), ["accounts"] = new JArray(accounts.Values) },
                ["contacts"] = list, ["reasonCode"] = "", ["reason"] = "" };
        }

        public JObject Images(JToken uids) => new JObject
        {
            ["status"] = Ok,
            ["contactImages"] = new JArray(Uids(uids).Select(uid => contacts.TryGetValue(uid, out var c) && c["image"] is JObject img
                ? new JObject { ["requestStatus"] = Ok, ["UID"] = uid, ["image"] = new JObject { ["UID"] = img["UID"], ["base64SizeInBytes"] = img["base64SizeInBytes"],
                    ["originalHash"] = img["originalHash"], ["originalVersion"] = (string)img["originalVersion"] ?? "0", ["contentBase64"] = img["contentBase64"] } }
                : new JObject { ["requestStatus"] = "notfound", ["UID"] = uid }))
        };

        /// <summary>SetContacts / set_system_contacts: a known contact keeps the fields the request leaves out (the client
        /// leaves out an unchanged picture), a new one is stored as given; one result per contact, in order.</summary>
        public JObject Set(JToken list)
        {
            var results = new JArray();
            foreach (JObject given in list ?? new JArray())
            {
                var c = given;
                if (contacts.TryGetValue((string)given["UID"] ?? "", out var old))
                {
                    c = (JObject)old.DeepClone();
                    c.Merge(given, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                }
                if (UsedBytes + c.ToString().Length > MaxBytes) { results.Add(new JObject { ["requestStatus"] = "storagefull", ["UID"] = c["UID"] }); continue; }
                var uid = Store(c, Personal);
                results.Add(new JObject { ["requestStatus"] = Ok, ["UID"] = uid, ["changesetId"] = contacts[uid]["changesetId"],
                    ["imageUID"] = contacts[uid]["image"]?["UID"] });
            }
            return new JObject { ["status"] = Ok, ["contacts"] = results, ["reasonCode"] = "", ["reason"] = "" };
        }

        public JObject Delete(JToken uids)
        {
            var results = new JArray();
            foreach (var uid in Uids(uids))
            {
                var found = uid != null && contacts.Remove(uid);
                if (found) deleted.Add((uid, ++changeset));
                results.Add(new JObject { ["requestStatus"] = found ? Deleted : "notfound", ["UID"] = uid });
            }
            return new JObject { ["status"] = Ok, ["contactUIDs"] = results, ["reasonCode"] = "", ["reason"] = "" };
        }

        /// <summary>SetSourceAccounts: id -1 creates an account, another id replaces it.</summary>
        public JObject SetAccounts(JObject req)
        {
            var results = new JArray();
            foreach (JObject a in req["accounts"] ?? new JArray())
            {
                var id = (int?)a["id"] ?? -1;
                if (id == -1) id = nextAccount++;
                else if (!accounts.ContainsKey(id)) { results.Add(new JObject { ["requestStatus"] = "notfound", ["id"] = id }); continue; }
                var copy = (JObject)a.DeepClone();
                copy["id"] = id;
                accounts[id] = copy;
                results.Add(new JObject { ["requestStatus"] = Ok, ["id"] = id });
            }
            changeset++;
            return new JObject { ["status"] = Ok, ["changesetId"] = changeset.ToString(), ["accounts"] = results, ["reasonCode"] = "", ["reason"] = "" };
        }

        /// <summary>delete_source_accounts: removes the accounts and their contacts.</summary>
        public JObject DeleteAccounts(JObject req)
        {
            var results = new JArray();
            foreach (var t in req["accounts"] ?? new JArray())
            {
                var id = (int)t;
                var found = id != 1 && accounts.Remove(id);
                if (found)
                    foreach (var c in contacts.Values.Where(c => (int)c["sourceAccountId"] == id).ToList())
                    {
                        contacts.Remove((string)c["UID"]);
                        deleted.Add(((string)c["UID"], ++changeset));
                    }
                results.Add(new JObject { ["requestStatus"] = found ? Deleted : "notfound", ["id"] = id });
            }
            changeset++;
            return new JObject { ["status"] = Ok, ["changesetId"] = changeset.ToString(), ["accounts"] = results, ["reasonCode"] = "", ["reason"] = "" };
        }

        /// <summary>One line per contact (uid, name, company, numbers, image size) and per source account.</summary>
        public string Describe() => string.Join("\n", contacts.Values.Select(c => $"{c["UID"]} {c["firstName"]} {c["lastName"]}" +
                $" | {c["organizationName"]} | {string.Join(",", (c["phoneNumbers"] as JArray ?? new JArray()).Select(n => (string)n["number"]))}" +
                $" | image {((string)c["image"]?["contentBase64"])?.Length ?? 0}")
            .Concat(accounts.Values.Select(a => $"account {a["id"]} {a["source"]} {a["group"]} shared={a["sharedGlobally"]} visible={a["visibleLocally"]} images={a["imagesShared"]} storage={a["storageClass"]}")));

        private static IEnumerable<string> Uids(JToken t) => (t as JArray ?? new JArray()).Select(x => (string)x);
    }
}
