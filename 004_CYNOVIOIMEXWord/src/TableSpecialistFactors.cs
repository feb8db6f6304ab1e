/*
 * Turns one factor into a row of cell texts. The row starts with one entry per fixed column,
 * followed, for each period in aPeriods, by one entry per period-dependent column. Period cells
 * come from the factor's extension for that period, the extension's QQS record and the working
 * project's influence matrix for that period. A missing source leaves its cells null, except the
 * active column, which then reads false. GenerateDefaultColumnAssignment supplies 2 fixed and 29
 * period columns, and IsColumnPeriodDependent tells which columns belong with the periods.
 */
using System.Security.Cryptography;
using System.Collections.Generic;

using CYNOVIO.Data;
using CYNOVIO.Utils.Np;

#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.

namespace CYNOVIO.IMEX.Word
{
    public class TableSpecialistFactors : TableSpecialistBase
    {
        /// <summary>
        /// Every column counts as period-dependent, unknown ones included, except the ID, name and
        /// interpretation-timeline columns, which give false.
        /// </summary>
        protected override bool IsColumnPeriodDependent(string sColumn)
        {
            bool ret = true;
            if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnID) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnName) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnIntpnTimeline))
                ret = false;
            return ret;
        }

        /// <summary>
        /// Returns null when oFactorObj is not a Factor. Otherwise the list holds the fixed count
        /// plus the period count times the per-period column count, e.g. 2 fixed and 29 period
        /// columns over 3 periods give 2 + 3 * 29 = 89 entries. A null or empty aColumnsPer leaves
        /// only the fixed entries.
        /// </summary>
        public override List<FString> GetValues(Dictionary<int, string> aColumnsFix, Dictionary<int, string> aColumnsPer, object oFactorObj, PeriodList aPeriods)
        {
            // A non-Factor argument gives null through the as cast, and that leads to the null
            // return.
            Factor oFactor = oFactorObj as Factor;
            List<FString> t_aStrs = null;
            if (oFactor != null)
            {
                t_aStrs = new List<FString>();
                // fixed columns.
                if (aColumnsFix?.Count > 0)
                {
                    // Indexes aColumnsFix by 0 to Count-1, so its keys must run consecutively from
                    // 0, or the lookup throws KeyNotFoundException.
                    for (int i = 0; i < aColumnsFix.Count; i++)
                    {
                        // Null unless a branch below matches, so every column, known or not, still
                        // adds exactly one entry.
                        FString? s = null;
                        string t_sColumn = aColumnsFix[i];
                        if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnID))
                        {
                            s = oFactor.LogicalID;
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnName))
                        {
                            // A missing name becomes an empty string, while the ID is taken as it
                            // stands.
                            s = oFactor.Name ?? "";
                        }
                        else if (_LeaveColumn(t_sColumn))
                        {
                            s = null;
                        }
                        // add string.
                        t_aStrs.Add(s);
                    }
                }
                // cycle-dependent columns.
                foreach (Period pr in aPeriods)
                {
                    // Tested inside the period loop, so with no period columns nothing is added,
                    // however many periods there are.
                    if (aColumnsPer?.Count > 0)
                    {
                        // The extension, QQS record and influence matrix are looked up once per
                        // period and shared by all of that period's columns; the QQS record is
                        // null whenever the extension is.
                        FactorExtension? t_fu = oFactor.ExtensionForPeriod(pr, true);
                        QQSRecord? t_aQQS = t_fu?.QQS;
                        // The matrix is fetched independently of the extension but only read
                        // inside the t_fu != null block, so system columns stay null for a period
                        // without an extension.
                        InfluenceMatrix? t_im = oFactor.WorkingProject.InfluencesForPeriod(pr);
                        // aColumnsPer is read by index as well, so it needs the same consecutive
                        // keys starting at 0.
                        for (int i = 0; i < aColumnsPer.Count; i++)
                        {
                            FString? s = null;
                            string t_sColumn = aColumnsPer[i];
                            // Without an extension for the period, every cell of that period stays
                            // null, apart from the active column handled after this block.
                            if (t_fu != null)
                            {
                                if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnActive))
                                {
                                    // The active cell is set again after this block, and that
                                    // later step also covers the case without an extension.
                                    s = IWH._ToString(t_fu?.IsActive == true);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnDef))
                                {
                                    // Definition and interpretation timeline come from the
                                    // period's extension, so they can differ between periods even
                                    // though the timeline column is not reported as
                                    // period-dependent.
                                    s = IWH._ToString(t_fu.Definition);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnIntpnTimeline))
                                {
                                    s = IWH._ToString(t_fu.InterpretationTimeline);
                                }
                                else
                                {
                                    // Each of the quantity, quality and systematics groups checks
                                    // its own Used flag. When the flag is off, question and
                                    // justification cells get FString.Empty and the other cells
                                    // get "", so the cell is empty but not null.
                                    if (t_aQQS != null)
                                    {
                                        // detailed.
                                        if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnQsn))
                                        {
                                            s = t_aQQS.QuantityUsed ? IWH._ToString(t_aQQS.QuantityQuestion) : FString.Empty;
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnAsIs))
                                        {
                                            // As-is and to-be values are formatted with a "%"
                                            // argument.
                                            s = t_aQQS.QuantityUsed ? IWH._ToString(t_aQQS.QuantityAsIs, "%") : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnToBe))
                                        {
                                            s = t_aQQS.QuantityUsed ? IWH._ToString(t_aQQS.QuantityToBe, "%") : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnJstfn))
                                        {
                                            s = t_aQQS.QuantityUsed ? IWH._ToString(t_aQQS.QuantityJustification) : FString.Empty;
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnRating))
                                        {
                                            // Rating and development-goal cells go through
                                            // PreparePicture rather than _ToString.
                                            s = t_aQQS.QuantityUsed ? IWH.PreparePicture(t_aQQS.QuantityRating) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnGoal))
                                        {
                                            s = t_aQQS.QuantityUsed ? IWH.PreparePicture(t_aQQS.QuantityDevelopmentGoal) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQnVotes))
                                        {
                                            // Votes come from a method call on the record, not
                                            // from a stored field.
                                            s = t_aQQS.QuantityUsed ? IWH._ToString(t_aQQS.QuantityVotes()) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlQsn))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH._ToString(t_aQQS.QualityQuestion) : FString.Empty;
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlAsIs))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH._ToString(t_aQQS.QualityAsIs, "%") : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlToBe))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH._ToString(t_aQQS.QualityToBe, "%") : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlJstfn))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH._ToString(t_aQQS.QualityJustification) : FString.Empty;
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlRating))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH.PreparePicture(t_aQQS.QualityRating) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlGoal))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH.PreparePicture(t_aQQS.QualityDevelopmentGoal) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQlVotes))
                                        {
                                            s = t_aQQS.QualityUsed ? IWH._ToString(t_aQQS.QualityVotes()) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyQsn))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH._ToString(t_aQQS.SystematicsQuestion) : FString.Empty;
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyAsIs))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH._ToString(t_aQQS.SystematicsAsIs, "%") : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyToBe))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH._ToString(t_aQQS.SystematicsToBe, "%") : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyJstfn))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH._ToString(t_aQQS.SystematicsJustification) : FString.Empty;
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyRating))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH.PreparePicture(t_aQQS.SystematicsRating) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyGoal))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH.PreparePicture(t_aQQS.SystematicsDevelopmentGoal) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSyVotes))
                                        {
                                            s = t_aQQS.SystematicsUsed ? IWH._ToString(t_aQQS.SystematicsVotes()) : "";
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQQSMeanValue))
                                        {
                                            // The three-group mean is shown when any of the three
                                            // groups is used and calls AverageAsIs(false). The
                                            // next mean covers only quantity and quality: it is
                                            // shown when either of those two is used and calls
                                            // AverageAsIs(true).
                                            s = ((t_aQQS.QuantityUsed || t_aQQS.QualityUsed || t_aQQS.SystematicsUsed) ? IWH._ToString(t_aQQS.AverageAsIs(false), "%", 1) : "");
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnQQMeanValue))
                                        {
                                            s = ((t_aQQS.QuantityUsed || t_aQQS.QualityUsed) ? IWH._ToString(t_aQQS.AverageAsIs(true), "%", 1) : "");
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnGesIntpn))
                                        {
                                            // The overall interpretation is gated by no Used flag
                                            // and is written whenever the QQS record exists.
                                            s = IWH._ToString(t_aQQS.OverallInterpretation);
                                        }
                                    }
                                    // Tested after the QQS block, not inside its else chain, so a
                                    // system column still gets its value when the QQS record is
                                    // null.
                                    if (t_im != null)
                                    {
                                        // system.
                                        if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnActiveSum))
                                        {
                                            int iActiveSum = t_im.ActiveSum(oFactor);
                                            // DH.INVALID_INT marks a sum without a value, which
                                            // becomes an empty cell instead of a printed number.
                                            s = (iActiveSum != DH.INVALID_INT ? IWH._ToString(iActiveSum) : "");
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnPassiveSum))
                                        {
                                            int iPassiveSum = t_im.PassiveSum(oFactor);
                                            s = (iPassiveSum != DH.INVALID_INT ? IWH._ToString(iPassiveSum) : "");
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnRelativeInfluence))
                                        {
                                            double dRelativeInfluence = t_im.ActiveSumRelative(oFactor);
                                            // The relative share is multiplied by 100 before
                                            // formatting with "%", e.g. 0.125 becomes 12.5;
                                            // DH.INVALID_DOUBLE gives an empty cell.
                                            s = (dRelativeInfluence != DH.INVALID_DOUBLE ? IWH._ToString(dRelativeInfluence * 100, "%", 2) : "");
                                        }
                                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnControllability))
                                        {
                                            double dControllability = t_im.Controllability(oFactor);
                                            // Controllability is passed with 2 as its second
                                            // argument and no "%", and DH.INVALID_DOUBLE again
                                            // gives an empty cell.
                                            s = (dControllability != DH.INVALID_DOUBLE ? IWH._ToString(dControllability, 2) : "");
                                        }
                                    }
                                }
                            }
                            // Runs whether or not the extension exists, so the active cell is
                            // always set. It is true only when the extension exists and IsActive
                            // is true.
                            if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnActive))
                            {
                                s = IWH._ToString(t_fu?.IsActive == true);
                            }
                            else if (_LeaveColumn(t_sColumn))
                            {
                                s = null;
                            }
                            // add string.
                            t_aStrs.Add(s);
                        }
                    }
                }
            }
            return t_aStrs;
        }
        /// <summary>
        /// Fills slot 0 of both lists, which must already hold an element at index 0. Keys restart
        /// at 0 for the per-period dictionary, giving fixed keys 0 to 1 and period keys 0 to 28 in
        /// the order listed.
        /// </summary>
        protected override void GenerateDefaultColumnAssignment(ref List<Dictionary<int, string>> raaColumnAssignmentFix, ref List<Dictionary<int, string>> raaColumnAssignmentPer)
        {
            raaColumnAssignmentFix[0] = new Dictionary<int, string>();
            raaColumnAssignmentPer[0] = new Dictionary<int, string>();
            int i = 0;
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnID];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnName];
            i = 0;
            // The active and interpretation-timeline columns are read by GetValues but are not
            // listed in this default set.
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnDef];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnQsn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnAsIs];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnToBe];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnJstfn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnRating];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnGoal];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQnVotes];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlQsn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlAsIs];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlToBe];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlJstfn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlRating];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlGoal];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQlVotes];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyQsn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyAsIs];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyToBe];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyJstfn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyRating];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyGoal];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnSyVotes];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQQSMeanValue];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnQQMeanValue];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnGesIntpn];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnActiveSum];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnPassiveSum];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnRelativeInfluence];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnControllability];
        }
    }
}
