/*
 * Parses an HTTP Digest challenge into per-instance fields and provides helpers for building the
 * client's reply: random hex text, a client nonce, and quoted name=value pairs. ParseData fills
 * realm, nonce, opaque, qop and algorithm from a WWWAuthenticate parse, or clears them if the
 * parse fails. generateClientNonce draws hex text from randArc4Random and re-encodes it one
 * character at a time.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace Fensatix.Interact.Server
{
	public partial class Digest
	{
		private static Random rand = new Random();
		private static readonly RandomNumberGenerator secureRand = RandomNumberGenerator.Create();
		private const string Digestkey = "Digest";
		private const string DigestRealm = "realm";
		private const string DigestNonce = "nonce";
		private const string DigestNC = "nc";
		private const string DigestCNONCE = "cnonce";
		private const string DigestURI = "uri";
		private const string DigestOpaque = "opaque";
		private const string DigestResponse = "response";
		private const string DigestQOP = "qop";
		private const string DigestAlgorithm = "algorithm";
		private const string UserNameField = "username";

		private const string Auth = "auth";
		private const string AuthInt = "auth-int";

		private const string Separator = ":";
		private readonly char[] Nibble = new char[] {'0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'a', 'b', 'c', 'd', 'e', 'f'};

		private const long arc4random_seed = 1162230731L;

		private string nonceValue;
		private string realmValue;
		private string opaqueValue;
		private string clientNonceValue;
		private string nonceCounterValue;
		private string responseValue;
		private bool qopValue;
		private string algorithmValue;

		internal string Method { private get; set; }
		internal string URL { get; set; }
		internal string UserName { private get; set; }
		internal string Password { private get; set; }
		internal string Nonce { get { return nonceValue; } set { nonceValue = value; } }
		private string Realm { get { return realmValue; } set { realmValue = value; } }
		private string Opaque { get { return opaqueValue; } set { opaqueValue = value; } }
		private string ClientNonce { get { return clientNonceValue; } set { clientNonceValue = value; } }
		private string NonceCounter { get { return nonceCounterValue; } set { nonceCounterValue = value; } }
		private string Response { get { return responseValue; } set { responseValue = value; } }
		private bool QOP { get { return qopValue; } set { qopValue = value; } }
		private string Algorithm { get { return algorithmValue;} set { algorithmValue = value;} }

		#region Base Utility functions
		public bool ParseData(string data)
		{
			var v = new WWWAuthenticate(data);
			var result = v.HashDigest();
			if (result)
			{
				Realm = v.Realm;
				Nonce = v.Nonce;
				Opaque = v.Opaque;
				// True only if one comma-separated qop token, once trimmed, is exactly "auth". For
				// example, "auth-int, auth" gives true, while "auth-int" alone gives false.
				QOP = Array.Exists((v.ValueOf(DigestQOP) ?? "").Split(','), q => q.Trim() == Auth);
				Algorithm = v.Algorithm;
			}
			else
			{
				Realm = null;
				Nonce = null;
				Opaque = null;
				QOP = false;
				Algorithm = null;
			}

			return result;
		}

		/// <summary>
		/// Resets only realm, client nonce, opaque and response. Nonce, nonce counter, QOP and
		/// algorithm keep their values.
		/// </summary>
		private void clearValues()
		{
			Realm = null;
			ClientNonce = null;
			Opaque = null;
			Response = null;
		}

		private string createResponse()
		{
			return generateDigest(false);
		}

		private static int nextSecureRandom(int maxValue)
		{
			var bytes = new byte[4];
			// The generator is static and shared, so reads are serialized.
			lock (secureRand)
				secureRand.GetBytes(bytes);
			// Gives a value in [0, maxValue). A maxValue of zero makes the uint modulo throw
			// DivideByZeroException.
			return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)maxValue);
		}

		private void randArc4Random(ref string arg)
		{
			var v = "";

			// Each of the 16 rounds appends two hex pieces. The first is 0 or 1 shifted left 32,
			// which gives "0" or "100000000". The second is a value below arc4random_seed, written
			// in hex.
			for (var i = 0; i < 16; i++)
			{
				v += System.Convert.ToString((((long)(nextSecureRandom(2))) << 32), 16);
				v += System.Convert.ToString((long)(nextSecureRandom((int)arc4random_seed)), 16);
			}
			arg = v;
		}
		
		private void getArc4Random(ref string arg)
		{
			var v = "";

			for(var i = 0; i < 16; i++)
			{
				// Same layout as randArc4Random, but drawn from the shared System.Random.
				v += System.Convert.ToString((((long)(rand.Next(2))) << 32), 16);
				v += System.Convert.ToString((long)(rand.Next((int)arc4random_seed)), 16);
			}
			arg = v;
		}

		private string generateClientNonce()
		{
			var crumb = 0f;
			var nonce = "";
			var nonceLen = 16;
			var LocalClientNonce = "";

			do
			{
				randArc4Random(ref LocalClientNonce);
				// Consumes the whole random string, adding two characters per input character, so
				// each pass at least doubles the output.
				while(true)
				{
					if(string.IsNullOrEmpty(LocalClientNonce))
						break;

					// The high nibble of the character code is doubled and mapped to a digit, or
					// to a letter from 'A' upward when 10 or more. The low nibble is then handled
					// the same way. For example, 'a' (97) gives 6*2=12, which is 'C', and then
					// 1*2=2, which is '2'.
					crumb = (float)(int)LocalClientNonce[0];
					crumb = (float)(crumb / 16.0);
					crumb = (float)(Math.Floor((double)crumb) * 2);
					nonce += (char)(crumb < 10 ? ((int)crumb + 48) : ((int)crumb + 55));
					crumb = (float)(LocalClientNonce[0] % 16);
					crumb = (float)(Math.Floor((double)crumb) * 2);
					nonce += (char)(crumb < 10 ? ((int)crumb + 48) : ((int)crumb + 55));
					LocalClientNonce = LocalClientNonce.Substring(1);
				}
			}
			while(nonce.Length < nonceLen);
			return nonce;
		}

		private void addItemToList(ref StringBuilder b, string name, string value)
		{
			// Null or empty values are skipped entirely. Every pair after the first is preceded by
			// ", ", as in nc="00000001".
			if (!string.IsNullOrEmpty(value))
			{
				if (b.Length > 0)
					b.Append(", ");
				b.Append(name);
				b.Append("=\"");
				b.Append(value);
				b.Append("\"");
			}
		}
		#endregion
	}
}
