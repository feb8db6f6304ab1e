/*
 * Turns one indicator into a row of cell texts for a Word table. Each fixed column adds one entry
 * taken from the indicator itself; then, for each period, each period column adds one entry taken
 * from the indicator's extension for that period. IsColumnPeriodDependent marks the six
 * indicator-level columns as not period-dependent, matching the fixed default set.
 * GenerateDefaultColumnAssignment supplies 6 fixed and 7 period columns. A missing extension
 * leaves a period's cells null, except the active column, which reads false.
 */
using System.Security.Cryptography;
using System.Collections.Generic;

using CYNOVIO.Data;
using CYNOVIO.Utils.Np;

#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.

namespace CYNOVIO.IMEX.Word
{
    public class TableSpecialistIndicators : TableSpecialistBase
    {
        /// <summary>
        /// False for the name, definition, interpretation, source, unit and factor columns; true
        /// for every other column, unknown ones included.
        /// </summary>
        protected override bool IsColumnPeriodDependent(string sColumn)
        {
            bool ret = true;
            if (gb.Cmds.EqualsOneOf(sColumn, id.ColumnName) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnDef) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnIntpn) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnSource) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnUnit) ||
                gb.Cmds.EqualsOneOf(sColumn, id.ColumnFactor))
                ret = false;
            return ret;
        }

        /// <summary>
        /// Returns null for a non-Indicator argument. Otherwise it returns the fixed count plus the
        /// periods times the period count, e.g. the default 6 fixed and 7 period columns over 2
        /// periods give 6 + 2 * 7 = 20 entries. aPeriods must not be null, since it is enumerated
        /// even when there are no period columns.
        /// </summary>
        public override List<FString> GetValues(Dictionary<int, string> aColumnsFix, Dictionary<int, string> aColumnsPer, object oIndicatorObj, PeriodList aPeriods)
        {
            Indicator? t_ir = oIndicatorObj as Indicator;
            List<FString> t_aStrs = null;
            if (t_ir != null)
            {
                t_aStrs = new List<FString>();
                // fixed columns.
                if (aColumnsFix?.Count > 0)
                {
                    // The keys of aColumnsFix must run from 0 to Count-1 without gaps, because
                    // they are read by index.
                    for (int i = 0; i < aColumnsFix.Count; i++)
                    {
                        // A column that matches nothing leaves null, so each column still adds one
                        // entry and later cells stay aligned.
                        FString? s = null;
                        string t_sColumn = aColumnsFix[i];
                        if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnName))
                        {
                            // A null name, source or unit becomes an empty string, while
                            // definition and interpretation go through _ToString.
                            s = t_ir.Name ?? "";
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnDef))
                        {
                            s = IWH._ToString(t_ir.Definition);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnIntpn))
                        {
                            s = IWH._ToString(t_ir.Interpretation);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnSource))
                        {
                            s = t_ir.Source ?? "";
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnUnit))
                        {
                            s = t_ir.Units ?? "";
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnFactor))
                        {
                            // Without a reference factor the cell shows "-" instead of a logical
                            // ID.
                            s = (t_ir.ReferenceFactor != null ? t_ir.ReferenceFactor.LogicalID : "-");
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
                    // Tested inside the period loop, so with no period columns no period entries
                    // are added.
                    if (aColumnsPer?.Count > 0)
                    {
                        // Looked up once per period and shared by all of that period's columns.
                        IndicatorExtension? t_id = t_ir.ExtensionForPeriod(pr, true);
                        for (int i = 0; i < aColumnsPer.Count; i++)
                        {
                            FString? s = null;
                            string t_sColumn = aColumnsPer[i];
                            if (t_id != null)
                            {
                                if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnGoodFrom))
                                {
                                    s = IWH._ToString(t_id.RangeGoodFrom);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnGoodTo))
                                {
                                    s = IWH._ToString(t_id.RangeGoodTo);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnAverageFrom))
                                {
                                    // The average columns read the RangeMedium bounds.
                                    s = IWH._ToString(t_id.RangeMediumFrom);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnAverageTo))
                                {
                                    s = IWH._ToString(t_id.RangeMediumTo);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnAsIs))
                                {
                                    s = IWH._ToString(t_id.ValueAsIs);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnToBe))
                                {
                                    s = IWH._ToString(t_id.ValueToBe);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnGoal))
                                {
                                    // Goal and rating cells are passed through PreparePicture
                                    // instead of _ToString.
                                    s = IWH.PreparePicture(t_id.DevelopmentGoal);
                                }
                                else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnRating))
                                {
                                    s = IWH.PreparePicture(t_id.Rating);
                                }
                            }
                            // Runs even when the extension is null, so the active cell is always
                            // set. It is true only when the extension exists and IsActive is true.
                            if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnActive))
                            {
                                s = IWH._ToString(t_id?.IsActive == true);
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
        /// Fills slot 0 of each list, which must already exist. Keys restart at 0 for the period
        /// dictionary, so fixed keys run 0 to 5 and period keys 0 to 6.
        /// </summary>
        protected override void GenerateDefaultColumnAssignment(ref List<Dictionary<int, string>> raaColumnAssignmentFix, ref List<Dictionary<int, string>> raaColumnAssignmentPer)
        {
            raaColumnAssignmentFix[0] = new Dictionary<int, string>();
            raaColumnAssignmentPer[0] = new Dictionary<int, string>();
            int i = 0;
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnName];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnDef];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnIntpn];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnSource];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnUnit];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnFactor];
            i = 0;
            // The rating and active columns are read by GetValues but are not in this default
            // period set.
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnGoodFrom];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnGoodTo];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnAverageFrom];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnAverageTo];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnAsIs];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnToBe];
            raaColumnAssignmentPer[0][i++] = gb.Cmds[id.ColumnGoal];
        }
    }
}
