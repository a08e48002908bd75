using System;
using System.Threading;
using Fensatix.Utility;

namespace Fensatix.Interact.Phone
{
    public partial class PCPConnectionImpl
    {
        /// <summary>
        /// Read frames while the connection is up: each read of a header goes to OnSocketDataRead,
        /// which reads the rest of the frame and dispatches the event. Returns when the connection closes.
        /// </summary>
        private void PerformInitialSocketReadWorker(StreamObject streamObject)
        {
            while (IsConnected && !ShutdownInProgress)
            {
                Array.Clear(streamObject.Data, 0, streamObject.Data.Length);
                bool callbackDone = false;
                IAsyncResult pending = streamObject.Stream.BeginRead(streamObject.Data, 0, streamObject.Data.Length,
                    ar => { try { OnSocketDataRead(ar); } finally { callbackDone = true; } }, streamObject);

                // wait for the frame to be handled (or the socket to fail) before reading the next header
                while (IsConnected && !ShutdownInProgress)
                {
                    if (dataReceivedEvent.WaitOne(READ_ITERATION_MS))
                        break;
                    if (pending.IsCompleted && callbackDone)
                    {
                        if (dataReceivedEvent.WaitOne(0))
                            break;
                        // the read ended without a frame: the phone closed the connection
                        Trace.Instance.TraceVerbose("PerformInitialSocketReadWorker connection closed by the phone");
                        return;
                    }
                }
            }
        }
    }
}
