/*
 * Builds a quality/quantity/systematics bubble chart of a project's factors. CreateChart resets
 * the chart and calls SetData, which asks GetFactorProperties for one record per visible factor,
 * with values for the displayed period and, if chosen, a previous period. Each value is mapped
 * onto X, Y or bubble size according to XDimension, YDimension and BubbleDimension, and each
 * record becomes an element in a series per factor type. CreateChart then adds legends, a hidden
 * sizing series and a dashed cross, and sets the axes through SetAxisBorder, which scans the
 * plotted elements with GetAxisBorder. ReadOptions and WriteOptions keep the dimension,
 * previous-period and axis settings in the project's chart display options.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using dotnetCHARTING.WinForms;
using WELVAVEX.Configuration;
using WELVAVEX.Configuration.UiControlTextProperties;
using CYNOVIO.Data;
using CYNOVIO.ExtendedComponents.Localization;

namespace CYNOVIO.Charts
{
    /// -----------------------------------------------------------------------------
    /// <summary>
    ///     QQSPortfolioChart
    /// </summary>
    /// -----------------------------------------------------------------------------
    [ComVisible(true)]
    public class QQSPortfolioChart : CYNOVIO.Charts.BaseChart
    {
        /// <summary>
        /// The axis bounds start on the full 0 to 120 value scale that the rest of the class
        /// assumes: bubble sizes divide by 120, and the Complete range resets these fields to 0 and
        /// 120. SetAxisBorder rewrites them during CreateChart, so after a draw they hold the range
        /// that was actually used.
        /// </summary>
        private double m_dXAxisMinValue = 0;
        private double m_dXAxisMaxValue = 120;
        private double m_dYAxisMinValue = 0;
        private double m_dYAxisMaxValue = 120;
        /// <summary>
        /// Holds ChartHelper.FactorProperty items. It is refilled on every SetData call and then
        /// read by GetExtraLegendBox in CreateChart, so the legend always describes the data of the
        /// latest SetData pass.
        /// </summary>
        private ArrayList m_aFactorProperties;
        /// <summary>
        /// These three defaults match the fallbacks in ReadOwnDisplayOptions, so a project with no
        /// stored options draws the same chart as a fresh instance.
        /// </summary>
        private CYNOVIO.ChartHelper.QQSDimension m_eXDimension = ChartHelper.QQSDimension.Quality;
        private CYNOVIO.ChartHelper.QQSDimension m_eYDimension = ChartHelper.QQSDimension.Quantity;
        private CYNOVIO.ChartHelper.QQSDimension m_eBubbleDimension = ChartHelper.QQSDimension.Systematics;
        /// <summary>
        /// The label and token fields start with values for the default dimensions. The dimension
        /// setters replace them, so they stay in step with the dimension each role shows.
        /// </summary>
        private string m_sBubbleLabel = GetDimensionDescription(ChartHelper.QQSDimension.Systematics);
        private string m_sBubbleToken = cs10.S10282;
        private string m_sXToken = cs10.S10280;
        private string m_sYToken = cs10.S10281;
        /// <summary>
        /// "none" is the sentinel for "no previous period". SetData and GetFactorProperties both
        /// compare against this exact string.
        /// </summary>
        private string m_sPreviousPeriodID = "none";
        /// <summary>
        /// Keeps the enum's default value until the AxisRange property or ReadOwnDisplayOptions
        /// sets it. SetAxisBorder switches on it.
        /// </summary>
        private CYNOVIO.ChartHelper.AxisRange m_eAxisRange;
        /// <summary>
        /// Only disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region "Constructor"
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     Constructor
        /// </summary>
        /// -----------------------------------------------------------------------------
        public QQSPortfolioChart()
        {
            // InitializeComponent writes a fixed no-data text, so the resource text below has to
            // be assigned afterwards or it would be overwritten.
            InitializeComponent();
            m_oChart.NoDataLabel.Text = cs10.S10099;
        }
        #endregion

        #region "Properties"
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     XDimension as QQSDimension
        /// </summary>
        /// -----------------------------------------------------------------------------
        public CYNOVIO.ChartHelper.QQSDimension XDimension
        {
            get
            {
                return m_eXDimension;
            }
            // The setter also renames the X axis label passed to SetChartBasis and the token used
            // in tooltips, so a change shows up on the next CreateChart without further calls.
            set
            {
                m_eXDimension = value;
                m_sXAxisLabel = GetDimensionDescription(value);
                m_sXToken = GetDimensionShortDescription(value);
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     YDimension as QQSDimension
        /// </summary>
        /// -----------------------------------------------------------------------------
        public CYNOVIO.ChartHelper.QQSDimension YDimension
        {
            get
            {
                return m_eYDimension;
            }
            // Like XDimension, this refreshes the Y axis label and the Y token used by
            // GetQQSValuesDescription.
            set
            {
                m_eYDimension = value;
                m_sYAxisLabel = GetDimensionDescription(value);
                m_sYToken = GetDimensionShortDescription(value);
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     BubbleDimension as QQSDimension
        /// </summary>
        /// -----------------------------------------------------------------------------
        public CYNOVIO.ChartHelper.QQSDimension BubbleDimension
        {
            get
            {
                return m_eBubbleDimension;
            }
            // The bubble label feeds the chart title in CreateChart. The bubble token appears in
            // value labels, tooltips and the legend text from GetBubbleValueString.
            set
            {
                m_eBubbleDimension = value;
                m_sBubbleLabel = GetDimensionDescription(value);
                m_sBubbleToken = GetDimensionShortDescription(value);
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     PreviousPeriodID as String
        /// </summary>
        /// -----------------------------------------------------------------------------
        public string PreviousPeriodID
        {
            get
            {
                return m_sPreviousPeriodID;
            }
            // Any string is accepted. An ID that Periods.FindByID does not resolve, or one that
            // names the displayed period, leads SetData to draw no previous-period bubbles.
            set
            {
                m_sPreviousPeriodID = value;
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     AxisRange as AxisRange
        /// </summary>
        /// -----------------------------------------------------------------------------
        public CYNOVIO.ChartHelper.AxisRange AxisRange
        {
            get
            {
                return m_eAxisRange;
            }
            // SetAxisBorder reads this mode. Automatic fits the axes to the data, Complete uses
            // the fixed full scale, and User starts from the four axis value properties but widens
            // them to cover every plotted point.
            set
            {
                m_eAxisRange = value;
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     XAxisMinValue as Double
        /// </summary>
        /// -----------------------------------------------------------------------------
        public double XAxisMinValue
        {
            get
            {
                return m_dXAxisMinValue;
            }
            // In Automatic and Complete modes SetAxisBorder overwrites this value, and in User
            // mode it may widen it, so WriteOptions can persist a different value than the caller
            // set.
            set
            {
                m_dXAxisMinValue = value;
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     XAxisMaxValue as Double
        /// </summary>
        /// -----------------------------------------------------------------------------
        public double XAxisMaxValue
        {
            get
            {
                return m_dXAxisMaxValue;
            }
            set
            {
                m_dXAxisMaxValue = value;
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     YAxisMinValue as Double
        /// </summary>
        /// -----------------------------------------------------------------------------
        public double YAxisMinValue
        {
            get
            {
                return m_dYAxisMinValue;
            }
            set
            {
                m_dYAxisMinValue = value;
            }
        }

        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     YAxisMaxValue as Double
        /// </summary>
        /// -----------------------------------------------------------------------------
        public double YAxisMaxValue
        {
            get
            {
                return m_dYAxisMaxValue;
            }
            set
            {
                m_dYAxisMaxValue = value;
            }
        }
        #endregion

        #region "Methods"
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     CreateChart
        /// </summary>
        /// <returns>True, if successfull; false else</returns>
        /// -----------------------------------------------------------------------------
        public override bool CreateChart(ref string rsErr)
        {
            // Stays true unless an exception reaches the catch below. rsErr is written only on
            // failure.
            bool returnValue = true;
            LegendBox oExtraLegendBox = null;
            AxisMarker oLine;
            int iNumberOfElements = 0;

            try
            {
                // Init and basic properties of the chart
                SetChartBasis(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSPortfolioChart, m_sXAxisLabel, m_sYAxisLabel);
                // The resource format combines the title set by SetChartBasis with the bubble
                // dimension label.
                m_oChart.Title = string.Format(cs10.S10226, m_oChart.Title, m_sBubbleLabel);

                // Clearing series, legend boxes, markers and extra entries keeps repeated
                // CreateChart calls from piling up old content.
                m_oChart.SeriesCollection.Clear();
                m_oChart.ExtraLegendBoxes.Clear();
                m_oChart.XAxis.Markers.Clear();
                m_oChart.YAxis.Markers.Clear();
                // Removing the zero ticks drops the red zero grid lines that InitializeComponent
                // configures.
                m_oChart.XAxis.ZeroTick = null;
                m_oChart.YAxis.ZeroTick = null;

                m_oChart.LegendBox.ExtraEntries.Clear();

                // SetData fills m_aFactorProperties as a side effect. The legend box below and
                // SetAxisBorder both rely on this call and on the count it returns.
                m_oChart.SeriesCollection.Add(SetData(WorkingProject, ref iNumberOfElements));
                // NumberOfElements counts current-period elements only. SetAxisBorder reads it, so
                // it must be set before that call.
                NumberOfElements = iNumberOfElements;

                LegendEntry oExtraEntry;
                // When nothing is plotted and missing dimensions are not replaced, a single
                // invisible-marker entry named "Empty" is placed in the main legend.
                if (NumberOfElements == 0 && !Config.Charts.PortfolioCorrectMissingDimensions)
                {
                    oExtraEntry = new LegendEntry("Empty", "");
                    oExtraEntry.Marker.Type = ElementMarkerType.None;
                    oExtraEntry.SeriesType = SeriesType.Shape;
                    oExtraEntry.Marker.Color = Color.Transparent;
                    oExtraEntry.Visible = true;
                    oExtraEntry.LabelStyle.Color = Color.Empty;
                    m_oChart.LegendBox.ExtraEntries.Add(oExtraEntry);
                }

                // The extra legend box lists every collected factor record, including records
                // whose bubble SetData skipped because a mapped value was -1.
                if (ChartLegendMode != ChartHelper.ChartLegendMode.None && NumberOfElements > 0)
                {
                    oExtraLegendBox = GetExtraLegendBox(m_aFactorProperties);
                    m_oChart.ExtraLegendBoxes.Add(oExtraLegendBox);
                    // maybe somebody who resizes the window ;o)
                    SetLegendBoxHeight();
                }

                // to get a minimum bubble size (weird DotNetCharting ;O)
                Series oSeries = new Series("Empty");
                // The helper series is kept out of the legend, and GetAxisBorder skips any series
                // named "Empty", so its point does not move the automatic axis range.
                oSeries.LegendEntry.Visible = false;
                oSeries.LegendEntry.Value = null;
                // The element's size scales with screen density and zoom. For example, with
                // ChartDPI 144 and ZoomFactor 1 the size is EmptyBubbleSize times 1.5.
                oSeries.Elements.Add(GetEmptyElement(20, 20, EmptyBubbleSize * ChartDPI / 96f * ZoomFactor, false));
                m_oChart.SeriesCollection.Add(oSeries);

                // This matches the largest element size SetData can compute, since a mapped value
                // of 120 gives BubbleMaximum times ZoomFactor. The cast truncates any fraction.
                m_oChart.MaximumBubbleSize = (int)(BubbleMaximum * ZoomFactor);
                // This has to come after every series is added, because GetAxisBorder reads the
                // chart's SeriesCollection.
                SetAxisBorder();

                // The separating cross
                oLine = new AxisMarker("", new Line(Color.DarkGray, (int)Math.Round(ChartDPI / 96f * ZoomFactor, 0, MidpointRounding.AwayFromZero), System.Drawing.Drawing2D.DashStyle.Dash), 60);
                oLine.LegendEntry.Visible = false;
                m_oChart.XAxis.Markers.Add(oLine);
                m_oChart.YAxis.Markers.Add(oLine);

                // legend entry for missing dimensions
                if (Config.Charts.PortfolioCorrectMissingDimensions)
                {
                    // The star marker matches the one SetData forces on elements with a non-empty
                    // Marker. The substitute value is shown with the "0" format.
                    oExtraEntry = new LegendEntry(string.Format(cs10.S10145, Config.Charts.MissingDimensionsValue.ToString("0")), "");
                    oExtraEntry.Marker.Type = ElementMarkerType.FivePointStar;
                    oExtraEntry.Marker.Size = (int)(6 * ZoomFactor);
                    oExtraEntry.SeriesType = SeriesType.Shape;
                    oExtraEntry.Marker.Color = Color.DarkBlue;
                    oExtraEntry.Visible = true;
                    m_oChart.LegendBox.ExtraEntries.Add(oExtraEntry);
                }

                // Draw the chart
                m_oChart.RefreshChart();
            }
            catch (Exception ex)
            {
                // The exception message is appended to a resource prefix for the caller and also
                // logged, so the chart keeps whatever state it had reached.
                returnValue = false;
                rsErr = cs10.S10229 + ex.Message;
                Log.LogException(ex);
            }

            return returnValue;
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     SetData
        /// </summary>
        /// <param name="oProject">Reference to the current Project</param>
        /// -----------------------------------------------------------------------------
        protected override SeriesCollection SetData(CYNOVIO.Data.Project oProject, ref int riNumberOfElements)
        {
            // Callers always get a collection. It is empty when the project is null or an
            // exception occurs.
            SeriesCollection oSC = new SeriesCollection();
            Element oFactorElement;
            Period oPreviousPeriod;

            // The count is only assigned again as the last step of the try block, so it stays 0 on
            // a null project or on any exception.
            riNumberOfElements = 0;

            try
            {
                if (oProject != null)
                {
                    // Determine if a previous period should be shown
                    oPreviousPeriod = oProject.Periods.FindByID(PreviousPeriodID);
                    // Showing the displayed period again as "previous" would duplicate every bubble,
                    // so it is dropped.
                    if (oPreviousPeriod != null && oPreviousPeriod.Equals(Period != null ? Period : oProject.CurrentPeriod))
                    {
                        oPreviousPeriod = null;
                    }

                    // Create the series
                    Series oHKSeries = new Series();
                    // There is one series for each of the five factor types, each with its
                    // configured color and the label alignment chosen by ChartLabelAlignment.
                    oHKSeries.Name = cs10.S10420;
                    oHKSeries.DefaultElement.Color = Config.Colors.HK;
                    oHKSeries.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                    Series oBKSeries = new Series();
                    oBKSeries.Name = cs10.S10422;
                    oBKSeries.DefaultElement.Color = Config.Colors.BK;
                    oBKSeries.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                    Series oSKSeries = new Series();
                    oSKSeries.Name = cs10.S10421;
                    oSKSeries.DefaultElement.Color = Config.Colors.SK;
                    oSKSeries.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                    Series oGPSeries = new Series();
                    oGPSeries.Name = cs10.S10423;
                    oGPSeries.DefaultElement.Color = Config.Colors.GP;
                    oGPSeries.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                    Series oGESeries = new Series();
                    oGESeries.Name = cs10.S10424;
                    oGESeries.DefaultElement.Color = Config.Colors.GE;
                    oGESeries.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);

                    // Previous-period bubbles are drawn light gray at transparency 90. The series
                    // is named only when a previous period resolved; otherwise it stays empty and
                    // is never added.
                    Series oPreviousPeriodSeries = new Series();
                    oPreviousPeriodSeries.DefaultElement.Color = Color.LightGray;
                    oPreviousPeriodSeries.DefaultElement.Transparency = 90;
                    oPreviousPeriodSeries.DefaultElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);
                    if (oPreviousPeriod != null)
                    {
                        oPreviousPeriodSeries.Name = oPreviousPeriod.Name;
                    }

                    // Process the factors
                    m_aFactorProperties = GetFactorProperties(WorkingProject);

                    if (m_aFactorProperties != null)
                    {
                        foreach (ChartHelper.FactorProperty oFactorProperties in m_aFactorProperties)
                        {
                            // The Quality, Quantity and Systematics slots hold the X, Y and bubble
                            // values chosen by the dimension mapping. A -1 in any slot means the
                            // value was missing and not replaced, so the current-period bubble is
                            // skipped.
                            if (!(oFactorProperties.Quality == -1 || oFactorProperties.Quantity == -1 || oFactorProperties.Systematics == -1))
                            {
                                // Create the element
                                oFactorElement = new Element();
                                oFactorElement.Name = oFactorProperties.Name;
                                // The X slot can hold any dimension. For example, with XDimension
                                // set to Systematics, the Quality slot carries the systematics
                                // value.
                                oFactorElement.XValue = oFactorProperties.Quality;
                                oFactorElement.YValue = oFactorProperties.Quantity;
                                // 120 percent is the maximum bubble size
                                oFactorElement.BubbleSize = (BubbleMinimum + oFactorProperties.Systematics * (BubbleMaximum - BubbleMinimum) / 120d) * ZoomFactor;
                                // Force the marker for missing dimensions
                                if (oFactorProperties.Marker != "")
                                {
                                    // A non-empty Marker means at least one dimension was missing.
                                    // The star marks the bubble whether or not a substitute value
                                    // was used.
                                    oFactorElement.ForceMarker = true;
                                    oFactorElement.Marker = new ElementMarker(ElementMarkerType.FivePointStar, (int)(6 * ZoomFactor), Color.DarkBlue);
                                }

                                // Set the label
                                string systematics = "";
                                // AssignDimensionMarkers gives "Z" to whichever dimension drives
                                // the bubble, so "Z" here means the bubble value was missing. A
                                // dash is shown instead of a substituted number.
                                if (oFactorProperties.Marker.Contains("Z"))
                                {
                                    systematics = "-";
                                }
                                else
                                {
                                    systematics = oFactorProperties.Systematics.ToString("0") + "%";
                                }

                                // Each visible mode sets ShowValue to true so the SmartLabel text
                                // is drawn. Mode None hides it, and other values leave the
                                // element's defaults in place.
                                switch (ChartLabelMode)
                                {
                                    case ChartHelper.ChartLabelMode.Short:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id;
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.ShortWithValue:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + " (" + m_sBubbleToken + ":" + systematics + ")";
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.Full:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + ": " + oFactorProperties.Name;
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.FullWithValue:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + ": " + oFactorProperties.Name + " (" + m_sBubbleToken + ":" + systematics + ")";
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.None:
                                        oFactorElement.ShowValue = false;
                                        break;
                                }

                                // Set the tooltip
                                string sQQSValuesDescription = GetQQSValuesDescription(oFactorProperties, m_sXToken, m_sYToken, m_sBubbleToken, false);
                                // Modes not listed leave ToolTip unset. The chart's
                                // ToolTipTemplate is empty in InitializeComponent.
                                switch (ChartToolTipMode)
                                {
                                    case ChartHelper.ChartToolTipMode.Full:
                                        oFactorElement.ToolTip = oFactorProperties.Name;
                                        break;
                                    case ChartHelper.ChartToolTipMode.FullWithValue:
                                        oFactorElement.ToolTip = oFactorProperties.Name + " (" + sQQSValuesDescription + ")";
                                        break;
                                    case ChartHelper.ChartToolTipMode.Value:
                                        oFactorElement.ToolTip = sQQSValuesDescription;
                                        break;
                                    default:
                                        break;
                                }

                                // Put attributes to series
                                switch (oFactorProperties.Type)
                                {
                                    case FactorType.HK:
                                        if (FilterFactorTypeHK)
                                        {
                                            oHKSeries.AddElements(oFactorElement);
                                        }
                                        break;
                                    case FactorType.SK:
                                        if (FilterFactorTypeSK)
                                        {
                                            oSKSeries.AddElements(oFactorElement);
                                        }
                                        break;
                                    case FactorType.BK:
                                        if (FilterFactorTypeBK)
                                        {
                                            oBKSeries.AddElements(oFactorElement);
                                        }
                                        break;
                                    case FactorType.GP:
                                        if (FilterFactorTypeGP)
                                        {
                                            oGPSeries.AddElements(oFactorElement);
                                        }
                                        break;
                                    case FactorType.GE:
                                        if (FilterFactorTypeGE)
                                        {
                                            oGESeries.AddElements(oFactorElement);
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // Same for factors of the previous period
                            if (oFactorProperties.PreviousQuality != -1 && oFactorProperties.PreviousQuantity != -1 && oFactorProperties.PreviousSystematics != -1 && !PreviousPeriodID.Equals("none") && oPreviousPeriod != null)
                            {
                                // Create the element
                                oFactorElement = new Element();
                                oFactorElement.Name = oFactorProperties.Name;
                                oFactorElement.XValue = oFactorProperties.PreviousQuality;
                                oFactorElement.YValue = oFactorProperties.PreviousQuantity;
                                // 120 percent is the maximum bubble size
                                oFactorElement.BubbleSize = (BubbleMinimum + oFactorProperties.PreviousSystematics * (BubbleMaximum - BubbleMinimum) / 120d) * ZoomFactor;
                                // Force the marker for missing dimensions
                                if (oFactorProperties.PreviousMarker != "")
                                {
                                    oFactorElement.ForceMarker = true;
                                    oFactorElement.Marker = new ElementMarker(ElementMarkerType.FivePointStar, (int)(6 * ZoomFactor), Color.DarkBlue);
                                }

                                // Set the label
                                string systematics = "";
                                // PreviousMarker holds "Z" when the bubble dimension was missing
                                // in the previous period.
                                if (oFactorProperties.PreviousMarker.Contains("Z"))
                                {
                                    systematics = "-";
                                }
                                else
                                {
                                    systematics = oFactorProperties.PreviousSystematics.ToString("0") + "%";
                                }

                                switch (ChartLabelMode)
                                {
                                    case ChartHelper.ChartLabelMode.Short:
                                        // Previous-period labels append the period's ShortName so
                                        // they can be told apart from the current bubble of the
                                        // same factor.
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + " (" + oPreviousPeriod.ShortName + ")";
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.ShortWithValue:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + " (" + oPreviousPeriod.ShortName + ", " + m_sBubbleToken + ":" + systematics + ")";
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.Full:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + ": " + oFactorProperties.Name + " (" + oPreviousPeriod.ShortName + ")";
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.FullWithValue:
                                        oFactorElement.SmartLabel.Text = oFactorProperties.Id + ": " + oFactorProperties.Name + " (" + oPreviousPeriod.ShortName + ", " + m_sBubbleToken + ":" + systematics + ")";
                                        oFactorElement.ShowValue = true;
                                        break;
                                    case ChartHelper.ChartLabelMode.None:
                                        oFactorElement.ShowValue = false;
                                        break;
                                    default:
                                        break;
                                }

                                // Set the tooltip
                                string sPreviousQQSValuesDescription = GetQQSValuesDescription(oFactorProperties, m_sXToken, m_sYToken, m_sBubbleToken, true);
                                switch (ChartToolTipMode)
                                {
                                    case ChartHelper.ChartToolTipMode.Full:
                                        oFactorElement.ToolTip = oFactorProperties.Id + ": " + oFactorProperties.Name + " (" + oPreviousPeriod.ShortName + ")";
                                        break;
                                    case ChartHelper.ChartToolTipMode.FullWithValue:
                                        oFactorElement.ToolTip = oFactorProperties.Id + ": " + oFactorProperties.Name + " (" + oPreviousPeriod.ShortName + ", " + sPreviousQQSValuesDescription + ")";
                                        break;
                                    case ChartHelper.ChartToolTipMode.Value:
                                        // Value mode adds the period's full Name, unlike the other
                                        // modes, which use ShortName.
                                        oFactorElement.ToolTip = sPreviousQQSValuesDescription + " (" + oPreviousPeriod.Name + ")";
                                        break;
                                    default:
                                        break;
                                }

                                oPreviousPeriodSeries.AddElements(oFactorElement);
                            }
                        }
                    }

                    // Put the series with elements into the return value
                    if (oPreviousPeriodSeries.Elements.Count > 0)
                    {
                        // Only series that received elements are added. The previous-period series
                        // comes first, followed by the type series in the order GP, GE, HK, SK,
                        // BK.
                        oSC.Add(oPreviousPeriodSeries);
                    }
                    if (oGPSeries.Elements.Count > 0)
                    {
                        oSC.Add(oGPSeries);
                    }
                    if (oGESeries.Elements.Count > 0)
                    {
                        oSC.Add(oGESeries);
                    }
                    if (oHKSeries.Elements.Count > 0)
                    {
                        oSC.Add(oHKSeries);
                    }
                    if (oSKSeries.Elements.Count > 0)
                    {
                        oSC.Add(oSKSeries);
                    }
                    if (oBKSeries.Elements.Count > 0)
                    {
                        oSC.Add(oBKSeries);
                    }

                    // Previous-period elements are not counted. A chart showing only
                    // previous-period bubbles reports 0, so CreateChart skips the extra legend and
                    // SetAxisBorder uses its empty-data branch.
                    riNumberOfElements = (oGPSeries.Elements.Count + oGESeries.Elements.Count + oHKSeries.Elements.Count + oSKSeries.Elements.Count + oBKSeries.Elements.Count);
                }
            }
            catch (Exception ex)
            {
                // Series built before the exception are discarded, and the count is still 0.
                oSC.Clear();
                Log.LogException(ex);
            }

            return oSC;
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     ReadOptions
        /// </summary>
        /// <param name="oProject">Reference to the current Project</param>
        /// -----------------------------------------------------------------------------
        public void ReadOptions(CYNOVIO.Data.Project oProject)
        {
            // General display options are read first, then the options specific to this chart
            // type.
            ReadGeneralDisplayOptions(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSPortfolioChart, oProject, null);
            ReadOwnDisplayOptions(oProject);
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     WriteOptions
        /// </summary>
        /// <param name="oProject">Reference to the current Project</param>
        /// -----------------------------------------------------------------------------
        public void WriteOptions(CYNOVIO.Data.Project oProject)
        {
            // Writes mirror ReadOptions: the general options first, then this chart's own keys.
            WriteGeneralDisplayOptions(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSPortfolioChart, oProject, null);
            WriteOwnDisplayOptions(oProject);
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     GetFactorProperties
        /// </summary>
        /// <param name="oProject">Reference to the current Project</param>
        /// <returns>An Arraylist with the factor properties</returns>
        /// -----------------------------------------------------------------------------
        private ArrayList GetFactorProperties(CYNOVIO.Data.Project oProject)
        {
            // Checked in the finally block. After any exception the list is emptied, so callers
            // get either every record or none, never a partial list.
            bool success = true;
            Boolean bFilter = true;
            Period oPeriod = null;
            FactorList oFL;
            ArrayList aFactorProperties = new ArrayList();

            ChartHelper.FactorProperty oFactorProperty = new ChartHelper.FactorProperty();
            QQSRecord oQQSRecord = null;
            // -1 is the "missing" sentinel that SetData tests. These variables keep it unless a
            // valid value or a configured substitute is assigned.
            int iQualityValue = -1;
            int iQuantityValue = -1;
            int iSystematicsValue = -1;
            int iPreviousQualityValue = -1;
            int iPreviousQuantityValue = -1;
            int iPreviousSystematicsValue = -1;
            string sMarker = "";
            string sPreviousMarker = "";
            // These letters start as the defaults for X, Y and bubble. AssignDimensionMarkers then
            // reassigns them so that each dimension carries the letter of the role it plays.
            string sMarkerQl = "X";
            string sMarkerQn = "Y";
            string sMarkerSy = "Z";
            try
            {
                if (oProject != null)
                {
                    // This must run before any marker string is built, because the letters
                    // appended below depend on it.
                    AssignDimensionMarkers(ref sMarkerQl, ref sMarkerQn, ref sMarkerSy);

                    // use selected period instead of current period
                    if (Period != null)
                    {
                        oPeriod = Period;
                    }
                    else
                    {
                        oPeriod = oProject.CurrentPeriod;
                    }
                    if (oPeriod != null)
                    {
                        // Only factors returned for the chosen period are considered.
                        oFL = oProject.ValidFactorsForPeriod(oPeriod, true);
                        if (oFL != null)
                        {
                            // Check if the factor type is shown by the filter
                            foreach (Factor oFactor in oFL)
                            {
                                if (oFactor != null)
                                {
                                    // Types outside the five known cases are excluded, as are
                                    // types whose filter flag is off.
                                    switch (oFactor.Type)
                                    {
                                        case FactorType.BK:
                                            bFilter = FilterFactorTypeBK;
                                            break;
                                        case FactorType.SK:
                                            bFilter = FilterFactorTypeSK;
                                            break;
                                        case FactorType.HK:
                                            bFilter = FilterFactorTypeHK;
                                            break;
                                        case FactorType.GE:
                                            bFilter = FilterFactorTypeGE;
                                            break;
                                        case FactorType.GP:
                                            bFilter = FilterFactorTypeGP;
                                            break;
                                        default:
                                            bFilter = false;
                                            break;
                                    }

                                    if (bFilter)
                                    {
                                        // A factor with no record for the period produces no
                                        // property. It is neither plotted nor listed in the legend
                                        // box.
                                        oQQSRecord = oFactor.QQSForPeriod(oPeriod);
                                        sMarker = "";
                                        if (oQQSRecord != null)
                                        {
                                            bFilter = true;

                                            oFactorProperty = new ChartHelper.FactorProperty();
                                            oFactorProperty.Id = oFactor.LogicalID;
                                            oFactorProperty.Name = oFactor.Name;
                                            oFactorProperty.Type = oFactor.Type;
                                            // Set the systematics
                                            iSystematicsValue = -1;
                                            // A value counts only when its Used flag is set and it
                                            // is not DH.INVALID_INT. Otherwise the dimension's
                                            // role letter is appended, and either the configured
                                            // substitute or -1 is kept.
                                            if (oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsAsIs != DH.INVALID_INT)
                                            {
                                                iSystematicsValue = oQQSRecord.SystematicsAsIs;
                                            }
                                            else
                                            {
                                                sMarker += sMarkerSy;
                                                if (Config.Charts.PortfolioCorrectMissingDimensions)
                                                {
                                                    iSystematicsValue = Config.Charts.MissingDimensionsValue;
                                                }
                                            }
                                            // Set the quality
                                            iQualityValue = -1;
                                            if (oQQSRecord.QualityUsed && oQQSRecord.QualityAsIs != DH.INVALID_INT)
                                            {
                                                iQualityValue = oQQSRecord.QualityAsIs;
                                            }
                                            else
                                            {
                                                sMarker += sMarkerQl;
                                                if (Config.Charts.PortfolioCorrectMissingDimensions)
                                                {
                                                    iQualityValue = Config.Charts.MissingDimensionsValue;
                                                }
                                            }
                                            // Set the quantity
                                            iQuantityValue = -1;
                                            if (oQQSRecord.QuantityUsed && oQQSRecord.QuantityAsIs != DH.INVALID_INT)
                                            {
                                                iQuantityValue = oQQSRecord.QuantityAsIs;
                                            }
                                            else
                                            {
                                                sMarker += sMarkerQn;
                                                if (Config.Charts.PortfolioCorrectMissingDimensions)
                                                {
                                                    iQuantityValue = Config.Charts.MissingDimensionsValue;
                                                }
                                            }

                                            // The previous-period record is looked up separately
                                            // for each factor. This happens even when the ID names
                                            // the displayed period, in which case SetData later
                                            // ignores the result.
                                            if (!PreviousPeriodID.Equals("none"))
                                            {
                                                // Get the QQS Values of the prior period
                                                Period oPreviousPeriod = oProject.Periods.FindByID(PreviousPeriodID);
                                                if (oPreviousPeriod != null)
                                                {
                                                    oQQSRecord = oFactor.QQSForPeriod(oPreviousPeriod);
                                                    // These values are reset for each factor so that one
                                                    // factor's previous values cannot carry over to the
                                                    // next when a record is missing.
                                                    sPreviousMarker = "";
                                                    iPreviousSystematicsValue = -1;
                                                    iPreviousQualityValue = -1;
                                                    iPreviousQuantityValue = -1;
                                                    // With no previous record, every previous value
                                                    // stays -1 and the marker stays empty, so SetData
                                                    // draws no previous bubble for this factor.
                                                    if (oQQSRecord != null)
                                                    {
                                                        // Set the systematics
                                                        if (oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsAsIs != DH.INVALID_INT)
                                                        {
                                                            iPreviousSystematicsValue = oQQSRecord.SystematicsAsIs;
                                                        }
                                                        else
                                                        {
                                                            sPreviousMarker += sMarkerSy;
                                                            if (Config.Charts.PortfolioCorrectMissingDimensions)
                                                            {
                                                                iPreviousSystematicsValue = Config.Charts.MissingDimensionsValue;
                                                            }
                                                        }
                                                        // Set the quality
                                                        if (oQQSRecord.QualityUsed && oQQSRecord.QualityAsIs != DH.INVALID_INT)
                                                        {
                                                            iPreviousQualityValue = oQQSRecord.QualityAsIs;
                                                        }
                                                        else
                                                        {
                                                            sPreviousMarker += sMarkerQl;
                                                            if (Config.Charts.PortfolioCorrectMissingDimensions)
                                                            {
                                                                iPreviousQualityValue = Config.Charts.MissingDimensionsValue;
                                                            }
                                                        }
                                                        // Set the quantity
                                                        if (oQQSRecord.QuantityUsed && oQQSRecord.QuantityAsIs != DH.INVALID_INT)
                                                        {
                                                            iPreviousQuantityValue = oQQSRecord.QuantityAsIs;
                                                        }
                                                        else
                                                        {
                                                            sPreviousMarker += sMarkerQn;
                                                            if (Config.Charts.PortfolioCorrectMissingDimensions)
                                                            {
                                                                iPreviousQuantityValue = Config.Charts.MissingDimensionsValue;
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            // The marker strings are checked only with Contains,
                                            // so the order in which letters were appended does not
                                            // matter.
                                            oFactorProperty.Marker = sMarker;
                                            oFactorProperty.PreviousMarker = sPreviousMarker;

                                            // The three switches repack the raw values into slots
                                            // by role: the Systematics slot holds the bubble
                                            // value, Quality holds X and Quantity holds Y. For
                                            // example, with BubbleDimension set to Quality, the
                                            // Systematics slot receives the quality value.
                                            switch (BubbleDimension)
                                            {
                                                case ChartHelper.QQSDimension.Systematics:
                                                    oFactorProperty.Systematics = iSystematicsValue;
                                                    oFactorProperty.PreviousSystematics = iPreviousSystematicsValue;
                                                    break;
                                                case ChartHelper.QQSDimension.Quality:
                                                    oFactorProperty.Systematics = iQualityValue;
                                                    oFactorProperty.PreviousSystematics = iPreviousQualityValue;
                                                    break;
                                                case ChartHelper.QQSDimension.Quantity:
                                                    oFactorProperty.Systematics = iQuantityValue;
                                                    oFactorProperty.PreviousSystematics = iPreviousQuantityValue;
                                                    break;
                                            }
                                            switch (XDimension)
                                            {
                                                case ChartHelper.QQSDimension.Systematics:
                                                    oFactorProperty.Quality = iSystematicsValue;
                                                    oFactorProperty.PreviousQuality = iPreviousSystematicsValue;
                                                    break;
                                                case ChartHelper.QQSDimension.Quality:
                                                    oFactorProperty.Quality = iQualityValue;
                                                    oFactorProperty.PreviousQuality = iPreviousQualityValue;
                                                    break;
                                                case ChartHelper.QQSDimension.Quantity:
                                                    oFactorProperty.Quality = iQuantityValue;
                                                    oFactorProperty.PreviousQuality = iPreviousQuantityValue;
                                                    break;
                                            }
                                            switch (YDimension)
                                            {
                                                case ChartHelper.QQSDimension.Systematics:
                                                    oFactorProperty.Quantity = iSystematicsValue;
                                                    oFactorProperty.PreviousQuantity = iPreviousSystematicsValue;
                                                    break;
                                                case ChartHelper.QQSDimension.Quality:
                                                    oFactorProperty.Quantity = iQualityValue;
                                                    oFactorProperty.PreviousQuantity = iPreviousQualityValue;
                                                    break;
                                                case ChartHelper.QQSDimension.Quantity:
                                                    oFactorProperty.Quantity = iQuantityValue;
                                                    oFactorProperty.PreviousQuantity = iPreviousQuantityValue;
                                                    break;
                                            }

                                            // The same list later feeds both SetData and the extra
                                            // legend box, so each entry describes one factor in
                                            // both places.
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
                success = false;
                Log.LogException(ex);
            }
            finally
            {
                if (!success)
                {
                    // This runs after the catch block has cleared success, so a failure part way
                    // through returns an empty list instead of a partial one.
                    aFactorProperties.Clear();
                }
            }

            return aFactorProperties;
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     GetExtraLegendBox
        /// </summary>
        /// <param name="aFactorProperties">Arraylist with factor properties</param>
        /// <returns>The extra legend box for items</returns>
        /// -----------------------------------------------------------------------------
        private LegendBox GetExtraLegendBox(ArrayList aFactorProperties)
        {
            bool success = true;
            LegendBox oExtraLegendBox = null;
            LegendEntry oExtraEntry;
            string sTemp = "";

            try
            {
                // The template shows the marker icon followed by the text stored under the
                // CustomToken attribute further below.
                oExtraLegendBox = GetLegendBox();
                oExtraLegendBox.Orientation = ExtraLegendBoxOrientation;
                oExtraLegendBox.Template = "%Icon %CustomToken";

                if (aFactorProperties != null)
                {
                    foreach (ChartHelper.FactorProperty oFactorProperty in aFactorProperties)
                    {
                        oExtraEntry = new LegendEntry();
                        oExtraEntry.Name = oFactorProperty.Id;
                        oExtraEntry.SeriesType = SeriesType.Shape;
                        oExtraEntry.Marker.Type = ElementMarkerType.Circle;
                        // The legend marker size is fixed at 10 and is not scaled by ZoomFactor,
                        // unlike the plot markers.
                        oExtraEntry.Marker.Size = 10;
                        switch (oFactorProperty.Type)
                        {
                            case FactorType.GP:
                                oExtraEntry.Marker.Color = Config.Colors.GP;
                                // The sort orders 0 to 4 follow the order in which SetData adds
                                // the type series: GP, GE, HK, SK, BK.
                                oExtraEntry.SortOrder = 0;
                                break;
                            case FactorType.GE:
                                oExtraEntry.Marker.Color = Config.Colors.GE;
                                oExtraEntry.SortOrder = 1;
                                break;
                            case FactorType.HK:
                                oExtraEntry.Marker.Color = Config.Colors.HK;
                                oExtraEntry.SortOrder = 2;
                                break;
                            case FactorType.SK:
                                oExtraEntry.Marker.Color = Config.Colors.SK;
                                oExtraEntry.SortOrder = 3;
                                break;
                            case FactorType.BK:
                                oExtraEntry.Marker.Color = Config.Colors.BK;
                                oExtraEntry.SortOrder = 4;
                                break;
                        }

                        switch (ChartLegendMode)
                        {
                            case ChartHelper.ChartLegendMode.ShortWithValue:
                                // The value suffix comes from GetBubbleValueString, for example "
                                // (token:60%)", or a dash when the bubble dimension was missing.
                                sTemp = oFactorProperty.Id + GetBubbleValueString(oFactorProperty);
                                break;
                            case ChartHelper.ChartLegendMode.Full:
                                sTemp = oFactorProperty.Id + ": " + oFactorProperty.Name;
                                break;
                            case ChartHelper.ChartLegendMode.FullWithValue:
                                sTemp = oFactorProperty.Id + ": " + oFactorProperty.Name + GetBubbleValueString(oFactorProperty);
                                break;
                        }
                        // The text is passed through FormatLegendEntryText before being stored
                        // under the CustomToken attribute that the template refers to.
                        oExtraEntry.CustomAttributes.Add("CustomToken", FormatLegendEntryText(sTemp));

                        oExtraLegendBox.ExtraEntries.Add(oExtraEntry);
                    }
                }
            }
            catch (Exception ex)
            {
                success = false;
                Log.LogException(ex);
            }
            finally
            {
                if (!success)
                {
                    // After a failure the box is returned without entries instead of with a
                    // partial list.
                    oExtraLegendBox.ExtraEntries.Clear();
                }
            }

            return oExtraLegendBox;
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     AssignDimensionMarkers
        /// </summary>
        /// <param name="rsMarkerQl">Ref. to marker for quality</param>
        /// <param name="rsMarkerQn">Ref. to marker for quantity</param>
        /// <param name="rsMarkerSy">Ref. to marker for systematics</param>
        /// -----------------------------------------------------------------------------
        private void AssignDimensionMarkers(ref string rsMarkerQl, ref string rsMarkerQn, ref string rsMarkerSy)
        {
            try
            {
                // Assign the bubble dimension first, since it does not work the other way around
                switch (BubbleDimension)
                {
                    // Each later switch overwrites earlier ones, so if two roles share a
                    // dimension, Y beats X and X beats the bubble. For example, with bubble
                    // Quantity, X Systematics and Y Quality, the result is Qn "Z", Sy "X" and Ql
                    // "Y".
                    case ChartHelper.QQSDimension.Systematics:
                        rsMarkerSy = "Z";
                        break;
                    case ChartHelper.QQSDimension.Quality:
                        rsMarkerQl = "Z";
                        break;
                    case ChartHelper.QQSDimension.Quantity:
                        rsMarkerQn = "Z";
                        break;
                }

                switch (XDimension)
                {
                    case ChartHelper.QQSDimension.Systematics:
                        rsMarkerSy = "X";
                        break;
                    case ChartHelper.QQSDimension.Quality:
                        rsMarkerQl = "X";
                        break;
                    case ChartHelper.QQSDimension.Quantity:
                        rsMarkerQn = "X";
                        break;
                }

                switch (YDimension)
                {
                    case ChartHelper.QQSDimension.Systematics:
                        rsMarkerSy = "Y";
                        break;
                    case ChartHelper.QQSDimension.Quality:
                        rsMarkerQl = "Y";
                        break;
                    case ChartHelper.QQSDimension.Quantity:
                        rsMarkerQn = "Y";
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is only logged. The markers keep whatever was assigned before it.
                Log.LogException(ex);
            }
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     GetBubbleValueString
        /// </summary>
        /// <param name="oFactorProperty">A factorProperty</param>
        /// <returns>The string to be appended to an extra entry or the tooltip</returns>
        /// -----------------------------------------------------------------------------
        private string GetBubbleValueString(ChartHelper.FactorProperty oFactorProperty)
        {
            string retVal = string.Empty;
            string sBubble = string.Empty;

            // "Z" marks the dimension that drives the bubble. The percentage is printed from the
            // Systematics slot, which holds the bubble value.
            if (oFactorProperty.Marker.Contains("Z"))
            {
                sBubble = "-";
            }
            else
            {
                sBubble = oFactorProperty.Systematics.ToString("0") + "%";
            }

            retVal = " (" + m_sBubbleToken + ":" + sBubble + ")";

            return retVal;
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     GetAxisBorder
        /// </summary>
        /// <param name="eAxisBorder">The requested axis border</param>
        /// <returns>A Double containing the wished value</returns>
        /// -----------------------------------------------------------------------------
        public double GetAxisBorder(CYNOVIO.ChartHelper.AxisBorders eAxisBorder)
        {
            // The starting values mean the result always spans at least 0 on the maximum side and
            // at most 120 on the minimum side. With no elements, XMax is 0 and XMin is 120.
            double dReturnValue = 0;
            double xMax = 0;
            double xMin = 120;
            double yMax = 0;
            double yMin = 120;

            try
            {
                // Search all elements for their X and Y value, excepting the empty and annotation series
                foreach (Series oSeries in m_oChart.SeriesCollection)
                {
                    // The helper series named "Empty", added by CreateChart, is skipped by name,
                    // so its point at 20,20 does not affect the range.
                    if (!(oSeries.Name == "Empty" || oSeries.Name == "Annotation"))
                    {
                        foreach (Element oElement in oSeries.Elements)
                        {
                            // Elements with a NaN Y value are left out of both the X and the Y
                            // bounds.
                            if (oElement != null && !double.IsNaN(oElement.YValue))
                            {
                                xMax = Math.Max(xMax, oElement.XValue);
                                xMin = Math.Min(xMin, oElement.XValue);
                                yMax = Math.Max(yMax, oElement.YValue);
                                yMin = Math.Min(yMin, oElement.YValue);
                            }
                        }
                    }
                }

                // Bounds are rounded outward to whole numbers. For example, X values of 35.2 and
                // 80.7 give XMin 35 and XMax 81.
                xMax = Math.Ceiling(xMax);
                xMin= Math.Floor(xMin);
                yMax = Math.Ceiling(yMax);
                yMin = Math.Floor(yMin);
                // Each call rescans every series. Any enum value not listed returns 0.
                switch (eAxisBorder)
                {
                    case ChartHelper.AxisBorders.XMax:
                        dReturnValue = xMax;
                        break;
                    case ChartHelper.AxisBorders.XMin:
                        dReturnValue = xMin;
                        break;
                    case ChartHelper.AxisBorders.YMax:
                        dReturnValue = yMax;
                        break;
                    case ChartHelper.AxisBorders.YMin:
                        dReturnValue = yMin;
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }

            return dReturnValue;
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     SetAxisBorder
        /// </summary>
        /// -----------------------------------------------------------------------------
        private void SetAxisBorder()
        {
            // Intervals are only ever assigned these literal values, which is why the exact
            // equality checks further below hold.
            double dXInterval = 0;
            double dYInterval = 0;

            try
            {
                // NumberOfElements must already hold the current SetData count. Previous-period
                // bubbles alone leave it at 0.
                if (NumberOfElements > 0)
                {
                    switch (AxisRange)
                    {
                        case ChartHelper.AxisRange.Automatic:
                            // The fitted bounds overwrite the stored axis values, so the user
                            // values are lost in this mode.
                            XAxisMaxValue = GetAxisBorder(ChartHelper.AxisBorders.XMax);
                            XAxisMinValue = GetAxisBorder(ChartHelper.AxisBorders.XMin);
                            YAxisMaxValue = GetAxisBorder(ChartHelper.AxisBorders.YMax);
                            YAxisMinValue = GetAxisBorder(ChartHelper.AxisBorders.YMin);

                            // The tick interval follows the span: up to 1 gives 0.1, up to 5 gives
                            // 0.5, up to 11 gives 1, up to 61 gives 5, and anything larger gives
                            // 10. For example, a span of 81 − 35 = 46 gives 5.
                            if ((XAxisMaxValue - XAxisMinValue) <= 1)
                            {
                                dXInterval = 0.1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 5)
                            {
                                dXInterval = 0.5;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 11)
                            {
                                dXInterval = 1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 61)
                            {
                                dXInterval = 5;
                            }
                            else
                            {
                                dXInterval = 10;
                            }

                            if ((YAxisMaxValue - YAxisMinValue) <= 1)
                            {
                                dYInterval = 0.1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 5)
                            {
                                dYInterval = 0.5;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 11)
                            {
                                dYInterval = 1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 61)
                            {
                                dYInterval = 5;
                            }
                            else
                            {
                                dYInterval = 10;
                            }

                            // The padding is AutoRangeAddPercent of the span, clamped so the axis
                            // extends no more than half an interval beyond 0 to 120. For example,
                            // with 35 to 81 at 10 percent, the padding is 4.6, giving an axis of
                            // 30.4 to 85.6. With 0 to 120 the axis clamps to -5 and 125.
                            double dXAxisAddValue = (XAxisMaxValue - XAxisMinValue) / 100 * Config.Charts.AutoRangeAddPercent;
                            if (dXInterval == 0.1)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dXAxisAddValue, -0.05);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dXAxisAddValue, 120.05);
                            }
                            else if (dXInterval == 0.5)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dXAxisAddValue, -0.25);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dXAxisAddValue, 120.25);
                            }
                            else if (dXInterval == 1)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dXAxisAddValue, -0.5);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dXAxisAddValue, 120.5);
                            }
                            else if (dXInterval == 5)
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dXAxisAddValue, -2.5);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dXAxisAddValue, 122.5);
                            }
                            else
                            {
                                m_oChart.XAxis.Minimum = Math.Max(XAxisMinValue - dXAxisAddValue, -5d);
                                m_oChart.XAxis.Maximum = Math.Min(XAxisMaxValue + dXAxisAddValue, 125d);
                            }
                            m_oChart.XAxis.Interval = dXInterval;

                            double dYAxisAddValue = (YAxisMaxValue - YAxisMinValue) / 100 * Config.Charts.AutoRangeAddPercent;
                            if (dYInterval == 0.1)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dYAxisAddValue, -0.05);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dYAxisAddValue, 120.05);
                            }
                            else if (dYInterval == 0.5)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dYAxisAddValue, -0.25);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dYAxisAddValue, 120.25);
                            }
                            else if (dYInterval == 1)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dYAxisAddValue, -0.5);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dYAxisAddValue, 120.5);
                            }
                            else if (dYInterval == 5)
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dYAxisAddValue, -2.5);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dYAxisAddValue, 122.5);
                            }
                            else
                            {
                                m_oChart.YAxis.Minimum = Math.Max(YAxisMinValue - dYAxisAddValue, -5d);
                                m_oChart.YAxis.Maximum = Math.Min(YAxisMaxValue + dYAxisAddValue, 125d);
                            }
                            m_oChart.YAxis.Interval = dYInterval;

                            break;

                        case ChartHelper.AxisRange.Complete:
                            // Complete mode shows the fixed scale with half an interval of 10 on
                            // each side. It stores 0 and 120 as the logical bounds.
                            m_oChart.XAxis.Maximum = 125;
                            m_oChart.XAxis.Minimum = -5;
                            m_oChart.YAxis.Maximum = 125;
                            m_oChart.YAxis.Minimum = -5;
                            m_oChart.XAxis.Interval = 10;
                            m_oChart.YAxis.Interval = 10;
                            XAxisMaxValue = 120;
                            XAxisMinValue = 0;
                            YAxisMaxValue = 120;
                            YAxisMinValue = 0;
                            break;

                        case ChartHelper.AxisRange.User:
                            // Are all markers in the user range?
                            if (XAxisMaxValue < GetAxisBorder(ChartHelper.AxisBorders.XMax))
                            {
                                XAxisMaxValue = GetAxisBorder(ChartHelper.AxisBorders.XMax);
                            }
                            if (YAxisMaxValue < GetAxisBorder(ChartHelper.AxisBorders.YMax))
                            {
                                YAxisMaxValue = GetAxisBorder(ChartHelper.AxisBorders.YMax);
                            }
                            if (XAxisMinValue > GetAxisBorder(ChartHelper.AxisBorders.XMin))
                            {
                                XAxisMinValue = GetAxisBorder(ChartHelper.AxisBorders.XMin);
                            }
                            if (YAxisMinValue > GetAxisBorder(ChartHelper.AxisBorders.YMin))
                            {
                                YAxisMinValue = GetAxisBorder(ChartHelper.AxisBorders.YMin);
                            }

                            // Intervals use the same span thresholds as in Automatic mode, but the
                            // padding is always half an interval and is not clamped. The widened
                            // 20 to 63 range has a span of 43, so the interval is 5 and the axis
                            // runs from 17.5 to 65.5.
                            if ((XAxisMaxValue - XAxisMinValue) <= 1)
                            {
                                dXInterval = 0.1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 5)
                            {
                                dXInterval = 0.5;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 11)
                            {
                                dXInterval = 1;
                            }
                            else if ((XAxisMaxValue - XAxisMinValue) <= 61)
                            {
                                dXInterval = 5;
                            }
                            else
                            {
                                dXInterval = 10;
                            }

                            if ((YAxisMaxValue - YAxisMinValue) <= 1)
                            {
                                dYInterval = 0.1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 5)
                            {
                                dYInterval = 0.5;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 11)
                            {
                                dYInterval = 1;
                            }
                            else if ((YAxisMaxValue - YAxisMinValue) <= 61)
                            {
                                dYInterval = 5;
                            }
                            else
                            {
                                dYInterval = 10;
                            }
                            // Auto, but fixed max/min axis
                            if (dXInterval == 0.1)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 0.05;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 0.05;
                            }
                            else if (dXInterval == 0.5)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 0.25;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 0.25;
                            }
                            else if (dXInterval == 1)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 0.5;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 0.5;
                            }
                            else if (dXInterval == 5)
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 2.5;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 2.5;
                            }
                            else
                            {
                                m_oChart.XAxis.Minimum = XAxisMinValue - 5d;
                                m_oChart.XAxis.Maximum = XAxisMaxValue + 5d;
                            }
                            m_oChart.XAxis.Interval = dXInterval;

                            if (dYInterval == 0.1)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 0.05;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 0.05;
                            }
                            else if (dYInterval == 0.5)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 0.25;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 0.25;
                            }
                            else if (dYInterval == 1)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 0.5;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 0.5;
                            }
                            else if (dYInterval == 5)
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 2.5;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 2.5;
                            }
                            else
                            {
                                m_oChart.YAxis.Minimum = YAxisMinValue - 5d;
                                m_oChart.YAxis.Maximum = YAxisMaxValue + 5d;
                            }
                            m_oChart.YAxis.Interval = dYInterval;
                            break;
                    }
                    // If no points are given at all
                }
                else if (AxisRange != ChartHelper.AxisRange.User)
                {
                    // With no plotted elements and any mode other than User, the full fixed scale
                    // is shown and the stored bounds are reset to 0 and 120.
                    m_oChart.XAxis.Maximum = 125;
                    m_oChart.XAxis.Minimum = -5;
                    m_oChart.YAxis.Maximum = 125;
                    m_oChart.YAxis.Minimum = -5;
                    XAxisMinValue = 0;
                    XAxisMaxValue = 120;
                    YAxisMinValue = 0;
                    YAxisMaxValue = 120;
                    m_oChart.XAxis.Interval = 10;
                    m_oChart.YAxis.Interval = 10;
                }
                else
                {
                    // Swap the values if they were set the wrong way round
                    if (XAxisMaxValue < XAxisMinValue)
                    {
                        double dHelper = XAxisMinValue;
                        XAxisMinValue = XAxisMaxValue;
                        XAxisMaxValue = dHelper;
                    }
                    if (YAxisMaxValue < YAxisMinValue)
                    {
                        double dHelper = YAxisMinValue;
                        YAxisMinValue = YAxisMaxValue;
                        YAxisMaxValue = dHelper;
                    }

                    if ((XAxisMaxValue - XAxisMinValue) <= 1)
                    {
                        dXInterval = 0.1;
                    }
                    else if ((XAxisMaxValue - XAxisMinValue) <= 5)
                    {
                        dXInterval = 0.5;
                    }
                    else if ((XAxisMaxValue - XAxisMinValue) <= 11)
                    {
                        dXInterval = 1;
                    }
                    else if ((XAxisMaxValue - XAxisMinValue) <= 61)
                    {
                        dXInterval = 5;
                    }
                    else
                    {
                        dXInterval = 10;
                    }

                    if ((YAxisMaxValue - YAxisMinValue) <= 1)
                    {
                        dYInterval = 0.1;
                    }
                    else if ((YAxisMaxValue - YAxisMinValue) <= 5)
                    {
                        dYInterval = 0.5;
                    }
                    else if ((YAxisMaxValue - YAxisMinValue) <= 11)
                    {
                        dYInterval = 1;
                    }
                    else if ((YAxisMaxValue - YAxisMinValue) <= 61)
                    {
                        dYInterval = 5;
                    }
                    else
                    {
                        dYInterval = 10;
                    }

                    // As in User mode, the axis extends half an interval beyond the stored bounds
                    // on each side.
                    if (dXInterval == 0.1)
                    {
                        m_oChart.XAxis.Minimum = XAxisMinValue - 0.05;
                        m_oChart.XAxis.Maximum = XAxisMaxValue + 0.05;
                    }
                    else if (dXInterval == 0.5)
                    {
                        m_oChart.XAxis.Minimum = XAxisMinValue - 0.25;
                        m_oChart.XAxis.Maximum = XAxisMaxValue + 0.25;
                    }
                    else if (dXInterval == 1)
                    {
                        m_oChart.XAxis.Minimum = XAxisMinValue - 0.5;
                        m_oChart.XAxis.Maximum = XAxisMaxValue + 0.5;
                    }
                    else if (dXInterval == 5)
                    {
                        m_oChart.XAxis.Minimum = XAxisMinValue - 2.5;
                        m_oChart.XAxis.Maximum = XAxisMaxValue + 2.5;
                    }
                    else
                    {
                        m_oChart.XAxis.Minimum = XAxisMinValue - 5d;
                        m_oChart.XAxis.Maximum = XAxisMaxValue + 5d;
                    }
                    m_oChart.XAxis.Interval = dXInterval;

                    if (dYInterval == 0.1)
                    {
                        m_oChart.YAxis.Minimum = YAxisMinValue - 0.05;
                        m_oChart.YAxis.Maximum = YAxisMaxValue + 0.05;
                    }
                    else if (dYInterval == 0.5)
                    {
                        m_oChart.YAxis.Minimum = YAxisMinValue - 0.25;
                        m_oChart.YAxis.Maximum = YAxisMaxValue + 0.25;
                    }
                    else if (dYInterval == 1)
                    {
                        m_oChart.YAxis.Minimum = YAxisMinValue - 0.5;
                        m_oChart.YAxis.Maximum = YAxisMaxValue + 0.5;
                    }
                    else if (dYInterval == 5)
                    {
                        m_oChart.YAxis.Minimum = YAxisMinValue - 2.5;
                        m_oChart.YAxis.Maximum = YAxisMaxValue + 2.5;
                    }
                    else
                    {
                        m_oChart.YAxis.Minimum = YAxisMinValue - 5d;
                        m_oChart.YAxis.Maximum = YAxisMaxValue + 5d;
                    }
                    m_oChart.YAxis.Interval = dYInterval;
                }
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     ReadOwnDisplayOptions
        /// </summary>
        /// <param name="oProject">Reference to the current Project</param>
        /// -----------------------------------------------------------------------------
        private void ReadOwnDisplayOptions(CYNOVIO.Data.Project oProject)
        {
            try
            {
                // A null project makes this access throw. The exception is logged and the current
                // settings are kept.
                System.Collections.Specialized.NameValueCollection oOptions = oProject.Params.ChartDisplayOptions;
                // Every key is the chart type's string form plus a suffix, for example that string
                // followed by ".XDimension". The keys must match WriteOwnDisplayOptions exactly.
                string keyName = CYNOVIO.ChartHelper.Convert1.EnumToString(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSPortfolioChart);

                // The values are assigned through the properties, not the fields, so the dimension
                // setters also refresh the axis labels and tokens. The second arguments are the
                // same defaults as the field initializers.
                XDimension = CYNOVIO.ChartHelper.Convert1.StringToEnum<CYNOVIO.ChartHelper.QQSDimension>(oOptions[keyName + ".XDimension"], CYNOVIO.ChartHelper.QQSDimension.Quality);
                YDimension = CYNOVIO.ChartHelper.Convert1.StringToEnum<CYNOVIO.ChartHelper.QQSDimension>(oOptions[keyName + ".YDimension"], CYNOVIO.ChartHelper.QQSDimension.Quantity);
                BubbleDimension = CYNOVIO.ChartHelper.Convert1.StringToEnum<CYNOVIO.ChartHelper.QQSDimension>(oOptions[keyName + ".BubbleDimension"], CYNOVIO.ChartHelper.QQSDimension.Systematics);
                // "none" is passed as the fallback so that an unset entry keeps the sentinel that
                // turns off previous-period bubbles.
                PreviousPeriodID = CYNOVIO.ChartHelper.Convert1.StringToValue<string>(oOptions[keyName + ".PreviousPeriodID"], "none");
                AxisRange = CYNOVIO.ChartHelper.Convert1.StringToEnum<CYNOVIO.ChartHelper.AxisRange>(oOptions[keyName + ".AxisRange"], CYNOVIO.ChartHelper.AxisRange.Automatic);
                XAxisMinValue = CYNOVIO.ChartHelper.Convert1.StringToValue<double>(oOptions[keyName + ".XAxisMinValue"], 0);
                XAxisMaxValue = CYNOVIO.ChartHelper.Convert1.StringToValue<double>(oOptions[keyName + ".XAxisMaxValue"], 120);
                YAxisMinValue = CYNOVIO.ChartHelper.Convert1.StringToValue<double>(oOptions[keyName + ".YAxisMinValue"], 0);
                YAxisMaxValue = CYNOVIO.ChartHelper.Convert1.StringToValue<double>(oOptions[keyName + ".YAxisMaxValue"], 120);
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }
        }
        /// -----------------------------------------------------------------------------
        /// <summary>
        ///     WriteOwnDisplayOptions
        /// </summary>
        /// <param name="oProject">Reference to the current Project</param>
        /// -----------------------------------------------------------------------------
        private void WriteOwnDisplayOptions(CYNOVIO.Data.Project oProject)
        {
            try
            {
                // The values go into the same collection and under the same keys that
                // ReadOwnDisplayOptions reads. A null project is logged and nothing is written.
                System.Collections.Specialized.NameValueCollection oOptions = oProject.Params.ChartDisplayOptions;
                string keyName = CYNOVIO.ChartHelper.Convert1.EnumToString(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSPortfolioChart);

                oOptions[keyName + ".XDimension"] = CYNOVIO.ChartHelper.Convert1.EnumToString(XDimension);
                oOptions[keyName + ".YDimension"] = CYNOVIO.ChartHelper.Convert1.EnumToString(YDimension);
                oOptions[keyName + ".BubbleDimension"] = CYNOVIO.ChartHelper.Convert1.EnumToString(BubbleDimension);
                oOptions[keyName + ".PreviousPeriodID"] = CYNOVIO.ChartHelper.Convert1.ValueToString(PreviousPeriodID);
                oOptions[keyName + ".AxisRange"] = CYNOVIO.ChartHelper.Convert1.EnumToString(AxisRange);
                // The axis values written here are those left by the last SetAxisBorder run, which
                // may differ from the ones the user entered.
                oOptions[keyName + ".XAxisMinValue"] = CYNOVIO.ChartHelper.Convert1.ValueToString(XAxisMinValue);
                oOptions[keyName + ".XAxisMaxValue"] = CYNOVIO.ChartHelper.Convert1.ValueToString(XAxisMaxValue);
                oOptions[keyName + ".YAxisMinValue"] = CYNOVIO.ChartHelper.Convert1.ValueToString(YAxisMinValue);
                oOptions[keyName + ".YAxisMaxValue"] = CYNOVIO.ChartHelper.Convert1.ValueToString(YAxisMaxValue);
            }
            catch (Exception ex)
            {
                Log.LogException(ex);
            }
        }
        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit dispose. Base cleanup always
            // runs afterwards.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region "Component Designer generated code"

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            dotnetCHARTING.WinForms.BoxHeaderOptions boxheaderoptions1 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
            dotnetCHARTING.WinForms.BoxHeaderOptions boxheaderoptions2 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
            ((System.ComponentModel.ISupportInitialize)(this.m_oChart)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oChart
            // 
            this.m_oChart.ChartArea.Background.Color = System.Drawing.Color.FromArgb(232, 235, 238);
            this.m_oChart.ChartArea.CornerTopLeft = dotnetCHARTING.WinForms.BoxCorner.Square;
            this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Line.Color = System.Drawing.Color.FromArgb(93, 28, 59);
            this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Visible = true;
            this.m_oChart.ChartArea.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
            this.m_oChart.ChartArea.InteriorLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.Label.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_oChart.ChartArea.LegendBox.Background.Color = System.Drawing.Color.FromArgb(255, 255, 219);
            this.m_oChart.ChartArea.LegendBox.CornerBottomRight = dotnetCHARTING.WinForms.BoxCorner.Round;
            this.m_oChart.ChartArea.LegendBox.DefaultEntry.DividerLine.Color = System.Drawing.Color.Empty;
            boxheaderoptions1.Background.Color = System.Drawing.Color.White;
            boxheaderoptions1.Label.Alignment = System.Drawing.StringAlignment.Center;
            boxheaderoptions1.Line.Color = System.Drawing.Color.Gray;
            boxheaderoptions1.Shadow.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.LegendBox.Header = boxheaderoptions1;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.DividerLine.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Name = "Name";
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.SortOrder = -1;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Value = "Value";
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Visible = false;
            this.m_oChart.ChartArea.LegendBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.m_oChart.ChartArea.LegendBox.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.LegendBox.Padding = 4;
            this.m_oChart.ChartArea.LegendBox.Position = dotnetCHARTING.WinForms.LegendBoxPosition.Top;
            this.m_oChart.ChartArea.LegendBox.Visible = true;
            this.m_oChart.ChartArea.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.Shadow.Depth = 0;
            this.m_oChart.ChartArea.Shadow.Visible = false;
            this.m_oChart.ChartArea.StartDateOfYear = new System.DateTime(((long)(0)));
            this.m_oChart.ChartArea.TitleBox.Background.Color = System.Drawing.Color.FromArgb(255, 255, 219);
            boxheaderoptions2.Background.Color = System.Drawing.Color.White;
            boxheaderoptions2.Label.Alignment = System.Drawing.StringAlignment.Center;
            boxheaderoptions2.Line.Color = System.Drawing.Color.Gray;
            boxheaderoptions2.Shadow.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.TitleBox.Header = boxheaderoptions2;
            this.m_oChart.ChartArea.TitleBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.m_oChart.ChartArea.TitleBox.Label.Color = System.Drawing.Color.FromArgb(97, 45, 38);
            this.m_oChart.ChartArea.TitleBox.Label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.m_oChart.ChartArea.TitleBox.Label.LineAlignment = System.Drawing.StringAlignment.Center;
            this.m_oChart.ChartArea.TitleBox.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.TitleBox.Visible = true;
            this.m_oChart.ChartArea.XAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.XAxis.DefaultTick.Line.Length = 3;
            this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
            this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Hours;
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
            // QQSPortfolioChart
            // 
            this.Name = "QQSPortfolioChart";
            ((System.ComponentModel.ISupportInitialize)(this.m_oChart)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
