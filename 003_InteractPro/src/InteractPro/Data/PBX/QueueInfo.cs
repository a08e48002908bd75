/*
 * Holds one queue's configuration: its index, distribution algorithm and call queue, plus a
 * waiting limit and an enabled flag, with Id, ID and Queue as read-only aliases.
 */
using System;

namespace Fensatix.Interact.Data
{
	public class QueueInfo
	{
		private int _index;
		private QueueDistAlgo _queueDistAlgo;
		private CallQueue _callQueue;

		public QueueInfo()
		{
		}
		/// <summary>
		/// Copies every setting of the source, including MaximumWaiting and Enabled, which the
		/// three-argument constructor leaves at their defaults.
		/// </summary>
		public QueueInfo( QueueInfo qInfo ) :
			this( qInfo.Index, qInfo.DistAlgo, qInfo.CallQueue )
		{
			MaximumWaiting = qInfo.MaximumWaiting;
			Enabled = qInfo.Enabled;
		}
		public QueueInfo( int index, QueueDistAlgo distAlgo, CallQueue callQueue )
		{
			Index = index;
			DistAlgo = distAlgo;
			CallQueue = callQueue;
		}

		public int Index { get => _index; private set => _index = value; }
		public int Id { get => Index; }
		public int ID { get => Index; }

		/// <summary>
		/// Most calls the queue holds waiting before it takes no more.
		/// </summary>
		public int MaximumWaiting { get; set; } = int.MaxValue;

		public bool Enabled { get; set; }
        /// <summary>
        /// BLFID, DistAlgoDescription and IsRingAllQueue read through CallQueue and DistAlgo, so
        /// they need those set; the parameterless constructor leaves them unset.
        /// </summary>
        public BLFID BLFID { get => CallQueue.BLF; }

        public QueueDistAlgo DistAlgo { get => _queueDistAlgo; private set => _queueDistAlgo = value; }
		public string DistAlgoDescription { get => DistAlgo.DistAlgoDescription; }

		public CallQueue CallQueue { get => _callQueue; set => _callQueue = value; }
		public CallQueue Queue { get => CallQueue; }

		public bool IsRingAllQueue { get => DistAlgo.DistAlgoType == DistAlgoEnum.DistAlgoRingAll; }
	}
}
