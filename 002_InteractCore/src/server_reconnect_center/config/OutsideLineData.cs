namespace Fensatix.Interact.Data
{
	/// <summary>
	/// An outside (trunk) line from the server configuration: "id|description|ring appearance".
	/// </summary>
	public class OutsideLineData
	{
		public OutsideLineData(string id, string description, string ringAppearance)
		{
			ID = new BLFID(id ?? string.Empty);
			Description = description == null ? string.Empty : description.Trim();
			RingAppearance = ringAppearance ?? string.Empty;
		}

		/// <summary>
		/// BLF node of the line.
		/// </summary>
		public BLFID ID { get; private set; }

		public string Description { get; private set; }

		/// <summary>
		/// Appearance the line rings on.
		/// </summary>
		public string RingAppearance { get; private set; }

		/// <summary>
		/// Number of the line (its node number), as line appearances name it.
		/// </summary>
		public int Line
		{
			get { return (int)ID.ID; }
		}

		public override string ToString()
		{
			return string.Format("{0} ({1})", Description, ID);
		}
	}
}
