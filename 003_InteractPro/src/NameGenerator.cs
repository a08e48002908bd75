/*
 * Builds random display names by picking one entry from each of two fixed name arrays and placing
 * a one-character token with a trailing period between them. The result is returned as a UserName
 * holding both the joined string and its three parts.
 */
using System;
using System.Linq;
using System.Text;
using Fensatix.Interact.Data;

namespace Fensatix.Interact.UI
{
    public class NameGenerator
    {

        /// <summary>
        /// One Random per generator, reused across calls so that successive names come from a
        /// single sequence.
        /// </summary>
        private readonly Random _rnd = new Random();
        private readonly string[] _lastNames =
        {
            "Allen",
            "Henderson",
            "James",
            "Smith",
            "Taylor",
            "Mitchell",
            "Richards",
            "Moore",
            "Miles",
            "Blake",
            "Barnes",
            "Simmons",
            "Russell",
            "Phillips",
            "Spencer",
            "Palmer",
            "Griffin",
            "Harrison",
            "Bennett",
            "Coleman",
            "Baker",
            "Morgan",
            "Ellis",
            "Myers",
            "Wilson",
            "Anderson",
            "Gardner",
            "Lewis",
            "Watson",
            "Vincent"
        };

        private readonly string[] _firstNames =
        {
            "Jacob",
            "Joshua",
            "Ethan",
            "Evan",
            "Mason",
            "Lucas",
            "Noah",
            "Jackson",
            "Jayden",
            "Aiden",
            "Nathan",
            "Olivia",
            "Emma",
            "Audrey",
            "Payton",
            "Xiomara",
            "Haley",
            "Avril",
            "Evelyn",
            "Miranda",
            "Janessa",
            "Bailey",
            "Claire",
            "Ellie",
            "Lindsay",
            "Kendall",
            "Julia",
            "Annika",
            "Liana",
            "Cameron"
        };

        public UserName GetUserName()
        {
            // Next(n) returns 0 to n-1, so each index stays inside its array.
            var firstName = _firstNames[_rnd.Next(_firstNames.Count())];
            var lastName = _lastNames[_rnd.Next(_lastNames.Count())];
            // Next(24) gives 0 to 23, so the byte lies between 80 and 103, and any byte below 128
            // decodes in UTF-8 to exactly one character.
            Byte[] bytes = new Byte[]{(Byte) (_rnd.Next(24) + 80)};
            var disp = UTF8Encoding.UTF8.GetString(bytes) + ".";
            // The parts are passed alongside the spaced full name, so callers never have to split
            // the string.
            return new UserName(firstName + " " + disp + " " + lastName, firstName, disp, lastName);
        }

    }
}
