/*
 * Queues notification actions from any thread and runs them in arrival order through
 * DrainNotificationQueue, which the single static instance's trigger object calls after each
 * TriggerExecution. Shutdown disposes that trigger.
 */
using System;
using System.Collections.Concurrent;
using Fensatix.Interact.Threading;

namespace Fensatix.Interact.UI.Framework.Notifications
{
	public class NotificationSerializer
	{
		private readonly SingleMindedTriggeredExecutionThread _trigger;
		private readonly ConcurrentQueue<Action> _notifications = new ConcurrentQueue<Action>();

		private NotificationSerializer()
		{
			_trigger = new SingleMindedTriggeredExecutionThread(
				DrainNotificationQueue,
				"Notification Serializer");
		}

		private static readonly NotificationSerializer _instance = new NotificationSerializer();

		public static void QueueNotification(Action notification)
		{
			_instance.AddNotification(notification);
		}

		private void AddNotification(Action notification)
		{
			// Enqueue comes before the trigger, so a drain started by this call finds the action.
			_notifications.Enqueue(notification);
			_trigger.TriggerExecution();
		}

		private void DrainNotificationQueue()
		{
			while (true)
			{
				Action action;
				// The loop drains until the queue is empty, so one drain can run actions queued by
				// several calls.
				if (!_notifications.TryDequeue(out action))
				{
					break;
				}

				action.Invoke();
			}
		}

		public static void Shutdown()
		{
			_instance.CleanupThread();
		}

		private void CleanupThread()
		{
			_trigger.Dispose();
		}
	}
}
