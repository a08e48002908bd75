#pragma warning disable 1591

namespace App
{
	internal enum SortDirection
	{
        [System.Xml.Serialization.XmlEnum(Name = "Ascending")]
        Ascending = 0,
        [System.Xml.Serialization.XmlEnum(Name = "Descending")]
        Descending = 1,
	}

	internal enum ResultCode
	{
		Failure = -1,

		Success = 0,

		// conference state and request results named by their callers
		Active = 1, NotActive = 2,
	}
}

#pragma warning restore 1591
