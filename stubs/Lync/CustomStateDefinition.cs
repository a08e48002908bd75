// Stand-in for the Microsoft Lync 2013 client model (Microsoft.Lync.Model): the custom presence states the client
// offers. As with the real client, an administrator lists them in an XML file named by the CustomStateURL policy value
// (HKCU, else HKLM, Software\Policies\Microsoft\Office\15.0\Lync): <customStates><customState ID="1"
// availability="online|busy|do-not-disturb"><activity LCID="1033">text</activity></customState></customStates>.
// Without the value or the file the client has no custom states.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Microsoft.Lync.Model
{
    internal sealed class CustomStateDefinition
    {
        private const string PolicyKey = @"Software\Policies\Microsoft\Office\15.0\Lync";

        private CustomStateDefinition(int id, ContactAvailability availability, List<LocaleString> texts)
        {
            Id = id;
            Availability = availability;
            Texts = texts;
        }

        public int Id { get; private set; }

        public ContactAvailability Availability { get; private set; }

        public List<LocaleString> Texts { get; private set; }

        /// <summary>The text in the given locale, else the first text the state has.</summary>
        public string TextFor(int localeId)
        {
            LocaleString text = Texts.FirstOrDefault(t => t.LocaleId == localeId) ?? Texts.FirstOrDefault();
            return text == null ? string.Empty : text.Value;
        }

        /// <summary>Reads the configured custom states afresh, so a changed file is seen at once.</summary>
        public static List<CustomStateDefinition> Load()
        {
            var states = new List<CustomStateDefinition>();
            string path = ConfiguredPath();
            if (path == null || !File.Exists(path))
            {
                return states;
            }

            foreach (XElement state in XDocument.Load(path).Root.Elements().Where(e => e.Name.LocalName == "customState"))
            {
                int id;
                ContactAvailability availability;
                if (!int.TryParse((string)state.Attribute("ID"), out id) ||
                    !TryParseAvailability((string)state.Attribute("availability"), out availability))
                {
                    continue;
                }

                var texts = new List<LocaleString>();
                foreach (XElement activity in state.Elements().Where(e => e.Name.LocalName == "activity"))
                {
                    int localeId;
                    if (int.TryParse((string)activity.Attribute("LCID"), out localeId))
                    {
                        texts.Add(new LocaleString(localeId, activity.Value));
                    }
                }
                states.Add(new CustomStateDefinition(id, availability, texts));
            }
            return states;
        }

        private static string ConfiguredPath()
        {
            foreach (RegistryKey root in new[] { Registry.CurrentUser, Registry.LocalMachine })
            {
                using (RegistryKey key = root.OpenSubKey(PolicyKey))
                {
                    var url = key == null ? null : key.GetValue("CustomStateURL") as string;
                    if (!string.IsNullOrEmpty(url))
                    {
                        Uri uri;
                        return Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile ? uri.LocalPath : url;
                    }
                }
            }
            return null;
        }

        private static bool TryParseAvailability(string text, out ContactAvailability availability)
        {
            switch ((text ?? string.Empty).ToLowerInvariant())
            {
                case "online":
                    availability = ContactAvailability.Free;
                    return true;
                case "busy":
                    availability = ContactAvailability.Busy;
                    return true;
                case "do-not-disturb":
                    availability = ContactAvailability.DoNotDisturb;
                    return true;
                default:
                    availability = ContactAvailability.Invalid;
                    return false;
            }
        }
    }
}
