using System.Windows.Forms;
using System.Runtime.InteropServices;

using CYNOVIO.Data;
using CYNOVIO.Controls;
using CYNOVIO.Application;
using CYNOVIO.ComponentDefs;

namespace CYNOVIO.Application
{
	/// <summary>
	/// Implements the navigation controller for the ICTB.
	/// </summary>
	[ComVisible(true)]
		public class NavigationController
		{
			#region Member variables
			/// <summary>
			/// The currently displayed step.
			/// </summary>
			protected ProcessStep m_eCurrentStep = ProcessStep.UNDEFINED;
			/// <summary>
			/// The panel containing the IfcNavbarControl.
			/// </summary>
			protected CYNOVIO_Panel m_oNavPanel = null;
			#endregion

			#region Interface

			/// <summary>
			/// The panel containing the IfcNavbarControl.
			/// </summary>
			public CYNOVIO_Panel NavPanel
			{
				get
				{
					return m_oNavPanel;
				}
				set
				{
					if (m_oNavPanel != null)
					{
						m_oNavPanel.Controls.Clear();
					}
					m_oNavPanel = value;
				}
			}

			/// <summary>
			/// Returns the Visibility of the navigation panel.
			/// </summary>
			public bool Visible
			{
				get
				{
					return m_oNavPanel.Visible;
				}
			}

			/// <summary>
			/// Returns the IfcNavbarControl, if one is present.
			/// </summary>
			public IfcNavBarControl NavBarControl
			{
				get
				{
					IfcNavBarControl oNavBarControl = null;
					if (m_oNavPanel != null && m_oNavPanel.Controls != null && m_oNavPanel.Controls.Count > 0)
					{
						// Only the first child of the panel is taken as the nav bar; any other
						// control placed first makes this return null.
						oNavBarControl = m_oNavPanel.Controls[0] as IfcNavBarControl;
					}
					return oNavBarControl;
				}
			}

			/// <summary>
			/// Returns the current step.
			/// </summary>
			public ProcessStep CurrentStep
			{
				get
				{
					return m_eCurrentStep;
				}
			}

			/// <summary>
			/// Returns the current tab, or 0 if no tab is selected.
			/// </summary>
			public TabIDType CurrentTab
			{
				get
				{
					return AppState.DetailController.CurrentTab;
				}
			}

			/// <summary>
			/// Returns whether the navigation panel is enabled or not.
			/// </summary>
			public bool Enabled
			{
				get
				{
					return m_oNavPanel.Enabled;
				}
				set
				{
					m_oNavPanel.Enabled = value;
					if (value)
					{
						UpdateProcessStepStates();
					}
					else
					{
						// Resetting the step makes the next TrySwitchTo run even for the step that
						// was shown before disabling.
						m_eCurrentStep = ProcessStep.UNDEFINED;
					}
				}
			}

			/// <summary>
			/// Initialises the NavigationController object.
			/// </summary>
			public NavigationController(CYNOVIO_Panel oNavPanel)
			{
				NavPanel = oNavPanel;
			}

			/// <summary>
			/// Switches the process step view to a new step, keeping the current tab.
			/// </summary>
			/// <param name="eNewStep">The step to switch to.</param>
			/// <returns>True if successful, false otherwise.</returns>
			public bool TrySwitchTo(ProcessStep eNewStep)
			{
				// Tab 0 means "no preference": only a change of step triggers a switch.
				return TrySwitchTo(eNewStep, 0);
			}

			/// <summary>
			/// Switches the process step view to a new step and a new tab.
			/// </summary>
			/// <param name="eNewStep">The step to switch to.</param>
			/// <param name="eNewTab">The  tab to switch to.</param>
			/// <returns>True if successful, false otherwise.</returns>
			public bool TrySwitchTo(ProcessStep eNewStep, TabIDType eNewTab)
			{
				bool bResult = false;
				// A switch happens when the step changes, or when a specific tab other than the
				// current one is asked for.
				if (eNewStep != CurrentStep || (eNewTab != 0 && eNewTab != CurrentTab))
				{
					// When the step is unchanged, DetailViewController returns true without
					// switching the tab, so only the step state here is updated.
					if (AppState.DetailController.SwitchProcessStepViewTo(eNewStep, eNewTab))
					{
						m_eCurrentStep = eNewStep;
						bResult = true;
						if (NavBarControl != null)
						{
							NavBarControl.SetActiveProcessStep(eNewStep);
						}
						if(WELVAVEX.Configuration.Config.Applic.AutoChangeHelp)
						{
							// Uses the tab now shown, which may differ from eNewTab when the view
							// picks its own tab.
							AppState.Help.ShowTabHelp(AppState.DetailController.CurrentTab);
						}
					}
				}
				else
				{
					bResult = true;
				}
				return bResult;
			}

			/// <summary>
			/// Updates the statusses of all process steps.
			/// </summary>
			public void UpdateProcessStepStates()
			{
				// Nothing is updated while disabled; enabling the panel runs this again.
				if (m_oNavPanel.Enabled)
				{
					IfcNavBarControl oNavBarControl = NavBarControl;
					Period oCP = ( AppState.MainProject != null ? AppState.MainProject.CurrentPeriod : null );
					if (oNavBarControl != null)
					{
						if(oCP != null)
						{
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP1, ( _IsStepFinished(oCP, ProcessStep.STEP1) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP2, ( _IsStepFinished(oCP, ProcessStep.STEP2) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP3, ( _IsStepFinished(oCP, ProcessStep.STEP3) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP4, ( _IsStepFinished(oCP, ProcessStep.STEP4) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP5, ( _IsStepFinished(oCP, ProcessStep.STEP5) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP6, ( _IsStepFinished(oCP, ProcessStep.STEP6) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP7, ( _IsStepFinished(oCP, ProcessStep.STEP7) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP8, ( _IsStepFinished(oCP, ProcessStep.STEP8) ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED ) );
						}
						else
						{
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP1, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP2, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP3, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP4, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP5, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP6, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP7, WorkingStatusType.UNFINISHED );
							oNavBarControl.SetProcessStepStatus(ProcessStep.STEP8, WorkingStatusType.UNFINISHED );
						}
					}
				}
			}
			#endregion

			#region Internal functions

			/// <summary>
			/// Checks whether a given process step has beeen finished, based on the finished flags.
			/// </summary>
			/// <param name="oCP">The current period.</param>
			/// <param name="eStep">The process step to check.</param>
			/// <returns>True if finshed, false otherwise.</returns>
			private bool _IsStepFinished(Period oCP, ProcessStep eStep)
			{
				bool bResult = false;
				// The expert-mode settings are read on each call, so a settings change counts at
				// the next status refresh.
				bool bShowPotentialChart = WELVAVEX.Configuration.Config.ExpertMode.ShowPotentialChart;
				bool bShowActionAssignment = WELVAVEX.Configuration.Config.ExpertMode.ShowActionAssignmentTab;

				switch (eStep)
				{
					// A step counts as done only when every listed tab of the current period is
					// marked finished; a tab added to a step must be added here too.
					case ProcessStep.STEP1:
						if (oCP.IsTabFinished((ulong)TabIDType.Project) && oCP.IsTabFinished((ulong)TabIDType.Problem) && oCP.IsTabFinished((ulong)TabIDType.Solution))
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP2:
						if (oCP.IsTabFinished((ulong)TabIDType.AreaOfProtection) && oCP.IsTabFinished((ulong)TabIDType.RiskSources) && oCP.IsTabFinished((ulong)TabIDType.Externals))
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP3:
						if (oCP.IsTabFinished((ulong)TabIDType.QQSList))
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP4:
						if (oCP.IsTabFinished((ulong)TabIDType.IndicatorAssignment) && oCP.IsTabFinished((ulong)TabIDType.IndicatorList))
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP5:
						if (oCP.IsTabFinished((ulong)TabIDType.ImpactMatrix) && oCP.IsTabFinished((ulong)TabIDType.DelayMatrix))
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP6:
						if (
								oCP.IsTabFinished((ulong)TabIDType.AnalysisList)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisQQSPortfolio)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisQQSBar)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisQQSProfile)
								&& (oCP.IsTabFinished((ulong)TabIDType.AnalysisQQSPotential) || !bShowPotentialChart)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisTimeline)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisImpactList)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisSensitivity)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisImpactNet)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisPotentialPortfolio)
								&& oCP.IsTabFinished((ulong)TabIDType.AnalysisOtherReports)
							)
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP7:
						// The action plan is needed only when the action assignment tab is shown;
						// the scenario tab is always needed.
						if ((oCP.IsTabFinished((ulong)TabIDType.ActionAssignment) || !bShowActionAssignment) && (oCP.IsTabFinished((ulong)TabIDType.ActionList)))
						{
							bResult = true;
						}
						break;
					case ProcessStep.STEP8:
						if (oCP.IsTabFinished((ulong)TabIDType.Definition) && oCP.IsTabFinished((ulong)TabIDType.AreaOfResponsibility) && oCP.IsTabFinished((ulong)TabIDType.Revision) && oCP.IsTabFinished((ulong)TabIDType.ControlConsequence) && oCP.IsTabFinished((ulong)TabIDType.MaximumConsequence) && oCP.IsTabFinished((ulong)TabIDType.Documentation) && oCP.IsTabFinished((ulong)TabIDType.Library))
						{
							bResult = true;
						}
						break;
				}

				return bResult;
			}
			#endregion
		}
}
