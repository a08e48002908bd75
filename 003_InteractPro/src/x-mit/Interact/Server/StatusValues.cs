using System;
using System.Collections.Generic;

using Fensatix.Interact.Data;

namespace Fensatix.Interact.Server
{
	/// <summary>
	/// One statistic of a queue: its number and the text shown for it.
	/// </summary>
	public class StatusValue
	{
		private int _value;

		/// <summary>
		/// The statistic as a number (also sets the text).
		/// </summary>
		public int Value
		{
			get { return _value; }
			set
			{
				_value = value;
				Text = value.ToString();
			}
		}

		/// <summary>
		/// The statistic as shown.
		/// </summary>
		public string Text
		{
			get; set;
		}
	}

	/// <summary>
	/// The statistics of a queue, one value for each status kind.
	/// </summary>
	public class StatusValues : Dictionary<StatusEnum, StatusValue>
	{
		public StatusValues()
		{
			foreach (StatusEnum status in Enum.GetValues(typeof(StatusEnum)))
				this[status] = new StatusValue();
		}
	}
}
