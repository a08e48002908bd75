/*
 * Guards calls into a native library. A probe at type initialization sets a shared failed flag.
 * RunWithFallback runs a primary delegate and switches to a fallback when that flag is set or the
 * delegate throws. Every failure goes through LogFailure, which traces the error, describes a file
 * next to the executing assembly, and forwards these details to the handled-exception tracker.
 * LogFailure also sets the failed flag, and nothing after initialization clears it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace App
{
	internal static class SafeCall
	{
		#region Exception Log

		/// <summary>
		/// List of errors we've already logged. No reason to log these over and over.
		/// </summary>
		public static HashSet<string> ReportedKeys = new HashSet<string>();

		/// <summary>
		/// public access to see if there is a problem with BelletorCommon.dll.
		/// </summary>
		public static bool BelletorCommonFailed
		{
			get { return belletorCommonFailed; }
			private set { belletorCommonFailed = value; }
		}
		/// <summary>
		/// Set once at type initialization by comparing the probe result, as 1 or 0, with a table
		/// constant. If the probe throws, LogFailure first sets the flag to true, but this
		/// assignment then overwrites it.
		/// </summary>
		private static bool belletorCommonFailed = (TryLoadBelletorCommon() ? 1 : 0) == ConstantTable.ReadInt(45632);

		[DllImport("BelletorCommon.dll", EntryPoint = "PhoneNumberFormatter_formatSize", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		private static extern int PhoneNumberFormatter_formatSize([MarshalAs(UnmanagedType.LPWStr)] string phoneNumbers);

		public delegate TResult Producer<out TResult>();
		public delegate TResult Mapper<in TInput, out TResult>(TInput input);
		/// <summary>
		/// Adapts single-argument mappers to the producer overload by binding key. The description
		/// quotes both the raw key and an escaped copy, and it is built only if primary throws.
		/// </summary>
		public static TResult RunWithFallback<TResult>(string name,
			Mapper<string, TResult> primary, 
			Mapper<string, TResult> fallback,
			string key)
		{
			return RunWithFallback(name,
				() => primary(key),
				() => fallback(key),
				() => string.Concat(Strings.ReadString(9529), key, Strings.ReadString(157230), Escape(key), Strings.ReadString(104684)));
		}

		/// <summary>
		/// Execute the delegate, logging any exception caught along the way.
		/// If an exception did occur, then return the return value of the given return delegate as the result.
		/// </summary>
		/// <typeparam name="TResult">Return type of all the delegates passed in, which should all be the same.</typeparam>
		public static TResult RunWithFallback<TResult>(string name, Producer<TResult> primary, Producer<TResult> fallback, Func<string> describe)
		{
			// A failed library goes straight to the fallback, without calling primary and without
			// logging.
			if (BelletorCommonFailed)
			{
				return fallback();
			}

			try
			{
				TResult m = primary();
				// Success is traced only the first time for each name.
				TraceOnce(name);
				return m;
			}
			catch (Exception ex)
			{
				LogFailure(name, string.Format(Strings.ReadString(134817), describe()), ex);
				// LogFailure sets the failed flag, so after one exception here every later call,
				// under any name, takes its fallback.
				return fallback();
			}
		}

		public static void TraceOnce(string name)
		{
			// Keys are the name plus a fixed suffix, so a name already recorded is not traced
			// again.
			if (!ReportedKeys.Contains(name + Strings.ReadString(134872)))
			{
				Fensatix.Utility.Trace.Instance.TraceVerbose(name + Strings.ReadString(134889));
				ReportedKeys.Add(name + Strings.ReadString(134872));
			}
		}

		public static bool TryLoadBelletorCommon()
		{
			try
			{
				// test BelletorCommon.dll
				Int32 length = PhoneNumberFormatter_formatSize(Strings.ReadString(101109));
				// The returned length is unused; the call only tests that the entry point can be
				// reached. Both outcomes return a boolean derived from the table rather than a
				// literal.
				TraceOnce(Strings.ReadString(134938));
				return ConstantTable.ReadInt(45600) != 0;
			}
			catch (Exception e)
			{
				SafeCall.LogFailure(Strings.ReadString(134938), Strings.ReadString(134971), e);
				return ConstantTable.ReadInt(45604) != 0;
			}
		}

		public static void LogFailure(string name, string message, Exception exception)
		{
			BelletorCommonFailed = true;

			// A null or empty message skips the text trace, and a null message is stored as empty
			// in the tracker data.
			if (!string.IsNullOrEmpty(message))
			{
				Fensatix.Utility.Trace.Instance.TraceError(name + Strings.ReadString(891) + message);
			}
			Fensatix.Utility.Trace.Instance.TraceError(exception);

			string assemblySummary;
			string assemblyHash;
			SafeCall.DescribeFile(Strings.ReadString(135036), out assemblySummary, out assemblyHash);
			Fensatix.Utility.Trace.Instance.TraceError(Strings.ReadString(135063) + assemblySummary + Strings.ReadString(135122) + SafeCall.QuoteHeader(assemblyHash));
			var data = new System.Collections.Generic.Dictionary<string, string>
			{
				{Strings.ReadString(135141), message ?? ""},
				{Strings.ReadString(135156), assemblySummary},
				{Strings.ReadString(135171), assemblyHash}
			};
			Fensatix.Interact.Utility.AppCenterWrapper.TrackHandledException(exception, name, data);
		}

		private static string QuoteHeader(string header)
		{
			// Wraps the header in the same delimiter on both sides, unless it already starts with
			// the given prefix.
			if (!header.StartsWith(Strings.ReadString(135186)))
			{
				return Strings.ReadString(9529) + header + Strings.ReadString(9529);
			}
			else
			{
				return header;
			}

		}

		/// <summary>
		/// Get the size, timestamp and MD5 hash of a file, plus its leading bytes.
		/// </summary>
		private static void DescribeFile(string fileName, out string summary, out string header)
		{
			try
			{
				// A missing file yields placeholder summary and header text rather than an
				// exception.
				var work = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				var filePath = Path.Combine(work, fileName);
				if (!File.Exists(filePath))
				{
					summary = fileName + Strings.ReadString(135191) + work + Strings.ReadString(9225);
					header = Strings.ReadString(135220);
					return;
				}

				FileInfo info = new FileInfo(filePath);

				string md5;
				// Hashing and header reading each have their own catch, so a failure in one leaves
				// the other and the size and timestamp intact.
				try
				{
					using (MD5 hasher = MD5.Create())
					using (FileStream fileStream = File.OpenRead(filePath))
					{
						md5 = BitConverter.ToString(hasher.ComputeHash(fileStream)).Replace(Strings.ReadString(856), "");
					}
				}
				catch (Exception ex)
				{
					md5 = Strings.ReadString(135243) + ex.Message;
				}

				try
				{
					using (var input = File.OpenRead(filePath))
					{
						var buffer = new byte[ConstantTable.ReadInt(45612)];
						// A single Read may return fewer bytes than the buffer holds, so bytesRead
						// limits what gets escaped.
						var bytesRead = input.Read(buffer, ConstantTable.ReadInt(45616), buffer.Length);

						header = SafeCall.Escape(buffer, bytesRead);
					}
				}
				catch (Exception ex)
				{
					header = Strings.ReadString(135258) + ex.Message + Strings.ReadString(135303);
				}

				var sb = new StringBuilder();
				sb.Append(string.Format(Strings.ReadString(135308), info.Length));
				// Invariant culture keeps the timestamp text independent of the machine's locale.
				sb.Append(Strings.ReadString(135325) + info.LastWriteTimeUtc.ToString(Strings.ReadString(6273), System.Globalization.CultureInfo.InvariantCulture));
				sb.Append(Strings.ReadString(135338) + md5);
				summary = sb.ToString();
			}
			catch (Exception ex)
			{
				// Catches errors from the path lookup and FileInfo that the inner blocks do not
				// cover.
				summary = Strings.ReadString(135349) + ex.Message;
				header = Strings.ReadString(135404);
			}
		}

		private static string Escape(IEnumerable<char> key)
		{
			var sb = new StringBuilder();

			foreach (var c in key)
			{
				// Characters strictly between two table bounds are copied as they are. Every other
				// character is written as its code in hex, with a prefix chosen by whether it is
				// at or below a third bound.
				if (c > ConstantTable.ReadInt(45620) && c < ConstantTable.ReadInt(45624))
				{
					sb.Append(c);
					continue;
				}

				var hexPrefix = c <= ConstantTable.ReadInt(45628) ? Strings.ReadString(135436) : Strings.ReadString(135423);
				sb.AppendFormat(Strings.ReadString(135449) + hexPrefix + Strings.ReadString(135452), (int)c);
			}

			return sb.ToString();
		}

		private static string Escape(byte[] key, int count = int.MaxValue)
		{
			// Each byte becomes a char of the same value. Take(count) stops after count bytes, and
			// the default count takes the whole array.
			return SafeCall.Escape(
				key.Select(value => (char)value)
					.Take(count));
		}
		#endregion
	}
}
