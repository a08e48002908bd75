/*
 * Turns raw PC/P event byte arrays into typed event objects, and supplies ready-made outgoing
 * commands. Parse reads the event number from a fixed header offset and parses the tag list once
 * with PcpTagReader. A switch then hands those tags to the matching event type, and codes with no
 * matching case give null. Every parse that does not throw ends in TraceEvent, which logs the
 * result but skips ping, auth and message-update events. On a failure the raw bytes and the
 * message are logged and the original exception is rethrown to the caller.
 */
using System;

using Fensatix.Interact.Phone;
using Fensatix.Interact.Phone.PCP;
using Fensatix.Utility;
using Fensatix.Interact.Data;
using App;

namespace Fensatix.Interact.Phone.PCP {
    /// <summary>
    ///     cmd and event message factory methods
    /// </summary>
    public static class PcpCmdFactory {
        /// <summary>
        /// One shared instance is created once and handed to every caller, unlike AuthCommand,
        /// which builds a fresh object on each read.
        /// </summary>
        public static readonly PCPCommand PingCommand = new RawTagCommand();
        /// <summary>
        /// Each read constructs a new AuthResponseCmd, so changes one caller makes to its instance
        /// are not seen through another caller's instance.
        /// </summary>
        public static AuthResponseCmd AuthCommand {
            get {
                return new AuthResponseCmd();
            }
        }

        #region event parsing
        /// <summary>
        ///     Parse a PC/P event
        /// </summary>
        /// <param name="eventData">A byte array containing the event</param>
        /// <returns>A PCPEvent or null on failure.</returns>
        public static PCPEvent Parse(byte[] eventData) {
            // evt stays null for null or empty input and for codes with no case below, and that
            // null is what Parse returns.
            PCPEvent evt = null;
            Trace log = Trace.Instance;
            try {
                // Set only for the phone-error, VALIDITY_11 and unmatched-code cases, whose event
                // code is then also written at information level after the switch.
                bool verbose = false;
                if (eventData != null && eventData.Length != 0) {
                    // Tags are parsed once, before the event kind is known, and every constructor
                    // below receives the same tag result. If this call throws, the catch block
                    // logs the bytes and rethrows.
                    var tags = PcpTagReader.ParseTags(eventData);


                    // The event number comes straight from the header byte, not from the tags.
                    // Casting a byte to the enum never fails, so a value without a named case
                    // simply reaches default. An array shorter than the header offset throws here,
                    // inside the try, and is logged and rethrown.
                    var eventCode = (PhoneEvent)eventData[(int)Tag.ECB_HEADER_EVENT_NUMBER];
                    switch (eventCode) {
                        case PhoneEvent.PCPN_AUTH:
                            evt = new AuthChallengeEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CALLERR:
                            evt = new CallErrorEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CALLENDED:
                            evt = new CallEndedEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CALLERID:
                            evt = new CallerIDEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CALL_STATUS:
                            evt = new CallStatusEvent(tags);
                            break;
                        case PhoneEvent.PCPN_NEWINCALL2:
                            evt = new NewInCallEvent2(tags);
                            break;
                        case PhoneEvent.PCPN_CALL_HISTORY:
                            evt = new CallHistoryEvent(tags);
                            break;
                        case PhoneEvent.PCPN_MSGUPD:
                            evt = new MessageUpdateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_NEWINCALL:
                            evt = new NewInCallEvent(tags);
                            break;
                        case PhoneEvent.PCPN_NEWOUTCALL:
                            evt = new NewOutCallEvent(tags);
                            break;
                        case PhoneEvent.PCPN_PHONE_STATE:
                            evt = new PhoneStateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_TIME_SYNC:
                            evt = new TimeSyncEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CONF_UPDATE:
                            evt = new ConferenceUpdateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CONF_CREATED:
                            evt = new ConferenceCreatedEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CONF:
                            evt = new ConferenceEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CONF_SETUP:
                            evt = new ConferenceSetupEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CUST_CAT_DATA:
                            evt = new CategoryDataResponseEvent(tags);
                            break;
                        case PhoneEvent.PCPN_CUST_CAT_DATA_CHANGED:
                            evt = new CategoryDataChangedEvent(tags);
                            break;
                        case PhoneEvent.PCPN_ACD_LOGIN:
                            evt = new ACDLoginEvent(tags);
                            break;
                        case PhoneEvent.PCPN_ACD_BUSY_STATE:
                            evt = new ACDBusyStateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_PAYLOAD:
                            evt = new WelcomeEvent(tags);
                            break;
                        case PhoneEvent.PCPN_PHONE_PARAMS:
                            evt = new PhoneParametersEvent(tags);
                            break;
                        case PhoneEvent.PCPN_AUDIO_DEVICE_STATE:
                            evt = new AudioDeviceStateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_USER_UPDATE:
                            evt = new UserUpdateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_BLUETOOTH_STATE:
                            evt = new BluetoothStateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_RAW_DATA:
                            evt = new PcpRawDataEvent(tags);
                            break;
                        case PhoneEvent.PCPN_PHONE_MODE:
                            evt = new PhoneModeEvent(tags);
                            break;
                        case PhoneEvent.PCPN_SECONDS:
                            evt = new PcpSecondsEvent(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_9:
                            evt = new PcpValidityEventNine(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_8:
                            evt = new PcpValidityEventEight(tags);
                            break;
                        case PhoneEvent.PCPN_PHONE_STATE2:
                            evt = new PhoneStateEvent2(tags);
                            break;
                        case PhoneEvent.PCPN_PHONE_ERROR:
                            evt = new PhoneErrorEvent(tags);
                            verbose = true;
                            break;
                        case PhoneEvent.PCPN_VALIDITY_11:
                            evt = new PcpValidityEventEleven(tags);
                            verbose = true;
                            break;
                        case PhoneEvent.PCPN_VALIDITY_10:
                            evt = new PcpValidityEventTen(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_7:
                            evt = new PcpValidityEventSeven(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_6:
                            evt = new PcpValidityEventSix(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_5:
                            evt = new PcpValidityEventFive(tags);
                            break;
                        case PhoneEvent.PCPN_FUNCTION_STATE:
                            // This is the only case in the switch that builds its event through a
                            // static factory method instead of a constructor.
                            evt = PhoneFunctionStateUpdateEvent.CreateEvent(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_4:
                            evt = new PcpValidityEventFour(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_3:
                            evt = new PcpValidityEventThree(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_2:
                            evt = new PcpValidityEventTwo(tags);
                            break;
                        case PhoneEvent.PCPN_VALIDITY_1:
                            evt = new PcpValidityEventOne(tags);
                            break;
                        // No event is built, so the method returns null, but the unmatched code is
                        // still logged below. PCPN_PING has no case, so ping events also land
                        // here.
                        default:
                            verbose = true;
                            break;
                    }
                    if (verbose) {
                        // The header byte is cast again for the message. The enum prints its name
                        // for defined values and its number for any other value.
                        log.TraceInformation(string.Format("PCP Event: {0}",
                                                        (PhoneEvent)eventData[(int)Tag.ECB_HEADER_EVENT_NUMBER]));
                    }

                } else {
                    // Null or empty input is logged only at verbose level and is not treated as an
                    // error. TraceEvent still runs afterwards but returns at its length check.
                    log.TraceVerbose(Data.DebugStrings.PCPNullData);
                }
            } catch (Exception ex) {
                // BitConverter.ToString renders the bytes as dash-separated hex pairs, such as
                // 01-0A-FF. The null check keeps this dump from being attempted when there is no
                // array.
                if (eventData != null) {
                    log.TraceError(BitConverter.ToString(eventData));
                }
                log.TraceError("Error parsing event " + ex.Message);
                // A bare throw keeps the original stack trace, and TraceEvent is skipped because
                // control leaves the method here.
                throw;
            }
            // This runs on every path that did not throw, including null input and unmatched
            // codes, where evt is null.
            TraceEvent(eventData, evt);

            return evt;
        }

        

        /// <summary>
        /// Writes the parsed event's type at verbose level and the type plus a full hex dump at
        /// chatter level.
        /// </summary>
        private static void TraceEvent(byte[] eventData, PCPEvent evt) {
            // This call sits outside the try block, so the length must exceed the header offset
            // before indexing. Otherwise a short array would throw an uncaught exception after
            // parsing had already finished.
            if (eventData == null || eventData.Length <= (int)Tag.ECB_HEADER_EVENT_NUMBER) {
                return;
            }
            var eventNumber = (PhoneEvent)eventData[(int)Tag.ECB_HEADER_EVENT_NUMBER];
            // Ping, auth and message-update events produce no trace lines here. All other codes
            // are traced, whether or not an event object was built.
            if (eventNumber != PhoneEvent.PCPN_PING) {
                if (eventNumber != PhoneEvent.PCPN_AUTH && eventNumber != PhoneEvent.PCPN_MSGUPD) {
                    // evt?.GetType() yields null for unmatched codes, and the interpolated string
                    // prints that as empty text. The line is still written, just without a type
                    // name.
                    Trace.Instance.TraceVerbose($"PCP event type: {evt?.GetType()}");
                    // Chatter level adds the raw bytes to the type, for example "data: 01-0A-FF".
                    Trace.Instance.TraceChatter($"PCP event type: {evt?.GetType()}, data: {BitConverter.ToString(eventData)}");
                }
            }
        }
        #endregion
    }
}
