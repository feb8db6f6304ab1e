/*
 * Base control for the table views: it holds one show/hide flag per factor type plus color and
 * gradient settings, and gives derived tables shared helpers. GetSelectedFactorTypes runs every
 * FactorType value through FilterFactorType, keeps those whose flag is true and sorts them into a
 * fixed display order. WriteDisplayOptions and ReadDisplayOptions save and restore the five flags
 * as "true"/"false" strings in the project's ChartDisplayOptions, under keys prefixed with the
 * table name. Changing the title color calls the virtual SetTableTitleColor hook, which derived
 * classes override. The grid and header color setters repaint the control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace CYNOVIO.Controls
{
    /// <summary> 
    /// This class implements the basic methods for a table-view-control. Every CYNOVIO_UserControl inherited
    /// by this class will be a /"table-view-control/".
    /// </summary>
    [ComVisible(true)]
    public class BaseTable : CYNOVIO_UserControl
    {
        /// <summary>
        /// Project reference exposed through WorkingProject; this class only stores and returns it.
        /// </summary>
        private Data.Project m_oWorkingProject = null;
        /// <summary>
        /// Container released in Dispose, and only when it has been set.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #region Private_members
        /// <summary>
        /// All five factor-type flags start true, so every known type is selected until a caller or
        /// ReadDisplayOptions changes one; these defaults match the DefaultValue attributes on the
        /// properties.
        /// </summary>
        private bool m_bFilterFactorTypeHK = true;
        private bool m_bFilterFactorTypeBK = true;
        private bool m_bFilterFactorTypeSK = true;
        private bool m_bFilterFactorTypeGP = true;
        private bool m_bFilterFactorTypeGE = true;
        /// <summary>
        /// Gradient settings, read and written only through UseGradientBrush, GradientMode and
        /// GradientColor; their initial values match the DefaultValue attributes, so the designer
        /// does not serialize them while unchanged.
        /// </summary>
        private bool m_bGradientBrush = false;
        private System.Drawing.Drawing2D.LinearGradientMode m_oGradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
        private Color m_oGradientColor = Color.White;
        /// <summary>
        /// Grid-line color; its setter repaints the control.
        /// </summary>
        private Color m_oGridColor = Color.Black;
        #endregion
        /// <summary>
        /// The Table's title
        /// </summary>
        protected string m_sTableTitle = "";
        /// <summary>
        /// Protected so derived tables can keep their "no selection" label here;
        /// CreateNonSelectionLabel returns a new label and does not assign this field.
        /// </summary>
        protected CYNOVIO_Label m_oLabelNonSelection;
        #region Color settings for the grid-view
        private Color m_oTableHeaderBackColor = Color.LightGray;
        /// <summary>
        /// Title color handed to derived classes through the SetTableTitleColor hook whenever the
        /// property changes.
        /// </summary>
        private Color m_oTableHeaderTitleColor = Color.FromArgb(97, 45, 38);
        #endregion

        public BaseTable()
        {
            // Applies the designer layout: no margin and a default size.
            InitializeComponent();
        }

        public Data.Project WorkingProject
        {
            get { return m_oWorkingProject; }
            // Only stores the reference; nothing is reloaded or repainted.
            set { m_oWorkingProject = value; }
        }
        /// <summary>
        /// Get/set the filter-setting for hkFactors.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterFactorTypeHK
        {
            get { return m_bFilterFactorTypeHK; }
            // Setting a filter flag only stores it; nothing here repaints, so the caller must
            // refresh the table.
            set { m_bFilterFactorTypeHK = value; }
        }
        /// <summary>
        /// Get/set the filter-setting for bkFactors.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterFactorTypeBK
        {
            get { return m_bFilterFactorTypeBK; }
            set { m_bFilterFactorTypeBK = value; }
        }
        /// <summary>
        /// Get/set the filter-setting for skFactors.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterFactorTypeSK
        {
            get { return m_bFilterFactorTypeSK; }
            set { m_bFilterFactorTypeSK = value; }
        }
        /// <summary>
        /// Get/set the filter-setting for gpFactors.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterFactorTypeGP
        {
            get { return m_bFilterFactorTypeGP; }
            set { m_bFilterFactorTypeGP = value; }
        }
        /// <summary>
        /// Get/set the filter-setting for geFactors.
        /// </summary>
        [DefaultValue(true)]
        public bool FilterFactorTypeGE
        {
            get { return m_bFilterFactorTypeGE; }
            set { m_bFilterFactorTypeGE = value; }
        }
        /// <summary>
        /// Get/set wether to use a gradient brush for displaying the chart
        /// </summary>
        [DefaultValue(false)]
        public bool UseGradientBrush
        {
            get { return m_bGradientBrush; }
            set { m_bGradientBrush = value; }
        }
        /// <summary>
        /// Get/set the gradient-mode used by the gradient-brush
        /// </summary>
        [DefaultValue(System.Drawing.Drawing2D.LinearGradientMode.Vertical)]
        public LinearGradientMode GradientMode
        {
            get { return m_oGradientMode; }
            set { m_oGradientMode = value; }
        }
        /// <summary>
        /// Get/set the gradient-color used by the gradient-brush
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public Color GradientColor
        {
            get { return m_oGradientColor; }
            set { m_oGradientColor = value; }
        }
        /// <summary>
        /// Get/set the color used to paint grid-lines
        /// </summary>
        [DefaultValue(typeof(Color), "Black")]
        public Color GridColor
        {
            get { return m_oGridColor; }
            set
            {
                m_oGridColor = value;
                // Invalidate(true) also repaints child controls, so embedded grids pick up the new
                // line color.
                this.Invalidate(true);
            }
        }
        /// <summary>
        /// Get/set the color used for the table's title
        /// </summary>
        public Color TableHeaderTitleColor
        {
            get { return m_oTableHeaderTitleColor; }
            set
            {
                m_oTableHeaderTitleColor = value;
                // Store first, then call the hook, so an override reading TableHeaderTitleColor
                // sees the new value; the base hook does nothing.
                SetTableTitleColor();
            }
        }
        /// <summary>
        /// Get/set the color used to colorise the table's header rectangle
        /// </summary>
        public Color TableHeaderBackColor
        {
            get { return m_oTableHeaderBackColor; }
            set
            {
                m_oTableHeaderBackColor = value;
                // Repaint with children so the header rectangle is drawn in the new color.
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Returns a list of the currently selected factor types.
        /// </summary>
        /// <returns>a array of selected factor types</returns>
        public Data.FactorType[] GetSelectedFactorTypes()
        {
            // Stays null when no type is selected or an exception is thrown, so callers get null
            // rather than an empty array.
            Data.FactorType[] eFactorTypes = null;
            System.Collections.ArrayList oArrList =
                new System.Collections.ArrayList();

            try
            {
                // FilterFactorType returns false for UNKNOWN and any unlisted value, so at most
                // five types can be collected.
                foreach (Data.FactorType eFT in
                    System.Enum.GetValues(typeof(Data.FactorType)))
                {
                    if (this.FilterFactorType(eFT) == true)
                    {
                        oArrList.Add(eFT);
                    }
                }
                if (oArrList.Count > 0)
                {
                    // Sorting puts the types in display order GP, GE, HK, SK, BK whatever order
                    // the enum declares; with only HK and GP enabled, the result is [GP, HK].
                    oArrList.Sort(new SortFactorTypes());
                    // Copy the untyped ArrayList into a typed array of the same length.
                    eFactorTypes = new Data.FactorType[oArrList.Count];
                    for (int i = 0; i < oArrList.Count; i++)
                    {
                        eFactorTypes[i] = (Data.FactorType)oArrList[i];
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown; if one happens before the array is created,
                // the method returns null.
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return eFactorTypes;
        }

        /// <summary>
        /// Comparer for ArrayList.Sort that orders factor types by the rank from GetIndex.
        /// </summary>
        private class SortFactorTypes : System.Collections.IComparer
        {
            public int Compare(object oObj1, object oObj2)
            {
                Data.FactorType eFT1 = (Data.FactorType)oObj1;
                Data.FactorType eFT2 = (Data.FactorType)oObj2;

                // Lower rank sorts first; equal ranks compare as 0, so their relative order is not
                // fixed.
                if (GetIndex(eFT1) < GetIndex(eFT2))
                {
                    return -1;
                }
                else if (GetIndex(eFT1) > GetIndex(eFT2))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

            /// <summary>
            /// Maps each factor type to its display rank; a value not listed here keeps rank 0 and
            /// ties with GP.
            /// </summary>
            private int GetIndex(Data.FactorType eFactorType)
            {
                int iIndex = 0;
                switch (eFactorType)
                {
                    case Data.FactorType.GP:
                        iIndex = 0;
                        break;
                    case Data.FactorType.GE:
                        iIndex = 1;
                        break;
                    case Data.FactorType.HK:
                        iIndex = 2;
                        break;
                    case Data.FactorType.SK:
                        iIndex = 3;
                        break;
                    case Data.FactorType.BK:
                        iIndex = 4;
                        break;
                    case Data.FactorType.UNKNOWN:
                        iIndex = 5;
                        break;
                }
                return iIndex;
            }
        }

        /// <summary>
        /// Hook called by the TableHeaderTitleColor setter so derived tables can recolor their
        /// title; the base version does nothing.
        /// </summary>
        protected virtual void SetTableTitleColor()
        {
            // Implemented by derived classes
        }

        /// <summary>
        /// This method returns a brighter version of the passed color.
        /// </summary>
        /// <param name="oColor">the color to brighten</param>
        /// <param name="fFactor">the factor to use for brightening. 0 = no brightening, 1=bright as possible</param>
        /// <returns>the brightened version of the passed color</returns>
        protected Color GetLightenColor(Color oColor, float fFactor)
        {
            // Moves each channel toward 255 by the given fraction: R=100 with factor 0.5 gives
            // 155*0.5+100=177.5, truncated to 177. Factor 0 keeps the color and 1 gives white; a
            // factor outside 0..1 yields a channel outside 0..255, which FromArgb rejects with an
            // exception.
            float r = (255 - oColor.R) * fFactor + (float)oColor.R;
            float g = (255 - oColor.G) * fFactor + (float)oColor.G;
            float b = (255 - oColor.B) * fFactor + (float)oColor.B;
            // Alpha is passed through unchanged, so only the RGB channels brighten.
            return System.Drawing.Color.FromArgb((int)oColor.A, (int)r, (int)g, (int)b);
        }

        /// <summary>
        /// This method returns the bool value of the passed string value.
        /// </summary>
        /// <param name="sBoolValue">the true/false value</param>
        /// <param name="bDefaultValue">the default value</param>
        /// <returns>the bool representation of the string value</returns>
        protected bool MapStringToBool(string sBoolValue, bool bDefaultValue)
        {
            // Only the exact lowercase strings "true" and "false" are recognized; null, "True" or
            // any other text returns bDefaultValue.
            bool bRetVal = bDefaultValue;

            if (sBoolValue != null)
            {
                if (sBoolValue == "true")
                {
                    bRetVal = true;
                }
                else if (sBoolValue == "false")
                {
                    bRetVal = false;
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Convert bool value to string.
        /// </summary>
        /// <param name="bBoolValue">Bool value</param>
        /// <returns>The string represenation of the Bool value</returns>
        protected string MapBoolToString(bool bBoolValue)
        {
            // Produces the lowercase strings that MapStringToBool recognizes, so a saved flag
            // reads back as the same value.
            if (bBoolValue == false)
            {
                return "false";
            }
            return "true";
        }

        /// <summary>
        /// Returns the display text for a factor type from the cs60 strings; UNKNOWN and any
        /// unlisted value give an empty string.
        /// </summary>
        protected string MapFactorTypeToString(Data.FactorType eFactorType)
        {
            String sStringFT = string.Empty;

            try
            {
                switch (eFactorType)
                {
                    case Data.FactorType.GP:
                        sStringFT = cs60.S60346;
                        break;
                    case Data.FactorType.GE:
                        sStringFT = cs60.S60347;
                        break;
                    case Data.FactorType.HK:
                        sStringFT = cs60.S60348;
                        break;
                    case Data.FactorType.SK:
                        sStringFT = cs60.S60349;
                        break;
                    case Data.FactorType.BK:
                        sStringFT = cs60.S60350;
                        break;
                    default:
                        sStringFT = string.Empty;
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure while reading the string is logged and the method returns an empty
                // string.
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return sStringFT;
        }

        /// <summary>
        /// Returns the show/hide flag for one factor type, where true means the type is selected;
        /// UNKNOWN and unlisted values are never selected.
        /// </summary>
        protected bool FilterFactorType(Data.FactorType eFactorType)
        {
            bool bFilterFactorType = false;

            try
            {
                switch (eFactorType)
                {
                    case Data.FactorType.GP:
                        bFilterFactorType = this.FilterFactorTypeGP;
                        break;
                    case Data.FactorType.GE:
                        bFilterFactorType = this.FilterFactorTypeGE;
                        break;
                    case Data.FactorType.HK:
                        bFilterFactorType = this.FilterFactorTypeHK;
                        break;
                    case Data.FactorType.SK:
                        bFilterFactorType = this.FilterFactorTypeSK;
                        break;
                    case Data.FactorType.BK:
                        bFilterFactorType = this.FilterFactorTypeBK;
                        break;
                    default:
                        bFilterFactorType = false;
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the type counts as not selected.
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return bFilterFactorType;
        }

        /// <summary>
        /// Writes five entries keyed "&lt;table&gt;.FilterFactorType&lt;type&gt;": for sTableName
        /// "T" with HK enabled it stores "true" under "T.FilterFactorTypeHK". With a null project
        /// nothing is written.
        /// </summary>
        protected void WriteDisplayOptions(string sTableName, Data.Project oProject)
        {
            try
            {
                if (oProject != null)
                {
                    // Keys must stay identical to those read in ReadDisplayOptions, or saved flags
                    // are not found again.
                    oProject.Params.ChartDisplayOptions[sTableName
                        + ".FilterFactorTypeHK"] = MapBoolToString(FilterFactorTypeHK);
                    oProject.Params.ChartDisplayOptions[sTableName
                        + ".FilterFactorTypeSK"] = MapBoolToString(FilterFactorTypeSK);
                    oProject.Params.ChartDisplayOptions[sTableName
                        + ".FilterFactorTypeBK"] = MapBoolToString(FilterFactorTypeBK);
                    oProject.Params.ChartDisplayOptions[sTableName
                        + ".FilterFactorTypeGP"] = MapBoolToString(FilterFactorTypeGP);
                    oProject.Params.ChartDisplayOptions[sTableName
                        + ".FilterFactorTypeGE"] = MapBoolToString(FilterFactorTypeGE);
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
        }

        /// <summary>
        /// Restores the five flags from the same keys WriteDisplayOptions uses. A stored value
        /// other than exact "true"/"false" sets the flag to true. A null project leaves every flag
        /// unchanged.
        /// </summary>
        protected void ReadDisplayOptions(string sTableName, Data.Project oProject)
        {
            try
            {
                if (oProject != null)
                {
                    // Flags are read one after another; if one read throws, the flags already read
                    // keep their new values and the later ones keep their old values.
                    this.FilterFactorTypeHK = MapStringToBool(oProject.Params.ChartDisplayOptions[
                        sTableName + ".FilterFactorTypeHK"], true);
                    this.FilterFactorTypeSK = MapStringToBool(oProject.Params.ChartDisplayOptions[
                        sTableName + ".FilterFactorTypeSK"], true);
                    this.FilterFactorTypeBK = MapStringToBool(oProject.Params.ChartDisplayOptions[
                        sTableName + ".FilterFactorTypeBK"], true);
                    this.FilterFactorTypeGP = MapStringToBool(oProject.Params.ChartDisplayOptions[
                        sTableName + ".FilterFactorTypeGP"], true);
                    this.FilterFactorTypeGE = MapStringToBool(oProject.Params.ChartDisplayOptions[
                        sTableName + ".FilterFactorTypeGE"], true);
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
        }

        /// <summary>
        /// Builds a label with centered text, anchored on all four sides so it stretches with the
        /// table; the caller must add it to a Controls collection to show it.
        /// </summary>
        protected CYNOVIO_Label CreateNonSelectionLabel(string sText, System.Drawing.Point oLocation, System.Drawing.Size oSize)
        {
            CYNOVIO_Label oLabelNonSelection = new CYNOVIO_Label();
            try
            {
                oLabelNonSelection.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
                oLabelNonSelection.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                                | AnchorStyles.Left)
                                | AnchorStyles.Right));
                oLabelNonSelection.Location = oLocation;
                oLabelNonSelection.Size = oSize;
                oLabelNonSelection.Text = sText;
                oLabelNonSelection.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                oLabelNonSelection.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            }
            catch (Exception ex)
            {
                // If a property assignment fails, the exception is logged and the partly set-up
                // label is still returned.
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            return oLabelNonSelection;
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the container only on explicit disposal, then lets the base class dispose
            // itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout: layout is suspended while the margin, name and size are set,
        /// then resumed without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "BaseTable";
            this.Size = new System.Drawing.Size(561, 401);
            this.ResumeLayout(false);
        }
    }
}
