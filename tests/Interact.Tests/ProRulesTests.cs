using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Fensatix.Interact.BLF;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Logic;
using Fensatix.Interact.Phone;
using Xunit;
using Command = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyConfigurationCommand;
using CommandType = Fensatix.Interact.Data.ThirdpartyConfigurationElement.ThirdpartyCommandType;

namespace Interact.Tests
{
    /// <summary>Pro rules: contact import and export files, BLF packets over UDP, third-party commands filled from a call.</summary>
    public class ProRulesTests : IDisposable
    {
        /// <summary>
        /// The test framework makes a new instance per test and disposes it after, so each test's
        /// temp files and datasources are removed.
        /// </summary>
        readonly List<Action> cleanup = new List<Action>();
        public void Dispose() => cleanup.ForEach(a => a());

        string Write(string text, Encoding encoding)
        {
            // GetTempFileName creates an empty file, which WriteAllText then overwrites in the
            // given encoding.
            var file = Path.GetTempFileName();
            cleanup.Add(() => File.Delete(file));
            // Encoding.UTF8 and UTF-16 write a byte order mark, while ISO-8859-1 writes none. That
            // case covers a file read without a mark.
            File.WriteAllText(file, text, encoding);
            return file;
        }

        /// <summary>The server datasource with its personal account (id 5), which the contact settings import into.</summary>
        ServerContactDatasourceImpl Contacts()
        {
            var datasource = new ServerContactDatasourceImpl(null, null);
            cleanup.Add(datasource.Dispose);
            datasource.AddSourceAccount(new SourceAccountParameters(ContactGroup.Shared) { ServerAccountId = 5, SourceName = "Personal" });
            return datasource;
        }

        /// <summary>Imports a CSV file under the default mapping of its headings, as the CSV mapping dialog opens.</summary>
        List<ContactData> ImportCsv(string file, int expected)
        {
            var headings = ImportCsvContacts.ReadColumnHeadingsFromFile(file);
            // Columns mapped to Unused are dropped. The rest are keyed by heading text, looked up
            // from the column index.
            var mapping = ImportCsvContacts.GetDefaultFieldMapping(headings).Where(m => m.Value != ContactFileFieldType.Unused)
                .ToDictionary(m => headings[m.Key], m => m.Value);
            var datasource = Contacts();
            // The returned count is the number of contacts imported.
            Assert.Equal(expected, datasource.ImportContactsFromCsvFile(file, mapping, true));
            return datasource.FensatixBasedSourceAccount.Contacts.ToList();
        }

        [Fact]
        public void ACsvFileImportsEachRowWithANumberThatFitsTheHeadings()
        {
            // Of the three rows only Ann's is imported. Bob has no number, and Cy's row has one
            // field more than the headings. The quotes keep the comma inside "Acme, Inc.".
            var ann = ImportCsv(Write("firstname,LastName,Organization,MobileNumber,WorkNumber,DefaultNumber,Notes\n" +
                "Ann,Lee,\"Acme, Inc.\",(612) 555-1212,612-555-3434,6125553434,x\n" +
                "Bob,Ray,Acme,,,,\n" +
                "Cy,Orr,Acme,6125550000,,,x,extra\n", Encoding.UTF8), 1).Single();
            Assert.Equal(("Ann", "Lee", "Acme, Inc."), (ann.FirstName, ann.LastName, ann.Organization));
            // Numbers are reduced to digits in column order, e.g. "(612) 555-1212" gives
            // "6125551212".
            Assert.Equal(new[] { "6125551212", "6125553434" }, ann.PhoneNumbers.Select(n => n.PhoneNumber));
            Assert.Equal("6125553434", ann.DefaultNumber.PhoneNumber);
        }

        [Theory]
        [InlineData("utf-8")]
        [InlineData("utf-16")]
        [InlineData("iso-8859-1")]
        public void ACsvFileIsReadInTheEncodingItsByteOrderMarkNames(string encoding)
        {
            // "Zoë" holds a non-ASCII letter, so a file decoded in the wrong encoding would garble
            // it.
            var contact = ImportCsv(Write("FirstName,MobileNumber\nZoë,6125551212\n", Encoding.GetEncoding(encoding)), 1).Single();
            Assert.Equal("Zoë", contact.FirstName);
        }

        [Fact]
        public void AVcardFileImportsEachCardWithATelephoneIncludingFoldedLines()
        {
            var datasource = Contacts();
            // Two of the three cards are imported, because Cy's has an email but no TEL. Ann's TEL
            // is folded: the line starting with a space continues the one before, giving
            // "+16125551212" with the plus kept. Bob's name comes from FN, and his "item1." group
            // prefix still counts as TEL.
            Assert.Equal(2, datasource.ImportContactsFromVcardFile(Write("BEGIN:VCARD\r\nVERSION:3.0\r\nN:Lee;Ann;Marie;;\r\nFN:Ann Marie Lee\r\nTEL;TYPE=CELL:+1 (612) 555-\r\n 1212\r\nEND:VCARD\r\n" +
                "BEGIN:VCARD\r\nVERSION:3.0\r\nN:Orr;Cy;;;\r\nEMAIL:cy@example.com\r\nEND:VCARD\r\n" +
                "BEGIN:VCARD\r\nVERSION:3.0\r\nFN:Bob Ray\r\nitem1.TEL:612.555.3434\r\nEND:VCARD\r\n", Encoding.UTF8)));
            // Ordered by last name: Lee, then Ray.
            var c = datasource.FensatixBasedSourceAccount.Contacts.OrderBy(x => x.LastName).ToList();
            Assert.Equal(("Ann", "Marie", "Lee", "+16125551212"), (c[0].FirstName, c[0].MiddleName, c[0].LastName, c[0].PhoneNumbers.Single().PhoneNumber));
            Assert.Equal(("Bob", "Ray", "6125553434"), (c[1].FirstName, c[1].LastName, c[1].PhoneNumbers.Single().PhoneNumber));
        }

        /// <summary>
        /// Only quoted fields are matched, and doubled quotes inside them are kept as they are.
        /// Equal counts therefore mean every field is quoted, and "Best" is looked for in its
        /// escaped form.
        /// </summary>
        static List<string> CsvFields(string line) => Regex.Matches(line, "\"((?:[^\"]|\"\")*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();

        [Fact]
        public void ExportedContactsHaveOneQuotedFieldPerHeadingAndImportBack()
        {
            var datasource = Contacts();
            var contact = new ContactParameters { FirstName = "Ann", LastName = "Lee", Organization = "Acme \"Best\", Inc.", IsFavorite = true };
            contact.AddPhoneNumber(new ContactPhoneNumberParameters(PhoneNumberType.Mobile) { PhoneNumber = "6125551212" });
            contact.AddPhoneNumber(contact.DefaultNumber = new ContactPhoneNumberParameters(PhoneNumberType.Work) { PhoneNumber = "6125553434" });
            datasource.FensatixBasedSourceAccount.AddContact(contact);
            var file = Write("", Encoding.UTF8);
            Assert.Equal(1, datasource.ExportContactsToCsvFile(file));
            var lines = File.ReadAllLines(file).Select(CsvFields).ToList();
            Assert.Equal(lines[0].Count, lines[1].Count);
            Assert.Contains("Acme \"\"Best\"\", Inc.", lines[1]);
            // The exported file is imported back with the default mapping of its own headings.
            var back = ImportCsv(file, 1).Single();
            Assert.Equal(("Ann", "Lee"), (back.FirstName, back.LastName));
            // Sorted because the export's number order is not part of the rule.
            Assert.Equal(new[] { "6125551212", "6125553434" }, back.PhoneNumbers.Select(n => n.PhoneNumber).OrderBy(n => n));
            Assert.Equal("6125553434", back.DefaultNumber.PhoneNumber);
        }

        /// <summary>A BLF packet as the phone system sends it: magic 0xB1F, version 16, type, body length, sender address.</summary>
        static byte[] BlfPacket(BLFPacket.PacketType type, params byte[] body) =>
            new byte[] { 0, 0, 0x0B, 0x1F, 16, (byte)type, 0, 0, (byte)(body.Length >> 8), (byte)body.Length, 127, 0, 0, 1, 0, 0 }.Concat(body).ToArray();

        [Fact]
        public void BlfPacketsArriveOverUdpAndTheQueryReplyNamesTheServer()
        {
            var blf = new UdpBlfConnection();
            var received = new BlockingCollection<BlfEventArgs>();
            bool receiving = false;
            blf.EventReceived += (s, e) => received.Add(e);
            blf.ReceivingBlf += (s, on) => receiving = on;
            Assert.True(blf.Start(IPAddress.Loopback, 2088, 1));
            try
            {
                // The test sends to whatever port the connection's private Port field holds.
                var port = (int)typeof(UdpBlfConnection).GetField("Port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(blf);
                var reply = BlfPacket(BLFPacket.PacketType.QResp, 1, 2);
                using (var server = new UdpClient())
                    server.Send(reply, reply.Length, new IPEndPoint(IPAddress.Loopback, port));
                // TryTake waits up to 5000 ms for the packet.
                Assert.True(received.TryTake(out var e, 5000));
                var packet = Assert.IsType<BLFPacket.BLFReply>(((BlfUdpPacket)e).Packet);
                Assert.True(packet.Valid && packet.HasData);
                blf.NotifyGotPacket(packet);
                Assert.Equal(IPAddress.Loopback, blf.ServerIp);
                Assert.True(receiving);
            }
            finally { blf.Stop(); }
        }

        /// <summary>
        /// Each case breaks one field. Offset 3 is the magic's low byte, 4 the version, 5 the type
        /// (Query is not a received type), and 9 the length's low byte, 4 against a 3-byte body. -1
        /// changes nothing.
        /// </summary>
        [Theory]
        [InlineData(-1, 0)]
        [InlineData(3, 0x1E)]
        [InlineData(4, 15)]
        [InlineData(5, (byte)BLFPacket.PacketType.Query)]
        [InlineData(9, 4)]
        public void ABlfPacketIsValidOnlyWithMagicVersionAReceivedTypeAndItsBodyLength(int offset, byte value)
        {
            var data = BlfPacket(BLFPacket.PacketType.Status, 1, 2, 3);
            if (offset >= 0) data[offset] = value;
            Assert.Equal(offset < 0, BlfUdpPacket.Parse(data).Packet.Valid);
        }

        /// <summary>Runs the rules (external prefix 9) as the third-party example does, keeping each command line instead of starting it.</summary>
        class Rules : ThirdpartyExecutor
        {
            public readonly List<string> Ran = new List<string>();
            /// <summary>
            /// The external prefix "9" is what "strip prefix" removes from the dialed number.
            /// </summary>
            public Rules(params Command[] commands) : base(new ThirdpartyConfigurationElement { Commands = commands.ToList() }, null, null) { ExternalPrefix = "9"; }
            /// <summary>
            /// The context only records each command line, so no process is started.
            /// </summary>
            protected override CommandExecutionContext CreateExecutionContext(Call call, Command command) => new Context(this, call, command);
            class Context : CommandExecutionContext
            {
                readonly Rules owner;
                public Context(Rules owner, Call call, Command command) : base(call, command) { this.owner = owner; }
                /// <summary>
                /// "|" separates program from arguments, so the split can be checked.
                /// </summary>
                protected override void Execute(string application, string arguments) => owner.Ran.Add(application + "|" + arguments);
            }
        }

        static Call InboundCall(string number) => new CallImpl(new CallID(), null) { CIDNum = number, CIDName = "Lee, Ann", Appearance = "101-1" };

        /// <summary>
        /// A URI command gets its macros filled and escaped ("Lee, Ann" becomes "Lee%2C%20Ann"), or
        /// the number appended when it has none. A quoted program path loses its quotes. The number
        /// goes after the arguments, following a space, unless a macro such as $CALLID takes it.
        /// </summary>
        [Theory]
        [InlineData(CommandType.UriCommand, "http://crm.example/pop?did=$EXTDID&name=$EXTALPHA", "http://crm.example/pop?did=95551212&name=Lee%2C%20Ann|")]
        [InlineData(CommandType.UriCommand, "http://crm.example/pop?did=", "http://crm.example/pop?did=95551212|")]
        [InlineData(CommandType.SimpleCommand, "\"C:\\Program Files\\crm.exe\" /pop", "C:\\Program Files\\crm.exe|/pop 95551212")]
        [InlineData(CommandType.SimpleCommand, "crm.exe /pop $CALLID /name \"$EXTALPHA\"", "crm.exe|/pop 95551212 /name \"Lee, Ann\"")]
        public void ANewCallRunsTheCommandWithItsMacrosFilledOrTheNumberLastSplitIntoProgramAndArguments(CommandType type, string command, string ran)
        {
            var rules = new Rules(new Command { CommandType = type, CommandToExecute = command });
            rules.NewCall(InboundCall("95551212"));
            Assert.Equal(new[] { ran }, rules.Ran);
        }

        /// <summary>
        /// Strip prefix removes the leading 9, and strip country code the leading 1. 101 counts as
        /// internal. The call is never answered, so "only if answered" runs nothing.
        /// </summary>
        [Theory]
        [InlineData("outbound only", "95551212", null)]
        [InlineData("strip prefix", "95551212", "5551212")]
        [InlineData("strip country code", "15551234567", "5551234567")]
        [InlineData("not for internal calls", "95551212", "95551212")]
        [InlineData("not for internal calls", "101", null)]
        [InlineData("excluded appearance", "95551212", null)]
        [InlineData("only if answered", "95551212", null)]
        public void AnInboundCallRunsOnlyTheRulesWhoseOptionsLetItThrough(string option, string number, string did)
        {
            var command = new Command { CommandToExecute = "http://crm.example/pop?did=$EXTDID", StripExternalDialingPrefix = option == "strip prefix", StripUsCountryCode = option == "strip country code",
                NotForInternalCalls = option == "not for internal calls", OnlyIfCallIsAnswered = option == "only if answered",
                ExecuteOnInbound = option != "outbound only", ExecuteOnOutbound = option == "outbound only" };
            if (option == "excluded appearance") command.AppearanceExclusions.Add("101-1");
            var rules = new Rules(command);
            rules.NewCall(InboundCall(number));
            Assert.Equal(did == null ? new string[0] : new[] { "http://crm.example/pop?did=" + did + "|" }, rules.Ran);
        }

        [Fact]
        public void AUrlRulesMessageLimitCutsTheValuePutIntoTheAddressOutsideAnEscape()
        {
            // The limit counts the escaped value. The number's 15 digits are cut to 12, giving
            // 441615557000. "Lee%2C%20Ann" cut to 5 gives "Lee%2", and the broken escape is
            // dropped, leaving "Lee".
            var rules = new Rules(new Command { CommandToExecute = "http://crm.example/pop/", MaxMessageLength = 12 },
                new Command { Id = 2, CommandToExecute = "http://crm.example/name/$EXTALPHA", MaxMessageLength = 5 });
            rules.NewCall(InboundCall("441615557000123"));
            Assert.Equal(new[] { "http://crm.example/pop/441615557000|", "http://crm.example/name/Lee|" }, rules.Ran);
        }
    }
}
