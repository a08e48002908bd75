namespace Fensatix.Interact.Data
{
	/// <summary>
	/// The made-up name and details of a sample contact (one the program creates to show or try something).
	/// </summary>
	public class GeneratedContactData
	{
		public GeneratedContactData(string firstName, string middleName, string lastName, string suffix, string email, string organization)
		{
			FirstName = firstName ?? string.Empty;
			MiddleName = middleName ?? string.Empty;
			LastName = lastName ?? string.Empty;
			Suffix = suffix ?? string.Empty;
			Email = email ?? string.Empty;
			Organization = organization ?? string.Empty;
		}

		public string FirstName { get; }

		public string MiddleName { get; }

		public string LastName { get; }

		public string Suffix { get; }

		public string Email { get; }

		public string Organization { get; }
	}
}
