using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// Sets a user's presence on the server (AMDS service).
	/// Request {\nuserName:"name"\npresence:"index"\n}\n; reply {\nresult:"success"\n} or a reason.
	/// </summary>
	public class AMDSSetUserPresence : RPCServerRequest
	{
		private const string URLPath = "/rpc/amds/presence.rpc";
		private const string ResultKey = "result";
		private const string SuccessValue = "success";

		public string UserName { get; set; }

		public int Presence { get; set; }

		/// <summary>
		/// The server did not take the presence (after Send)
		/// </summary>
		public bool HasError { get; private set; } = true;

		/// <summary>
		/// Send with the session's login; the result counts as success only when isSuccess accepts the reply
		/// </summary>
		public InvokeResult SendWithErrorHandling(Func<AMDSSetUserPresence, bool> isSuccess, AuthenticationErrorHandler handler)
		{
			ServerLoginInfo login = handler == null ? FensatixServerImpl.Instance.Login : handler.Credentials;
			Method = "setUserPresence";
			URL = URLPath + "?method=" + Method;
			if (!Initialize(login))
				return InvokeResult.InitializationError;
			InvokeResult result = Invoke(handler);
			if (result == InvokeResult.Success && isSuccess != null && !isSuccess(this))
				result = InvokeResult.Failure;
			return result;
		}

		protected override byte[] createContent()
		{
			string body = "{\nuserName:\"" + (UserName ?? string.Empty).Replace("\"", "\\\"") + "\"\npresence:\"" + Presence + "\"\n}\n";
			return CharacterEncoder.GetBytes(body);
		}

		protected override bool generateObjects(byte[] bytes)
		{
			string reply = CharacterEncoder.GetString(bytes);
			Dictionary<string, string> values = parseKeyValues(ref reply);
			HasError = values == null || !values.ContainsKey(ResultKey)
				|| !string.Equals(unescape(values[ResultKey]).Trim(), SuccessValue, StringComparison.OrdinalIgnoreCase);
			if (HasError)
				Trace.Instance.TraceWarning("Presence not set for " + UserName);
			return values != null;
		}
	}
}
