extern alias pbx;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Server;
using Fensatix.Interact.Server.RPC.Contacts;
using Xunit;
using PbxHost = pbx::PbxServer.Program.Host;

namespace Interact.Tests
{
    /// <summary>The client's own RPC requests against the phone-system stand-in (HTTP with Digest on 127.0.0.1).</summary>
    [Collection("RpcPort")]
    public class ServerRpcTests
    {
        static string UsersFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "users.json");

        static ServerLoginInfo Login(string user, string password)
        {
            var info = ServerLoginInfo.Create();
            info.Host = "127.0.0.1";
            info.User = user;
            info.Password = password;
            return info;
        }

        /// <summary>
        /// Tests in the "RpcPort" collection run one at a time, so the static port can be swapped
        /// here. The finally puts it back even when the request throws, so later tests reach their
        /// own server.
        /// </summary>
        static InvokeResult Invoke(int port, Func<InvokeResult> invoke)
        {
            int before = RPCServerRequest.RpcPort;
            RPCServerRequest.RpcPort = port;
            try { return invoke(); }
            finally { RPCServerRequest.RpcPort = before; }
        }

        [Fact]
        public void TheRightPasswordFetchesTheUpdatedContacts()
        {
            using (var server = PbxHost.Start(UsersFile))
            {
                // These credentials must match an entry in users.json, which is copied next to the
                // test assembly.
                var login = Login("alice", "alice-pw");
                var updates = new EnumUpdatedContactsRequest { LastChangesetId = "" };
                Assert.Equal(InvokeResult.Success, Invoke(server.HttpPort, () => updates.Invoke(login, null)));
                var uids = updates.Results.UpdatedContacts.SelectMany(a => a.ContactUids).ToArray();
                Assert.Equal(5, uids.Length);   // alice's two and the phone system's record of each of its three users

                var get = new GetContactsRequest { ContactUids = uids };
                Assert.Equal(InvokeResult.Success, Invoke(server.HttpPort, () => get.Invoke(login, null)));
                Assert.Contains(get.Results.Contacts, c => c.LastName == "Diaz" && c.PhoneNumbers.Any(n => n.PhoneNumber == "5551000" && n.Type == PhoneNumberType.WORK));
            }
        }

        [Fact]
        public void AWrongPasswordIsRefusedAsUnauthorized()
        {
            using (var server = PbxHost.Start(UsersFile))
            {
                var updates = new EnumUpdatedContactsRequest { LastChangesetId = "" };
                // Only the password differs from the success test, so the refusal comes from the
                // server's Digest check.
                Assert.Equal(InvokeResult.Unauthorized, Invoke(server.HttpPort, () => updates.Invoke(Login("alice", "wrong"), null)));
                // A refused request leaves Results unset rather than filled with an empty reply.
                Assert.Null(updates.Results);
            }
        }

        [DataContract]
        class ClaimsConfigReply
        {
            [DataMember(Name = "status")] public string Status;
            [DataMember(Name = "configResults")] public ConfigResult[] ConfigResults;
        }

        /// <summary>The server refuses every licence: its claims config leaves a stored Pro claim invalid and disabled.</summary>
        [Fact]
        public void TheServersClaimsConfigLeavesAStoredClaimInvalid()
        {
            // The licence starts unactivated and is judged only by the claims config the server
            // returns for the same claim ID.
            var license = ConfigurationHelper.Instance.LicenseFromXML(
                "<License LicenseType=\"CATS/PCA\" ClaimId=\"c-1\" ClaimPassword=\"p-1\" Activated=\"false\" GUID=\"g-1\" />");
            using (var server = PbxHost.Start(UsersFile))
            {
                var req = (HttpWebRequest)WebRequest.Create($"http://127.0.0.1:{server.HttpPort}/rpc/license/licenses.rpc?method=getClaimsConfig");
                req.Method = "POST";
                req.Timeout = 5000;
                // With credentials set, HttpWebRequest answers the server's Digest challenge and
                // repeats the POST.
                req.Credentials = new NetworkCredential("alice", "alice-pw");
                var body = Encoding.UTF8.GetBytes("{\"claims\":[{\"licenseType\":\"CATS/PCA\",\"claimID\":\"c-1\"}]}");
                using (var s = req.GetRequestStream()) s.Write(body, 0, body.Length);
                ClaimsConfigReply reply;
                // GetResponse throws on an error status, so the refusal has to arrive in the
                // reply's Status with HTTP success.
                using (var resp = req.GetResponse())
                    reply = (ClaimsConfigReply)new DataContractJsonSerializer(typeof(ClaimsConfigReply)).ReadObject(resp.GetResponseStream());

                Assert.NotEqual("SUCCESS", reply.Status);
                var result = Assert.Single(reply.ConfigResults);
                // ApplyConfig should be used only on a result that belongs to this licence, so the
                // match is checked first.
                Assert.True(license.MatchesConfig(result));
                license.ApplyConfig(result);
            }
            // This is checked after the server has stopped, so the licence state comes only from
            // the applied reply.
            Assert.False(license.Valid);
            Assert.False(license.Enabled);
        }

        [Fact]
        public void AStoredClaimIsReadBackOnlyForAProLicenceAndNeverAsValid()
        {
            var stored = new ServerLicense(ServerLicense.ProfessionalType, "c-1", "p-1");
            stored.SetGUID("g-1");

            var back = ConfigurationHelper.Instance.LicenseFromXML(ConfigurationHelper.Instance.LicenseToXML(stored));

            // The round trip through XML must keep the claim, its password and the GUID, but never
            // the validity.
            Assert.Equal(stored, back);
            Assert.Equal("p-1", back.Claim.Password);
            Assert.Equal("g-1", back.GUID);
            Assert.False(back.Valid);
            // A softphone licence written to XML reads back as null, so only a Pro claim survives
            // storage.
            Assert.Null(ConfigurationHelper.Instance.LicenseFromXML(
                ConfigurationHelper.Instance.LicenseToXML(new ServerLicense(ServerLicense.SoftphoneType, "c-2", "p-2"))));
        }
    }
}
