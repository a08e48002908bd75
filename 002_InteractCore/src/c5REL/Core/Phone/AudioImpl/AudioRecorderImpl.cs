/*
 * Receives RTP audio over UDP on a dedicated background thread and writes each valid packet into
 * the active call's audio file, switching files as calls start, pause, resume, transfer or join a
 * conference. Init starts the thread, which blocks on CreateMutex until Start or Resume sets it;
 * it then builds and binds a fresh UdpClient, sets IsRecording and signals RecordMutex so the
 * caller's bounded wait can return. Stop closes the listener and clears IsRecording, which ends
 * the receive loop and sends the thread back to waiting for the next signal. CurrentFile is shared
 * between caller threads and the receive thread, and packet writes and file swaps both take
 * audioCaptureLock. File state changes and socket errors are passed to the nested messenger, which
 * keeps the latest state, message and location.
 */
using Fensatix.Interact.Phone;
using Fensatix.Interact.Phone.Audio;
using Fensatix.Interact.Threading;
using Fensatix.Interact.UI;
using Fensatix.Utility;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Fensatix.Interact.Phone
{
	public class AudioRecorderImpl : AudioRecorder
    {
		/// <summary>
		/// Created with the recorder, so ErrorMessenger is never null; it holds only the most
		/// recent state reported to it.
		/// </summary>
		private RecordingCaptureErrorMessengerImpl errorMessenger = new RecordingCaptureErrorMessengerImpl();
		private IPAddress _address;
		private UdpClient _listener;
		private string _userName;
		private Thread _recordingThread;
		/// <summary>
		/// Guards CurrentFile swaps in SetCurrentFile against packet writes in RecordAudio.
		/// </summary>
		private object _audioCaptureLock;
		/// <summary>
		/// Taken by Stop when closing the listener, by RecordAudio while writing, and by
		/// AbortRecordingThread, so the socket is not closed and the thread not aborted in the
		/// middle of a write.
		/// </summary>
		private object _abortLock;
		/// <summary>
		/// Makes Pause and Resume exclusive with each other.
		/// </summary>
		private object _pausedLock;
		private bool _isPaused;
		/// <summary>
		/// Checked only by the outer loop of ReceiveAudioLoop; set by Shutdown and never cleared
		/// again outside the constructor.
		/// </summary>
		private bool _shutdownFlag;
		/// <summary>
		/// Set true by CreateOrRecreateListener after a successful bind and false by Stop or a
		/// failed setup; it drives both the receive loop and the wait loop in
		/// WaitForCreateFileSignal.
		/// </summary>
		private bool _isRecording;
		private AudioFormat _format;
		/// <summary>
		/// Set by Start and Resume to ask the receive thread for a new listener; being auto-reset,
		/// each Set releases exactly one wait.
		/// </summary>
		private AutoResetEvent _createMutex;
		/// <summary>
		/// Set by the receive thread when WaitForCreateFileSignal exits, so Start and Resume can
		/// stop waiting.
		/// </summary>
		private AutoResetEvent _recordMutex;
		private Call _previousCall;
		private Call _activeCall;
		private AudioFile _currentFile;
		private string _path;
		/// <summary>
		/// Used both as the port the listener binds to and as the value Port reports when nothing
		/// is bound.
		/// </summary>
		private const int DefaultPort = 1;
		private const int VoLTECallFileSizeMax = 999;
		private const int VoLTEReceiveTimeout = 2500;
		#region Constructors
		public AudioRecorderImpl()
		{
			ShutdownFlag = false;
			IsRecording = false;
			Format = AudioFormat.G711PCMU;
			// Volume has only a setter and forwards to AudioFileImpl.Volume, so this value is not
			// kept on the recorder.
			Volume = 3;
			UserName = null;
			// Both events start unsignaled, so the receive thread stays blocked until the first
			// Start or Resume.
			CreateMutex = new AutoResetEvent(false);
			RecordMutex = new AutoResetEvent(false);
			audioCaptureLock = new object();
			PausedLock = new object();
			AbortLock = new object();
		}

		#endregion //Constructors

		#region Properties and Indexers
		/// <summary>
		/// Conversion for local IP address.
		/// </summary>
		public IPAddress Address
		{
			get { return _address; }
			private set { _address = value; }
		}

		/// <summary>
		/// Gets or sets the communication port.
		/// </summary>
		public int Port
		{
			get
			{
				// Reads the socket's bound local endpoint; a null listener or unbound socket falls
				// back to DefaultPort.
				var endPoint = Listener?.Client?.LocalEndPoint as IPEndPoint;

				if (endPoint == null)
				{
					return DefaultPort;
				}

				return endPoint.Port;
			}
		}

		/// <summary>
		/// Gets or sets the listener.
		/// </summary>
		private UdpClient Listener
		{
			get { return _listener; }
			set { _listener = value; }
		}

		/// <summary>
		/// Virtual so derived classes can change the check Resume uses to decide whether the
		/// current listener can be reused.
		/// </summary>
		protected virtual bool ListenerIsValid => Listener?.Client != null;

		/// <summary>
		/// Gets or sets the name of the user.
		/// </summary>
		public string UserName
		{
			// Readable only inside the class, where CreateFile passes it to each new file.
			private get { return _userName; }
			set { _userName = value; }
		}

		/// <summary>
		/// Gets or sets the recording thread.
		/// </summary>
		private Thread recordingThread
		{
			get { return _recordingThread; }
			set { _recordingThread = value; }
		}

		/// <summary>
		/// Gets or sets the audio capture lock.
		/// </summary>
		private object audioCaptureLock
		{
			get { return _audioCaptureLock; }
			set { _audioCaptureLock = value; }
		}

		/// <summary>
		/// Gets or sets the abort lock.
		/// </summary>
		private object AbortLock
		{
			get { return _abortLock; }
			set { _abortLock = value; }
		}

		/// <summary>
		/// Gets or sets the paused lock.
		/// </summary>
		private object PausedLock
		{
			get { return _pausedLock; }
			set { _pausedLock = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is paused.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is paused; otherwise, <c>false</c>.
		/// </value>
		public bool IsPaused
		{
			get { return _isPaused; }
			set { _isPaused = value; }
		}

		/// <summary>
		/// Gets or sets the shutdown flag.
		/// </summary>
		private bool ShutdownFlag
		{
			get { return _shutdownFlag; }
			set { _shutdownFlag = value; }
		}

		/// <summary>
		/// Gets or sets the is recording flag.
		/// </summary>
		public bool IsRecording
		{
			get { return _isRecording; }
			set { _isRecording = value; }
		}

		public RecordingCaptureErrorMessenger ErrorMessenger => errorMessenger;

		/// <summary>
		/// Gets or sets the format.
		/// </summary>
		public AudioFormat Format
		{
			get { return _format; }
			private set { _format = value; }
		}

		/// <summary>
		/// Gets or sets the create mutex.
		/// </summary>
		private AutoResetEvent CreateMutex
		{
			get { return _createMutex; }
			set { _createMutex = value; }
		}

		/// <summary>
		/// Gets or sets the record mutex.
		/// </summary>
		private AutoResetEvent RecordMutex
		{
			get { return _recordMutex; }
			set { _recordMutex = value; }
		}

		/// <summary>
		/// Gets or sets the previous call.
		/// </summary>
		private Call PreviousCall
		{
			get { return _previousCall; }
			set { _previousCall = value; }
		}

		/// <summary>
		/// Gets or sets the call.
		/// </summary>
		private Call ActiveCall
		{
			get { return _activeCall; }
			set { _activeCall = value; }
		}

		/// <summary>
		/// Assigning a different call moves the outgoing one into PreviousCall; for example with A
		/// active, setting B leaves PreviousCall A and ActiveCall B. Reassigning the same call
		/// leaves PreviousCall untouched.
		/// </summary>
		private Call _call
		{
			get { return ActiveCall; }
			set
			{
				if (ActiveCall == value)
				{
					return;
				}

				PreviousCall = ActiveCall;
				ActiveCall = value;
			}
		}

		/// <summary>
		/// The setter moves the RecordingStateChange subscription from the old file to the new one,
		/// so only the current file reports to CurrentFile_RecordingStateChange; assigning the same
		/// file is a no-op and cannot subscribe twice.
		/// </summary>
		private AudioFile CurrentFile
		{
			get { return _currentFile; }
			set
			{
				if (_currentFile == value)
				{
					return;
				}

				if (_currentFile != null)
				{
					_currentFile.RecordingStateChange -= CurrentFile_RecordingStateChange;
				}

				_currentFile = value;
				if (_currentFile == null)
				{
					return;
				}

				_currentFile.RecordingStateChange += CurrentFile_RecordingStateChange;
			}
		}

		/// <summary>
		/// Gets or sets the file capture location.
		/// </summary>
		public string Path
		{
			// Readable only inside the class; CreateFile refuses to create files while it is
			// empty, and SetSystemState reports it as the location.
			private get { return _path; }
			set { _path = value; }
		}

		public int Volume
		{
			set { AudioFileImpl.Volume = value; }
		}
		#endregion Properties and Indexers
		/// <summary>
		/// Raised when the current file reports FileSystemFull or NoAvailableAudioChannel.
		/// </summary>
		public event EventHandler StopRecording;

		#region Methods
		/// <summary>
		/// Starts listening.
		/// </summary>
		public void Init()
		{
			// Init must run before Start or Resume, since only this thread reacts to CreateMutex.
			recordingThread = new Thread(RunThreadAction) {Name = "Audio Recorder"};

			recordingThread.Start();
		}

		/// <summary>
		/// Stops listening.
		/// </summary>
		public void Shutdown()
		{
			// IsRecording is captured before Stop clears it. The flag is set first because the
			// loop catches the abort and calls ResetAbort, so the thread ends only because the
			// outer loop then sees ShutdownFlag set.
			bool wasRecording = IsRecording == true;
			ShutdownFlag = true;

			Stop();

			if (wasRecording || recordingThread != null)
			{
				AbortRecordingThread();
			}
		}

		/// <summary>
		/// Starts the specified call.
		/// </summary>
		/// <param name="call">The call.</param>
		public AudioFile Start(Call call, bool fromCallStart = false)
		{
			// A null call is logged and ignored, leaving the current recording untouched.
			if (call == null)
			{
				Trace.Instance.TraceWarning("Call is null in Audio start");
				return null;
			}

			// Unlike Stop(Call), this does not close the previous call's recording; it only closes
			// the socket and detaches the file so it stops raising state events here.
			if (IsRecording)
			{
				Stop();
				CurrentFile = null;
			}

			// _call must be set before the signal, because CreateOrRecreateListener builds a
			// missing file from _call through SetupRecordingFileForCall.
			_call = call;
			CurrentFile = call.RecordFile;

			// Wakes the receive thread and waits up to 500 ms for setup; if setup takes longer,
			// Start continues anyway.
			CreateMutex.Set();
			WaitForNextRecordingSetupToComplete();
			// Marked as recording whether or not the listener was created in time.
			call.IsRecording = true;

			if (CurrentFile != null)
			{
				// A non-null Client means the listener exists; beeps are added only when recording
				// was not started with the call.
				if (Listener?.Client != null)
				{
					if (!fromCallStart)
					{
						CurrentFile.AddStartBeeps();
					}

					// Stores the file the receive thread may have created back on the call, so
					// later Resume and Transfer compare against it.
					call.RecordFile = CurrentFile;
					IsPaused = false;
				}
			}

			return call.RecordFile;
		}

		protected virtual void WaitForNextRecordingSetupToComplete()
		{
			// The wait result is ignored; derived classes can override how long or whether to
			// wait.
			var r = RecordMutex.WaitOne(500);
		}

		/// <summary>
		/// Ends the recording.  closes the wave write
		/// </summary>
		public void Stop(Call call)
		{
			// Socket first, then the call's recording is closed and updated, then the file is
			// detached.
			Stop();
			CloseCall(call);
			CurrentFile = null;
		}

		/// <summary>
		/// Stops the recording.
		/// </summary>
		public void Stop()
		{
			// Clearing IsRecording ends the receive loop after the current Receive returns or
			// times out; closing the socket under AbortLock keeps it from happening during a
			// packet write.
			IsRecording = false;
			IsPaused = false;

			if (Listener != null)
			{
				lock (AbortLock)
				{
					Trace.Instance.TraceVerbose("Method: AudioStop, log: IpSocket's StopRecording");
					Listener.Close();
					Listener = null;
				}
			}
		}

		public void CloseCall(Call call)
		{
			// A null call is skipped for both steps.
			call?.CloseRecording();
			call?.Update();
		}

		/// <summary>
		/// Pauses the specified call.
		/// </summary>
		/// <param name="call">The call.</param>
		public void Pause(Call call, bool userPaused = false)
		{
			// Socket and pause flag change together under PausedLock, so a concurrent Resume sees
			// a consistent state.
			lock (PausedLock)
			{
				if (Listener != null)
				{
					if (Listener.Client != null)
					{
						// Only a pause of the active call touches the socket; a ReceiveTimeout of
						// 0 means no timeout, so Receive waits until a packet arrives instead of
						// waking every 500 ms.
						if (call.ID == _call.ID)
						{
							Listener.Client.ReceiveTimeout = 0;
						}
					}
				}

				// The call is paused even when no listener exists.
				call.PauseRecording(userPaused);
				IsPaused = true;
			}
		}

		/// <summary>
		/// Resumes the specified call.
		/// </summary>
		/// <param name="call">The call.</param>
		public void Resume(Call call)
		{
			// A call without a record file cannot be resumed and is ignored.
			if (call.RecordFile == null)
			{
				return;
			}

			_call = call;
			call.ResumeRecording();

			lock (PausedLock)
			{
				// The same file with a usable listener needs only the 500 ms timeout restored.
				// Anything else repeats Start's setup: stop, switch file, signal and wait up to
				// 500 ms, but without start beeps.
				if (CurrentFile == call.RecordFile && ListenerIsValid)
				{
					ResetListenerReceiveTimeout();
				}
				else
				{
					Stop();
					CurrentFile = call.RecordFile;
					CreateMutex.Set();
					RecordMutex.WaitOne(500);
					_call.IsRecording = true;
				}

				IsPaused = false;
			}
		}

		protected virtual void ResetListenerReceiveTimeout()
		{
			// Restores the same timeout the listener was created with, so the receive loop again
			// rechecks IsRecording regularly.
			Listener.Client.ReceiveTimeout = 500;
		}

		/// <summary>
		/// Returns false when not recording. Returns true without switching when the call's file is
		/// already current; otherwise the result of TransferRecordingFiles.
		/// </summary>
		public bool Transfer(Call call)
		{
			var isTransfered = false;
			if (IsRecording)
			{
				isTransfered = true;
				_call = call;

				// A call without a file gets one built from _call, which was set just above.
				if (!call.HasRecordingFile)
				{
					call.RecordFile = SetupRecordingFileForCall();
				}

				if (CurrentFile != call.RecordFile)
				{
					return TransferRecordingFiles();
				}
			}

			return isTransfered;
		}

		private bool TransferRecordingFiles()
		{
			bool transfered = true;

			// Uses PreviousCall, filled by the _call assignment in Transfer; the new file is
			// resumed only when the new call is not paused.
			_call.SetRecordingState(PreviousCall);
			if (!_call.IsPaused)
			{
				ResumeSingleCallRecording(_call.RecordFile);
			}

			// The swap takes audioCaptureLock so it cannot interleave with a packet write.
			SetCurrentFile(_call.RecordFile);
			PreviousCall.IsRecording = false;
			_call.IsRecording = true;

			return transfered;
		}

		/// <summary>
		/// Adds a call to the conference recording.
		/// </summary>
		/// <param name="call"></param>
		public void AddToConference(Call call)
		{
			// Works only while a conference file is current; otherwise the call is logged and left
			// unchanged.
			var file = CurrentFile as ConferenceAudioFile;

			if (file == null)
			{
				Trace.Instance.TraceWarning("Adding Calllegs to null ConferenceAudioFile");
				return;
			}

			if (!call.HasRecordingFile)
			{
				// Each leg gets its own file before being added to the conference file.
				call.RecordFile = CreateFile();
			}

			file.AddCall(call);
			call.IsRecording = true;
		}

		/// <summary>
		/// Opens the firewall.
		/// </summary>
		/// <param name="address">The address.</param>
		/// <param name="port">The port.</param>
		public void OpenFirewall(IPAddress address, int port)
		{
			// Sends one zero byte from the listening socket to the given endpoint, so the datagram
			// leaves from the listener's bound port. Nothing is sent without a listener; socket
			// errors are traced and any other exception is discarded.
			if (Listener != null)
			{
				var ep = new IPEndPoint(address, port);

				try
				{
					Trace.Instance.TraceVerbose($"Thread: @OpenFirewall - MicIp: {address} Port: {port}");
					var ret = Listener.Send(new byte[] { 0x00 }, 1, ep);
				}
				catch (SocketException ex)
				{
					Trace.Instance.TraceVerbose(
						"Thread: #OpenFirewall - Ignoring exception, server is shutting down and listener thread went away");
					Trace.Instance.TraceError(ex);
				}
				catch (Exception)
				{
				}
			}
		}

		private void ResumeSingleCallRecording(AudioFile file)
		{
			file.Resume();
		}

		private void SetCurrentFile(AudioFile newFile)
		{
			lock (audioCaptureLock)
			{
				CurrentFile = newFile;
			}
		}

		/// <summary>
		/// The outer loop runs once per recording session; the inner loop receives until
		/// IsRecording is cleared. Receive overwrites remoteIpEndPoint with each sender. Timeouts
		/// are swallowed so the loop rechecks IsRecording; other socket errors go to the outer
		/// handlers.
		/// </summary>
		private void ReceiveAudioLoop()
		{
			var error = Trace.Instance;
			while (!ShutdownFlag)
			{
				try
				{
					WaitForCreateFileSignal();
					var remoteIpEndPoint = new IPEndPoint(IPAddress.Any, Port);
					while (IsRecording)
					{
						byte[] buffer;

						try
						{
							buffer = Listener.Receive(ref remoteIpEndPoint);
							if (buffer != null && buffer.Length != 0)
							{
								RecordAudio(buffer);
							}
						}
						catch (SocketException ex)
						{
							if (ex.SocketErrorCode != SocketError.TimedOut)
							{
								throw;
							}
						}
					}
				}
				catch (ThreadAbortException)
				{
					// Cancels the abort so the loop continues to its ShutdownFlag check instead of
					// the thread dying here.
					Thread.ResetAbort();
				}
				catch (NotSupportedException nse)
				{
					// A file that exists but has received nothing reports its own
					// AudioNotReceivedState; otherwise the state is Unknown.
					var exceptionState = RecordingCaptureState.Unknown;
					if (CurrentFile != null)
					{
						if (!CurrentFile.HasContent)
						{
							exceptionState = CurrentFile.AudioNotReceivedState;
						}
					}

					SetSystemState(exceptionState, nse.Message);
					error.TraceError(nse);
				}
				catch (SocketException se)
				{
					var exceptionState = RecordingCaptureState.Unknown;
					var error2 = se.SocketErrorCode;
					// Interrupted and TimedOut are neither traced nor reported; other codes are
					// reported only when a current file exists.
					if (error2 != SocketError.Interrupted && error2 != SocketError.TimedOut)
					{
						if (CurrentFile != null)
						{
							if (!CurrentFile.HasContent)
							{
								exceptionState = CurrentFile.AudioNotReceivedState;
							}

							SetSystemState(exceptionState, se.Message);
						}

						error.TraceError(se);
					}
				}
				catch (Exception ex)
				{
					error.TraceError(ex);
				}
			}
		}

		/// <summary>
		/// Each Set allows one setup attempt; a failed attempt leaves IsRecording false and waits
		/// for another Set. The finally sets RecordMutex on any exit, including an abort, but not
		/// after a failed attempt, so a failing Start waits its full 500 ms.
		/// </summary>
		private void WaitForCreateFileSignal()
		{
			try
			{
				while (IsRecording == false)
				{
					var r = CreateMutex.WaitOne();
					CreateOrRecreateListener();
				}
			}
			finally
			{
				Trace.Instance.TraceVerbose("Method: @MainLoop: Signaling Record Mutex");
				var z = RecordMutex.Set();
			}
		}

		/// <summary>
		/// Reports a state with no message and the current Path as location.
		/// </summary>
		public void OnRecordingNotify(RecordingCaptureState captureState)
		{
			SetSystemState(captureState);
		}

		private void SetSystemState(RecordingCaptureState captureState, string message = null)
		{
			errorMessenger.SetSystemState(captureState, message, Path);
		}

		#region Socket Setup
		/// <summary>
		/// Runs on the receive thread. Creates a file when none is current (null if Path is empty),
		/// closes any previous listener, then binds a new IPv4 socket with a 500 ms timeout. Any
		/// failure is traced and leaves IsRecording false.
		/// </summary>
		private void CreateOrRecreateListener()
		{
			Trace.Instance.TraceVerbose("CreateFile, log: Create/Recreate Listener.");

			try
			{
				if (CurrentFile == null)
				{
					CurrentFile = SetupRecordingFileForCall();
				}

				if (Listener != null)
				{
					Trace.Instance.TraceVerbose("Method: AudioStop, log: IpSocket's StopRecording");
					Listener.Close();
					Listener = null;
				}

				Trace.Instance.TraceVerbose("Method: CreateSocket");
				//Create the UDP Listener
				Listener = new UdpClient(AddressFamily.InterNetwork) { ExclusiveAddressUse = false};
                Listener.Client.ReceiveTimeout = 500;

                // Only stored for the Address property; the socket itself binds to IPAddress.Any.
                Address = NetworkUtil.LocalIPAddress();
				var endPoint = new IPEndPoint(IPAddress.Any, DefaultPort);

				Trace.Instance.TraceVerbose("Method: CreateSocket - Binding to UDp Client (5905)");
				Listener.Client.Bind(endPoint);
				Trace.Instance.TraceVerbose($"Method: CreateSocket - UDp Client Bound to {Port} sucessfully");

				IsRecording = true;
			}
			catch (Exception ex)
			{
				Trace.Instance.TraceError(ex);
				IsRecording = false;
			}
		}
        #endregion Socket Setup

        #region File Setup

        /// <summary>
        /// An event from a file that is no longer current is unsubscribed and ignored; otherwise
        /// the file's state goes to the messenger before StopRecording may be raised.
        /// </summary>
        private void CurrentFile_RecordingStateChange(object sender, EventArgs e)
        {
            if (sender != CurrentFile)
            {
                Trace.Instance.TraceError("Audio file state change event recieved for incorrect file");
                ((AudioFile)sender).RecordingStateChange -= CurrentFile_RecordingStateChange;
                return;
            }

            var state = CurrentFile.RecordingState;
            errorMessenger.SetFileState(CurrentFile);

            switch (state)
            {
                case RecordingCaptureState.FileSystemFull:
                case RecordingCaptureState.NoAvailableAudioChannel:
                    StopRecording?.Invoke(this, e);
                    break;
            }
        }

        /// <summary>
        /// Relies on _call being set first. A conference reuses or creates one ConferenceAudioFile
        /// over its active calls and gives each leg without a file its own; any other call always
        /// gets a new file from CreateFile.
        /// </summary>
        private AudioFile SetupRecordingFileForCall()
		{
			AudioFile newFile = null;

			if (_call is ConferenceCall)
			{
				//instatiate a ConferenceCallCalls
				var conCall = _call as ConferenceCall;

				if (conCall.RecordFile == null)
				{
					conCall.RecordFile = new ConferenceAudioFile((conCall).ActiveCalls);
				}

				newFile = conCall.RecordFile;

				//setup a record file object for each call in the array
				foreach (var call in conCall.ActiveCalls)
				{
					if (!call.HasRecordingFile)
					{
						call.RecordFile = CreateFile();
					}
				}
			}
			else
			{
				newFile = CreateFile();
			}

			return newFile;
		}

		private AudioFile CreateFile()
		{
			// An empty Path yields null. Format is assigned only in the constructor, to G711PCMU,
			// so the G711 case is the one taken; any other format would also yield null.
			if (string.IsNullOrEmpty(Path))
			{
				return null;
			}

			AudioFile file = null;

			switch (Format)
			{
				case AudioFormat.PCM:
					file = new PCMAudioFile(Path, UserName);
					break;
				case AudioFormat.G711PCMU:
					file = new G711AudioFile(Path, UserName);
					break;
			}

			return file;
		}
		#endregion File Setup

		/// <summary>
		/// Records the audio.
		/// </summary>
		/// <param name="buffer">The _buffer.</param>
		private void RecordAudio(byte[] buffer)
		{
			// ReceiveAudioLoop already filters empty buffers; this guard keeps the method correct
			// by itself.
			if (buffer == null || buffer.Length == 0)
			{
				(Trace.Instance).TraceVerbose("Recording - tried to write a null _buffer");
				return;
			}

			// Packets that do not parse as RTP are dropped with a verbose trace.
			var packet = new RTPPacket(buffer);
			if (packet.IsValid == false)
			{
				(Trace.Instance).TraceVerbose("Record Audio - rtpPacket data is invalid. Skipping data.");
				return;
			}

			// Lock order is AbortLock then audioCaptureLock; other paths take only one of them, so
			// none takes them in reverse.
			lock (AbortLock)
			{
				lock (audioCaptureLock)
				{
					CurrentFile.Write(packet);
				}
			}
		}

		private void AbortRecordingThread()
		{
			lock (AbortLock)
			{
				// Holding AbortLock keeps the abort from landing in the middle of a packet write.
				recordingThread.Abort();
			}
		}

		/// <summary>
		/// Maps a state to a user-facing summary; normal states give an empty string and any
		/// unlisted state the general failure text.
		/// </summary>
		private static string ErrorMessageFromState(RecordingCaptureState state)
		{
			switch (state)
			{
				case RecordingCaptureState.Unknown:
				case RecordingCaptureState.Recording:
				case RecordingCaptureState.Finished:
				case RecordingCaptureState.Canceled:
					return string.Empty;
				case RecordingCaptureState.ExpectedAudioNotReceived:
					return UIStrings.Recording_NoPackets;
				case RecordingCaptureState.PossibleAudioPathIssue:
					return UIStrings.Recording_ProxyAudioIssue;
				case RecordingCaptureState.FileSystemFull:
					return UIStrings.Recording_FileSystemFull;
				case RecordingCaptureState.NoDirectory:
					return UIStrings.Recording_NoDirectory;
				case RecordingCaptureState.FileSystemLowSpace:
					return UIStrings.Recording_LowDiskSpace;
				case RecordingCaptureState.NoAvailableAudioChannel:
					return UIStrings.Recording_NoAudioChannel;
				case RecordingCaptureState.NetworkPathProblem:
					return UIStrings.Recording_NetworkPathIssue;
				case RecordingCaptureState.NoFileDataWritten:
					return UIStrings.Recording_FileWriteStalled;
				case RecordingCaptureState.AccessDenied:
					return UIStrings.Recording_AccessDenied;
				default:
					return UIStrings.Recording_RecordingFailure;
			}
		}

		private static bool ShouldWaitOnAlertResolution(RecordingCaptureState state)
		{
			// The range check relies on the enum's declared numeric order, so any state declared
			// between FileSystemFull and NoAvailableAudioChannel also counts.
			if (state == RecordingCaptureState.ExpectedAudioNotReceived ||
				(state >= RecordingCaptureState.FileSystemFull &&
				 state <= RecordingCaptureState.NoAvailableAudioChannel) ||
				state == RecordingCaptureState.AccessDenied)
			{
				return true;
			}

			return false;
		}

		private void RunThreadAction() => ThreadPoolWrapper.DoAction(ReceiveAudioLoop, "Record the audio data received from UDP");
		#endregion Methods

		/// <summary>
		/// Keeps a snapshot of the last reported state. SetSystemState reports receiver-level
		/// problems with no file, and SetFileState copies everything from a file; StateChanged
		/// follows each.
		/// </summary>
		public class RecordingCaptureErrorMessengerImpl : RecordingCaptureErrorMessenger
		{
			private AudioFile _workingFile;
			private string _path;
			private RecordingCaptureState _captureState;
			private string _message;
			private bool _shouldWait;
			private bool _canChangePath;
			private string _summary;

			public RecordingCaptureErrorMessengerImpl()
			{
				
			}

			public RecordingCaptureState CaptureState
			{
				get { return _captureState; }
				private set { _captureState = value; }
			}

			public string Message
			{
				get { return _message; }
				private set { _message = value; }
			}

			public bool ShouldWaitForResolution
			{
				get { return _shouldWait; }
				private set { _shouldWait = value; }
			}

			public bool CanChangeLocation
			{
				get { return _canChangePath; }
				private set { _canChangePath = value; }
			}

			public string Location
			{
				get { return _path; }
				// A changed location is forwarded to the file recorded by the last SetFileState.
				set
				{
					if (_path == value)
					{
						return;
					}

					_path = value;
					_workingFile.ChangePath(value);
				}
			}

			public string Summary
			{
				get { return _summary; }
				private set { _summary = value; }
			}

			public event EventHandler StateChanged;

			public void CancelRecordingAttempts()
			{
				// Does nothing after a SetSystemState report, which clears the working file.
				if (_workingFile == null)
				{
					return;
				}

				_workingFile.CancelRecordingAttempts();
			}

			#region Internals
			public void SetSystemState(RecordingCaptureState state, string message, string path)
			{
				CaptureState = state;
				Message = message;
				Summary = ErrorMessageFromState(state);
				// Receiver-level reports never ask to wait or allow a location change, and they
				// drop any previous working file.
				ShouldWaitForResolution = false;
				_path = path;
				CanChangeLocation = false;
				_workingFile = null;

				if (StateChanged == null)
				{
					return;
				}

				StateChanged(this, EventArgs.Empty);
			}

			public void SetFileState(AudioFile audioFile)
			{
				CaptureState = audioFile.RecordingState;
				Message = audioFile.ErrorMessage;
				Summary = ErrorMessageFromState(CaptureState);
				// Unlike system reports, file reports may ask the UI to wait, using the state
				// ranges in ShouldWaitOnAlertResolution.
				ShouldWaitForResolution = ShouldWaitOnAlertResolution(CaptureState);
				_path = audioFile.FileName;
				CanChangeLocation = audioFile.CanChangeLocation;
				_workingFile = audioFile;

				StateChanged?.Invoke(this, EventArgs.Empty);
			}

			#endregion Internals
		}
	}
}
