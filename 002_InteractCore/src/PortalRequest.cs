/*
 * Builds portal RPC requests on top of RPCServerRequest. The user agent names the product, Version
 * and any sandbox tag, and the request target is URL plus Method. When the auth request carries a
 * digest, an Authorization header is added and the body is run through Arc4, keyed from the digest
 * nonce and a fixed constant.
 */
using Fensatix.Interact.Extensions.String;
using Fensatix.Interact.Server;
using Fensatix.Interact.UI;
using Fensatix.Interact.Utility;
using Fensatix.Utility;
using System;
using System.Security.Cryptography;

namespace Fensatix.Interact.Portal
{
    #region PortalRequest

    public class PortalRequest : RPCServerRequest
    {
        protected const string Product = "Interact";
        /// <summary>
        /// Uses the configured "PortalURL" option only when it is a string; a missing or non-string
        /// value falls back to the default host.
        /// </summary>
        public static string PortalURL => InteractOptions.GetValue("PortalURL") as string ?? @"rpc.portal.example";
        private const string AuthorizationHeader = "Authorization";
        private const string KeyConstant = "PortalKeyPlaceholder";

        private string m_strVersion;

        #region Constructor, Const, Enum, Readonly

        public PortalRequest()
            : base()
        {
        }

        #endregion

        /// <summary>
        /// With Version "2.1" and sandbox tag "SB" this yields "Fensatix Interact v2.1 SB"; a null
        /// or empty tag leaves the tag off.
        /// </summary>
        protected string BuildUserAgentValue()
        {
            var userAgentValue = "Fensatix " + Product + " v" + Version;
            var sandBoxTag = GetSandBoxTag();
            if (!string.IsNullOrEmpty(sandBoxTag))
                return userAgentValue + " " + sandBoxTag;

            return userAgentValue;
        }
        public string Version
        {
            get { return m_strVersion; }
            set { m_strVersion = value; }
        }

        #region RPCServerRequest Override Methods

        /// <summary>
        /// The user and pwd arguments are ignored, so with URL "base/" and Method "call" the
        /// details are "base/call".
        /// </summary>
        protected override string requestDetails(string user, string pwd)
        {
            return URL + Method;
        }

        protected override string GetSandBoxTag()
        {
            return PortalInfo.SandBoxTag();
        }

        protected override void addHeaderData()
        {
            var digest = authRequest.Digest;
            if (digest == null)
                return;
            // Method is appended to the digest's URL before the response is computed, and the
            // change remains on the digest object.
            digest.URL += Method;
            httpRequest.Headers.Add(AuthorizationHeader, digest.ComputeDigestResponse());
        }

        protected override void processEncryption(bool encrypt, ref byte[] data)
        {
            // Null or empty payloads, and requests without a digest, pass through unchanged.
            if (data == null || data.Length == 0 || authRequest.Digest == null)
                return;

            var nonce = CharacterEncoder.GetBytes(authRequest.Digest.Nonce);
            var constBytes = Convert.FromBase64String(KeyConstant);

            var keyBytes = new byte[nonce.Length + constBytes.Length];

            // Encryption puts the nonce bytes before the constant, while decryption puts the
            // constant first, so the two directions build their keys in opposite order.
            if (encrypt)
            {
                Array.Copy(nonce, keyBytes, nonce.Length);
                Array.Copy(constBytes, 0, keyBytes, nonce.Length, constBytes.Length);
            }
            else
            {
                Array.Copy(constBytes, keyBytes, constBytes.Length);
                Array.Copy(nonce, 0, keyBytes, constBytes.Length, nonce.Length);
            }

            Arc4Key arcKey;
            Arc4.PrepareKey(keyBytes, out arcKey);

            // The processed bytes reach the caller through the ref parameter.
            Arc4.Process(ref data, ref arcKey);
        }

        protected override void LogRequestFailure()
        {
            Trace.Instance.TraceInformation(FailureMessage);
        }

        #endregion
    }

    #endregion
}
