/*
 * Draws QQS values as lines over a range of periods. The periods are FromPeriodID..ToPeriodID, or
 * all of the project's periods when that range yields none. SetData first adds an invisible series
 * with one zero element per period, which fixes the order of the categories. It then adds lines
 * for the chosen filter, leaving out unrated periods as gaps. Lines without values are dropped,
 * and everything is cleared when no value remains. CreateChart sets titles, lets the base fill the
 * chart and ranges the Y axis from the data lines only.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;

using dotnetCHARTING.WinForms;

using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.ChartHelper;

namespace CYNOVIO.Charts
{
	/// <summary>
	/// QQS values over the periods FromPeriodID..ToPeriodID (all periods when unset), one line per series:
	/// TimeLineFilter Factor shows the factor's quantity, quality and systematics, FactorType the QQS average of
	/// each factor of that type, FactorTypes the QQS average of each factor type the filters let through.
	/// </summary>
	[ComVisible(true)]
	public class TimeLineChart : BaseChart
	{
		/// <summary>
		/// Unknown, and any other value the switch does not handle, leaves only the period line, so
		/// the chart ends up empty.
		/// </summary>
		public TimeLineFilter TimeLineFilter { get; set; } = TimeLineFilter.Unknown;
		public Factor Factor { get; set; }
		/// <summary>
		/// Used only with the FactorType filter, for the selection of factors and for the title.
		/// </summary>
		public FactorType FactorType { get; set; } = FactorType.HK;
		/// <summary>
		/// Passed to PeriodRange together with ToPeriodID; when that gives null, all periods of the
		/// project are used.
		/// </summary>
		public string FromPeriodID { get; set; }
		public string ToPeriodID { get; set; }
		public AxisRange AxisRange { get; set; } = AxisRange.Automatic;
		public double YAxisMinValue { get; set; }
		public double YAxisMaxValue { get; set; } = 120;
		/// <summary>Marks each period's value on the lines.</summary>
		public bool ElementMarker { get; set; } = true;

		public TimeLineChart()
		{
			m_oChart.NoDataLabel.Text = cs10.S10099;
		}

		public override bool CreateChart(ref string rsErr)
		{
			try
			{
				// The Factor view has no Y axis title, since its lines are the three dimensions
				// rather than QQS averages.
				SetChartBasis(CYNOVIO_ChartType.TimeLineChart, "", TimeLineFilter == TimeLineFilter.Factor ? "" : cs10.S10170);
				// The title is set after SetChartBasis so that it replaces the base title; in the
				// Factor view this happens only when a factor is set.
				if (TimeLineFilter == TimeLineFilter.Factor && Factor != null)
					m_oChart.Title = Reports.Strings.TimeLineChartFactor + " " + Factor.Name + " (" + Factor.LogicalID + ")";
				else if (TimeLineFilter == TimeLineFilter.FactorType)
					m_oChart.Title = string.Format(Reports.Strings.TimeLineChartFactorType, GetFactorTypeName(FactorType));
				m_oChart.YAxis.Markers.Clear();
				if (!base.CreateChart(ref rsErr))
					return false;
				// Skip(1) leaves out the invisible period line, whose zeros would otherwise pull
				// the automatic range down to 0.
				SetAxisRange(m_oChart.YAxis, AxisRange, YAxisMinValue, YAxisMaxValue, 0, 120,
					m_oChart.SeriesCollection.Skip(1).SelectMany(s => s.Elements).Select(e => e.YValue));
				if (AxisMarkers)
					SetAxisMarkers(m_oChart.YAxis, false);
				return true;
			}
			catch (Exception ex)
			{
				rsErr = ex.Message;
				Log.LogException(ex);
				return false;
			}
		}

		protected override SeriesCollection SetData(Project oProject, ref int riNumberOfElements)
		{
			SeriesCollection oSC = new SeriesCollection();
			riNumberOfElements = 0;
			// The conditional binds looser than ??, so the fallback to all periods applies only
			// when there is a project.
			PeriodList aPeriods = oProject == null ? null : oProject.PeriodRange(FromPeriodID, ToPeriodID) ?? oProject.Periods;
			if (aPeriods == null)
				return oSC;
			// An invisible first line holds every period, so the periods are the categories in their order
			// even where the first data line has gaps.
			Series oPeriods = new Series("");
			oPeriods.LegendEntry.Visible = false;
			oPeriods.DefaultElement.Transparency = 100;
			foreach (Period oPeriod in aPeriods)
				oPeriods.Elements.Add(new Element(oPeriod.ShortName, 0));
			oSC.Add(oPeriods);

			switch (TimeLineFilter)
			{
				case TimeLineFilter.Factor:
					// Without a factor no data line is added, and the count below clears the
					// chart.
					if (Factor == null)
						break;
					foreach (QQSDimension eDim in new[] { QQSDimension.Quantity, QQSDimension.Quality, QQSDimension.Systematics })
					{
						// Each dimension takes its configured colour: quantity QN, quality QL,
						// systematics SY.
						Series oSeries = AddLine(oSC, GetDimensionDescription(eDim), eDim == QQSDimension.Quantity ? Config.Colors.QN : eDim == QQSDimension.Quality ? Config.Colors.QL : Config.Colors.SY);
						foreach (Period oPeriod in aPeriods)
							AddValue(oSeries, oPeriod, GetValue(Factor.QQSForPeriod(oPeriod), eDim));
					}
					break;
				case TimeLineFilter.FactorType:
					FactorList aFactors = oProject.FactorsByPeriod(aPeriods, FactorType);
					if (aFactors == null)
						break;
					foreach (Factor oFactor in aFactors)
					{
						// In the short label modes the legend shows only the logical id, otherwise
						// the id followed by the name.
						bool bShort = ChartLabelMode == ChartLabelMode.Short || ChartLabelMode == ChartLabelMode.ShortWithValue;
						// Color.Empty leaves the colour of each factor's line to the chart.
						Series oSeries = AddLine(oSC, FormatLegendEntryText(bShort ? oFactor.LogicalID : oFactor.LogicalID + ": " + oFactor.Name), Color.Empty);
						foreach (Period oPeriod in aPeriods)
							AddValue(oSeries, oPeriod, GetValue(oFactor.QQSForPeriod(oPeriod), QQSDimension.QQSAverage));
					}
					break;
				case TimeLineFilter.FactorTypes:
					// Only the factor types that IsShown lets through get a line, coloured like
					// that type's series in the other charts.
					foreach (FactorType eType in s_aFactorTypes.Where(IsShown))
					{
						Series oSeries = AddLine(oSC, GetFactorTypeName(eType), GetFactorTypeSeriesBase(eType).DefaultElement.Color);
						foreach (Period oPeriod in aPeriods)
						{
							// The average is computed per period over that single type; when it
							// gives null the period becomes a gap.
							QQSAverageValues oAvg = oProject.CalcQQSAverage(oPeriod, new[] { eType });
							AddValue(oSeries, oPeriod, oAvg == null ? DH.INVALID_DOUBLE : oAvg.QQSAverage);
						}
					}
					break;
			}
			// Lines without any value are left out.
			oSC.RemoveAll(s => s != oPeriods && s.Elements.Count == 0);
			// The period line is not counted, so 3 lines with 4, 4 and 2 rated periods give 10.
			riNumberOfElements = oSC.Skip(1).Sum(s => s.Elements.Count);
			// Without any value, the period line is removed as well.
			if (riNumberOfElements == 0)
				oSC.Clear();
			return oSC;
		}

		Series AddLine(SeriesCollection oSC, string sName, Color oColor)
		{
			Series oSeries = new Series(sName) { Type = SeriesType.Line };
			oSeries.DefaultElement.Color = oColor;
			// Marker size follows DPI and zoom in the same way as the chart's other markers.
			if (ElementMarker)
				oSeries.DefaultElement.Marker = new dotnetCHARTING.WinForms.ElementMarker(ElementMarkerType.Circle, (int)(Config.Charts.LineChartMarkerSize * ChartDPI / 96f * ZoomFactor), Color.Empty);
			oSC.Add(oSeries);
			return oSeries;
		}

		void AddValue(Series oSeries, Period oPeriod, double dValue)
		{
			// Invalid and negative values are skipped, which leaves a gap at that period; the
			// period line keeps the position of the category.
			if (dValue == DH.INVALID_DOUBLE || dValue < 0)
				return;
			// Values are rounded to whole percent for the label, so 67.6 shows as "68%".
			string sValue = dValue.ToString("0") + "%";
			Element oElement = new Element(oPeriod.ShortName, dValue);
			// Values are printed on the line only in the two label modes with value.
			oElement.ShowValue = ChartLabelMode == ChartLabelMode.ShortWithValue || ChartLabelMode == ChartLabelMode.FullWithValue;
			oElement.SmartLabel.Text = sValue;
			if (ChartToolTipMode != ChartToolTipMode.None)
				oElement.ToolTip = oSeries.Name + ", " + oPeriod.Name + (ChartToolTipMode == ChartToolTipMode.Full ? "" : ": " + sValue);
			oSeries.Elements.Add(oElement);
		}

		// A dimension's as-is value or the QQS average, DH.INVALID_DOUBLE when not rated.
		static double GetValue(QQSRecord oQQS, QQSDimension eDim)
		{
			// No record for the period means no value, not zero.
			if (oQQS == null)
				return DH.INVALID_DOUBLE;
			switch (eDim)
			{
				// A dimension that is not used or not rated gives DH.INVALID_DOUBLE, which
				// AddValue turns into a gap.
				case QQSDimension.Quantity: return oQQS.QuantityUsed && oQQS.QuantityAsIs != DH.INVALID_INT ? oQQS.QuantityAsIs : DH.INVALID_DOUBLE;
				case QQSDimension.Quality: return oQQS.QualityUsed && oQQS.QualityAsIs != DH.INVALID_INT ? oQQS.QualityAsIs : DH.INVALID_DOUBLE;
				case QQSDimension.Systematics: return oQQS.SystematicsUsed && oQQS.SystematicsAsIs != DH.INVALID_INT ? oQQS.SystematicsAsIs : DH.INVALID_DOUBLE;
				default: return oQQS.AverageAsIs();
			}
		}
	}
}
