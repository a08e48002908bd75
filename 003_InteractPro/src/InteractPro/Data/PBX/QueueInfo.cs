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
		public QueueInfo( QueueInfo qInfo ) :
			this( qInfo.Index, qInfo.DistAlgo, qInfo.CallQueue )
		{
		}
		public QueueInfo( int index, QueueDistAlgo distAlgo, CallQueue callQueue )
		{
			Index = index;
			DistAlgo = distAlgo;
			CallQueue = callQueue;
		}

		public int Index { get => _index; private set => _index = value; }
        public BLFID BLFID { get => CallQueue.BLF; }

        public QueueDistAlgo DistAlgo { get => _queueDistAlgo; private set => _queueDistAlgo = value; }
		public string DistAlgoDescription { get => DistAlgo.DistAlgoDescription; }

		public CallQueue CallQueue { get => _callQueue; set => _callQueue = value; }

		public bool IsRingAllQueue { get => DistAlgo.DistAlgoType == DistAlgoEnum.DistAlgoRingAll; }
	}
}
