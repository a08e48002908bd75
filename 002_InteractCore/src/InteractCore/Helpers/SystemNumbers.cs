/*
 * Parses a configuration string into named numeric rules once, at construction, and answers fixed
 * threshold questions against them. The constructor splits the text into rule strings, and each
 * Rule splits its own string into a name and a numeric value. Each limit property then asks
 * whether any rule with a given name passes Rule.IsBelow for a given threshold. A null or empty
 * config leaves the list empty, so every property returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// This object gets initialized only and is read-only from that point onward.
    /// </summary>
    internal class RuleSet
    {
        readonly List<Rule> _rules = new List<Rule>();

        public RuleSet(string config)
        {
            if (string.IsNullOrEmpty(config))
            {
                return;
            }

            var separators = new char[ConstantTable.GetInt(25281)];
            separators[ConstantTable.GetInt(25285)] = (char)ConstantTable.GetInt(25289);
            var ruleStrings = config.Split(separators);

            // The start index and step of this loop come from the constant table, so a split
            // segment becomes a rule only where the loop lands on it.
            for (int i = ConstantTable.GetInt(25293); i < ruleStrings.Length; i += ConstantTable.GetInt(25297))
            {
                _rules.Add(new Rule(ruleStrings[i]));
            }
        }

        public bool IsStandardLimitMet
        {
            get { return HasRuleBelow(Strings.ReadString(100852), ConstantTable.GetDouble(25241)); }
        }

        public bool IsExtendedLimitMet
        {
            get { return HasRuleBelow(Strings.ReadString(100881), ConstantTable.GetDouble(25249)); }
        }

        /// <summary>
        /// This reads the same rule-name entry as IsExtendedLimitMet but uses its own threshold.
        /// </summary>
        public bool IsBurstLimitMet
        {
            get { return HasRuleBelow(Strings.ReadString(100881), ConstantTable.GetDouble(25257)); }
        }

        public bool IsPeakLimitMet
        {
            get { return HasRuleBelow(Strings.ReadString(100898), ConstantTable.GetDouble(25265)); }
        }

        public bool IsMaxLimitMet
        {
            get { return HasRuleBelow(Strings.ReadString(100923), ConstantTable.GetDouble(25273)); }
        }

        bool HasRuleBelow(string ruleName, double threshold)
        {
            return _rules.Any(r => r.IsBelow(ruleName, threshold));
        }

        private class Rule
        {
            readonly string _name;
            readonly double _value;

            public Rule(string ruleString)
            {
                var separators = new char[ConstantTable.GetInt(51882)];
                separators[ConstantTable.GetInt(51886)] = (char)ConstantTable.GetInt(51890);
                var parts = ruleString.Split(separators);

                _name = parts[ConstantTable.GetInt(51894)];
                // A fixed substring is removed before parsing. If parsing fails, TryParse sets the
                // value to zero, so a malformed rule is still kept with value zero.
                double.TryParse(parts[ConstantTable.GetInt(51898)].Replace(Strings.ReadString(6377), string.Empty), out _value);
            }

            static int Scale(double value)
            {
                // Both sides are scaled and rounded to integers before comparing, so values closer
                // than one scaled step compare as equal rather than one below the other.
                return (int)Math.Round(value * ConstantTable.GetDouble(51866));
            }

            public bool IsBelow(string ruleName, double threshold)
            {
                if (ruleName == _name)
                {
                    // Only a rule whose name matches is compared. The result of the integer
                    // comparison is checked against a table value rather than returned directly.
                    return (Scale(_value) < Scale(threshold) ? 1 : 0) == ConstantTable.GetInt(51874);
                }
                // A rule with a different name returns a table-fixed result, whatever the
                // threshold.
                return ConstantTable.GetInt(51878) != 0;
            }
        }
    }
}
