/*
 * Plots each factor's normalised active sum against its normalised passive sum in the period's
 * influence matrix. When BubbleDimension is set, the bubble size follows one QQS dimension or the
 * average. SetData builds the bubbles through the base class's per-type series. A factor whose
 * bubble value is missing is drawn at minimum size with a cross marker. CreateChart lets the base
 * fill the chart and adds a hidden bubble at the origin so every chart uses the same bubble scale.
 * It then fixes both axes from the factor points and draws the dividing cross only when
 * ShowAxisRange is set.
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
	/// Sensitivity of the factors: active (X) against passive (Y) influence of each factor in the period's impact
	/// matrix, both normalised to 0..1, as bubbles sized by BubbleDimension. ShowAxisRange divides the plot into
	/// the four ranges (active, critical, buffering, passive) by a dashed cross.
	/// </summary>
	[ComVisible(true)]
	public class SensitivityChart : BaseChart
	{
		/// <summary>
		/// None keeps every bubble at BubbleSizeNone and leaves the dimension out of the title and
		/// the labels.
		/// </summary>
		public QQSDimension BubbleDimension { get; set; } = QQSDimension.None;
		public bool ShowAxisRange { get; set; }
		public AxisRange AxisRange { get; set; } = AxisRange.Automatic;
		public double XAxisMinValue { get; set; }
		public double XAxisMaxValue { get; set; } = 1;
		public double YAxisMinValue { get; set; }
		public double YAxisMaxValue { get; set; } = 1;

		public SensitivityChart()
		{
			m_oChart.NoDataLabel.Text = cs10.S10099;
		}

		public override bool CreateChart(ref string rsErr)
		{
			try
			{
				SetChartBasis(CYNOVIO_ChartType.SensitivityChart, Resources.Language.Export_ActivSum, Resources.Language.Export_PassiveSum);
				if (BubbleDimension != QQSDimension.None)
					m_oChart.Title = string.Format(cs10.S10226, m_oChart.Title, GetDimensionDescription(BubbleDimension));
				// Cleared on every call, since the cross lines are added again below.
				m_oChart.XAxis.Markers.Clear();
				m_oChart.YAxis.Markers.Clear();
				if (!base.CreateChart(ref rsErr))
					return false;
				// Collected before the hidden series is added, so its bubble at 0,0 does not count
				// for the automatic axis range.
				var aElements = m_oChart.SeriesCollection.SelectMany(s => s.Elements).ToList();
				// The invisible largest bubble fixes the bubble scale.
				Series oEmpty = new Series("Empty");
				oEmpty.LegendEntry.Visible = false;
				oEmpty.Elements.Add(GetEmptyElement(0, 0, EmptyBubbleSize * ChartDPI / 96f * ZoomFactor, false));
				m_oChart.SeriesCollection.Add(oEmpty);
				// The largest allowed bubble grows with zoom like the bubbles themselves, which
				// keeps their sizes in proportion.
				m_oChart.MaximumBubbleSize = (int)(BubbleMaximum * ZoomFactor);
				double[] aX = SetAxisRange(m_oChart.XAxis, AxisRange, XAxisMinValue, XAxisMaxValue, 0, 1, aElements.Select(e => e.XValue));
				double[] aY = SetAxisRange(m_oChart.YAxis, AxisRange, YAxisMinValue, YAxisMaxValue, 0, 1, aElements.Select(e => e.YValue));
				// Without ShowAxisRange the axes are still ranged, but the plot is not divided.
				if (ShowAxisRange)
				{
					AddCrossLine(m_oChart.XAxis, (aX[0] + aX[1]) / 2);
					AddCrossLine(m_oChart.YAxis, (aY[0] + aY[1]) / 2);
				}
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
			riNumberOfElements = 0;
			// An explicitly set Period wins over the current period; without a period or matrix
			// the chart stays empty.
			Period oPeriod = Period ?? oProject?.CurrentPeriod;
			InfluenceMatrix oMatrix = oPeriod == null ? null : oProject.InfluencesForPeriod(oPeriod);
			if (oMatrix == null)
				return new SeriesCollection();
			return GetFactorTypeSeries(oPeriod, oFactor =>
			{
				// Both sums are normalised by the matrix to 0..1; a factor for which either is
				// invalid gets no bubble.
				double dActive = oMatrix.ActiveSumNormalised(oFactor);
				double dPassive = oMatrix.PassiveSumNormalised(oFactor);
				if (dActive == DH.INVALID_DOUBLE || dPassive == DH.INVALID_DOUBLE)
					return null;
				double dSize = GetBubbleValue(oFactor.QQSForPeriod(oPeriod));
				// The label shows both sums to two decimals and, with a dimension, its short name
				// and value, for example "0.42 / 0.71" followed by the short name and "80%", or
				// "-" when the value is missing.
				Element oElement = GetFactorElement(oFactor, dActive, dPassive, dActive.ToString("0.00") + " / " + dPassive.ToString("0.00")
					+ (BubbleDimension == QQSDimension.None ? "" : ", " + GetDimensionShortDescription(BubbleDimension) + ": " + (dSize < 0 ? "-" : dSize.ToString("0") + "%")));
				// The label was built before this step, so it still shows "-" although the size
				// below is computed from 0.
				if (dSize < 0)
				{
					// A missing bubble value is drawn at the smallest size and marked.
					dSize = 0;
					oElement.ForceMarker = true;
					oElement.Marker = new ElementMarker(ElementMarkerType.Cross, (int)(6 * ZoomFactor), Color.DarkBlue);
				}
				// The value 0..120 is mapped linearly between BubbleMinimum and BubbleMaximum:
				// with 10 and 40, a value of 60 gives 10 + 60 · 30 / 120 = 25, times ZoomFactor.
				oElement.BubbleSize = (BubbleMinimum + dSize * (BubbleMaximum - BubbleMinimum) / 120d) * ZoomFactor;
				return oElement;
			}, ref riNumberOfElements);
		}

		// The bubble dimension's value (0..120), BubbleSizeNone without one, -1 when it is missing.
		double GetBubbleValue(QQSRecord oQQS)
		{
			// The None check comes first, so without a dimension even a factor without a QQS
			// record gets the fixed size.
			if (BubbleDimension == QQSDimension.None)
				return BubbleSizeNone;
			if (oQQS == null)
				return -1;
			switch (BubbleDimension)
			{
				// A dimension counts only when it is used and rated; otherwise -1 marks it as
				// missing.
				case QQSDimension.Quality: return oQQS.QualityUsed && oQQS.QualityAsIs != DH.INVALID_INT ? oQQS.QualityAsIs : -1;
				case QQSDimension.Quantity: return oQQS.QuantityUsed && oQQS.QuantityAsIs != DH.INVALID_INT ? oQQS.QuantityAsIs : -1;
				case QQSDimension.Systematics: return oQQS.SystematicsUsed && oQQS.SystematicsAsIs != DH.INVALID_INT ? oQQS.SystematicsAsIs : -1;
				// Every other dimension uses the as-is QQS average.
				default:
					double d = oQQS.AverageAsIs();
					return d == DH.INVALID_DOUBLE ? -1 : d;
			}
		}
	}
}
