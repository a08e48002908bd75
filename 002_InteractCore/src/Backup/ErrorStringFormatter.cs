/*
 * Keeps an error message format and an optional single parameter and builds the error text when
 * ErrorString is read. NotError is virtual and true here, so IsError stays false unless a subclass
 * overrides it.
 */
namespace Fensatix.Interact.Validation
{
	public class ErrorStringFormatter
	{
		protected ErrorStringFormatter()
		{ }
		public ErrorStringFormatter(string errorString)
		{
			Format = errorString;
		}
		public ErrorStringFormatter(string format,string parameter)
		{
			Format = format;
			Parameter = parameter;
		}

		public bool IsError
		{
      get { return !NotError; }
		}
		public virtual bool NotError
		{
			get
			{
				return true;
			}
		}
		public string Format { get; private set; }
		private string Parameter { get; set; }
		public virtual string ErrorString
		{
			get
			{
				// With no parameter, Format is returned as is and is not passed to string.Format.
				if ( Parameter != null )
					return string.Format( Format, Parameter );
				else return Format;
			}
		}
	}
}
