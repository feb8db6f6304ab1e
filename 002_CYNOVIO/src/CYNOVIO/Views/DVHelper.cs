using System;
using System.Windows.Forms;
using CYNOVIO.Controls;
using CYNOVIO.ComponentDefs;
using System.Reflection;
using CYNOVIO.Data;
using System.Runtime.InteropServices;

namespace CYNOVIO.Views
{   
    /// <summary>
    /// help methods to support the data validation (DV)
    /// </summary>
    [ComVisible(true)]
    public class DVHelper
    {
        #region public methods
        /// <summary>
        /// set focus to the first validated control found on poForm
        /// </summary>
        /// <param name="poForm"></param>
        /// <param name="pbIgnoreVisibility">to be ignored ?</param>
        /// <param name="eState">e.g. red, yellow, green ...</param>
        public static void SetFocusToControl(Control poForm, bool pbIgnoreVisibility, FieldValidateResultType eState)
        {
            try
            {
                Control oControlToFocus = FindFirstControl(poForm, pbIgnoreVisibility, eState);
                if (oControlToFocus != null)
                {
                    // A control on an unselected tab page reports Visible false. Its page is
                    // selected first so Focus can take effect. Only a direct XtraTabPage parent
                    // inside a CYNOVIO_TabControl is handled.
                    if (!oControlToFocus.Visible)
                    { // select the parent Tab Page if oControlToFocus is not visible
                        DevExpress.XtraTab.XtraTabPage oParentTabPage = oControlToFocus.Parent as DevExpress.XtraTab.XtraTabPage;
                        if (oParentTabPage != null)
                        {
                            CYNOVIO_TabControl oParentTabControl = oParentTabPage.Parent as CYNOVIO_TabControl;
                            if (oParentTabControl != null)
                                oParentTabControl.SelectedTabPage = oParentTabPage;
                        }
                    }
                    oControlToFocus.Focus();
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
        }//end of SetFocusToControl

        /// <summary>
        /// set focus to the first validated control found on poForm. No visibility check will be done.
        /// </summary>
        /// <param name="poForm">for which this method finds a wrongly validated control.</param>
        /// <param name="eState">e.g. red, yellow, green ...</param>
        public static void SetFocusToControl(CYNOVIO_UserControl poForm, FieldValidateResultType eState)
        {
            SetFocusToControl(poForm, false, eState);
        }//end of SetFocusToControl


        /// <summary>
        /// find the first control with the given validation state
        /// </summary>
        /// <param name="poForm"></param>
        /// <param name="pbIgnoreVisibility">to be ignored ?</param>
        /// <param name="eState">red, yellow ...</param>
        public static Control FindFirstControl(Control poForm, bool pbIgnoreVisibility, FieldValidateResultType eState)
        {
            Control oControlToFocus = null;
            try
            {
                // Starting at the maximum lets the first match always win the position comparison.
                int ix = Int32.MaxValue, iy = Int32.MaxValue;

                foreach (Control oControl in poForm.Controls)
                {
                    bool bIgnore = pbIgnoreVisibility;
                    if (oControl != null)
                    {
                        bool bEnabled = oControl.Enabled;
                        Type oType = oControl.GetType();
                        // Reads the most derived public bool Enabled property, which may differ
                        // from Control.Enabled.
                        PropertyInfo oPropertyInfo = oType.GetProperty("Enabled", typeof(bool)); 
                        if (null != oPropertyInfo)
                            bEnabled = Convert.ToBoolean(oPropertyInfo.GetValue(oControl, null)); 

                        // Disabled controls and everything beneath them are never considered.
                        if (bEnabled  && (oControl.Visible || bIgnore))
                        {
                            // check property status
                            PropertyInfo oPropertyInfoLastValidationResult = oType.GetProperty("LastValidationResult", typeof(FieldValidateResultType));
                            // Controls without LastValidationResult are treated as containers and
                            // searched recursively. Children of a validated control are not
                            // searched.
                            if (null != oPropertyInfoLastValidationResult)
                            {
                                FieldValidateResultType eActualState = (FieldValidateResultType)oPropertyInfoLastValidationResult.GetValue(oControl, null);
                                if (eState == eActualState)
                                {
                                    // find the upper, left most control
                                    int x = oControl.Left;
                                    int y = oControl.Top;
                                    // Picks the top-most match, then the left-most. On a tie the
                                    // earlier control in Controls order is kept. Positions found
                                    // in a subtree are relative to their own parent and are
                                    // compared as they are.
                                    if (y < iy || (y == iy && x < ix))
                                    {
                                        oControlToFocus = oControl;
                                        ix = x; iy = y;
                                    }
                                }
                            }
                            else
                            {
                                // recursive call !
                                Control oControlFoundInSubtree = FindFirstControl(oControl, pbIgnoreVisibility, eState);
                                if (oControlFoundInSubtree != null)
                                {
                                    // find the upper, left most control
                                    int x = oControlFoundInSubtree.Left;
                                    int y = oControlFoundInSubtree.Top;
                                    if (y < iy || (y == iy && x < ix))
                                    {
                                        oControlToFocus = oControlFoundInSubtree;
                                        ix = x; iy = y;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the best match found so far is returned, possibly null.
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return oControlToFocus;
        }//end of FindFirstControl

        /// <summary>
        /// find the first control which is red
        /// </summary>
        /// <param name="poForm"></param>
        /// <param name="pbIgnoreVisibility">to be ignored ?</param>
        public static Control FindFirstRedControl(Control poForm, bool pbIgnoreVisibility)
        {
            return FindFirstControl(poForm, pbIgnoreVisibility, FieldValidateResultType.red);
        }//end of FindFirstRedControl

        /// <summary>
        /// find the first control which is red and ignore visibility.
        /// </summary>
        /// <param name="poForm"></param>
        public static Control FindFirstRedControl(Control poForm)
        {
            return FindFirstControl(poForm, false, FieldValidateResultType.red);
        }//end of FindFirstRedControl

        /// <summary>
        /// Retrieves the control's parent working project. 
        /// </summary>
        /// <param name="oControl"></param>
        /// <returns>If found, the current working object. If not found, null.</returns>
        public static Project GetParentWorkingProject(Control oControl)
        {
            Project oProject = null;

            try
            {
                if (oControl != null)
                {
                    // The search starts at the parent, so the control's own WorkingProject is
                    // never read. It stops at the first parent that yields a project, at the top
                    // of the chain, or at a self-parent.
                    while (oControl.Parent != oControl && oControl.Parent != null && oProject == null)
                    {
                        Control oParent = oControl.Parent;

                        PropertyInfo oPropertyInfo = oParent.GetType().GetProperty("WorkingProject", typeof(Project));
                        if (null != oPropertyInfo)
                            oProject = oPropertyInfo.GetValue(oParent, null) as Project;

                        oControl = oParent;
                    }
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
                oProject = null;
            }
            return oProject;
        }
        /// <summary>
        /// Checks if any control on the provided form display a yellow message. (Should Messages)
        /// If yes, a question box is displayed asking the user, if he wants to accept this input.
        /// Returns false if user decided not to accept the input. True if there is no orange message at all or if the user decided to accept the message.
        /// </summary>
        public static bool ProceedYellowCheck(Control poForm, bool pbIgnoreVisibility)
        {
            bool retVal = true;
            
			// When should-warnings are switched off, the check always passes without looking at
			// any control.
			if (WELVAVEX.Configuration.Config.Applic.ShowShouldWarnings)
			{
				Control oCtr = FindFirstControl(poForm, pbIgnoreVisibility, FieldValidateResultType.yellow);
				if (oCtr != null) //if there is an orange control
				{
					// Any answer other than Yes rejects the input and moves focus to the yellow
					// control.
					if (System.Windows.Forms.DialogResult.Yes != MBH.InformationYesNo(cs20.S20036)) //ask user if he wants to proceed with yellow errors
					{
						retVal = false;
						SetFocusToControl(poForm, pbIgnoreVisibility, FieldValidateResultType.yellow); //set the focus to the orange control
					}
				}
			}

            return retVal;
        }
        
        /// <summary>
        /// Checks if any control on the provided form display a red message. (Must Messages)
        /// If yes, an error box is displayed saying that there is an error.
        /// Returns false if there was an error. True if there was no red message.
        /// </summary>
		public static bool ProceedRedCheck(Control poForm, bool pbIgnoreVisibility)
		{
			bool retVal = true;
			
			// When must-warnings are switched off, red controls never block and no message is
			// shown.
			if (WELVAVEX.Configuration.Config.Applic.ShowMustWarnings)
			{
				Control oCtr = FindFirstControl(poForm, pbIgnoreVisibility, FieldValidateResultType.red);
				if (oCtr != null) //if there is a red control
				{
					retVal = false;
					MBH.Error(cs20.S20037); //display an error message
					SetFocusToControl(poForm, pbIgnoreVisibility, FieldValidateResultType.red); //focus red control 
				}
			}
			
			return retVal;
		}

        #region Properties
        public static IfcTooltipProvider TooltipProvider
        {
            get { return s_oTooltipProvider; }
            set { s_oTooltipProvider = value; }
        }

        public static IfcKeyValueProvider KeyValueProvider
        {
            get { return s_oKeyValueProvider; }
            set { s_oKeyValueProvider = value; }
        }
        #endregion

        #endregion

        #region Fields
        private static IfcTooltipProvider s_oTooltipProvider;
        private static IfcKeyValueProvider s_oKeyValueProvider;
        #endregion

        #region  Global resource ids

        #region  GRID & COMBOS
        /// <summary>
        /// Identifiers for grids and combos. Each value must stay unique across the list.
        /// </summary>
        public const string GCID_FactorSelection = "W1";
        public const string GCID_ActionSelection = "W2";
        public const string GCID_ActionDetailsEF = "W3";
        public const string GCID_ActionList = "W4";
        public const string GCID_ActionAssignmentEF = "W5";
        public const string GCID_ActionAssignmentA = "W6";
        public const string GCID_IndicatorSelection = "W7";
        public const string GCID_IndicatorList = "W8";
        public const string GCID_IndicatorAssignmentEF = "W9";
        public const string GCID_IndicatorAssignmentI = "W10";
        public const string GCID_QQSList = "W11";
        public const string GCID_FactorList = "W12";
        public const string GCID_ActionDetailsI = "W13";
        public const string GCID_DelayMatrix = "W14";
        public const string GCID_ImpactMatrix = "W15";
        public const string GCID_ProcessDocListSession = "W16";
        public const string GCID_ProcessDocListPerson = "W17";
        public const string GCID_ProcessDocListPerson2 = "W18";
        #endregion
        #endregion

    }//end of class
}
