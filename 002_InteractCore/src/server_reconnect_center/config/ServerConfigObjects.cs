namespace Fensatix.Interact.Data
{
	/// <summary>
	/// An auto attendant of the phone system (AutoAttendants line: extension|name)
	/// </summary>
	public class AutoAttendant
	{
		public AutoAttendant(string extension, string name)
		{
			Extension = extension ?? string.Empty;
			Name = name ?? string.Empty;
		}

		public string Extension { get; private set; }

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name + " (" + Extension + ")";
		}
	}

	/// <summary>
	/// A call monitor of the phone system (CallMonitors line: node|extension|name)
	/// </summary>
	public class CallMonitor
	{
		public CallMonitor(BLFNode node, string extension, string name)
		{
			Node = node;
			Extension = (extension ?? string.Empty).Trim();
			Name = (name ?? string.Empty).Trim();
		}

		public BLFNode Node { get; private set; }

		public string Extension { get; private set; }

		public string Name { get; private set; }

		public override string ToString()
		{
			return Name + " (" + Extension + ")";
		}
	}
}
