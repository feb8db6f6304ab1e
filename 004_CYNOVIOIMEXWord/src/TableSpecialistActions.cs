/*
 * Turns one action into a row of cell texts for a Word table, with one entry per configured fixed
 * column, and supplies the default fixed column order. Each column name is compared through
 * gb.Cmds.EqualsOneOf against a list of ids, and a match formats one action property through IWH.
 * Actions have no period-dependent data. IsColumnPeriodDependent answers false for every column,
 * GetValues reads only the fixed columns and never uses aColumnsPer or aPeriods, and the default
 * per-period assignment stays empty.
 */
using System;
using System.Security.Cryptography;
using System.Collections.Generic;

using CYNOVIO.Data;
using CYNOVIO.Utils.Np;

#pragma warning disable CS8625 // Cannot convert null literal to non-nullable reference type.

namespace CYNOVIO.IMEX.Word
{
    public class TableSpecialistActions : TableSpecialistBase
    {
        /// <summary>
        /// Answers false whatever the column, so no action column is repeated per period.
        /// </summary>
        protected override bool IsColumnPeriodDependent(string sColumn)
        {
            return false;
        }

        /// <summary>
        /// Returns null when oActionObj is not an Action. Otherwise it returns one entry per fixed
        /// column, in column order, so a null or empty aColumnsFix yields an empty list rather than
        /// null.
        /// </summary>
        public override List<FString> GetValues(Dictionary<int, string> aColumnsFix, Dictionary<int, string> aColumnsPer, object oActionObj, PeriodList aPeriods)
        {
            // The as cast gives null for any other type, and that leads to the null return.
            CYNOVIO.Data.Action oAction = oActionObj as CYNOVIO.Data.Action;
            List<FString> t_aStrs = null;
            if (oAction != null)
            {
                t_aStrs = new List<FString>();
                // fixed columns.
                if (aColumnsFix?.Count > 0)
                {
                    // Reads keys 0 to Count-1 by index, so aColumnsFix must use consecutive keys
                    // starting at 0, as GenerateDefaultColumnAssignment produces them. A gap makes
                    // the dictionary lookup throw KeyNotFoundException.
                    for (int i = 0; i < aColumnsFix.Count; i++)
                    {
                        // Stays null when no branch matches, so a column matched by nothing and a
                        // column _LeaveColumn accepts both add a null entry, and the later cells
                        // keep their positions.
                        FString? s = null;
                        string t_sColumn = aColumnsFix[i];
                        if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnName))
                        {
                            s = IWH._ToString(oAction.Name);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnResult))
                        {
                            s = IWH._ToString(oAction.Result);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnApproach))
                        {
                            // The approach column is filled from Procedure, the effect column
                            // below from Impact and the status column from State.
                            s = IWH._ToString(oAction.Procedure);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnDuration))
                        {
                            // Duration is the only property formatted with an extra argument,
                            // id.nnMonths.
                            s = IWH._ToString(oAction.Duration, id.nnMonths);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnStart))
                        {
                            s = IWH._ToString(oAction.StartDate);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnEffect))
                        {
                            s = IWH._ToString(oAction.Impact);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnResources))
                        {
                            s = IWH._ToString(oAction.Resources);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnStatus))
                        {
                            s = IWH._ToString(oAction.State);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnEffort))
                        {
                            s = IWH._ToString(oAction.Effort);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnBenefit))
                        {
                            s = IWH._ToString(oAction.Benefit);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnArchived))
                        {
                            s = IWH._ToString(oAction.Archived);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnChallenge))
                        {
                            s = IWH._ToString(oAction.Challenge);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnCommissionedBy))
                        {
                            s = IWH._ToString(oAction.CommissionedBy);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnProjectLeader))
                        {
                            s = IWH._ToString(oAction.ProjectLeader);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnResourcesExt))
                        {
                            s = IWH._ToString(oAction.ResourcesExt);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnDueDates))
                        {
                            s = IWH._ToString(oAction.DueDates);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnReviewPos))
                        {
                            s = IWH._ToString(oAction.ReviewPos);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnReviewNeg))
                        {
                            s = IWH._ToString(oAction.ReviewNeg);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnLessonsLearned))
                        {
                            s = IWH._ToString(oAction.LessonsLearned);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnRework))
                        {
                            s = IWH._ToString(oAction.Rework);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnRemarks))
                        {
                            s = IWH._ToString(oAction.Remarks);
                        }
                        else if (gb.Cmds.EqualsOneOf(t_sColumn, id.ColumnFactors))
                        {
                            // Joins the logical IDs of the referenced factors with ", ", e.g.
                            // factors with IDs F1 and F2 give "F1, F2".
                            String t_sFactorsCSV = "";
                            FactorList? t_fl = oAction.ReferenceFactors;
                            if (t_fl != null && t_fl.Count > 0)
                            {
                                for (int j = 0; j < t_fl.Count; j++)
                                {
                                    Factor? t_fu = t_fl[j] as Factor;
                                    if (j > 0)
                                    {
                                        t_sFactorsCSV += ", ";
                                    }
                                    t_sFactorsCSV += t_fu.LogicalID;
                                }
                            }
                            // With no referenced factors the text stays empty, and the cell stays
                            // null rather than becoming an empty string.
                            if (t_sFactorsCSV != "")
                            {
                                s = t_sFactorsCSV;
                            }
                        }
                        else if (_LeaveColumn(t_sColumn))
                        {
                            // Gives the same null cell as a column that matches no branch.
                            s = null;
                        }
                        // add string.
                        t_aStrs.Add(s);
                    }
                }
            }
            return t_aStrs;
        }
        /// <summary>
        /// Fills slot 0 of both lists, so each list must already hold an element at index 0;
        /// assigning index 0 of an empty List throws ArgumentOutOfRangeException. The fixed
        /// dictionary gets 21 columns under keys 0 to 20, and the per-period dictionary stays
        /// empty.
        /// </summary>
        protected override void GenerateDefaultColumnAssignment(ref List<Dictionary<int, string>> raaColumnAssignmentFix, ref List<Dictionary<int, string>> raaColumnAssignmentPer)
        {
            raaColumnAssignmentFix[0] = new Dictionary<int, string>();
            raaColumnAssignmentPer[0] = new Dictionary<int, string>();
            int i = 0;
            // The order of these lines is the default column order of the table. The benefit
            // column is handled by GetValues but is not part of this default set.
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnName];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnArchived];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnResult];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnApproach];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnDuration];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnStart];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnEffect];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnResources];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnResourcesExt];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnStatus];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnEffort];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnChallenge];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnCommissionedBy];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnProjectLeader];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnDueDates];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnReviewPos];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnReviewNeg];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnLessonsLearned];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnRework];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnRemarks];
            raaColumnAssignmentFix[0][i++] = gb.Cmds[id.ColumnFactors];
            i = 0;
        }
    }
}
