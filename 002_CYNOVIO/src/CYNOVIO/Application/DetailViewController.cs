using System.Windows.Forms;
using System.Runtime.InteropServices;

using CYNOVIO.Data;
using CYNOVIO.Controls;
using CYNOVIO.ComponentDefs;

namespace CYNOVIO.Application
{
	/// <summary>
	/// Implements the controller for the detail views.
	/// </summary>
	[ComVisible(true)]
		public class DetailViewController
		{
			#region Member variables

			/// <summary>
			/// The panel containing the detail views.
			/// </summary>
			private CYNOVIO_Panel m_oDetailsFrameDVC = null;
			/// <summary>
			/// The currently opened project.
			/// </summary>
			private Project m_oPrj = null;
			/// <summary>
			/// Holds which process step is being displayed currently.
			/// </summary>
			private ProcessStep m_eCurrentStep = 0;
			/// <summary>
			/// Holds the current process step view.
			/// </summary>
			private ProcessStepView m_oProcessStepView = null;
			/// <summary>
			/// Holds the caption control.
			/// </summary>
			private IfcCaptionCtrl m_oCaptionCtrlDVC = null;

			#endregion

			#region Interface

			/// <summary>
			/// Gets or sets the containing panel for the detail views.
			/// </summary>
			public CYNOVIO_Panel DetailsFrame
			{
				get
				{
					return m_oDetailsFrameDVC;
				}
				// Clearing the old panel first leaves no stale views behind in a panel that is no
				// longer managed here.
				set
				{
					if (m_oDetailsFrameDVC != null)
					{
						m_oDetailsFrameDVC.Controls.Clear();
					}
					m_oDetailsFrameDVC = value;
				}
			}

			/// <summary>
			/// Gets the ID of the currently active tab.
			/// </summary>
			public TabIDType CurrentTab
			{
				get
				{
					TabIDType eType = 0;
					if (m_oProcessStepView != null)
					{
						IfcDetailView oView = m_oProcessStepView.CurrentView();
						if (oView != null)
						{
							eType = oView.ID;
						}
					}
					return eType;
				}
			}

			/// <summary>
			/// Initialises the instance.
			/// </summary>
			public DetailViewController(IfcCaptionCtrl oCaptionCtrl, CYNOVIO_Panel oDetailViewPanel)
			{
				m_oCaptionCtrlDVC = oCaptionCtrl;
				// Goes through the property setter so any earlier panel would be cleared; the
				// welcome display needs the panel assigned first.
				DetailsFrame = oDetailViewPanel;
				_ShowNoProjectDisplay();
			}

			/// <summary>
			/// Loads the project.
			/// </summary>
			/// <param name="oPrj">The project to load.</param>
			/// <returns>0=success, &lt;0 error.</returns>
			public int LoadProject(Project oPrj, bool bSwitchToStep1 = true)
			{
				int iResult = 0;
				m_oPrj = oPrj;
				if (m_oPrj != null)
				{
					DetailsFrame.Controls.Clear();
					if (bSwitchToStep1)
					{
						// Switching goes through the navigation controller rather than
						// SwitchProcessStepViewTo directly, so the nav bar and the step it tracks
						// stay in step.
						AppState.Navigator.TrySwitchTo(ProcessStep.STEP1);
					}
				}
				else
				{
					iResult = -1;
				}
				return iResult;
			}

			/// <summary>
			/// Unloads the project, if one is loaded.
			/// </summary>
			/// <returns>0=success, &lt;0 error.</returns>
			public int DisposeProject()
			{
				int iResult = 0;
				if (m_oPrj != null)
				{
					DetailsFrame.Controls.Clear();
					m_oProcessStepView = null;
					_ShowNoProjectDisplay();
					m_oCaptionCtrlDVC.Caption = "";
					// Resetting the step lets the next SwitchProcessStepViewTo for any step pass
					// its "different step" check.
					m_eCurrentStep = ProcessStep.UNDEFINED;
					m_oPrj = null;
				}
				else
				{
					iResult = -1;
				}
				return iResult;
			}

			/// <summary>
			/// Saves the relevant data in the currently loaded project.
			/// </summary>
			/// <returns>0=success, &lt;0 error.</returns>
			public int SaveDataToProject()
			{
				int iResult = 0;
				if (m_oProcessStepView != null)
				{
					iResult = m_oProcessStepView.SaveDataToProject();
				}
				return iResult;
			}

			/// <summary>
			/// Refreshes the display of the current step and tab.
			/// </summary>
			public void RefreshDisplay()
			{
				if (m_oProcessStepView != null)
				{
					m_oProcessStepView.RefreshDisplay();
				}
			}

			/// <summary>
			/// Sets the detail view panel to the desired value, setting the view tab as well, if given.
			/// </summary>
			/// <param name="eStep">The desired view to display.</param>
			/// <param name="eTab">The desired view tab.</param>
			/// <returns>True=success, False=failure</returns>
			public bool SwitchProcessStepViewTo(ProcessStep eStep, TabIDType eTab)
			{
				bool bResult = false;
				// Asking for the step already shown returns true without touching the view, so
				// eTab is ignored in that case; with no project loaded it also returns true.
				if (m_oPrj != null && eStep != m_eCurrentStep)
				{
					int iSaveResult = 0;
					// Data is saved only when a view is actually shown; a negative save result
					// aborts the switch and keeps the current view.
					if (DetailsFrame != null && DetailsFrame.Controls != null && DetailsFrame.Controls.Count > 0 && m_oProcessStepView != null)
					{
						iSaveResult = m_oProcessStepView.SaveDataToProject();
					}
					if (iSaveResult >= 0)
					{
						DetailsFrame.Controls.Clear();
						ProcessStepView oPSV = DetailViewFactory.CreateProcessStepView(eStep, m_oPrj);
						if (oPSV != null)
						{
							DetailsFrame.Controls.Add(oPSV);
							m_oProcessStepView = oPSV;
							m_oProcessStepView.ShowDataFromProject(eTab);
							// The caption is set only once a view was created; if
							// CreateProcessStepView returns null the panel is left empty and false
							// is returned.
							_SetCaption(eStep);
                            // Focus is set after the view is added to the panel, because a control
                            // outside a parent cannot take focus.
                            oPSV.Focus();
							bResult = true;
						}
					}
				}
				else
				{
					bResult = true;
				}
				return bResult;
			}

			#endregion

			#region Internal functions

			/// <summary>
			/// A temporary welcome display when no project is loaded.
			/// </summary>
			protected void _ShowNoProjectDisplay()
			{
				if (m_oDetailsFrameDVC != null)
				{
					UserControl oDisplay = new NoProjectDisplay();
					oDisplay.Dock = DockStyle.Fill;
					this.DetailsFrame.Controls.Add(oDisplay);
				}
			}

			/// <summary>
			/// Sets the caption display to display the name of the given process step.
			/// </summary>
			/// <param name="eStep">The process step to be named.</param>
			protected void _SetCaption(ProcessStep eStep)
			{
				// Steps outside STEP1 to STEP8, such as UNDEFINED, leave the caption empty.
				string sCaption = "";
				switch (eStep)
				{
					case ProcessStep.STEP1:
						sCaption = cs30.S30241;
						break;
					case ProcessStep.STEP2:
						sCaption = cs30.S30242;
						break;
					case ProcessStep.STEP3:
						sCaption = cs30.S30243;
						break;
					case ProcessStep.STEP4:
						sCaption = cs30.S30244;
						break;
					case ProcessStep.STEP5:
						sCaption = cs30.S30245;
						break;
					case ProcessStep.STEP6:
						sCaption = cs30.S30246;
						break;
					case ProcessStep.STEP7:
						sCaption = cs30.S30247;
						break;
					case ProcessStep.STEP8:
						sCaption = cs30.S30248;
						break;
				}
				m_oCaptionCtrlDVC.Caption = sCaption;
			}
			#endregion
		}
}
