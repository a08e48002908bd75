/*
 * Holds a queue's distribution algorithm as a DistAlgoEnum value parsed from its text code,
 * together with a free-text description; the static factory only forwards to the constructor.
 */
using System;
using Analytics;

namespace Fensatix.Interact.Data
{
    public class QueueDistAlgo
    {
        private DistAlgoEnum _distAlgoType;
        private string _distAlgoDescription;

        public DistAlgoEnum DistAlgoType { get => _distAlgoType; set => _distAlgoType = value; }
        public string DistAlgoDescription { get => _distAlgoDescription; private set => _distAlgoDescription = value; }

        public QueueDistAlgo(string algoStr, string algoDesc, string three)
        {
            // Trimming first lets padded input such as " 2 " still match; a null algoStr throws
            // here, before the description is set.
            ConstructFromText(algoStr.Trim());

            DistAlgoDescription = algoDesc;
        }

        public static QueueDistAlgo createQueueDistAlgo(string algoStr, string algoDesc, string three)
        {
            return new QueueDistAlgo(algoStr, algoDesc, three);
        }

        private void ConstructFromText(string text)
        {
            // Only these four exact strings are parsed, so "02", "4" or an empty string falls
            // through to DistAlgoNone.
            if (text == "0" || text == "1" || text == "2" || text == "3")
            {
                DistAlgoType = (DistAlgoEnum)int.Parse(text);
            }
            else
            {
                DistAlgoType = DistAlgoEnum.DistAlgoNone;
            }
        }
    }
}
