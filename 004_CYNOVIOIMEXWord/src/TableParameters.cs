/*
 * Holds the settings for one table: a period and period count, a formatting flag, up to three
 * column collections, a factor type, a factor list and an active-state filter, plus a line total
 * derived from the collections.
 */
using System.Security.Cryptography;
using System.Collections.Generic;

using CYNOVIO.Data;
using CYNOVIO.Utils.Np;

#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.

namespace CYNOVIO.IMEX.Word
{
    public class TableParameters
    {
        public Period Period = null;
        public int PeriodCount = 0;
        public bool Formatted = false;
        private const int ciColumnColls = 3;
        /// <summary>
        /// Three slots, each null until filled; MaximumLines skips any slot that is still null.
        /// </summary>
        public List<List<string>>[] ColumnsColls = new List<List<string>>[ciColumnColls] { null, null, null };
        public FactorType FactorTypes = 0;
        public FactorList Factors = null;
        public ActiveStateSelectionType ActivesSelection = ActiveStateSelectionType.ALL;
        public int MaximumLines
        {
            get
            {
                // Adds up the entry counts of the non-null slots, e.g. slots holding 4 lists, null
                // and 2 lists give 6.
                int iLines = 0;
                for (int i = 0; i < ciColumnColls; i++)
                {
                    if (ColumnsColls[i] != null)
                    {
                        iLines += ColumnsColls[i].Count;
                    }
                }
                return iLines;
            }
        }
    }
}
