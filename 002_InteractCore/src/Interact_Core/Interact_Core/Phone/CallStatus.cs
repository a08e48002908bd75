/*
 * Call status codes zero to eight; Answer and Disconnect both alias Completed, value one, so they
 * cannot be told apart.
 */
namespace Fensatix.Interact.Phone
{
    public enum CallStatus
    {
        Unknown = 0,
        Completed = 1,
        NoAnswer = 2,
        Missed = 3,
        Busy = 4,
        CheckNumber = 5,
        AnsweredElsewhere = 6,
        Parked = 7,
        Transferred = 8,
        Answer = Completed,
        Disconnect = Completed,
        Miss = Missed,
        Transfer = Transferred
    }
}
