using System;
using Fensatix.Interact.Devices;
using Fensatix.Interact.Logic.Sync.Adapters;
using Fensatix.Interact.Phone;
using static Fensatix.Interact.Phone.CallState;
using Fensatix.Interact.Phone.ProcessorPools;
using Fensatix.Interact.Phone.Tracing;

namespace Singletons
{
	internal class PhoneCallAdapter : CallAdapter
	{
		public event CallStateChangedEventHandler CallStateChanged;
		public event CallEndedEventHandler CallEnded;

		/// <summary>
		/// Initializes a new instance of the <see cref="PhoneCallAdapter"/> class.
		/// </summary>
		public PhoneCallAdapter(Call call)
		{
			this.call = call;
			IsOutbound = AppearanceManager.IsOutbound(call);
			var callAppearanceKey = AppearanceManager.GetAppearanceKey(call.AppearanceIndex);
			State = PhoneState.Instance.GetState(callAppearanceKey);

			CallManager.Instance.Subscribe(call,new CallUpdateHandler(OnCallUpdate));
			CallManager.Instance.SubscribeCallEnded(call,new CallUpdateHandler(OnCallEnded));

			Id = call.GetPbxCallId();
		}

		/// <summary>
		/// Gets a value indicating whether [called outbound].
		/// </summary>
		/// <value>
		/// <c>true</c> if [called outbound]; otherwise, <c>false</c>.
		/// </value>
		public bool IsOutbound
		{
			get;
			private set;
		}
		
		/// <summary>
		/// Gets the state.
		/// </summary>
		/// <value>
		/// The state.
		/// </value>
		public Fensatix.Interact.Phone.CallState.State State
		{
			get;
			private set;
		}
        
		/// <summary>
		/// Gets a value indicating whether [called inbound].
		/// </summary>
		/// <value>
		/// <c>true</c> if [called inbound]; otherwise, <c>false</c>.
		/// </value>
		public bool IsInbound
		{
			get
			{
				return AppearanceManager.GetType(this.State) == Constants.Call;
			}
		}

		/// <summary>
		/// Gets the id.
		/// </summary>
		/// <value>
		/// The id.
		/// </value>
		public object Id { get; private set; }

		private readonly Call call;

		/// <summary>
		/// Gets a value indicating whether the call was answered.
		/// </summary>
		public bool CallAnswered => call.WasAnswered;

		/// <summary>
		/// Gets a value indicating whether the call was answered and still talks.
		/// </summary>
		public bool AnsweredCallActive => call.WasAnswered && call.IsActive && !call.Ended;

		/// <summary>
		/// Called when [call ended].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="call">The call.</param>
		private void OnCallEnded(object key, Call call)
		{
			CallManager.Instance.Unsubscribe(call,new CallUpdateHandler(OnCallUpdate));
			CallManager.Instance.UnsubscribeCallEnded(call,new CallUpdateHandler(OnCallEnded));

			if (CallEnded == null)
				return;

			CallEnded(this);
		}

		/// <summary>
		/// Called when [call update].
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="call">The call.</param>
		private void OnCallUpdate(object key, Call call)
		{
			if (PhoneState.Instance.GetState(AppearanceManager.GetAppearanceKey(call.AppearanceIndex)) == State) // ignore the spurious updates
				return;

			State = PhoneState.Instance.GetState(AppearanceManager.GetAppearanceKey(call.AppearanceIndex));

			if (CallStateChanged == null)
				return;

			CallStateChanged(this,State);
		}
	}
}
