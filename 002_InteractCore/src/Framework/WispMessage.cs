using System;

namespace Fensatix.Interact.UI.Framework
{
	public class WispMessage
	{
		public bool Valid;
		public WispStatus status;
		public string data1;
		public string data2;

		public WispMessage(string data)
		{
			if (string.IsNullOrEmpty(data)) { return; }

			// WISP|STATUS|Available
			// WISP|STATUS|Available|Do Not Disturb

			string[] parts = data.Split('|');

			//we must have at least two sub messages (so far)
			if (parts.Length < 2) { return; }

			// first messages must be non empty
			if (string.IsNullOrEmpty(parts[0])) { return; }

			// first messages must be WISP
			if (!parts[0].StartsWith("WISP")) { return; }

			try
			{
				this.status = (WispStatus)Enum.Parse(typeof(WispStatus), parts[1]);
			}
			catch (Exception)
			{
				this.status = WispStatus.Error_Invalid_Command;
				return;
			}

			if (parts.Length > 2)
			{
				this.data1 = parts[2];
			}

			if (parts.Length > 3)
			{
				this.data2 = parts[3];
			}

			this.Valid = true;
		}
	}
}
