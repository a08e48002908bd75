/*
 * Fetches a server configuration block through the RPC base request. Login sets the method to GET,
 * builds the URL from it, initializes with the login info and invokes. Processing of the response
 * strips the wrapper div, optionally traces the text with passwords masked, and parses it into
 * ConfigData.
 */
using System;
using System.Text.RegularExpressions;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
	public class ServerConfigRequest : RPCServerRequest
	{
		public ServerConfigRequest()
		{
			// Response text is traced only when the trace mask is positive.
			LogContents = Config.Instance.ServiceTraceMask > 0;
		}
		private const string URLPath = "/rpc/amds/user.rpc";
		private const string requestString = "{\nrequest:\"callassistant\"\n}\n";
		private ServerConfigData data;
		
		internal ServerConfigData ConfigData { get { return data; } private set { data = value; } }
		public bool LogContents { get; set; }

		internal InvokeResult Login(ServerLoginInfo info, AuthenticationErrorHandler _authHandler)
		{
			var result = InvokeResult.Failure;

			// Must be set before prepareRequest, because the URL embeds it, giving
			// "/rpc/amds/user.rpc?GET".
			Method = "GET";
			if (prepareRequest(info))
				result = Invoke(_authHandler);

			return result;
		}

		protected override string requestDetails(string user, string pwd) { return URL; }

		protected override byte[] createContent()
		{
			return CharacterEncoder.GetBytes(requestString);
		}
		
		protected override bool generateObjects(byte[] bytes)
		{
			var result = false;

			// Replaced before the validity check, so an invalid response leaves empty data rather
			// than the previous result.
			ConfigData = new ServerConfigData();
			if (validResponse)
			{
				var drXML = CharacterEncoder.GetString(bytes).Replace("<div class=\"rpc\">\n", "");
				if (LogContents)
					Trace.Instance.TraceVerbose(traceMessage(drXML));
				if (drXML != null)
				{
					ConfigData.ParseBlock(drXML);
					result = ConfigData.Valid;
				}
			}
			return result;
		}

		static private string traceMessage(string text)
		{
			// Masks SIP and LDAP password values before tracing. A value is matched only if it
			// contains no spaces.
			return Regex.Replace(Regex.Replace(text, @"<SIP credentials password=""[^ ]+""/>", @"<SIP credentials password=""<Password Hidden>""/>"),
				@"<LDAP password=""[^ ]+"" ", @"<LDAP password=""<Hidden>"" ");
		}

		private bool prepareRequest(ServerLoginInfo data)
		{
			URL = URLPath + "?" + Method;
			return Initialize(data);
		}
	}
}
