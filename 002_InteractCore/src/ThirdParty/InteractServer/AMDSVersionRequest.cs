using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// Asks the AMDS service for the server's software version.
	/// Request {\nrequest:"version"\n}\n; reply {\nversion:"a.b.c.d"\n}
	/// </summary>
	public class AMDSVersionRequest : RPCServerRequest
	{
		private const string URLPath = "/rpc/amds/version.rpc";
		private const string requestString = "{\nrequest:\"version\"\n}\n";
		private const string VersionKey = "version";

		/// <summary>
		/// The server's version (after Invoke)
		/// </summary>
		public Version ServerVersion { get; private set; }

		public InvokeResult Invoke(ServerLoginInfo info, AuthenticationErrorHandler handler)
		{
			Method = "getVersion";
			URL = URLPath + "?method=" + Method;
			if (!Initialize(info))
				return InvokeResult.InitializationError;
			return Invoke(handler);
		}

		protected override byte[] createContent()
		{
			return CharacterEncoder.GetBytes(requestString);
		}

		protected override bool generateObjects(byte[] bytes)
		{
			string reply = CharacterEncoder.GetString(bytes);
			Dictionary<string, string> values = parseKeyValues(ref reply);
			Version version;
			if (values != null && values.ContainsKey(VersionKey) && Version.TryParse(unescape(values[VersionKey]).Trim(), out version))
			{
				ServerVersion = version;
				return true;
			}
			Trace.Instance.TraceWarning("AMDS version reply without a version");
			return false;
		}
	}
}
