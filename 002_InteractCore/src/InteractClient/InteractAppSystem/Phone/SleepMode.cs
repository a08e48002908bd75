/*
 * Keeps the machine or display awake through the Windows SetThreadExecutionState call, based on a
 * stored sleep mode, a softphone flag and whether a call is in progress. SetSleepMode and
 * IsSoftphone set shared static state. Each PreventSleep call recomputes the requested flags and
 * calls kernel32 and traces only when they differ from the last request.
 */
using System;
using System.Runtime.InteropServices;

using Fensatix.Interact.UI;
using Fensatix.Utility;

namespace Fensatix.Interact.UI
{
    public enum EXECUTION_STATE : uint
    {
        SystemRequired = 0x00000001,
        DisplayRequired = 0x00000002,
        USerPresent = 0x00000004,
        Continues = 0x80000000
    }
}

namespace App
{
    internal class SleepController
    {
        private static SleepMode sleepMode;
        private static EXECUTION_STATE executionState = 0;
        private static bool isSoftphone = false;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern EXECUTION_STATE SetThreadExecutionState(EXECUTION_STATE esFlags);


        public static bool IsSoftphone
        {
            get { return isSoftphone; }
            set { isSoftphone = value; }
        }

        public static void PreventSleep(bool inCall)
        {
            // Relies on the ordering of SleepMode values: any mode above DoNotSleep, or a
            // softphone in a call, adds SystemRequired below.
            bool allowSleep = ((IsSoftphone && inCall) || sleepMode > SleepMode.DoNotSleep);
            bool requireDisplay = (sleepMode == SleepMode.Continuous);


            // Continues is always present, so the request is never 0 and the first call always
            // differs from the initial cached 0; Continues alone clears earlier system and display
            // requirements.
            EXECUTION_STATE requestedState = EXECUTION_STATE.Continues;

            if (allowSleep)
            {
                requestedState |= EXECUTION_STATE.SystemRequired;
                if (requireDisplay)
                {
                    requestedState |= EXECUTION_STATE.DisplayRequired;
                }
            }

            if (requestedState != executionState)
            {
                // If the native call throws, the trace reports the cached state as the old one.
                EXECUTION_STATE oldState = executionState;
                try
                {
                    oldState = SetThreadExecutionState(requestedState);
                }
                catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
                {
                    // off Windows (Mono) there is no kernel32 to keep the machine awake; the caller (the ping) goes on
                }

                if (requestedState != executionState)
                {
                    Trace.Instance.TraceInformation(
                        String.Format("SetThreadMode isSoftphone={0}, sleepMode={1}, InCall={2}", isSoftphone, sleepMode, inCall));
                    Trace.Instance.TraceInformation(
                        String.Format("EXECUTION_STATE, allowSleep={0}, requireDisplay={1}, requestedState={2}, oldState={3}", allowSleep, requireDisplay, requestedState, oldState));
                }
            }

            executionState = requestedState;
        }

        internal static void SetSleepMode(SleepMode newSleepMode)
        {
            sleepMode = newSleepMode;
        }
    }
}
