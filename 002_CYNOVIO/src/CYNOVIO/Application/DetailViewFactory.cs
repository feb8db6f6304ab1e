/*
 * Builds one ProcessStepView per ProcessStep, caches it, and lets callers switch the project of
 * every cached view at once. CreateProcessStepView builds a view on the first request for a step.
 * It adds that step's tabs through AddTab, each with a caption, a tab ID, a boolean flag, a view
 * type and an argument array, then docks the view to fill and stores it in a static Hashtable.
 * Later requests for the same step return the stored object. The WorkingProject setter walks the
 * same table, so it reaches only views already created.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using CYNOVIO.Data;
using CYNOVIO.ComponentDefs;
using CYNOVIO.GUI;
using CYNOVIO.Views;

using WELVAVEX.Configuration;
 

namespace CYNOVIO.Application
{
    /// <summary>
    /// Helper class for creating components in the application
    /// </summary>
    [ComVisible(true)]
    public class DetailViewFactory
    {
        /// <summary>
        /// Provides a temporary storage of created views to avoid regeneration of windows
        /// </summary>
        private static Hashtable s_aDetailViews    = null;

        /// <summary>
        /// Class Constructor
        /// </summary>
        static DetailViewFactory()
        {
            // Created in the static constructor, so the table exists before any static member
            // runs; this is why CreateProcessStepView uses it without a null check.
            s_aDetailViews = new Hashtable();
        }

        /// <summary>
        /// Sets the working project for all views
        /// </summary>
        public static Project WorkingProject
        {
            // Write-only: there is no getter, so callers cannot read the current project back from
            // here.
            set
            {
                // With no views created yet the loop is skipped and the value is not kept, so a
                // view created afterwards gets the project passed to CreateProcessStepView rather
                // than this one.
                if (s_aDetailViews != null && s_aDetailViews.Count > 0)
                {
                    // Every stored value is put there by CreateProcessStepView as a
                    // ProcessStepView, so the cast holds, and each view receives the same project
                    // instance.
                    foreach (Object oView in s_aDetailViews.Values)
                    {
                        ((ProcessStepView)oView).WorkingProject = value;
                    }
                }
            }
        }

        /// <summary>
        /// Creates all the detail view windows for each process step
        /// </summary>
        /// <param name="eStep"></param>
        /// <param name="oPrj"></param>
        public static ProcessStepView CreateProcessStepView(ProcessStep eStep, Project oPrj)
        {
            ProcessStepView oView = null;
            // The table is keyed by the boxed step value, and equal enum values match, so one view
            // exists per step. On a hit, oPrj is not used: the cached view keeps whatever project
            // it already had, and a different project must be pushed through WorkingProject.
            if (s_aDetailViews.Contains(eStep) == false)
            {
                oView = new ProcessStepView(eStep, oPrj);
                // A step value with no case here passes through the switch untouched, so it still
                // yields a view with no tabs, which is docked and cached like the others.
                switch (eStep)
                {
                    case ProcessStep.STEP1:

                        //Project Structure
                        oView.AddTab(LocalizedStrings.Step1QuestionsTabCaption, TabIDType.Project, true, typeof(DVQuestions3), new Object[] { "P140", "y%25", "y%25", "y%25", "y%25" });

                        //Problem Perimeter
                        oView.AddTab(LocalizedStrings.Step1FactorTwoTabCaption, TabIDType.Problem, true, typeof(DVFactorList), new Object[] { FactorType.GP });
                        oView.AddTab(LocalizedStrings.Step1FactorFourTabCaption, TabIDType.Solution, true, typeof(DVFactorList), new Object[] { FactorType.GE });
                        break;

                    case ProcessStep.STEP2:

                        //Area of protection
                        oView.AddTab(LocalizedStrings.Step2FactorEightTabCaption, TabIDType.AreaOfProtection, true, typeof(DVFactorList), new Object[] { FactorType.HK });

                        //Risk sources
                        oView.AddTab(LocalizedStrings.Step2FactorSixteenTabCaption, TabIDType.RiskSources, true, typeof(DVFactorList), new Object[] { FactorType.SK });
                        oView.AddTab(LocalizedStrings.Step2FactorThirtyTwoTabCaption, TabIDType.Externals, true, typeof(DVFactorList), new Object[] { FactorType.BK });
                        // The combined tab passes all three factor types from the tabs above, and
                        // it is the one tab in this step created with the flag set to false.
                        oView.AddTab(LocalizedStrings.Step2CombinedFactorsTabCaption, TabIDType.WHAT, false, typeof(DVFactorList), new Object[] { FactorType.HK, FactorType.SK, FactorType.BK });
                        break;

                    case ProcessStep.STEP3:

                        //QQS
                        oView.AddTab(LocalizedStrings.Step3QqsListTabCaption, TabIDType.QQSList, true, typeof(DVQQSList), new Object[] { });
                        break;

                    case ProcessStep.STEP4:

                        //Indicator assignment
                        oView.AddTab(LocalizedStrings.Step4IndicatorAssignmentTabCaption, TabIDType.IndicatorAssignment, true, typeof(DVIndicatorAssignment), new Object[] { });

                        //Indicator list
                        oView.AddTab(LocalizedStrings.IndicatorListTabCaption, TabIDType.IndicatorList, true, typeof(DVIndicatorList), new Object[] { });
                        break;

                    case ProcessStep.STEP5:

                        //Impact matrix
                        oView.AddTab(LocalizedStrings.ImpactMatrixTabCaption, TabIDType.ImpactMatrix, true, typeof(DVImpactMatrix), new Object[] { });

                        //Delay matrix
                        oView.AddTab(LocalizedStrings.DelayMatrixTabCaption, TabIDType.DelayMatrix, true, typeof(DVDelayMatrix), new Object[] { });
                        break;

                    case ProcessStep.STEP6:

                        //List
                        oView.AddTab(LocalizedStrings.AnalysisQqsListTabCaption, TabIDType.AnalysisList, true, typeof(DVAnalysisQQSList), new Object[] { });
                        
						//Portfolio
                        oView.AddTab(LocalizedStrings.AnalysisQqsPortfolioTabCaption, TabIDType.AnalysisQQSPortfolio, true, typeof(DVAnalysisQQSPortfolio), new Object[] { });

                        //Bar chart
                        oView.AddTab(LocalizedStrings.AnalysisQqsBarTabCaption, TabIDType.AnalysisQQSBar, true, typeof(DVAnalysisQQSBar), new Object[] { });

                        //DE Profile chart
                        oView.AddTab(LocalizedStrings.AnalysisQqsProfileTabCaption, TabIDType.AnalysisQQSProfile, true, typeof(DVAnalysisQQSProfile), new Object[] { });

                        //DDE Profile chart
                        if (Config.ExpertMode.ShowPotentialChart)
                        {
                            // Config.ExpertMode flags are read once, when the step's view is first
                            // built; changing them later does not add this tab to, or remove it
                            // from, an already cached view.
                            oView.AddTab(LocalizedStrings.AnalysisQqsPotentialTabCaption, TabIDType.AnalysisQQSPotential, true, typeof(DVAnalysisQQSPotential), new Object[] { });
                        }

						 //Timeline
                        oView.AddTab(LocalizedStrings.AnalysisTimelineTabCaption, TabIDType.AnalysisTimeline, true, typeof(DVAnalysisTimeline), new Object[] { });
						
                        //Impact List
                        oView.AddTab(LocalizedStrings.AnalysisImpactListTabCaption, TabIDType.AnalysisImpactList, true, typeof(DVAnalysisImpactList), new Object[] { });

                        //SensitivityAnalysis
                        oView.AddTab(LocalizedStrings.AnalysisSensitivityTabCaption, TabIDType.AnalysisSensitivity, true, typeof(DVAnalysisSensitivity), new Object[] { });

                        //Impact chart
                        oView.AddTab(LocalizedStrings.AnalysisImpactNetTabCaption, TabIDType.AnalysisImpactNet, true, typeof(DVAnalysisImpactNet), new Object[] { });

                        //Bubble chart
                        oView.AddTab(LocalizedStrings.AnalysisPotentialPortfolioTabCaption, TabIDType.AnalysisPotentialPortfolio, true, typeof(DVAnalysisPotentialPortfolio), new Object[] { });

                        //Other
                        oView.AddTab(LocalizedStrings.AnalysisOtherReportsTabCaption, TabIDType.AnalysisOtherReports, true, typeof(DVAnalysisOtherReports), new Object[] { });
                        break;

                    case ProcessStep.STEP7:

                        //Action assignment
                        if (Config.ExpertMode.ShowActionAssignmentTab)
                        {
                            // Uses the same one-time check as the potential chart tab in STEP6;
                            // the action list tab below is added whether or not this one is.
                            oView.AddTab(LocalizedStrings.ActionAssignmentTabCaption, TabIDType.ActionAssignment, true, typeof(DVActionAssignment), new Object[] { });
                        }

                        //Action list
                        oView.AddTab(LocalizedStrings.IndicatorListTabCaption, TabIDType.ActionList, true, typeof(DVActionList), new Object[] { });
                        break;

                    case ProcessStep.STEP8:

                        //Definition
                        oView.AddTab(LocalizedStrings.Step8Questions1TabCaption, TabIDType.Definition, true, typeof(DVQuestions3), new Object[] { "P130", "wP54", "w%80", "w%20" });

                        //Area of responsibility
                        oView.AddTab(LocalizedStrings.Step8Questions2TabCaption, TabIDType.AreaOfResponsibility, true, typeof(DVQuestions3), new Object[] { "P170", "w%50", "w%50" });

                        //Revision
                        oView.AddTab(LocalizedStrings.Step8Questions3TabCaption, TabIDType.Revision, true, typeof(DVQuestions3), new Object[] { "P170", "w%33", "w%33", "w%34" });

                        //Acceptable levels of risk
                        oView.AddTab(LocalizedStrings.Step8Questions4TabCaption, TabIDType.ControlConsequence, true, typeof(DVQuestions3), new Object[] { "P170", "w%100" });

                        //Comprehensive Risk
                        oView.AddTab(LocalizedStrings.Step8Questions5TabCaption, TabIDType.MaximumConsequence, true, typeof(DVQuestions3), new Object[] { "P170", "w%100" });

                        //Process documentation
                        oView.AddTab(LocalizedStrings.ProcessDocumentationTabCaption, TabIDType.Documentation, true, typeof(DVProcessDocumentation), new Object[] { });

                        //Content
                        oView.AddTab(LocalizedStrings.ContentsTabCaption, TabIDType.Library, true, typeof(DVContents), new Object[] { });
                        break;

                }

                // Set before caching, so a view returned from the cache branch already carries
                // this docking.
                oView.Dock = DockStyle.Fill;

                // The Contains check above keeps Add from meeting an existing key, on which
                // Hashtable.Add would throw.
                s_aDetailViews.Add(eStep, oView);
            }
            else
            {
                // The as-cast could yield null only if a stored value were not a ProcessStepView;
                // every value added above is one.
                oView = s_aDetailViews[eStep] as ProcessStepView;
            }

            return oView;
        }
    }
}
