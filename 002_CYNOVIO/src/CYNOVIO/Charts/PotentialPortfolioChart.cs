/*
 * Builds a bubble portfolio chart on the chart control inherited from BaseChart: each admitted
 * factor becomes a bubble at its weighted as-is average (X) and its relative active influence sum
 * in percent (Y), sized by one chosen dimension and coloured by factor type. CreateChart drives
 * the build. SetData fills the shared m_aFactorProperties list that GetExtraLegendBox later reads.
 * SetAxisBorder must follow the data series because GetAxisBorder scans them, and the corner texts
 * and dashed midlines are then placed from the axis limits it sets. ReadOptions and WriteOptions
 * move the settings to and from the project parameters.
 */
#region NameSpaces
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using dotnetCHARTING.WinForms;
using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.ChartHelper;
#endregion

namespace CYNOVIO.Charts
{
    /// <summary>
    /// Exposed to COM, so its public members (CreateChart, the axis and weighting properties,
    /// ReadOptions, WriteOptions, GetAxisBorder) can be driven from COM clients as well as from
    /// .NET code.
    /// </summary>
    [ComVisible(true)]
    public class PotentialPortfolioChart : BaseChart
    {
        #region Member variables
        /// <summary>
        /// Chooses which stored value sets bubble size and which value is appended to labels.
        /// Starts as Quality here, but ReadOwnDisplayOptions falls back to None when the project
        /// has no stored value.
        /// </summary>
        private QQSDimension    m_eBubbleDimension = QQSDimension.Quality;
        /// <summary>
        /// Selects one of the three branches in SetAxisBorder (Automatic, Complete, User). The
        /// default enum value applies until options are read or the property is set.
        /// </summary>
        private AxisRange       m_eAxisRange;
        /// <summary>
        /// Token for the bubble dimension, passed with the X and Y tokens to
        /// GetQQSValuesDescription for tooltips and legend text.
        /// </summary>
        private string          m_sBubbleToken = cs10.S10282;
        /// <summary>
        /// Also used in the label suffix " (token:-)" that SetData shows when a factor's quality
        /// value was missing.
        /// </summary>
        private string          m_sXToken = cs10.S10280;      // X
        /// <summary>
        /// Also used in the label suffix shown when a factor's quantity value was missing.
        /// </summary>
        private string          m_sYToken = cs10.S10281;      // Y
        /// <summary>
        /// The four axis-value fields are both input and output: in User mode they are the
        /// requested range, while Automatic and Complete overwrite them. CreateChart reads them
        /// after SetAxisBorder to place the midlines, so the midlines follow whatever range was
        /// finally applied.
        /// </summary>
        private double          m_dXAxisMinValue;
        /// <summary>
        /// X runs 0 to 120 by default, the same 120 used as the divisor when bubble sizes are
        /// scaled.
        /// </summary>
        private double          m_dXAxisMaxValue = 120;
        private double          m_dYAxisMinValue;
        /// <summary>
        /// Y runs 0 to 100 by default, matching YValue being a relative sum multiplied by 100.
        /// </summary>
        private double          m_dYAxisMaxValue = 100;
        /// <summary>
        /// Shared between methods: SetData replaces it with the result of GetFactorProperties, and
        /// CreateChart later passes it to GetExtraLegendBox. The legend is therefore only correct
        /// after SetData has run in the same build.
        /// </summary>
        private ArrayList       m_aFactorProperties;
        /// <summary>
        /// Four corner texts, consumed by index in GetAnnotationsSeries: 0 top-left, 1 top-right, 2
        /// bottom-left, 3 bottom-right. The array must keep at least four entries.
        /// </summary>
        private string[]        m_aChartAnnotations = new string [] {cs10.S10166,
                                                                     cs10.S10167,
                                                                     cs10.S10168,
                                                                     cs10.S10169};
        /// <summary>
        /// The three weightings are passed unchanged to QQSRecord.AverageAsIs in
        /// GetFactorProperties, so they decide each factor's X position. With all three at 1 the
        /// weighting is equal across the dimensions.
        /// </summary>
        private double          m_dWeightingQn = 1;
        private double          m_dWeightingQl = 1;
        private double          m_dWeightingSy = 1;
        #endregion
        #region Constructor & Destructor
        /// <summary>
        /// Runs the designer setup first, so the localized no-data text set next replaces the
        /// literal assigned inside InitializeComponent.
        /// </summary>
        public PotentialPortfolioChart() : base()
        {
            InitializeComponent();
            // General
            m_oChart.NoDataLabel.Text = cs10.S10099;
        }
        #endregion
        #region Member properties
        /// <summary>
        /// Only read during CreateChart: changing it has no visible effect until the chart is built
        /// again.
        /// </summary>
        public QQSDimension BubbleDimension
        {
            get { return m_eBubbleDimension; }
            set { m_eBubbleDimension = value; }
        }
        /// <summary>
        /// Read by SetAxisBorder on each build. Persisted by WriteOwnDisplayOptions.
        /// </summary>
        public AxisRange AxisRange
        {
            get { return m_eAxisRange; }
            set { m_eAxisRange = value; }
        }
        /// <summary>
        /// Setting this matters only for AxisRange.User; in Automatic and Complete modes
        /// SetAxisBorder overwrites it on the next build.
        /// </summary>
        public double XAxisMinValue
        {
            get { return m_dXAxisMinValue; }
            set { m_dXAxisMinValue = value; }
        }
        public double XAxisMaxValue
        {
            get { return m_dXAxisMaxValue; }
            set { m_dXAxisMaxValue = value; }
        }
        public double YAxisMinValue
        {
            get { return m_dYAxisMinValue; }
            set { m_dYAxisMinValue = value; }
        }
        public double YAxisMaxValue
        {
            get { return m_dYAxisMaxValue; }
            set { m_dYAxisMaxValue = value; }
        }
        /// <summary>
        /// Weight for the quantity dimension in the X average; takes effect on the next
        /// CreateChart.
        /// </summary>
        public double WeightingQn
        {
            get { return m_dWeightingQn; }
            set { m_dWeightingQn = value; }
        }
        public double WeightingQl
        {
            get { return m_dWeightingQl; }
            set { m_dWeightingQl = value; }
        }
        public double WeightingSy
        {
            get { return m_dWeightingSy; }
            set { m_dWeightingSy = value; }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// Rebuilds the whole chart from the working project. It returns true on success; on any
        /// exception it returns false, sets rsErr to a localized prefix plus the exception message
        /// and logs it. On success rsErr is left untouched. The order of steps matters: data first,
        /// then legend, axis limits, corner texts (which read the limits) and midlines (which read
        /// the axis-value fields).
        /// </summary>
        public override bool CreateChart(ref string rsErr)
        {
            bool bRet = true;
            LegendBox oFactorsLegendBox = null;
            AxisMarker oAxisMarker = null;
            double dMarkerPos = 0;
            int iNumberOfElements = 0;

            try
            {
                // Set base properties
                m_sXAxisLabel = cs10.S10170;
                m_sYAxisLabel = cs10.S10171;
                // Axis labels are stored in the base fields before SetChartBasis so the base setup
                // uses them. The title suffix is appended afterwards, giving an empty suffix when
                // the bubble dimension is None.
                SetChartBasis(CYNOVIO_ChartType.PotentialPortfolioChart, m_sXAxisLabel, m_sYAxisLabel);

                m_oChart.Title = m_oChart.Title + GetDimensionString(m_eBubbleDimension);

                // Add data
                m_oChart.SeriesCollection.Clear();
                // All these collections are cleared so that calling CreateChart again rebuilds
                // rather than adds to the previous series, markers, legend boxes and legend
                // entries.
                m_oChart.ExtraLegendBoxes.Clear();
                m_oChart.XAxis.Markers.Clear();
                m_oChart.YAxis.Markers.Clear();
                m_oChart.LegendBox.ExtraEntries.Clear();
                // Nulling the zero ticks removes the red zero gridlines configured in
                // InitializeComponent.
                m_oChart.XAxis.ZeroTick = null;
                m_oChart.YAxis.ZeroTick = null;
                // SetData also refreshes m_aFactorProperties and returns the element count through
                // the ref argument. NumberOfElements must be set before SetAxisBorder, which takes
                // its no-data branch when the count is 0.
                m_oChart.SeriesCollection.Add(SetData(this.WorkingProject, ref iNumberOfElements));
                this.NumberOfElements = iNumberOfElements;

                // Add extra legend box for factor types
                if (ChartLegendMode != ChartLegendMode.None && NumberOfElements > 0)
                {
                    // Built only when a legend mode is active and at least one bubble exists;
                    // GetExtraLegendBox relies on m_aFactorProperties as just filled by SetData.
                    oFactorsLegendBox = GetExtraLegendBox(m_aFactorProperties);
                    m_oChart.ExtraLegendBoxes.Add(oFactorsLegendBox);
                    SetLegendBoxHeight();
                }

                // Add empty series for fixed bubble size
                Series oEmptyBubbleSeries = new Series("Empty");
                // Hidden from the legend. GetAxisBorder recognises this series by the name "Empty"
                // and skips it, so its point at (20, 20) never widens the computed axis range.
                oEmptyBubbleSeries.LegendEntry.Visible = false;
                oEmptyBubbleSeries.LegendEntry.Value = null;
                // The element size is scaled by ChartDPI/96 and ZoomFactor, the same display
                // scaling the other sizes in this build use; at 96 DPI and zoom 1 it equals
                // EmptyBubbleSize.
                oEmptyBubbleSeries.Elements.Add(GetEmptyElement(20, 20, EmptyBubbleSize * ChartDPI / 96f * ZoomFactor, false));
                m_oChart.SeriesCollection.Add(oEmptyBubbleSeries);
                // Caps the largest bubble the control draws, scaled by zoom only and truncated to
                // an int, e.g. 70 at zoom 1.5 gives 105.
                m_oChart.MaximumBubbleSize = (int)(BubbleMaximum * ZoomFactor);

                // Set axis border
                SetAxisBorder();

                // Add texts
                m_oChart.SeriesCollection.Add(GetAnnotationsSeries(m_aChartAnnotations));

                // Add horizontal axis marker
                dMarkerPos = m_dXAxisMinValue + (m_dXAxisMaxValue - m_dXAxisMinValue) / 2d;
                // Line width is ChartDPI/96 times ZoomFactor rounded half away from zero, e.g. 144
                // DPI at zoom 1 gives 1.5, which becomes 2.
                Line oLineV = new Line(Color.DarkGray, (int)Math.Round((double)(ChartDPI / 96f * ZoomFactor), 0, MidpointRounding.AwayFromZero), System.Drawing.Drawing2D.DashStyle.Dash);
                oAxisMarker = new AxisMarker("", oLineV, dMarkerPos);
                oAxisMarker.LegendEntry.Visible = false;
                m_oChart.XAxis.Markers.Add(oAxisMarker);

                // Add vertical axis marker
                dMarkerPos = m_dYAxisMinValue + (m_dYAxisMaxValue - m_dYAxisMinValue) / 2d;
                Line oLineH = new Line(Color.DarkGray, (int)Math.Round((double)(ChartDPI / 96f * ZoomFactor), 0, MidpointRounding.AwayFromZero), System.Drawing.Drawing2D.DashStyle.Dash);
                oAxisMarker = new AxisMarker("", oLineH, dMarkerPos);
                oAxisMarker.LegendEntry.Visible = false;
                m_oChart.YAxis.Markers.Add(oAxisMarker);

                // Add legend entry - Factors
                LegendEntry oLegendEntry = new LegendEntry(cs10.S10172, "");
                oLegendEntry.Marker.Type = ElementMarkerType.Cross;
                oLegendEntry.Marker.Size = (int)(6 * ZoomFactor);
                oLegendEntry.SeriesType = SeriesType.Bubble;
                oLegendEntry.Marker.Color = Color.DarkBlue;
                oLegendEntry.Visible = true;
                m_oChart.LegendBox.ExtraEntries.Add(oLegendEntry);

                // Refresh
                m_oChart.RefreshChart();

            }
            catch (Exception ex)
            {
                bRet = false;
                // The message is prefixed with a localized string so the caller can show it
                // directly.
                rsErr = cs10.S10173 + ex.Message;
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return bRet;
        }
        #endregion
        #region Overridden Protected methods
        /// <summary>
        /// Produces up to five series, one per factor type, and reports the total number of bubbles
        /// through riNumberOfElements. The count is zeroed before the try and only set again after
        /// success, so on an exception the caller gets an empty collection and 0. Although oProject
        /// is passed in, factor data is read from WorkingProject.
        /// </summary>
        protected override SeriesCollection SetData(Project oProject, ref int riNumberOfElements)
        {
            SeriesCollection oSeriesCollection = new SeriesCollection();

            riNumberOfElements = 0;
            try
            {
                // Create series for each factor type, that is included in chart
                Series oSeriesHK = new Series();
                // Each series takes its colour from the configured colour for its factor type, and
                // all five share the label alignment derived from ChartLabelAlignment.
                oSeriesHK.Name = cs10.S10420;
                oSeriesHK.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.HK;
                oSeriesHK.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                Series oSeriesBK = new Series();
                oSeriesBK.Name = cs10.S10422;
                oSeriesBK.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.BK;
                oSeriesBK.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                Series oSeriesSK = new Series();
                oSeriesSK.Name = cs10.S10421;
                oSeriesSK.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.SK;
                oSeriesSK.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                Series oSeriesGP = new Series();
                oSeriesGP.Name = cs10.S10423;
                oSeriesGP.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.GP;
                oSeriesGP.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                Series oSeriesGE = new Series();
                oSeriesGE.Name = cs10.S10424;
                oSeriesGE.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.GE;
                oSeriesGE.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                // Get factor properties
                m_aFactorProperties = GetFactorProperties(WorkingProject);
                if (m_aFactorProperties != null)
                {
                    foreach (CYNOVIO.ChartHelper.FactorProperty oFactorProperty in m_aFactorProperties)
                    {

                        // Set new element with coordinates and color specification
                        Element oNewElem = new Element();
                        oNewElem.Name = oFactorProperty.Name;
                        oNewElem.XValue = oFactorProperty.XValue;
                        oNewElem.YValue = oFactorProperty.YValue;
                        oNewElem.ShowValue = true;

                        // Bubble size
                        switch (BubbleDimension)
                        {
                            case QQSDimension.None:
                                // Bubble size grows linearly from BubbleMinimum at value 0 to
                                // BubbleMaximum at value 120, then is zoomed. For example with
                                // minimum 10, maximum 70, value 60 and zoom 1: 10 + 60*60/120 =
                                // 40. The None case uses the fixed BubbleSizeNone so all bubbles
                                // match.
                                oNewElem.BubbleSize = (BubbleMinimum + (BubbleSizeNone * (BubbleMaximum - BubbleMinimum)) / 120) * ZoomFactor;
                                break;
                            case QQSDimension.Quality:
                                // A quality that was missing and not corrected is stored as 0, so
                                // such a bubble gets exactly BubbleMinimum times zoom.
                                oNewElem.BubbleSize = (BubbleMinimum + (oFactorProperty.Quality * (BubbleMaximum - BubbleMinimum)) / 120d) * ZoomFactor;
                                break;
                            case QQSDimension.Quantity:
                                oNewElem.BubbleSize = (BubbleMinimum + (oFactorProperty.Quantity * (BubbleMaximum - BubbleMinimum)) / 120d) * ZoomFactor;
                                break;
                            case QQSDimension.Systematics:
                                oNewElem.BubbleSize = (BubbleMinimum + (oFactorProperty.Systematics * (BubbleMaximum - BubbleMinimum)) / 120d) * ZoomFactor;
                                break;
                        }

                        // Marker type
                        if (oFactorProperty.Marker.Length > 0)
                        {
                            oNewElem.ForceMarker = true;
                            oNewElem.Marker = new ElementMarker(ElementMarkerType.Cross, (int)(6 * ZoomFactor), Color.DarkBlue);
                        }

                        // Label
                        switch (ChartLabelMode)
                        {
                            // None and any unlisted mode hide the label. Short modes show only the
                            // Id, Full modes show "Id: Name".
                            case ChartLabelMode.None:
                                oNewElem.ShowValue = false;
                                break;
                            case ChartLabelMode.Short:
                            case ChartLabelMode.ShortWithValue:
                                oNewElem.SmartLabel.Text = oFactorProperty.Id;
                                break;
                            case ChartLabelMode.Full:
                            case ChartLabelMode.FullWithValue:
                                oNewElem.SmartLabel.Text = oFactorProperty.Id + ": " + oFactorProperty.Name;
                                break;
                            default:
                                oNewElem.ShowValue = false;
                                break;
                        }
                        // The WithValue modes append the bubble dimension's value rounded to a
                        // whole number through a localized format. If that dimension was missing
                        // (its letter is in Marker), " (token:-)" is appended instead. With
                        // BubbleDimension None nothing is appended.
                        if (ChartLabelMode == ChartLabelMode.ShortWithValue || ChartLabelMode == ChartLabelMode.FullWithValue)
                        {
                            string sLabelValues = "";
                            switch (m_eBubbleDimension)
                            {
                                case QQSDimension.Quality:
                                    sLabelValues = oFactorProperty.Marker.Contains("X") ? (" (" + cs10.S10280 + ":-)") : String.Format(cs10.S10362, oFactorProperty.Quality.ToString("0"));
                                    break;
                                case QQSDimension.Quantity:
                                    sLabelValues = oFactorProperty.Marker.Contains("Y") ? (" (" + cs10.S10281 + ":-)") : String.Format(cs10.S10363, oFactorProperty.Quantity.ToString("0"));
                                    break;
                                case QQSDimension.Systematics:
                                    sLabelValues = oFactorProperty.Marker.Contains("Z") ? (" (" + cs10.S10282 + ":-)") : String.Format(cs10.S10364, oFactorProperty.Systematics.ToString("0"));
                                    break;
                            }
                            oNewElem.SmartLabel.Text += sLabelValues;
                        }

                        // ToolTip
                        string sTooltipValues;
                        // Built once per element and only used by the FullWithValue and Value
                        // modes; any other tooltip mode leaves ToolTip unset.
                        sTooltipValues = GetQQSValuesDescription(oFactorProperty, m_sXToken, m_sYToken, m_sBubbleToken, false); ;
                        switch (ChartToolTipMode)
                        {
                            case ChartToolTipMode.Full:
                                oNewElem.ToolTip = oFactorProperty.Name;
                                break;
                            case ChartToolTipMode.FullWithValue:
                                oNewElem.ToolTip = oFactorProperty.Name + " (" + sTooltipValues + ")";
                                break;
                            case ChartToolTipMode.Value:
                                oNewElem.ToolTip = sTooltipValues;
                                break;
                        }

                        // Add to series
                        switch (oFactorProperty.Type)
                        {
                            case FactorType.HK:
                                if (FilterFactorTypeHK)
                                {
                                    oSeriesHK.AddElements(oNewElem);
                                }
                                break;
                            case FactorType.BK:
                                if (FilterFactorTypeBK)
                                {
                                    oSeriesBK.AddElements(oNewElem);
                                }
                                break;
                            case FactorType.SK:
                                if (FilterFactorTypeSK)
                                {
                                    oSeriesSK.AddElements(oNewElem);
                                }
                                break;
                            case FactorType.GP:
                                if (FilterFactorTypeGP)
                                {
                                    oSeriesGP.AddElements(oNewElem);
                                }
                                break;
                            case FactorType.GE:
                                if (FilterFactorTypeGE)
                                {
                                    oSeriesGE.AddElements(oNewElem);
                                }
                                break;
                        }

                    }
                }

                // Only add a series with elements
                if (oSeriesGP.Elements.Count > 0)
                {
                    oSeriesCollection.Add(oSeriesGP);
                }
                if (oSeriesGE.Elements.Count > 0)
                {
                    oSeriesCollection.Add(oSeriesGE);
                }
                if (oSeriesHK.Elements.Count > 0)
                {
                    oSeriesCollection.Add(oSeriesHK);
                }
                if (oSeriesSK.Elements.Count > 0)
                {
                    oSeriesCollection.Add(oSeriesSK);
                }
                if (oSeriesBK.Elements.Count > 0)
                {
                    oSeriesCollection.Add(oSeriesBK);
                }

                // Sum of all five series, including those not added because they were empty (which
                // contribute 0).
                riNumberOfElements = oSeriesGP.Elements.Count + oSeriesGE.Elements.Count + oSeriesHK.Elements.Count + oSeriesSK.Elements.Count + oSeriesBK.Elements.Count;
            }
            catch (Exception ex)
            {
                // A failure discards any partly filled series so the chart shows its no-data state
                // rather than incomplete data.
                oSeriesCollection.Clear();
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return oSeriesCollection;
        }
        #endregion
        #region Public print settings methods
        /// <summary>
        /// Reads the shared display options for this chart type first, then this chart's own keys.
        /// Call before CreateChart for the stored settings to apply.
        /// </summary>
        public void ReadOptions(Project oProject)
        {
            ReadGeneralDisplayOptions(CYNOVIO_ChartType.PotentialPortfolioChart, oProject);
            ReadOwnDisplayOptions(oProject);
        }
        /// <summary>
        /// Writes the current property values, so after an Automatic or Complete build the axis
        /// values stored are the ones SetAxisBorder computed, not the user's last input.
        /// </summary>
        public void WriteOptions(Project oProject)
        {
            WriteGeneralDisplayOptions(CYNOVIO_ChartType.PotentialPortfolioChart, oProject);
            WriteOwnDisplayOptions(oProject);
        }
        #endregion
        #region Private methods
        /// <summary>
        /// Collects one FactorProperty per factor valid in the chosen period that has a QQS record,
        /// valid X and Y values and an admitted type. The chart's own Period takes precedence over
        /// the project's current period. A null project, period, influence matrix or factor list
        /// yields an empty list, and any exception clears the list, so partial results are never
        /// returned.
        /// </summary>
        private ArrayList GetFactorProperties(Project oProject)
        {
            bool bRet = true;
            bool bValidValues = true;
            ArrayList aFactorProperties = new ArrayList();
            // This first instance is never added; a fresh one is created per factor so list
            // entries never share an object.
            FactorProperty oFactorProperty = new FactorProperty();
            InfluenceMatrix oInfluenceMatrix = null;
            QQSRecord oQQSRecord = null;
            Period oPeriod = null;
            int iSystematics = 0;
            int iQuality = 0;
            int iQuantity = 0;
            string sMarker = "";
            string sMissingXDimensionMarker = "X";
            string sMissingYDimensionMarker = "Y";
            string sMissingZDimensionMarker = "Z";

            try
            {
                if (oProject != null)
                {
                    if (this.Period != null)
                    {
                        oPeriod = this.Period;
                    }
                    else
                    {
                        oPeriod = oProject.CurrentPeriod;
                    }
                    if (oPeriod != null)
                    {
                        oInfluenceMatrix = oProject.InfluencesForPeriod(oPeriod);
                        if (oInfluenceMatrix != null)
                        {
                            // The second argument is passed as true; its meaning lies in
                            // ValidFactorsForPeriod.
                            FactorList oFactors = oProject.ValidFactorsForPeriod(oPeriod, true);
                            if (oFactors != null)
                            {
                                foreach (Factor oFactor in oFactors)
                                {
                                    oQQSRecord = oFactor.QQSForPeriod(oPeriod);
                                    // Reset per factor so letters for missing dimensions never
                                    // carry over from the previous factor.
                                    sMarker = "";
                                    if (oQQSRecord != null)
                                    {
                                        oFactorProperty = new FactorProperty();
                                        oFactorProperty.Id = oFactor.LogicalID;
                                        oFactorProperty.Name = oFactor.Name;
                                        oFactorProperty.Type = oFactor.Type;

                                        // Bewertung as is
                                        bValidValues = true;

                                        // QQSRecord - Systematics
                                        iSystematics = 0;
                                        // A dimension counts only when flagged as used and not
                                        // equal to DH.INVALID_INT. Otherwise it becomes the
                                        // configured MissingDimensionsValue when correction is
                                        // enabled, or stays 0, and a letter is appended to the
                                        // marker either way. The letters are appended in the order
                                        // Z (systematics), X (quality), Y (quantity), so a factor
                                        // missing systematics and quantity gets "ZY".
                                        if (oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsAsIs != DH.INVALID_INT)
                                        {
                                            iSystematics = oQQSRecord.SystematicsAsIs;
                                        }
                                        else
                                        {
                                            if (WELVAVEX.Configuration.Config.Charts.PortfolioCorrectMissingDimensions)
                                            {
                                                iSystematics = WELVAVEX.Configuration.Config.Charts.MissingDimensionsValue;
                                            }
                                            sMarker += sMissingZDimensionMarker;
                                        }

                                        // QQSRecord - Quality
                                        iQuality = 0;
                                        if (oQQSRecord.QualityUsed && oQQSRecord.QualityAsIs != DH.INVALID_INT)
                                        {
                                            iQuality = oQQSRecord.QualityAsIs;
                                        }
                                        else
                                        {
                                            if (WELVAVEX.Configuration.Config.Charts.PortfolioCorrectMissingDimensions)
                                            {
                                                iQuality = WELVAVEX.Configuration.Config.Charts.MissingDimensionsValue;
                                            }
                                            sMarker += sMissingXDimensionMarker;
                                        }

                                        // QQSRecord - Quantity
                                        iQuantity = 0;
                                        if (oQQSRecord.QuantityUsed && oQQSRecord.QuantityAsIs != DH.INVALID_INT)
                                        {
                                            iQuantity = oQQSRecord.QuantityAsIs;
                                        }
                                        else
                                        {
                                            if (WELVAVEX.Configuration.Config.Charts.PortfolioCorrectMissingDimensions)
                                            {
                                                iQuantity = WELVAVEX.Configuration.Config.Charts.MissingDimensionsValue;
                                            }
                                            sMarker += sMissingYDimensionMarker;
                                        }

                                        oFactorProperty.Systematics = iSystematics;
                                        oFactorProperty.Quality = iQuality;
                                        oFactorProperty.Quantity = iQuantity;

                                        // X position is the weighted as-is average from the
                                        // record, computed independently of the corrected values
                                        // above. An invalid average excludes the factor.
                                        double dAvg = oQQSRecord.AverageAsIs(WeightingQn, WeightingQl, WeightingSy);
                                        if (dAvg != DH.INVALID_DOUBLE)
                                        {
                                            oFactorProperty.XValue = dAvg;
                                        }
                                        else
                                        {
                                            bValidValues = false;
                                        }
                                        // Y is the factor's relative active influence sum scaled
                                        // by 100, e.g. 0.42 becomes 42. An invalid sum excludes
                                        // the factor.
                                        if (oInfluenceMatrix.ActiveSumRelative(oFactor) != DH.INVALID_DOUBLE)
                                        {
                                            oFactorProperty.YValue = oInfluenceMatrix.ActiveSumRelative(oFactor) * 100;
                                        }
                                        else
                                        {
                                            bValidValues = false;
                                        }

                                        // Marker
                                        oFactorProperty.Marker = sMarker;

                                        // Factor Type
                                        if (bValidValues)
                                        {
                                            // Reached only with valid coordinates; the factor is
                                            // then kept only if its type's filter flag is set, and
                                            // an unknown type is always dropped.
                                            switch (oFactorProperty.Type)
                                            {
                                                case FactorType.BK:
                                                    bValidValues = this.FilterFactorTypeBK;
                                                    break;
                                                case FactorType.SK:
                                                    bValidValues = this.FilterFactorTypeSK;
                                                    break;
                                                case FactorType.HK:
                                                    bValidValues = this.FilterFactorTypeHK;
                                                    break;
                                                case FactorType.GE:
                                                    bValidValues = this.FilterFactorTypeGE;
                                                    break;
                                                case FactorType.GP:
                                                    bValidValues = this.FilterFactorTypeGP;
                                                    break;
                                                default:
                                                    bValidValues = false;
                                                    break;
                                            }
                                        }

                                        if (bValidValues)
                                        { 
                                            aFactorProperties.Add(oFactorProperty);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            finally
            {
                // Runs after the catch, so a failure part-way through returns an empty list
                // instead of the factors read so far.
                if (!bRet)
                {
                    aFactorProperties.Clear();
                }
            }
            return aFactorProperties;
        }
        /// <summary>
        /// Builds the extra legend box with one entry per factor in aFactorProperties, coloured by
        /// factor type and ordered by SortOrder GP, GE, HK, SK, BK. Each entry's text is stored as
        /// the custom attribute "CustomToken", which the template "%Icon %CustomToken" renders next
        /// to the marker. On an exception the box is returned with no entries.
        /// </summary>
        private LegendBox GetExtraLegendBox(ArrayList aFactorProperties)
        {
            bool bRet = true;
            LegendBox oLegendBox = null;
            string sLabel = "";

            try
            {
                oLegendBox = GetLegendBox();
                oLegendBox.Orientation = ExtraLegendBoxOrientation;
                oLegendBox.Template = "%Icon %CustomToken";
                if (aFactorProperties != null)
                {
                    foreach (CYNOVIO.ChartHelper.FactorProperty oFactorProperty in aFactorProperties)
                    {
                        LegendEntry oLegendEntry = new LegendEntry();
                        oLegendEntry.Name = oFactorProperty.Id;
                        oLegendEntry.SeriesType = SeriesType.Bubble;
                        oLegendEntry.Marker.Type = ElementMarkerType.Circle;
                        // Legend marker size is a fixed 10 and is not scaled by ZoomFactor, unlike
                        // the element markers.
                        oLegendEntry.Marker.Size = 10;

                        switch (oFactorProperty.Type)
                        {
                            case FactorType.GP:
                                oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.GP;
                                oLegendEntry.SortOrder = 0;
                                break;
                            case FactorType.GE:
                                oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.GE;
                                oLegendEntry.SortOrder = 1;
                                break;
                            case FactorType.HK:
                                oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.HK;
                                oLegendEntry.SortOrder = 2;
                                break;
                            case FactorType.SK:
                                oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.SK;
                                oLegendEntry.SortOrder = 3;
                                break;
                            case FactorType.BK:
                                oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.BK;
                                oLegendEntry.SortOrder = 4;
                                break;
                        }

                        // Every mode but None has a case; with None no legend is built.
                        switch (ChartLegendMode)
                        {
                            // The WithValue modes append the X, Y and bubble values as built by
                            // GetQQSValuesDescription with the same tokens the tooltips use.
                            // sLabel is declared outside the loop, so for a mode without a case
                            // here an entry keeps the text of the previous one, or the initial
                            // empty string for the first.
                            case ChartLegendMode.ShortWithValue:
                                sLabel = oFactorProperty.Id + " (" + GetQQSValuesDescription(oFactorProperty, m_sXToken, m_sYToken, m_sBubbleToken, false) + ")";
                                break;
                            case ChartLegendMode.Full:
                                sLabel = oFactorProperty.Id + ": " + oFactorProperty.Name;
                                break;
                            case ChartLegendMode.FullWithValue:
                                sLabel = oFactorProperty.Id + ": " + oFactorProperty.Name + " (" + GetQQSValuesDescription(oFactorProperty, m_sXToken, m_sYToken, m_sBubbleToken, false) + ")";
                                break;
                        }
                        // The text passes through FormatLegendEntryText before it is stored.
                        oLegendEntry.CustomAttributes.Add("CustomToken", FormatLegendEntryText(sLabel));

                        oLegendBox.ExtraEntries.Add(oLegendEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                WELVAVEX.Configuration.Log.LogException(ex);
            }
            finally
            {
                if (!bRet)
                {
                    oLegendBox.ExtraEntries.Clear();
                }
            }

            return oLegendBox;
        }
        /// <summary>
        /// Builds the hidden series that carries the four corner texts as annotations on elements
        /// with an empty default colour, placed at the current axis limits. It must run after
        /// SetAxisBorder has set XAxis and YAxis minimum and maximum. With fewer than four
        /// annotation strings the indexing throws, and the error is logged and the series returned
        /// with no elements.
        /// </summary>
        private Series GetAnnotationsSeries(string[] aChartAnnotations)
        {
            Series oSeriesAnnotation = new Series();

            try
            {
                // The name "Annotation" is what GetAxisBorder uses to leave this series out of the
                // data range.
                oSeriesAnnotation = new Series("Annotation");
                oSeriesAnnotation.Type = SeriesType.Bubble;
                oSeriesAnnotation.LegendEntry.Visible = false;
                oSeriesAnnotation.DefaultElement.Color = Color.Empty;
                oSeriesAnnotation.Elements.Add(GetAnnotationElement(Convert.ToDouble(m_oChart.XAxis.Minimum), Convert.ToDouble(m_oChart.YAxis.Maximum), aChartAnnotations[0], Orientation.BottomLeft));
                oSeriesAnnotation.Elements.Add(GetAnnotationElement(Convert.ToDouble(m_oChart.XAxis.Maximum), Convert.ToDouble(m_oChart.YAxis.Maximum), aChartAnnotations[1], Orientation.BottomRight));
                oSeriesAnnotation.Elements.Add(GetAnnotationElement(Convert.ToDouble(m_oChart.XAxis.Minimum), Convert.ToDouble(m_oChart.YAxis.Minimum), aChartAnnotations[2], Orientation.TopLeft));
                oSeriesAnnotation.Elements.Add(GetAnnotationElement(Convert.ToDouble(m_oChart.XAxis.Maximum), Convert.ToDouble(m_oChart.YAxis.Minimum), aChartAnnotations[3], Orientation.TopRight));
            }
            catch (Exception ex)
            {
                oSeriesAnnotation.Elements.Clear();
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return oSeriesAnnotation;
        }
        /// <summary>
        /// Returns an element at the given point that shows no value and carries a text annotation
        /// with the given orientation. The font size scales with zoom, e.g. 8 at zoom 1.5 becomes
        /// 12. If building the annotation throws, the error is logged and the element is returned
        /// with whatever was set before the failure.
        /// </summary>
        private Element GetAnnotationElement(double dXValue, double dYValue, string sChartAnnotation, Orientation eOrientation)
        {
            Element oElement = new Element();
            Annotation oAnnotation = null;

            try
            {
                oElement.XValue = dXValue;
                oElement.YValue = dYValue;
                oElement.ShowValue = false;

                oAnnotation = new Annotation(sChartAnnotation);
                oAnnotation.Label.Font = new Font("Arial", 8 * ZoomFactor);
                oAnnotation.Label.Color = Color.DarkBlue;
                // Clears the annotation's colours so only the dark blue text is drawn, and
                // DynamicSize off keeps the font at the size set here.
                oAnnotation.ClearColors();
                oAnnotation.DynamicSize = false;
                oAnnotation.Orientation = eOrientation;
                oElement.Annotation = oAnnotation;
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return oElement;
        }
        /// <summary>
        /// Maps the bubble dimension to the localized suffix appended to the chart title. None, or
        /// any value without a case, gives an empty string, leaving the title unchanged.
        /// </summary>
        private string GetDimensionString(QQSDimension eBubbleDimension)
        {
            string sDimensionString = string.Empty;

            switch (eBubbleDimension)
            {
                case QQSDimension.Quality:
                    sDimensionString = cs10.S10183;
                    break;
                case QQSDimension.Quantity:
                    sDimensionString = cs10.S10184;
                    break;
                case QQSDimension.Systematics:
                    sDimensionString = cs10.S10185;
                    break;
                case QQSDimension.None:
                    sDimensionString = string.Empty;
                    break;
            }
            return sDimensionString;
        }
        /// <summary>
        /// Returns one limit of the data range, taken over every element of every series except
        /// "Empty" and "Annotation", skipping null elements and those with a NaN Y value. Maxima
        /// start at 0 and minima at 120 (X) or 100 (Y), so the result never lies inside those seeds
        /// on the wrong side; with no elements XMax is 0 and XMin 120. Results are rounded outward
        /// to whole numbers, e.g. X values 35.4 and 72.1 give XMin 35 and XMax 73. On an exception
        /// 0 is returned.
        /// </summary>
        public double GetAxisBorder(AxisBorders eAxisBorder)
        {
            double dRet = 0;
            double dXValueMax = 0;
            double dXValueMin = 120;
            double dYValueMax = 0;
            double dYValueMin = 100;

            try
            {
                // Walks the whole collection on every call, so SetAxisBorder's four calls scan it
                // four times.
                foreach (Series oSeries in m_oChart.SeriesCollection)
                {
                    if (oSeries.Name != "Empty" && oSeries.Name != "Annotation")
                    {
                        foreach (Element oElement in oSeries.Elements)
                        {
                            if (oElement != null && (!Double.IsNaN(oElement.YValue)))
                            {
                                dXValueMax = Math.Max(dXValueMax, oElement.XValue);
                                dXValueMin = Math.Min(dXValueMin, oElement.XValue);
                                dYValueMax = Math.Max(dYValueMax, oElement.YValue);
                                dYValueMin = Math.Min(dYValueMin, oElement.YValue);
                            }
                        }
                    }
                }

                // Rounding outward keeps every bubble centre inside the whole-number range.
                dXValueMax = Math.Ceiling(dXValueMax);
                dXValueMin = Math.Floor(dXValueMin);
                dYValueMax = Math.Ceiling(dYValueMax);
                dYValueMin = Math.Floor(dYValueMin);

                // An AxisBorders value without a case returns 0.
                switch (eAxisBorder)
                {
                    case AxisBorders.XMax:
                        dRet = dXValueMax;
                        break;
                    case AxisBorders.XMin:
                        dRet = dXValueMin;
                        break;
                    case AxisBorders.YMax:
                        dRet = dYValueMax;
                        break;
                    case AxisBorders.YMin:
                        dRet = dYValueMin;
                        break;
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return dRet;
        }
        /// <summary>
        /// Sets the chart's axis limits and tick intervals and writes back the four axis-value
        /// properties. With bubbles present, the AxisRange mode decides. With no bubbles, every
        /// mode except User gets the complete layout, and User keeps the stored range after putting
        /// reversed bounds in order. Exceptions are logged and leave the axes as set so far.
        /// </summary>
        private void SetAxisBorder()
        {
            double dAxisInterval = 0;
            double dYAxisInterval = 0;
            double dAbsBorderAdd = 0d;

            try
            {
                if (NumberOfElements > 0)
                {
                    // Each branch derives a tick interval from the width of the range and pads the
                    // limits by half an interval, so the outermost values do not sit on the plot
                    // edge.
                    switch (AxisRange)
                    {
                        case AxisRange.Automatic:
                            // Automatic mode fits the axes tightly around the data, using the
                            // rounded extremes from GetAxisBorder.
                            XAxisMaxValue = GetAxisBorder(AxisBorders.XMax);
                            XAxisMinValue = GetAxisBorder(AxisBorders.XMin);
                            YAxisMaxValue = GetAxisBorder(AxisBorders.YMax);
                            YAxisMinValue = GetAxisBorder(AxisBorders.YMin);

                            // Calc X axis values
                            if ((XAxisMaxValue - XAxisMinValue) <= 1)
                            {
                                dAxisInterval = .1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 5)
                            {
                                dAxisInterval = .5;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 11)
                            {
                                dAxisInterval = 1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 61)
                            {
                                dAxisInterval = 5;
                            }
                            else
                            {
                                dAxisInterval = 10;
                            }

                            // Calc Y axis values
                            if ((YAxisMaxValue - YAxisMinValue) <= 1)
                            {
                                dYAxisInterval = .1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 5)
                            {
                                dYAxisInterval = .5;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 11)
                            {
                                dYAxisInterval = 1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 61)
                            {
                                dYAxisInterval = 5;
                            }
                            else
                            {
                                dYAxisInterval = 10;
                            }

                            // Extra margin is a configured percentage of the X width, e.g. width
                            // 38 at 5 percent adds 1.9 on each side.
                            dAbsBorderAdd = (XAxisMaxValue - XAxisMinValue) / 100 * Config.Charts.AutoRangeAddPercent;

                            // Set axes
                            if (dAxisInterval == 0.1)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dAbsBorderAdd, -0.05);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dAbsBorderAdd, 120.05);
                            }
                            else if (dAxisInterval == 0.5)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dAbsBorderAdd, -0.25);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dAbsBorderAdd, 120.25);
                            }
                            else if (dAxisInterval == 1)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dAbsBorderAdd, -0.5);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dAbsBorderAdd, 120.5);
                            }
                            else if (dAxisInterval == 5)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dAbsBorderAdd, -2.5);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dAbsBorderAdd, 122.5);
                            }
                            else
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dAbsBorderAdd, -5);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dAbsBorderAdd, 125);
                            }
                            m_oChart.XAxis.Interval = dAxisInterval;

                            // Y uses its own width for the margin and the same clamping rule
                            // around 0 and 100.
                            dAbsBorderAdd = (YAxisMaxValue - YAxisMinValue) / 100 * Config.Charts.AutoRangeAddPercent;

                            if (dYAxisInterval == 0.1)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dAbsBorderAdd, -0.05);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dAbsBorderAdd, 100.05);
                            }
                            else if (dYAxisInterval == 0.5)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dAbsBorderAdd, -0.25);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dAbsBorderAdd, 100.25);
                            }
                            else if (dYAxisInterval == 1)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dAbsBorderAdd, -0.5);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dAbsBorderAdd, 100.5);
                            }
                            else if (dYAxisInterval == 5)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dAbsBorderAdd, -2.5);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dAbsBorderAdd, 102.5);
                            }
                            else
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dAbsBorderAdd, -5);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dAbsBorderAdd, 105);
                            }
                            m_oChart.YAxis.Interval = dYAxisInterval;
                            break;

                        // Complete mode always shows the full scale with 5 units of padding and
                        // interval 10, and stores 0 to 120 and 0 to 100 so the midlines fall at 60
                        // and 50.
                        case AxisRange.Complete:
                            m_oChart.XAxis.Maximum = 125;
                            m_oChart.XAxis.Minimum = -5;
                            m_oChart.YAxis.Maximum = 105;
                            m_oChart.YAxis.Minimum = -5;
                            m_oChart.XAxis.Interval = 10;
                            m_oChart.YAxis.Interval = 10;
                            XAxisMaxValue = 120;
                            XAxisMinValue = 0;
                            YAxisMaxValue = 100;
                            YAxisMinValue = 0;
                            break;

                        // User mode keeps the requested range but widens it to include every
                        // bubble, e.g. a requested X maximum of 50 with data up to 73 becomes 73.
                        // The padding here is half an interval with no clamping to the scale.
                        case AxisRange.User:
                            if (XAxisMaxValue < GetAxisBorder(AxisBorders.XMax))
                            {
                                XAxisMaxValue = GetAxisBorder(AxisBorders.XMax);
                            }
                            if (YAxisMaxValue < GetAxisBorder(AxisBorders.YMax))
                            {
                                YAxisMaxValue = GetAxisBorder(AxisBorders.YMax);
                            }
                            if (XAxisMinValue > GetAxisBorder(AxisBorders.XMin))
                            {
                                XAxisMinValue = GetAxisBorder(AxisBorders.XMin);
                            }
                            if (YAxisMinValue > GetAxisBorder(AxisBorders.YMin))
                            {
                                YAxisMinValue = GetAxisBorder(AxisBorders.YMin);
                            }

                            // Calc X axis values
                            if ((XAxisMaxValue - XAxisMinValue) <= 1)
                            {
                                dAxisInterval = .1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 5)
                            {
                                dAxisInterval = .5;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 11)
                            {
                                dAxisInterval = 1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 61)
                            {
                                dAxisInterval = 5;
                            }
                            else
                            {
                                dAxisInterval = 10;
                            }

                            // Calc Y axis values
                            if ((YAxisMaxValue - YAxisMinValue) <= 1)
                            {
                                dYAxisInterval = .1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 5)
                            {
                                dYAxisInterval = .5;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 11)
                            {
                                dYAxisInterval = 1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 61)
                            {
                                dYAxisInterval = 5;
                            }
                            else
                            {
                                dYAxisInterval = 10;
                            }

                            // Set axes
                            if (dAxisInterval == 0.1)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 0.05;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 0.05;
                            }
                            else if (dAxisInterval == 0.5)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 0.25;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 0.25;
                            }
                            else if (dAxisInterval == 1)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 0.5;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 0.5;
                            }
                            else if (dAxisInterval == 5)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 2.5;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 2.5;
                            }
                            else
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 5;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 5;
                            }
                            m_oChart.XAxis.Interval = dAxisInterval;
                            if (dYAxisInterval == 0.1)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 0.05;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 0.05;
                            }
                            else if (dYAxisInterval == 0.5)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 0.25;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 0.25;
                            }
                            else if (dYAxisInterval == 1)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 0.5;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 0.5;
                            }
                            else if (dYAxisInterval == 5)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 2.5;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 2.5;
                            }
                            else
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 5;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 5;
                            }
                            m_oChart.YAxis.Interval = dYAxisInterval;
                            break;
                    }
                }
                else
                {
                    // Without bubbles there is no data range, so non-User modes use the complete
                    // layout and User mode uses its stored values as they are.
                    if (AxisRange != AxisRange.User)
                    {
                        m_oChart.XAxis.Maximum = 125;
                        m_oChart.XAxis.Minimum = -5;
                        m_oChart.YAxis.Maximum = 105;
                        m_oChart.YAxis.Minimum = -5;
                        XAxisMinValue = 0;
                        XAxisMaxValue = 120;
                        YAxisMinValue = 0;
                        YAxisMaxValue = 100;
                        m_oChart.XAxis.Interval = 10;
                        m_oChart.YAxis.Interval = 10;
                    }
                    else
                    {
                        // Calc X axis values
                        if (XAxisMaxValue < XAxisMinValue)
                        {
                            double dTemp = XAxisMinValue;
                            XAxisMinValue = XAxisMaxValue;
                            XAxisMaxValue = dTemp;
                        }

                        if (YAxisMaxValue < YAxisMinValue)
                        {
                            double dTemp = YAxisMinValue;
                            YAxisMinValue = YAxisMaxValue;
                            YAxisMaxValue = dTemp;
                        }

                        if ((XAxisMaxValue - XAxisMinValue) <= 1)
                        {
                            dAxisInterval = .1;
                        }
                        else if ((XAxisMaxValue - XAxisMinValue) <= 5)
                        {
                            dAxisInterval = .5;
                        }
                        else if ((XAxisMaxValue - XAxisMinValue) <= 11)
                        {
                            dAxisInterval = 1;
                        }
                        else if ((XAxisMaxValue - XAxisMinValue) <= 61)
                        {
                            dAxisInterval = 5;
                        }
                        else
                        {
                            dAxisInterval = 10;
                        }

                        // Calc Y axis values
                        if ((YAxisMaxValue - YAxisMinValue) <= 1)
                        {
                            dYAxisInterval = .1;
                        }
                        else if ((YAxisMaxValue - YAxisMinValue) <= 5)
                        {
                            dYAxisInterval = .5;
                        }
                        else if ((YAxisMaxValue - YAxisMinValue) <= 11)
                        {
                            dYAxisInterval = 1;
                        }
                        else if ((YAxisMaxValue - YAxisMinValue) <= 61)
                        {
                            dYAxisInterval = 5;
                        }
                        else
                        {
                            dYAxisInterval = 10;
                        }

                        // Set axes
                        if (dAxisInterval == 0.1)
                        {
                            m_oChart.XAxis.Minimum = XAxisMinValue - 0.05;
                            m_oChart.XAxis.Maximum = XAxisMaxValue + 0.05;
                        }
                        else if (dAxisInterval == 0.5)
                        {
                            m_oChart.XAxis.Minimum = XAxisMinValue - 0.25;
                            m_oChart.XAxis.Maximum = XAxisMaxValue + 0.25;
                        }
                        else if (dAxisInterval == 1)
                        {
                            m_oChart.XAxis.Minimum = XAxisMinValue - 0.5;
                            m_oChart.XAxis.Maximum = XAxisMaxValue + 0.5;
                        }
                        else if (dAxisInterval == 5)
                        {
                            m_oChart.XAxis.Minimum = XAxisMinValue - 2.5;
                            m_oChart.XAxis.Maximum = XAxisMaxValue + 2.5;
                        }
                        else
                        {
                            m_oChart.XAxis.Minimum = XAxisMinValue - 5;
                            m_oChart.XAxis.Maximum = XAxisMaxValue + 5;
                        }
                        m_oChart.XAxis.Interval = dAxisInterval;
                        if (dYAxisInterval == 0.1)
                        {
                            m_oChart.YAxis.Minimum = YAxisMinValue - 0.05;
                            m_oChart.YAxis.Maximum = YAxisMaxValue + 0.05;
                        }
                        else if (dYAxisInterval == 0.5)
                        {
                            m_oChart.YAxis.Minimum = YAxisMinValue - 0.25;
                            m_oChart.YAxis.Maximum = YAxisMaxValue + 0.25;
                        }
                        else if (dYAxisInterval == 1)
                        {
                            m_oChart.YAxis.Minimum = YAxisMinValue - 0.5;
                            m_oChart.YAxis.Maximum = YAxisMaxValue + 0.5;
                        }
                        else if (dYAxisInterval == 5)
                        {
                            m_oChart.YAxis.Minimum = YAxisMinValue - 2.5;
                            m_oChart.YAxis.Maximum = YAxisMaxValue + 2.5;
                        }
                        else
                        {
                            m_oChart.YAxis.Minimum = YAxisMinValue - 5;
                            m_oChart.YAxis.Maximum = YAxisMaxValue + 5;
                        }
                        m_oChart.YAxis.Interval = dYAxisInterval;
                    }
                }
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
        }
        /// <summary>
        /// Reads this chart's own settings from the project's chart display options under keys of
        /// the form "&lt;chart type&gt;.&lt;name&gt;", falling back to None, Automatic, 0, 120, 0
        /// and 100 when a key is absent or unparsable (as handled by Convert1). Any exception, such
        /// as a null project, is logged and leaves the remaining properties unchanged.
        /// </summary>
        private void ReadOwnDisplayOptions(Project oProject)
        {
            try
            {
                NameValueCollection oDisplayOptions = oProject.Params.ChartDisplayOptions;
                string sSectionPrefix = Convert1.EnumToString(CYNOVIO_ChartType.PotentialPortfolioChart);

                this.BubbleDimension = Convert1.StringToEnum<QQSDimension>(oDisplayOptions[sSectionPrefix + "." + "BubbleDimension"], QQSDimension.None);
                this.AxisRange = Convert1.StringToEnum<AxisRange>(oDisplayOptions[sSectionPrefix + "." + "AxisRange"], AxisRange.Automatic);
                this.XAxisMinValue = Convert1.StringToValue<double>(oDisplayOptions[sSectionPrefix + "." + "XAxisMinValue"], 0);
                this.XAxisMaxValue = Convert1.StringToValue<double>(oDisplayOptions[sSectionPrefix + "." + "XAxisMaxValue"], 120);
                this.YAxisMinValue = Convert1.StringToValue<double>(oDisplayOptions[sSectionPrefix + "." + "YAxisMinValue"], 0);
                this.YAxisMaxValue = Convert1.StringToValue<double>(oDisplayOptions[sSectionPrefix + "." + "YAxisMaxValue"], 100);
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
        }
        /// <summary>
        /// Writes the same six keys that ReadOwnDisplayOptions reads, using the same prefix, so a
        /// round trip restores the values. The values are stored as produced by Convert1, and
        /// failures are only logged.
        /// </summary>
        private void WriteOwnDisplayOptions(Project oProject)
        {
            try
            {
                NameValueCollection oDisplayOptions = oProject.Params.ChartDisplayOptions;
                string sSectionPrefix = Convert1.EnumToString(CYNOVIO_ChartType.PotentialPortfolioChart);

                oDisplayOptions[sSectionPrefix + "." + "BubbleDimension"] = Convert1.EnumToString(this.BubbleDimension);
                oDisplayOptions[sSectionPrefix + "." + "AxisRange"] = Convert1.EnumToString(this.AxisRange);
                oDisplayOptions[sSectionPrefix + "." + "XAxisMinValue"] = Convert1.ValueToString(this.XAxisMinValue);
                oDisplayOptions[sSectionPrefix + "." + "XAxisMaxValue"] = Convert1.ValueToString(this.XAxisMaxValue);
                oDisplayOptions[sSectionPrefix + "." + "YAxisMinValue"] = Convert1.ValueToString(this.YAxisMinValue);
                oDisplayOptions[sSectionPrefix + "." + "YAxisMaxValue"] = Convert1.ValueToString(this.YAxisMaxValue);
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
        }
        #endregion
        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only on explicit disposal, then always lets the base
            // class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Applies the designer's fixed look to the chart control: colours, fonts, legend and title
        /// boxes, ticks and gridlines. The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs
        /// batch these changes into one update. Several values set here, such as the zero ticks and
        /// the no-data text, are replaced again by the constructor or CreateChart.
        /// </summary>
        private void InitializeComponent()
        {
            dotnetCHARTING.WinForms.BoxHeaderOptions boxHeaderOptions1 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
            dotnetCHARTING.WinForms.BoxHeaderOptions boxHeaderOptions2 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
            ((System.ComponentModel.ISupportInitialize)(this.m_oChart)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oChart
            // 
            this.m_oChart.Background.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.Background.Color = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(235)))), ((int)(((byte)(238)))));
            this.m_oChart.ChartArea.CornerTopLeft = dotnetCHARTING.WinForms.BoxCorner.Curve;
            this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Line.Color = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(28)))), ((int)(((byte)(59)))));
            this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Visible = true;
            this.m_oChart.ChartArea.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
            this.m_oChart.ChartArea.InteriorLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.Label.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_oChart.ChartArea.LegendBox.Background.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(219)))));
            this.m_oChart.ChartArea.LegendBox.CornerBottomRight = dotnetCHARTING.WinForms.BoxCorner.Square;
            this.m_oChart.ChartArea.LegendBox.DefaultEntry.DividerLine.Color = System.Drawing.Color.Empty;
            boxHeaderOptions1.Background.Color = System.Drawing.Color.White;
            boxHeaderOptions1.Label.Alignment = System.Drawing.StringAlignment.Center;
            boxHeaderOptions1.Line.Color = System.Drawing.Color.Gray;
            boxHeaderOptions1.Shadow.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.LegendBox.Header = boxHeaderOptions1;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.DividerLine.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Name = "Name";
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.SortOrder = -1;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Value = "Value";
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Visible = false;
            this.m_oChart.ChartArea.LegendBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.m_oChart.ChartArea.LegendBox.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.LegendBox.Padding = 4;
            this.m_oChart.ChartArea.LegendBox.Position = dotnetCHARTING.WinForms.LegendBoxPosition.ChartAreaBottomRight;
            this.m_oChart.ChartArea.LegendBox.Visible = true;
            this.m_oChart.ChartArea.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.Shadow.Depth = 0;
            this.m_oChart.ChartArea.Shadow.Visible = false;
            this.m_oChart.ChartArea.StartDateOfYear = new System.DateTime(((long)(0)));
            this.m_oChart.ChartArea.TitleBox.Background.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(219)))));
            boxHeaderOptions2.Background.Color = System.Drawing.Color.White;
            boxHeaderOptions2.Label.Alignment = System.Drawing.StringAlignment.Center;
            boxHeaderOptions2.Line.Color = System.Drawing.Color.Gray;
            boxHeaderOptions2.Shadow.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.TitleBox.Header = boxHeaderOptions2;
            this.m_oChart.ChartArea.TitleBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.m_oChart.ChartArea.TitleBox.Label.Color = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(45)))), ((int)(((byte)(38)))));
            this.m_oChart.ChartArea.TitleBox.Label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.m_oChart.ChartArea.TitleBox.Label.LineAlignment = System.Drawing.StringAlignment.Center;
            this.m_oChart.ChartArea.TitleBox.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.TitleBox.Visible = true;
            this.m_oChart.ChartArea.XAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.XAxis.DefaultTick.Line.Length = 3;
            this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
            this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Years;
            this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
            this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Minutes;
            this.m_oChart.ChartArea.XAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
            this.m_oChart.ChartArea.XAxis.ZeroTick.Line.Length = 3;
            this.m_oChart.ChartArea.YAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.YAxis.DefaultTick.Line.Length = 3;
            this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
            this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Minutes;
            this.m_oChart.ChartArea.YAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
            this.m_oChart.ChartArea.YAxis.ZeroTick.Line.Length = 3;
            this.m_oChart.DefaultElement.DefaultSubValue.Visible = true;
            this.m_oChart.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
            this.m_oChart.DefaultShadow.Visible = false;
            this.m_oChart.NoDataLabel.Text = "Keine Daten zum Anzeigen vorhanden";
            this.m_oChart.ToolTipTemplate = "";
            // 
            // PotentialPortfolioChart
            // 
            this.Name = "PotentialPortfolioChart";
            ((System.ComponentModel.ISupportInitialize)(this.m_oChart)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
