/*
 * Exposes a set of named, localized text entries as static read-only properties, each looking up
 * its text by a fixed key through the class's ResourceManager member and the shared
 * resourceCulture field. Nothing is cached here, so every property read performs a fresh lookup
 * and the result follows whatever resourceCulture holds at that moment. In every property the key
 * string equals the property's own name, character for character. That match is the link to keep
 * intact when renaming either a property or a resource entry. The members are independent of one
 * another and need no particular call order.
 */
namespace Fensatix.Interact.UI {
    
    
    public partial class UIStrings {
        
        // GENERATED
        public static string Title_Messages_Singular {
            // The property has a getter and no setter, so its text can only change by editing the
            // resource entry that the key names, or by changing resourceCulture.
            get {
                // Every property in this class follows this pattern. The getter passes the literal
                // key and resourceCulture to GetString and returns the result unchanged, with no
                // fallback text and no null check. Whatever GetString yields for a missing entry
                // therefore reaches the caller as is.
                return ResourceManager.GetString("Title_Messages_Singular", resourceCulture);
            }
        }

        // GENERATED
        public static string Title_OutsideLines {
            get {
                return ResourceManager.GetString("Title_OutsideLines", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_ParkedCalls {
            get {
                return ResourceManager.GetString("Title_ParkedCalls", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_ParkedCallsWithCount {
            get {
                // The getter returns the stored text without applying any arguments. Despite the
                // WithCount name, no count value passes through this property, and any formatting
                // of the returned text happens outside it.
                return ResourceManager.GetString("Title_ParkedCallsWithCount", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_PasswordChangeRequired {
            get {
                return ResourceManager.GetString("Title_PasswordChangeRequired", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_PinChangeRequired {
            get {
                return ResourceManager.GetString("Title_PinChangeRequired", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_PinLogon {
            get {
                return ResourceManager.GetString("Title_PinLogon", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_Status {
            get {
                return ResourceManager.GetString("Title_Status", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Title_UpdateAvailable {
            get {
                return ResourceManager.GetString("Title_UpdateAvailable", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toast_NoMic {
            get {
                return ResourceManager.GetString("Toast_NoMic", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toast_NoSpeaker {
            get {
                return ResourceManager.GetString("Toast_NoSpeaker", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_AddContact {
            get {
                return ResourceManager.GetString("Toolbar_AddContact", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_AllParked {
            get {
                return ResourceManager.GetString("Toolbar_AllParked", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Appearance {
            get {
                return ResourceManager.GetString("Toolbar_Appearance", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_DND {
            get {
                return ResourceManager.GetString("Toolbar_DND", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Favorites {
            get {
                return ResourceManager.GetString("Toolbar_Favorites", resourceCulture);
            }
        }

        // GENERATED
        public static string Toolbar_HighDensity {
            get {
                // Toolbar_HighDensity, Toolbar_LowDensity and Toolbar_MediumDensity are three
                // unrelated lookups. Their declaration order is alphabetical and carries no
                // meaning at runtime, so it does not rank the three values.
                return ResourceManager.GetString("Toolbar_HighDensity", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_LowDensity {
            get {
                return ResourceManager.GetString("Toolbar_LowDensity", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_MediumDensity {
            get {
                return ResourceManager.GetString("Toolbar_MediumDensity", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Mute {
            get {
                // Toolbar_Mute and Toolbar_Unmute are separate keys. No property here derives one
                // text from the other, so each must exist as its own resource entry.
                return ResourceManager.GetString("Toolbar_Mute", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_ParkedByMe {
            get {
                return ResourceManager.GetString("Toolbar_ParkedByMe", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_PauseRecording {
            get {
                return ResourceManager.GetString("Toolbar_PauseRecording", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Personal {
            get {
                return ResourceManager.GetString("Toolbar_Personal", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Presence {
            get {
                return ResourceManager.GetString("Toolbar_Presence", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Record {
            get {
                return ResourceManager.GetString("Toolbar_Record", resourceCulture);
            }
        }
        
        // GENERATED
        public static string ToolBar_ResumeRecording {
            // The property and its key are both spelled with a capital B, unlike the Toolbar_
            // prefix of the surrounding entries. The lookup uses this exact spelling, so renaming
            // either side to match the neighbors must also rename the resource entry. Its position
            // between Toolbar_Record and Toolbar_Settings shows the declarations are sorted
            // regardless of letter case.
            get {
                return ResourceManager.GetString("ToolBar_ResumeRecording", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Settings {
            get {
                return ResourceManager.GetString("Toolbar_Settings", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_StopRecording {
            get {
                return ResourceManager.GetString("Toolbar_StopRecording", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_System {
            get {
                return ResourceManager.GetString("Toolbar_System", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Unmute {
            get {
                return ResourceManager.GetString("Toolbar_Unmute", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Users {
            get {
                return ResourceManager.GetString("Toolbar_Users", resourceCulture);
            }
        }

        // GENERATED
        public static string Toolbar_Volume {
            get {
                return ResourceManager.GetString("Toolbar_Volume", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Toolbar_Volume_Softphone {
            // This is looked up under its own key, separate from Toolbar_Volume. Neither getter
            // picks between the two, so any choice of the Softphone variant is made by the code
            // reading these properties.
            get {
                return ResourceManager.GetString("Toolbar_Volume_Softphone", resourceCulture);
            }
        }

        // GENERATED
        public static string Tools_None {
            get {
                return ResourceManager.GetString("Tools_None", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Tools_Professional {
            get {
                return ResourceManager.GetString("Tools_Professional", resourceCulture);
            }
        }

        // GENERATED
        public static string Tools_Softphone {
            get {
                return ResourceManager.GetString("Tools_Softphone", resourceCulture);
            }
        }

        // GENERATED
        public static string Tools_Supervisor {
            get {
                return ResourceManager.GetString("Tools_Supervisor", resourceCulture);
            }
        }

        // GENERATED
        public static string UnhandledException {
            // The five UnhandledException entries share a prefix, but GetString treats each key as
            // an unrelated name. The prefix groups nothing at runtime, and renaming one entry does
            // not affect the others.
            get {
                return ResourceManager.GetString("UnhandledException", resourceCulture);
            }
        }
        
        // GENERATED
        public static string UnhandledException_Countdown {
            // The getter returns the stored text as is, with no countdown value inserted. Any
            // number that goes with this text has to be supplied by the code that reads it.
            get {
                return ResourceManager.GetString("UnhandledException_Countdown", resourceCulture);
            }
        }
        
        // GENERATED
        public static string UnhandledException_Exit {
            get {
                return ResourceManager.GetString("UnhandledException_Exit", resourceCulture);
            }
        }
        
        // GENERATED
        public static string UnhandledException_RestartNow {
            get {
                return ResourceManager.GetString("UnhandledException_RestartNow", resourceCulture);
            }
        }
        
        // GENERATED
        public static string UnhandledException_Title {
            get {
                return ResourceManager.GetString("UnhandledException_Title", resourceCulture);
            }
        }
        
        // GENERATED
        public static string UnknownUser {
            get {
                return ResourceManager.GetString("UnknownUser", resourceCulture);
            }
        }

        // GENERATED
        public static string UseAsDefault {
            get {
                return ResourceManager.GetString("UseAsDefault", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Bluetooth {
            get {
                return ResourceManager.GetString("Volume_Bluetooth", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Handset {
            get {
                return ResourceManager.GetString("Volume_Handset", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Headset {
            get {
                return ResourceManager.GetString("Volume_Headset", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Intercom {
            // The Volume_ entries are lookups independent of the Toolbar_Volume entries above.
            // Keys with similar words are separate resource names and are not resolved from one
            // another.
            get {
                return ResourceManager.GetString("Volume_Intercom", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Paging {
            get {
                return ResourceManager.GetString("Volume_Paging", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Ringer {
            get {
                return ResourceManager.GetString("Volume_Ringer", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Speaker {
            get {
                return ResourceManager.GetString("Volume_Speaker", resourceCulture);
            }
        }

        // GENERATED
        public static string Volume_Title {
            get {
                return ResourceManager.GetString("Volume_Title", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Volume_Title_Softphone {
            // Like Toolbar_Volume_Softphone, this pairs with Volume_Title only by name. Both are
            // resolved the same way, so a missing Softphone entry does not fall back to the plain
            // title in this code.
            get {
                return ResourceManager.GetString("Volume_Title_Softphone", resourceCulture);
            }
        }

        // GENERATED
        public static string WispError_BlfSyncServerCreateFailed {
            // The three WispError keys are read the same way as every other entry. The getter only
            // fetches the message text, and nothing here reacts to the failures the names
            // describe.
            get {
                return ResourceManager.GetString("WispError_BlfSyncServerCreateFailed", resourceCulture);
            }
        }

        // GENERATED
        public static string WispError_PcpServerCreateFailed {
            get {
                return ResourceManager.GetString("WispError_PcpServerCreateFailed", resourceCulture);
            }
        }

        // GENERATED
        public static string WispError_PcpSyncServerCreateFailed {
            get {
                return ResourceManager.GetString("WispError_PcpSyncServerCreateFailed", resourceCulture);
            }
        }
        
        // GENERATED
        public static string Yes {
            get {
                // resourceCulture is read at call time, so if that field changes between two reads
                // of Yes, the two reads can return text for different cultures.
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
