using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App;
using Fensatix.Interact.Data;
using Fensatix.Interact.Data.Contacts;
using Fensatix.Interact.Logic;
using Fensatix.Interact.Phone;
using Fensatix.Interact.Server;
using Fensatix.Interact.Utility;
using Xunit;

namespace Interact.Tests
{
    /// <summary>The rules the core's jobs rest on: how numbers are shown and imported, the saved configuration, and finding a caller's contact.</summary>
    public class CoreRulesTests
    {
        [Theory]
        [InlineData("5551234567", "555-123-4567")]
        [InlineData("+15551234567", "+1-555-123-4567")]
        [InlineData("5551234", "555-1234")]
        [InlineData("1234", "1234")]
        [InlineData("555ABCD", "555ABCD")]
        public void ANumberIsShownInGroupsOfDigitsAndAnExtensionAsItIs(string number, string shown)
        {
            Assert.Equal(shown, PhoneNumberUtils.FormatStandardInternalNumber(number));
        }

        [Fact]
        public void AContactsNumberIsListedWithTheNameOfItsType()
        {
            var mobile = new ContactPhoneNumberParameters(PhoneNumberType.Mobile) { PhoneNumber = "5551234567" };
            var custom = new ContactPhoneNumberParameters(PhoneNumberType.OtherLabel) { Label = "Boat", PhoneNumber = "5559876543" };

            string listed = ContactPhoneNumberFormatter.FormatNumberWithLabel(mobile);

            Assert.Contains(ContactPhoneNumberFormatter.PhoneNumTypeTextMap[PhoneNumberType.Mobile], listed);
            Assert.Contains("555-123-4567", listed);
            Assert.Contains("Boat", ContactPhoneNumberFormatter.FormatNumberWithLabel(custom));
            Assert.False(ContactPhoneNumberUtils.SameNumber(mobile, new ContactPhoneNumberParameters(PhoneNumberType.Mobile) { PhoneNumber = "5559876543" }));
        }

        [Theory]
        [InlineData("(555) 123-4567", "5551234567")]
        [InlineData("+1 (555) 123-4567", "5551234567")]
        [InlineData("1-555-123-4567", "5551234567")]
        [InlineData("555-1234#", "5551234")]
        [InlineData("+44 20 7946 0000", "442079460000")]
        public void AnImportedNumberIsKeptAsDialableDigits(string imported, string kept)
        {
            var number = new PhoneNumberAdapter(imported, PhoneNumberType.Work);

            Assert.Equal(kept, number.PhoneNumber);
            Assert.Equal(imported, number.OriginalNumber);
        }

        /// <summary>The configuration, kept in a folder of its own instead of the user's application data.</summary>
        class FolderConfiguration : Configuration
        {
            readonly string folder;
            public FolderConfiguration(string folder) { this.folder = folder; }
            public override string ConfigFileFullPath => Path.Combine(folder, ConfigFileName);
        }

        static void InTempFolder(Action<string> test)
        {
            string folder = Path.Combine(Path.GetTempPath(), "InteractConfig-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try { test(folder); }
            finally { Directory.Delete(folder, true); }
        }

        static void SaveLogin(string folder, string password)
        {
            var config = new FolderConfiguration(folder) { ConfigFileName = "InteractConfig.xml" };
            var login = ServerLoginInfo.Create();
            login.User = "alice";
            login.Password = password;
            login.Host = "127.0.0.1";
            config.Save(login, true);
        }

        [Fact]
        public void TheLastLoginIsSavedEncryptedAndReadBackByTheNextStart()
        {
            InTempFolder(folder =>
            {
                SaveLogin(folder, "alice-pw");
                string file = Path.Combine(folder, "InteractConfig.xml");
                Assert.DoesNotContain("alice-pw", File.ReadAllText(file));
                Assert.Contains("EncryptedData", File.ReadAllText(file));

                var next = new FolderConfiguration(folder);
                Assert.True(next.Load("InteractConfig.xml"));

                Assert.Equal("alice", next.LastLogin.User);
                Assert.Equal("alice-pw", next.LastLogin.Password);
                Assert.Equal("127.0.0.1", next.LastLogin.Host);
                Assert.True(next.LastUsersDontAsk);
                Assert.True(next.Initialized);
            });
        }

        [Fact]
        public void ACorruptConfigurationIsReplacedByItsBackup()
        {
            InTempFolder(folder =>
            {
                SaveLogin(folder, "first-pw");
                SaveLogin(folder, "second-pw");
                string file = Path.Combine(folder, "InteractConfig.xml");
                File.WriteAllText(file, "<Configuration");

                var next = new FolderConfiguration(folder);
                Assert.True(next.Load("InteractConfig.xml"));

                Assert.Equal("first-pw", next.LastLogin.Password);
                Assert.Contains("EncryptedData", File.ReadAllText(file));
            });
        }

        [Fact]
        public void AMissingConfigurationIsWrittenWithAnEmptyLogin()
        {
            InTempFolder(folder =>
            {
                var config = new FolderConfiguration(folder);

                Assert.True(config.Load("InteractConfig.xml"));

                Assert.True(File.Exists(Path.Combine(folder, "InteractConfig.xml")));
                Assert.Equal("", config.LastLogin.User);
                Assert.False(config.Initialized);
            });
        }

        [Fact]
        public void ACallRecordedAsPcmKeepsTheLevelOfEachSample()
        {
            InTempFolder(folder =>
            {
                var file = new PCMAudioFile(folder, "alice");
                var packet = new byte[15];
                packet[0] = 0x80;
                packet[12] = 0xFF;   // u-law silence, the loudest positive and the loudest negative sample
                packet[13] = 0x80;
                packet[14] = 0x00;

                file.Write(new RTPPacket(packet));
                file.Close();

                byte[] wave = File.ReadAllBytes(Directory.GetFiles(folder).Single());
                Assert.Equal(new byte[] { 128, 253, 2 }, wave.Skip(44).ToArray());
            });
        }

        [Theory]
        [InlineData("555-123-4567", "5551234567", "", true)]
        [InlineData("(555) 123-4567", "1234567", "555", true)]
        [InlineData("555-123-4567", "+15551234567", "", true)]
        [InlineData("+1 555 123 4567", "5551234567", "", true)]
        [InlineData("555-123-4567", "4567", "", false)]
        [InlineData("555-123-4567", "5559994567", "", false)]
        public void ACallersNumberFindsTheContactHoldingIt(string contactNumber, string caller, string areaCode, bool found)
        {
            var tile = new ContactNumberMatch(contactNumber, new[] { "", contactNumber });

            Assert.Equal(found, tile.MatchesNumber(caller, areaCode));
        }

        /// <summary>The personal contacts, as the Outlook source would hand them over.</summary>
        class Contacts : PersonalContactIndex
        {
            readonly PersonalContactData[] contacts;
            public Contacts(params PersonalContactData[] contacts) : base(null) { this.contacts = contacts; }
            protected override IEnumerable<PersonalContactData> GetContacts() => contacts;
        }

        /// <summary>The system's users, in a manager of their own rather than the shared one.</summary>
        class SystemUsers : UserManager { }

        static PersonalContactData Contact(string uid, string number) =>
            PersonalContactData.CreateSampleContact("source-" + uid, uid, new[] { new PhoneNumberAdapter(number, PhoneNumberType.Work) });

        static Call Caller(string number) => new CallImpl(new CallID(), null) { CIDNum = number };

        [Fact]
        public void AnIncomingCallIsMatchedToThePersonalContactOrUserItComesFrom()
        {
            var diaz = Contact("diaz", "(555) 100-2000");
            var index = new Contacts(Contact("lee", "(555) 300-4000"), diaz);

            Assert.Same(diaz, InteractConnection.GetContactData(index, Caller("+1 555 100 2000")));
            Assert.Null(InteractConnection.GetContactData(index, Caller("2000")));

            var bob = new User("bob") { Extension = "102" };
            var users = new SystemUsers { Users = new List<User> { new User("amy") { Extension = "101" }, bob } };

            Assert.Same(bob, InteractConnection.GetUser(users, Caller("102")));
            Assert.Null(InteractConnection.GetUser(users, Caller("5551002000")));
        }
    }
}
