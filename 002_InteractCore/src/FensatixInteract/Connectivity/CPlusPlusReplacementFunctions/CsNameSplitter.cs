/*
 * Splits a free-form personal name into title, first, middle, last and suffix. The input is split
 * at spaces and commas into a linked list of parts that ends in an empty sentinel part. Two
 * cursors mark the range of parts not yet assigned. The title is taken from the front, then the
 * suffix, last and middle names from the back, and whatever is left becomes the first name. Each
 * step narrows the shared cursor range, so the steps must run in that order, and matching against
 * the lookup sets always uses lowercased text.
 */
using System.Collections.Generic;

namespace Fensatix.Interact.CPlusPlus {
    public static class CsNameSplitter {
        private const int max_long_length = 16;
        private const int max_short_length = 7;
        private const int max_name_parts = 10;
        /// <summary>
        /// Compared with the result of find_first_of to mean that no further delimiter was found.
        /// </summary>
        private const int npos = -1;
        /// <summary>
        /// Lookups against these sets use lowercased keys; a token followed by a comma is also
        /// tried with a trailing comma, and multiword entries are tried as comma-joined tokens.
        /// </summary>
        private static HashSet<string> contact_suffixes = namedata.CONTACT_SUFFIXES;
        private static HashSet<string> contact_titles = namedata.CONTACT_TITLES;
        private static HashSet<string> contact_last_name_prefixes = namedata.CONTACT_LAST_NAME_PREFIXES;
        private static HashSet<string> contact_conjunctions = namedata.CONTACT_CONJUNCTIONS;

        /// <summary>
        /// Value-type wrapper over a list node. MoveNext and MovePrevious return a moved copy, so
        /// the caller must assign the result. Moving past either end leaves a null node, and the
        /// accessors then throw. Equality is by node identity.
        /// </summary>
        private struct NameCursor {
            private LinkedListNode<NamePart> _node;
            public NamePart Part { get { return _node.Value; } }
            public string Text { get { return _node.Value.Text; } }
            public bool DelimitedBySpace { get { return _node.Value.DelimitedBySpace; } }
            static public NameCursor MoveNext(NameCursor left) { left._node = left._node.Next; return left; }
            static public NameCursor MovePrevious(NameCursor left) { left._node = left._node.Previous; return left; }
            static public bool IsNotSameNode(NameCursor left, NameCursor right) { return left._node != right._node; }
            static public bool IsSameNode(NameCursor left, NameCursor right) { return left._node == right._node; }
            static public NameCursor FromNode(LinkedListNode<NamePart> node) { return new NameCursor { _node = node }; }
            public override bool Equals(object obj) {
                if (obj is NameCursor) { return ((NameCursor)obj)._node == _node; }
                return false;
            }
            public override int GetHashCode() {
                if (_node != null) { return _node.GetHashCode(); }
                return 0;
            }
        }
        private class NamePart {
            public string Text;
            /// <summary>
            /// True when the token was ended by a comma in the input rather than a space; callers
            /// use it to put the comma back into output text.
            /// </summary>
            public bool DelimitedBySpace;
        }
        private class SplitState {
            public LinkedList<NamePart> Parts;
            /// <summary>
            /// FrontCursor is the first unassigned part and BackCursor is one past the last, so
            /// equal cursors mean nothing is left to assign.
            /// </summary>
            public NameCursor FrontCursor;
            public NameCursor BackCursor;
        }
        public static CppNameSplitter.NameSplitterResult SplitNameIntoParts(string name) {
            string first = ""; string middle = ""; string last = ""; string suffix = "";

            SplitState data = new SplitState { Parts = new LinkedList<NamePart>() };
            parse_name_from_string(name, data);

            string title = get_title(data);

            int len = get_skip_count(data.FrontCursor, data.BackCursor);
            // A suffix is only looked for when at least two tokens remain, so a single word is
            // never taken as a suffix.
            if(len > 1) { suffix = get_suffix(data); }

            // With no title and a single word left, that word is the first name; after a title, a
            // lone remaining word falls through and becomes the last name.
            if (title == "" && get_skip_count(data.FrontCursor, data.BackCursor) == 1) {
                first = data.FrontCursor.Text;
                return new CppNameSplitter.NameSplitterResult(title, first, middle, last, suffix);
            }

            // Last must be taken before middle, and middle before first, because the first two
            // consume from BackCursor and get_first takes everything still in range.
            last = get_last(data);
            middle = get_middle(data);
            first = get_first(data);

            return new CppNameSplitter.NameSplitterResult(title, first, middle, last, suffix);
        }

        /// <summary>
        /// Lowercases using the current culture's rules.
        /// </summary>
        private static string tolower(this string value) { return value.ToLower(); }

        private static void parse_name_from_string(string all_name, SplitState data) {
            /// Parses the name string into name components and adds them to the list of nodes
            int token_begin = 0;
            // At most ten tokens are kept and the rest of the string is ignored; runs of
            // delimiters give zero-length tokens, which are skipped.
            while ((token_begin < all_name.size()) && (data.Parts.size<NamePart>() < 10)) {
                int token_end = all_name.find_first_of(" ,", token_begin);
                if (token_end == npos) {
                    token_end = all_name.size();
                }
                int token_size = token_end - token_begin;
                if (token_size > 0) {
                    NamePart node = new NamePart();
                    node.Text = (all_name.Substring(token_begin, token_size));
                    // For "Smith, John" the part "Smith" gets true and "John" gets false.
                    node.DelimitedBySpace = (token_end < all_name.Length ? all_name[token_end] == ',' : false);
                    data.Parts.AddLast(node);
                }
                token_begin = token_end + 1;
            }
            // The empty sentinel gives BackCursor a node one past the last token, even for empty
            // input, where it is the only node.
            data.Parts.AddLast(new NamePart { Text = "" });
            data.FrontCursor = NameCursor.FromNode(data.Parts.First);
            data.BackCursor = NameCursor.FromNode(data.Parts.Last);
        }

        /// <summary>
        /// Counts nodes from front up to but not including back; back must be reachable by moving
        /// forward from front.
        /// </summary>
        private static int get_skip_count(NameCursor front, NameCursor back) {
            int suffix_count = 0;
            while (NameCursor.IsNotSameNode(front, back)) {
                front = NameCursor.MoveNext(front);
                ++suffix_count;
            }
            return suffix_count;
        }

        private static string get_title(SplitState data) {
            /// Extract title, if any, from the beginning of the name.
            if (NameCursor.IsSameNode(data.FrontCursor, data.BackCursor)) { return ""; }

            NameCursor cur = data.FrontCursor;
            string test = cur.Text;
            if (test.Length > 10) { return ""; }
            string test_tolower = test.tolower();

            // Only the returned text gets the trailing comma; the first lookup uses the bare
            // lowercased token.
            if (cur.DelimitedBySpace) { test = test + ","; }

            // A one-token title moves the front cursor past it and is returned with any trailing
            // comma, e.g. "Dr," from "Dr, John Smith" if the set holds "dr".
            if (contact_titles.Contains(test_tolower)) {
                data.FrontCursor = NameCursor.MoveNext(data.FrontCursor);//Move the 'start point' to the next word
                return test;
            } else {
                test_tolower = test_tolower + ",";
            }

            //Handle case the the title is randomly divided with a space in between, ex: 'M N T'
            while (test_tolower.length() <= 14) {
                // Each pass checks the key built so far and then adds the next token, comma-joined
                // in the key and space- or comma-joined in the returned text. The search gives up
                // once the key passes 14 characters or the tokens run out; on a match, the front
                // cursor skips every token used.
                if (contact_titles.Contains(test_tolower)) {
                    //the title had a space in it
                    data.FrontCursor = NameCursor.MoveNext(cur);
                    return test; //return the whole title string
                }
                cur = NameCursor.MoveNext(cur);
                if (NameCursor.IsSameNode(cur, data.BackCursor)) { break; }      //This is the end if we yet still haven't found our title
                if (cur.DelimitedBySpace) {
                    test = test + "," + cur.Text;
                } else {
                    test = test + " " + cur.Text;
                }
                test_tolower = test_tolower + "," + cur.Text.tolower();
            }

            //We never found a title, exhausting all our checks
            return "";
        }

        private static string get_suffix(SplitState data) {
            if (NameCursor.IsSameNode(data.FrontCursor, data.BackCursor)) { return ""; }

            // The part just before BackCursor is the last remaining token; words longer than 16
            // characters are never suffixes.
            NameCursor cur = data.BackCursor;
            cur = NameCursor.MovePrevious(cur);
            string last = cur.Text;
            if (last.size() > 16) { return ""; }

            string last_tolower = last.tolower();

            if (cur.DelimitedBySpace) { last += ","; }

            if (contact_suffixes.Contains(last_tolower)) {
                data.BackCursor = NameCursor.MovePrevious(data.BackCursor);
                return last;
            } else {
                last_tolower += ",";
            }

            // Grows the candidate leftward one token at a time, prepending to both the text and
            // the key, until the key exceeds 11 characters. On a match, BackCursor moves to the
            // leftmost token used, so all of those tokens leave the range.
            while (last_tolower.length() <= 11) {
                if (contact_suffixes.Contains(last_tolower)) {
                    data.BackCursor = cur;
                    return last;
                }

                // Checked after the lookup so that the token at FrontCursor can still be part of a
                // suffix, but the walk never goes before it, so a title already taken is
                // untouched.
                if (NameCursor.IsSameNode(cur, data.FrontCursor)) { break; }
                cur = NameCursor.MovePrevious(cur);

                if (cur.DelimitedBySpace) {
                    last = cur.Text + "," + last;
                } else {
                    last = cur.Text + " " + last;
                }

                last_tolower = cur.Text.tolower() + "," + last_tolower;
            }

            return "";
        }

        private static string get_first(SplitState data) {
            if (NameCursor.IsSameNode(data.FrontCursor, data.BackCursor)) { return ""; }

            // A single remaining word is returned bare, without a trailing comma even when the
            // input had one.
            if (get_skip_count(data.FrontCursor, data.BackCursor) == 1) {
                var temp_node = data;
                var node = temp_node.FrontCursor;
                temp_node.FrontCursor = NameCursor.MoveNext(node);
                return node.Text;
            }

            // With several words, all are joined with spaces, each keeping its comma, and the
            // front cursor runs up to BackCursor, emptying the range.
            string first = data.FrontCursor.Text;
            if (data.FrontCursor.DelimitedBySpace) {
                first += ",";
            }
            data.FrontCursor = NameCursor.MoveNext(data.FrontCursor);

            while (NameCursor.IsNotSameNode(data.FrontCursor, data.BackCursor)) {
                first = first + " " + data.FrontCursor.Text;
                if (data.FrontCursor.DelimitedBySpace) { first += ","; }
                data.FrontCursor = NameCursor.MoveNext(data.FrontCursor);
            }

            return first;
        }

        private static string get_middle(SplitState data) {
            if (NameCursor.IsSameNode(data.FrontCursor, data.BackCursor)) { return ""; }
            // The middle name is the last remaining word, taken when exactly two words remain or
            // when the word before it is not a conjunction. "John Paul" gives middle "Paul", while
            // in "John and Mary" the conjunction leaves all three words to the first name.
            int name_length = get_skip_count(data.FrontCursor, data.BackCursor);

            if (name_length > 1) {
                NameCursor right = data.BackCursor;
                right = NameCursor.MovePrevious(right);
                right = NameCursor.MovePrevious(right);
                string test = right.Text;
                string test_tolower = test.tolower();
                if (name_length == 2 || !contact_conjunctions.Contains(test_tolower)) {
                    data.BackCursor = NameCursor.MovePrevious(data.BackCursor);
                    return data.BackCursor.Text;
                }
            }
            return "";
        }

        private static string get_last(SplitState data) {
            if (NameCursor.IsSameNode(data.FrontCursor, data.BackCursor)) { return ""; }
            // When any word remains, the last one always becomes the last name.
            data.BackCursor = NameCursor.MovePrevious(data.BackCursor);
            string test = data.BackCursor.Text;
            if (NameCursor.IsNotSameNode(data.FrontCursor, data.BackCursor)) {
                NameCursor suffix = data.BackCursor;
                suffix = NameCursor.MovePrevious(suffix);
                string test2 = suffix.Text;
                string test2_tolower = test2.tolower();
                // At most one prefix word is joined in, tried with and without a trailing comma in
                // the key. For "Ludwig van Beethoven" with "van" in the set, the last name becomes
                // "van Beethoven" and the range shrinks by two words.
                if (contact_last_name_prefixes.Contains(test2_tolower) || contact_last_name_prefixes.Contains(test2_tolower + ",")) {
                    if (suffix.DelimitedBySpace) {
                        test2 += ",";
                    }
                    test = test2 + " " + test;
                    data.BackCursor = NameCursor.MovePrevious(data.BackCursor);
                }
            }
            return test;
        }
    }
}
