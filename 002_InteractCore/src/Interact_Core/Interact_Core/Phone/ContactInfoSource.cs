using System.Collections.Generic;

namespace Fensatix.Interact.Phone
{
    /// <summary>
    /// Interface for objects that can determine contact information from
    /// various phone identifiers (call contactUID, call + dial number + pager numbers)
    /// </summary>
    public interface ContactInfoSource
    {
        void FindMatchingInfoInContacts(string number, string areaCode, System.Action<MatchedContactInfo> callback);
        void FindMatchingInfoInContacts(IEnumerable<string> uids, IEnumerable<string> numbers, string areaCode, System.Action<IReadOnlyDictionary<string, MatchedContactInfo>, IReadOnlyDictionary<string, MatchedContactInfo>> callback);
        void FindMatchingInfoInContactsByUid(string callContactUid, System.Action<MatchedContactInfo> areaCode);

        MatchedContactInfo FindMatchingInfoInContactsBlocking(string number, string areaCode);
    }
}
