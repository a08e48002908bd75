namespace Fensatix.Interact.Data
{
	/// <summary>
	/// An ACD call queue of the phone system: its extension (dialled to answer a queued call),
	/// its name and its BLF node (named by the queue's node id, else by its extension).
	/// </summary>
	public class CallQueue
	{
		public CallQueue( Fensatix.Interact.Data.Extension extension, string name, string blfId, string description )
		{
			QueueExtension = extension;
			Name = name ?? string.Empty;
			Description = description ?? string.Empty;
			BLF = new BLFID( string.IsNullOrEmpty( blfId ) ? extension?.Number : blfId );
		}

		public Fensatix.Interact.Data.Extension QueueExtension { get; }

		/// <summary>The number dialled to reach the queue.</summary>
		public string Extension => QueueExtension?.Number ?? string.Empty;

		public string Name { get; }

		public string Description { get; }

		public BLFID BLF { get; }

		public override string ToString()
		{
			return Name + " (" + Extension + ")";
		}
	}
}
