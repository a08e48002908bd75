using System;
using System.Collections.Generic;
using Fensatix.Interact.Data;
using Fensatix.Interact.Utility;
using Fensatix.Utility;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// An AMDS request run for its result code: success, refused credentials, or a failure
	/// with the HTTP status and reply kept for the logs.
	/// </summary>
	public abstract class IxHttpRequest : RPCServerRequest
	{
		public enum ResultCode
		{
			AHTTP_CLIENT_SUCCESS = 0,
			AHTTP_CLIENT_FAILURE,
			AHTTP_CLIENT_AUTH_FAILURE,
			AHTTP_CLIENT_CONNECT_FAILURE,
			AHTTP_CLIENT_BAD_REPLY
		}

		/// <summary>
		/// The request's outcome in words
		/// </summary>
		public string HttpResultString { get; private set; } = string.Empty;

		/// <summary>
		/// The server's reply text
		/// </summary>
		public string HttpResponseString { get; protected set; } = string.Empty;

		protected abstract string Path { get; }

		public ResultCode ProcessHttp(ServerLoginInfo info, AuthenticationErrorHandler handler)
		{
			URL = Path + "?method=" + Method;
			if (!Initialize(info))
			{
				HttpResultString = "not initialized";
				return ResultCode.AHTTP_CLIENT_FAILURE;
			}
			InvokeResult result = Invoke(handler);
			HttpResultString = result.ToString();
			switch (result)
			{
				case InvokeResult.Success:
					return ResultCode.AHTTP_CLIENT_SUCCESS;
				case InvokeResult.Unauthorized:
				case InvokeResult.Terminal:
					return ResultCode.AHTTP_CLIENT_AUTH_FAILURE;
				case InvokeResult.SERVER_CONNECTION_FAIL:
					return ResultCode.AHTTP_CLIENT_CONNECT_FAILURE;
				case InvokeResult.Failure:
					return ResultCode.AHTTP_CLIENT_BAD_REPLY;
				default:
					return ResultCode.AHTTP_CLIENT_FAILURE;
			}
		}
	}

	/// <summary>
	/// Asks the AMDS service for the spoof port of a phone.
	/// Request {\nphoneId:"id"\n}\n; reply {\nport:"n"\nipAddress:"a.b.c.d"\n}
	/// </summary>
	public class AMDSGetPhonePortRequest : IxHttpRequest
	{
		public AMDSGetPhonePortRequest()
		{
			Method = "getPhonePort";
		}

		protected override string Path
		{
			get { return "/rpc/amds/phoneport.rpc"; }
		}

		public string PhoneID { get; set; }

		public string Port { get; private set; }

		public string IpAddress { get; private set; }

		protected override byte[] createContent()
		{
			return CharacterEncoder.GetBytes("{\nphoneId:\"" + (PhoneID ?? string.Empty) + "\"\n}\n");
		}

		protected override bool generateObjects(byte[] bytes)
		{
			string reply = CharacterEncoder.GetString(bytes);
			HttpResponseString = reply;
			Dictionary<string, string> values = parseKeyValues(ref reply);
			ushort port;
			if (values == null || !values.ContainsKey("port") || !ushort.TryParse(unescape(values["port"]).Trim(), out port))
				return false;
			Port = port.ToString();
			IpAddress = values.ContainsKey("ipAddress") ? unescape(values["ipAddress"]).Trim() : null;
			return true;
		}
	}
}
