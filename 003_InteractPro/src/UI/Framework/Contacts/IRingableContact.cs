/*
 * Contract for a contact display that can ring, taking UserState values for its display,
 * foreground and background styling.
 */
using Fensatix.Interact.Data;
using System.Drawing;

namespace Fensatix.Interact.UI.Framework.Contacts
{
    public interface IRingableContact
    {
        void SetDisplay(UserState state);
        void SetNonBackground(UserState highVisState, UserState lowVisState);
        void SetBackground(Color color1, UserState state);
        bool IsRinging { get; }
    }
}
