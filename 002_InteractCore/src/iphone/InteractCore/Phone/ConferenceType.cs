namespace Fensatix.Interact.Phone
{
	/// <summary>
	/// Value of the CONF_TYPE tag: how a call joins a conference
	/// </summary>
	public enum ConferenceType : uint
	{
		NEW = 0,
		RECONNECT = 1
	}
}

namespace Fensatix.Interact.Phone
{
	/// <summary>
	/// What is asked of the conference mixer about a call
	/// </summary>
	public enum ConferenceOp
	{
		NONE = 0,
		CHECK = 1,
		JOIN = 2,
		DROP_OUT = 3
	}
}
