using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using dotnetCHARTING.WinForms;

using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.ChartHelper;

namespace CYNOVIO.Charts
{
	/// <summary>
	/// User control around one chart, with the display options all charts share. The chart exists before the
	/// subclass's designer code runs; CreateChart builds it from the working project and its period.
	/// </summary>
	[ComVisible(true)]
	public class BaseChart : UserControl
	{
		protected static readonly FactorType[] s_aFactorTypes = { FactorType.GP, FactorType.GE, FactorType.HK, FactorType.SK, FactorType.BK };

		protected Chart m_oChart;
		protected string m_sXAxisLabel = "";
		protected string m_sYAxisLabel = "";

		public BaseChart()
		{
			m_oChart = new Chart { Dock = DockStyle.Fill };
			Controls.Add(m_oChart);
		}

		#region properties

		public Chart Chart => m_oChart;
		public Project WorkingProject { get; set; }
		/// <summary>Period shown; null means the project's current period.</summary>
		public Period Period { get; set; }
		public int NumberOfElements { get; protected set; }

		public Color ChartBackColor { get; set; } = Color.White;
		public Color ChartHeaderBackColor { get; set; } = Config.Colors.ChartsHeaderBackColor;
		public Color ChartHeaderForeColor { get; set; } = Config.Colors.ChartsHeaderForeColor;
		public Color ChartLegendBackColor { get; set; } = Config.Colors.ChartsLegendBackColor;

		public ChartToolTipMode ChartToolTipMode { get; set; } = ChartToolTipMode.FullWithValue;
		public ChartLabelMode ChartLabelMode { get; set; } = ChartLabelMode.Short;
		public ChartLabelAlignment ChartLabelAlignment { get; set; } = ChartLabelAlignment.Automatic;
		public ChartLegendMode ChartLegendMode { get; set; } = ChartLegendMode.None;
		public Orientation ExtraLegendBoxOrientation { get; set; } = Orientation.Bottom;
		/// <summary>Whether SetLegendBoxHeight fits the factor legend to the control (on screen) or leaves it as placed.</summary>
		public bool CalculateLegendBoxHeight { get; set; } = true;

		public bool FilterFactorTypeGP { get; set; } = true;
		public bool FilterFactorTypeGE { get; set; } = true;
		public bool FilterFactorTypeHK { get; set; } = true;
		public bool FilterFactorTypeSK { get; set; } = true;
		public bool FilterFactorTypeBK { get; set; } = true;

		/// <summary>Resolution the chart is drawn for; fonts, lines and bubbles scale with ChartDPI / 96 * ZoomFactor,
		/// the chart's picture with ChartDPI / 96.</summary>
		public int ChartDPI { get => m_oChart.Dpi; set => m_oChart.Dpi = value; }
		public float ZoomFactor { get; set; } = 1f;
		public bool BarChartHatching { get; set; } = Config.Charts.BarChartHatching;
		/// <summary>Rating borders drawn on the value axis instead of grid lines.</summary>
		public bool AxisMarkers { get; set; } = true;

		protected int BubbleMinimum => Config.Charts.BubbleChartBubbleMinimumSize;
		protected int BubbleMaximum => Config.Charts.BubbleChartBubbleMaximumSize;
		/// <summary>Size value (0..120) of the bubbles when no dimension sets their size.</summary>
		protected int BubbleSizeNone => Config.Charts.BubbleChartBubbleNormalSize;
		protected int EmptyBubbleSize => Config.Charts.BubbleChartEmptyBubbleSize;

		float Scale => ChartDPI / 96f * ZoomFactor;

		#endregion

		#region chart building

		/// <summary>Fills the chart with the series of SetData. Returns false and sets rsErr on failure.</summary>
		public virtual bool CreateChart(ref string rsErr)
		{
			try
			{
				int iCount = 0;
				m_oChart.SeriesCollection.Clear();
				m_oChart.SeriesCollection.Add(SetData(WorkingProject, ref iCount));
				NumberOfElements = iCount;
				m_oChart.RefreshChart();
				return true;
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				Log.LogException(ex);
				return false;
			}
		}

		protected virtual SeriesCollection SetData(Project oProject, ref int riNumberOfElements)
		{
			riNumberOfElements = 0;
			return new SeriesCollection();
		}

		/// <summary>
		/// Sets what every chart of the kind shares: title, axis titles, chart and series type, colours, fonts
		/// and transparency. Axis ranges and grid lines are reset to automatic and off.
		/// </summary>
		protected void SetChartBasis(CYNOVIO_ChartType eType, string sXAxisLabel, string sYAxisLabel)
		{
			Chart c = m_oChart;
			bool bBubble = eType == CYNOVIO_ChartType.QQSPortfolioChart || eType == CYNOVIO_ChartType.PotentialPortfolioChart || eType == CYNOVIO_ChartType.SensitivityChart;
			bool bLine = eType == CYNOVIO_ChartType.TimeLineChart;
			c.Type = eType == CYNOVIO_ChartType.QQSBarChart ? ChartType.ComboHorizontal : ChartType.Combo;
			c.DefaultSeries.Type = bBubble ? SeriesType.Bubble : eType == CYNOVIO_ChartType.PotentialChart ? SeriesType.Marker : bLine ? SeriesType.Line : SeriesType.Column;
			// The profile chart writes the factor IDs at the column feet.
			c.DefaultElement.ShowValue = eType == CYNOVIO_ChartType.QQSProfileChart;
			c.DefaultElement.Transparency = bBubble ? Config.Charts.BubbleChartTransparency : bLine ? Config.Charts.LineChartTransparency : Config.Charts.BarChartTransparency;
			c.Title = GetTitle(eType);
			c.Background.Color = ChartBackColor;
			c.TitleBox.Background.Color = ChartHeaderBackColor;
			c.TitleBox.Label.Color = ChartHeaderForeColor;
			c.TitleBox.Label.Font = GetFont(FontStyle.Bold);
			c.LegendBox.Background.Color = ChartLegendBackColor;
			c.LegendBox.Label.Font = c.ChartArea.Label.Font = GetFont(FontStyle.Regular);
			foreach (Axis a in new[] { c.XAxis, c.YAxis })
			{
				a.Minimum = a.Maximum = double.NaN;
				a.Interval = 0;
				a.ShowGrid = false;
				a.DefaultTick.Label.Color = Color.Black;
				a.Label.Font = a.DefaultTick.Label.Font = c.ChartArea.Label.Font;
			}
			c.XAxis.Label.Text = sXAxisLabel;
			c.YAxis.Label.Text = sYAxisLabel;
		}

		static string GetTitle(CYNOVIO_ChartType eType)
		{
			switch (eType)
			{
				case CYNOVIO_ChartType.QQSBarChart: return Reports.Strings.BarChart;
				case CYNOVIO_ChartType.QQSProfileChart: return Reports.Strings.ProfileChart;
				case CYNOVIO_ChartType.QQSPortfolioChart: return Reports.Strings.PortfolioChart;
				case CYNOVIO_ChartType.PotentialChart: return Reports.Strings.PotentialChart;
				case CYNOVIO_ChartType.PotentialPortfolioChart: return Reports.Strings.PotentialPortfolioChart;
				case CYNOVIO_ChartType.TimeLineChart: return Reports.Strings.TimeLineChartFactorTypes;
				case CYNOVIO_ChartType.SensitivityChart: return Reports.Strings.SensitivityChart;
				default: return "";
			}
		}

		Font GetFont(FontStyle eStyle) => new Font("Tahoma", 8f * Scale, eStyle);

		/// <summary>A new extra legend box styled like the chart's legend, placed by ExtraLegendBoxOrientation.</summary>
		protected LegendBox GetLegendBox()
		{
			LegendBox oBox = new LegendBox { Orientation = ExtraLegendBoxOrientation, Padding = Math.Max(2, (int)(4 * Scale)) };
			oBox.Background.Color = ChartLegendBackColor;
			oBox.Line.Color = Color.Gray;
			oBox.Label.Font = GetFont(FontStyle.Regular);
			return oBox;
		}

		/// <summary>
		/// Places the extra legend boxes. On screen, a legend that leaves the plot less than a third of the control's
		/// height moves beside the plot, where its entries fill columns of the plot's height.
		/// </summary>
		protected void SetLegendBoxHeight()
		{
			foreach (LegendBox oBox in m_oChart.ExtraLegendBoxes)
				oBox.Orientation = ExtraLegendBoxOrientation;
			if (!CalculateLegendBoxHeight || Height <= 0 || m_oChart.ExtraLegendBoxes.Count == 0)
				return;
			m_oChart.GetChartBitmap().Dispose();
			if (m_oChart.ChartArea.GetRectangle().Height < Height / 3)
				foreach (LegendBox oBox in m_oChart.ExtraLegendBoxes)
					oBox.Orientation = Orientation.Right;
		}

		/// <summary>
		/// Marks the rating borders of QQSRecord.CalcRating on a value axis: bad up to 30 %, medium below 60 %, good
		/// up to 100 %. bShowValues writes the percentages at the lines.
		/// </summary>
		protected void SetAxisMarkers(Axis oAxis, bool bShowValues)
		{
			int iWidth = Math.Max(1, (int)Math.Round(Scale, MidpointRounding.AwayFromZero));
			int[] aBorders = { 30, 60, 100 };
			Color[] aColors = { Config.Colors.ChartBad, Config.Colors.ChartMedium, Config.Colors.ChartGood };
			for (int i = 0; i < aBorders.Length; i++)
			{
				AxisMarker oMarker = new AxisMarker(bShowValues ? aBorders[i] + "%" : "", new Line(aColors[i], iWidth, DashStyle.Solid), aBorders[i]);
				oMarker.LegendEntry.Visible = false;
				oAxis.Markers.Add(oMarker);
			}
		}

		/// <summary>
		/// Sets the axis to the range AxisRange asks for: the values' span widened by Config AutoRangeAddPercent
		/// (Automatic), dLow..dHigh (Complete, and Automatic without values) or dMin..dMax (User), with half an
		/// interval of margin. Returns the range shown without the margin.
		/// </summary>
		protected double[] SetAxisRange(Axis oAxis, AxisRange eRange, double dMin, double dMax, double dLow, double dHigh, IEnumerable<double> aValues)
		{
			List<double> aV = aValues.ToList();
			bool bAuto = eRange == AxisRange.Automatic && aV.Count > 0;
			if (eRange != AxisRange.User)
			{
				dMin = bAuto ? aV.Min() : dLow;
				dMax = bAuto ? aV.Max() : dHigh;
			}
			else if (dMin > dMax)
			{
				double d = dMin;
				dMin = dMax;
				dMax = d;
			}
			if (dMax - dMin <= 0)
			{
				// One value: a twelfth of the complete range around it.
				dMin -= (dHigh - dLow) / 24;
				dMax += (dHigh - dLow) / 24;
			}
			double dSpan = dMax - dMin;
			double dInterval = dSpan <= 1 ? 0.1 : dSpan <= 5 ? 0.5 : dSpan <= 11 ? 1 : dSpan <= 61 ? 5 : 10;
			double dAdd = bAuto ? dSpan * Config.Charts.AutoRangeAddPercent / 100 : 0;
			oAxis.Minimum = bAuto ? Math.Max(dMin - dAdd, dLow - dInterval / 2) : dMin - dInterval / 2;
			oAxis.Maximum = bAuto ? Math.Min(dMax + dAdd, dHigh + dInterval / 2) : dMax + dInterval / 2;
			oAxis.Interval = dInterval;
			return new[] { dMin, dMax };
		}

		/// <summary>A dashed line across the plot at dValue of the axis, kept out of the legend.</summary>
		protected void AddCrossLine(Axis oAxis, double dValue)
		{
			AxisMarker oMarker = new AxisMarker("", new Line(Color.DarkGray, Math.Max(1, (int)Math.Round(Scale, MidpointRounding.AwayFromZero)), DashStyle.Dash), dValue);
			oMarker.LegendEntry.Visible = false;
			oAxis.Markers.Add(oMarker);
		}

		/// <summary>An invisible bubble; with the largest size it fixes the scale of the other bubbles.</summary>
		protected Element GetEmptyElement(double dX, double dY, double dBubbleSize, bool bShowValue)
		{
			return new Element { XValue = dX, YValue = dY, BubbleSize = dBubbleSize, ShowValue = bShowValue, Transparency = 100, Color = Color.Empty };
		}

		/// <summary>
		/// One series per factor type the filters let through, holding the element fnElement makes for each factor
		/// valid in the period (null leaves the factor out). riCount is the number of elements.
		/// </summary>
		protected SeriesCollection GetFactorTypeSeries(Period oPeriod, Func<Factor, Element> fnElement, ref int riCount)
		{
			SeriesCollection oSC = new SeriesCollection();
			riCount = 0;
			foreach (FactorType eType in s_aFactorTypes)
			{
				FactorList aFactors = IsShown(eType) && oPeriod != null ? WorkingProject.ValidFactorsForPeriod(oPeriod, eType, false) : null;
				Series oSeries = GetFactorTypeSeriesBase(eType);
				if (aFactors != null)
					foreach (Factor oFactor in aFactors)
					{
						Element oElement = fnElement(oFactor);
						if (oElement != null)
							oSeries.Elements.Add(oElement);
					}
				if (oSeries.Elements.Count > 0)
				{
					oSC.Add(oSeries);
					riCount += oSeries.Elements.Count;
				}
			}
			return oSC;
		}

		protected static Series GetFactorTypeSeriesBase(FactorType eType)
		{
			Series oSeries = new Series(GetFactorTypeName(eType));
			oSeries.DefaultElement.Color = eType == FactorType.GP ? Config.Colors.GP : eType == FactorType.GE ? Config.Colors.GE
				: eType == FactorType.HK ? Config.Colors.HK : eType == FactorType.SK ? Config.Colors.SK : Config.Colors.BK;
			return oSeries;
		}

		protected static string GetFactorTypeName(FactorType eType)
		{
			return eType == FactorType.GP ? cs10.S10423 : eType == FactorType.GE ? cs10.S10424 : eType == FactorType.HK ? cs10.S10420
				: eType == FactorType.SK ? cs10.S10421 : eType == FactorType.BK ? cs10.S10422 : eType.ToString();
		}

		protected bool IsShown(FactorType eType)
		{
			switch (eType)
			{
				case FactorType.GP: return FilterFactorTypeGP;
				case FactorType.GE: return FilterFactorTypeGE;
				case FactorType.HK: return FilterFactorTypeHK;
				case FactorType.SK: return FilterFactorTypeSK;
				case FactorType.BK: return FilterFactorTypeBK;
				default: return false;
			}
		}

		/// <summary>
		/// A factor's point at (dX, dY), labelled and with a tooltip as the label and tooltip modes say; sValues
		/// is the value text of the "WithValue" modes.
		/// </summary>
		protected Element GetFactorElement(Factor oFactor, double dX, double dY, string sValues)
		{
			Element oElement = new Element { Name = oFactor.Name, XValue = dX, YValue = dY, ShowValue = ChartLabelMode != ChartLabelMode.None };
			string sFull = oFactor.LogicalID + ": " + oFactor.Name;
			switch (ChartLabelMode)
			{
				case ChartLabelMode.Short: oElement.SmartLabel.Text = oFactor.LogicalID; break;
				case ChartLabelMode.ShortWithValue: oElement.SmartLabel.Text = oFactor.LogicalID + " (" + sValues + ")"; break;
				case ChartLabelMode.FullWithValue: oElement.SmartLabel.Text = sFull + " (" + sValues + ")"; break;
				default: oElement.SmartLabel.Text = sFull; break;
			}
			oElement.SmartLabel.Alignment = GetLabelAlignment(ChartLabelAlignment);
			oElement.SmartLabel.Font = GetFont(FontStyle.Regular);
			switch (ChartToolTipMode)
			{
				case ChartToolTipMode.Full: oElement.ToolTip = sFull; break;
				case ChartToolTipMode.Value: oElement.ToolTip = sValues; break;
				case ChartToolTipMode.FullWithValue: oElement.ToolTip = sFull + " (" + sValues + ")"; break;
			}
			return oElement;
		}

		#endregion

		#region texts

		/// <summary>Shortens the text to Config MaxLegendTextLength when legend texts are limited.</summary>
		protected string FormatLegendEntryText(string sText)
		{
			int iMax = Config.Charts.MaxLegendTextLength;
			if (sText != null && Config.Charts.LimitLegendTextLength && iMax > 3 && sText.Length > iMax)
				return sText.Substring(0, iMax - 3) + "...";
			return sText;
		}

		protected static string GetDimensionDescription(QQSDimension eDimension)
		{
			switch (eDimension)
			{
				case QQSDimension.Quantity:
				case QQSDimension.Quality:
				case QQSDimension.Systematics:
					return StringTable.GetString("CAPTION_" + eDimension);
				case QQSDimension.QQSAverage:
					return cs10.S10170;
				default:
					return "";
			}
		}

		protected static string GetDimensionShortDescription(QQSDimension eDimension)
		{
			switch (eDimension)
			{
				case QQSDimension.Quality: return cs10.S10280;
				case QQSDimension.Quantity: return cs10.S10281;
				case QQSDimension.Systematics: return cs10.S10282;
				case QQSDimension.QQSAverage: return "QQS";
				default: return "";
			}
		}

		protected static LabelAlignment GetLabelAlignment(ChartLabelAlignment eAlignment)
		{
			switch (eAlignment)
			{
				case ChartLabelAlignment.Top: return LabelAlignment.Top;
				case ChartLabelAlignment.Center: return LabelAlignment.Center;
				case ChartLabelAlignment.Bottom: return LabelAlignment.Bottom;
				default: return LabelAlignment.Auto;
			}
		}

		/// <summary>
		/// "x: 40%, y: 30%, bubble: 20%" from Quality, Quantity and Systematics (or the previous values), which the
		/// charts fill with their X, Y and bubble values. Negative values and the marker letters X, Y, Z (missing
		/// dimension) give "-".
		/// </summary>
		protected string GetQQSValuesDescription(FactorProperty oProperty, string sXToken, string sYToken, string sBubbleToken, bool bPrevious)
		{
			string sMarker = (bPrevious ? oProperty.PreviousMarker : oProperty.Marker) ?? "";
			string Value(double d, string sLetter) => d < 0 || sMarker.Contains(sLetter) ? "-" : d.ToString("0") + "%";
			return sXToken + ": " + Value(bPrevious ? oProperty.PreviousQuality : oProperty.Quality, "X")
				+ ", " + sYToken + ": " + Value(bPrevious ? oProperty.PreviousQuantity : oProperty.Quantity, "Y")
				+ ", " + sBubbleToken + ": " + Value(bPrevious ? oProperty.PreviousSystematics : oProperty.Systematics, "Z");
		}

		#endregion

		#region options

		/// <summary>Reads the shared options stored under "&lt;chart type&gt;.&lt;option&gt;" in the project's chart options (or in aOptions).</summary>
		protected void ReadGeneralDisplayOptions(CYNOVIO_ChartType eType, Project oProject, NameValueCollection aOptions = null)
		{
			try
			{
				NameValueCollection o = aOptions ?? oProject.Params.ChartDisplayOptions;
				string k = eType + ".";
				ChartLabelMode = Convert1.StringToEnum(o[k + "ChartLabelMode"], ChartLabelMode);
				ChartLabelAlignment = Convert1.StringToEnum(o[k + "ChartLabelAlignment"], ChartLabelAlignment);
				ChartLegendMode = Convert1.StringToEnum(o[k + "ChartLegendMode"], ChartLegendMode);
				ChartToolTipMode = Convert1.StringToEnum(o[k + "ChartToolTipMode"], ChartToolTipMode);
				ExtraLegendBoxOrientation = Convert1.StringToEnum(o[k + "ExtraLegendBoxOrientation"], ExtraLegendBoxOrientation);
				AxisMarkers = Convert1.StringToValue(o[k + "AxisMarkers"], AxisMarkers);
				BarChartHatching = Convert1.StringToValue(o[k + "BarChartHatching"], BarChartHatching);
				FilterFactorTypeGP = Convert1.StringToValue(o[k + "FilterFactorTypeGP"], FilterFactorTypeGP);
				FilterFactorTypeGE = Convert1.StringToValue(o[k + "FilterFactorTypeGE"], FilterFactorTypeGE);
				FilterFactorTypeHK = Convert1.StringToValue(o[k + "FilterFactorTypeHK"], FilterFactorTypeHK);
				FilterFactorTypeSK = Convert1.StringToValue(o[k + "FilterFactorTypeSK"], FilterFactorTypeSK);
				FilterFactorTypeBK = Convert1.StringToValue(o[k + "FilterFactorTypeBK"], FilterFactorTypeBK);
			}
			catch (Exception ex)
			{
				Log.LogException(ex);
			}
		}

		protected void WriteGeneralDisplayOptions(CYNOVIO_ChartType eType, Project oProject, NameValueCollection aOptions = null)
		{
			try
			{
				NameValueCollection o = aOptions ?? oProject.Params.ChartDisplayOptions;
				string k = eType + ".";
				o[k + "ChartLabelMode"] = ChartLabelMode.ToString();
				o[k + "ChartLabelAlignment"] = ChartLabelAlignment.ToString();
				o[k + "ChartLegendMode"] = ChartLegendMode.ToString();
				o[k + "ChartToolTipMode"] = ChartToolTipMode.ToString();
				o[k + "ExtraLegendBoxOrientation"] = ExtraLegendBoxOrientation.ToString();
				o[k + "AxisMarkers"] = AxisMarkers.ToString();
				o[k + "BarChartHatching"] = BarChartHatching.ToString();
				o[k + "FilterFactorTypeGP"] = FilterFactorTypeGP.ToString();
				o[k + "FilterFactorTypeGE"] = FilterFactorTypeGE.ToString();
				o[k + "FilterFactorTypeHK"] = FilterFactorTypeHK.ToString();
				o[k + "FilterFactorTypeSK"] = FilterFactorTypeSK.ToString();
				o[k + "FilterFactorTypeBK"] = FilterFactorTypeBK.ToString();
			}
			catch (Exception ex)
			{
				Log.LogException(ex);
			}
		}

		#endregion
	}
}
