/*
 * Plots one point per factor for the current or chosen period. X is the factor's as-is QQS average
 * and Y is its share of the period's active sum in percent. SetData builds the points through the
 * base class's per-type series and sizes their circle markers for DPI and zoom. CreateChart lets
 * the base class fill the chart and then fixes both axis ranges from those points. It then draws a
 * cross line at the middle of each range and, when there is data, adds a hidden series that
 * captions the four corners.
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
	/// Potential of each factor: its QQS average (X, 0..120 %) against its share of the period's active sum
	/// (Y, 0..100 %), one point per factor coloured by type, with the quadrants marked and captioned.
	/// </summary>
	[ComVisible(true)]
	public class PotentialChart : BaseChart
	{
		/// <summary>
		/// With AxisRange other than Automatic these bounds are passed to SetAxisRange; the
		/// defaults equal the fallback bounds 0..120 and 0..100 given there.
		/// </summary>
		public AxisRange AxisRange { get; set; } = AxisRange.Automatic;
		public double XAxisMinValue { get; set; }
		public double XAxisMaxValue { get; set; } = 120;
		public double YAxisMinValue { get; set; }
		public double YAxisMaxValue { get; set; } = 100;

		public PotentialChart()
		{
			m_oChart.NoDataLabel.Text = cs10.S10099;
		}

		public override bool CreateChart(ref string rsErr)
		{
			try
			{
				SetChartBasis(CYNOVIO_ChartType.PotentialChart, cs10.S10170, cs10.S10171);
				// Markers are cleared before the base fills the chart, because every call adds its
				// two cross lines again.
				m_oChart.XAxis.Markers.Clear();
				m_oChart.YAxis.Markers.Clear();
				if (!base.CreateChart(ref rsErr))
					return false;
				// The elements are taken before the caption series is added, so the caption
				// positions never widen the automatic range.
				var aElements = m_oChart.SeriesCollection.SelectMany(s => s.Elements).ToList();
				double[] aX = SetAxisRange(m_oChart.XAxis, AxisRange, XAxisMinValue, XAxisMaxValue, 0, 120, aElements.Select(e => e.XValue));
				double[] aY = SetAxisRange(m_oChart.YAxis, AxisRange, YAxisMinValue, YAxisMaxValue, 0, 100, aElements.Select(e => e.YValue));
				// The cross lines sit in the middle of the bounds SetAxisRange returns; for 0..120
				// and 0..100 they are at 60 and 50.
				AddCrossLine(m_oChart.XAxis, (aX[0] + aX[1]) / 2);
				AddCrossLine(m_oChart.YAxis, (aY[0] + aY[1]) / 2);
				// Captions are added only when there are points, so an empty chart keeps its
				// no-data label alone.
				if (NumberOfElements > 0)
				{
					// Quadrant captions: high influence at the top, low QQS on the left.
					Series oCaptions = new Series("Annotation");
					oCaptions.LegendEntry.Visible = false;
					// Each caption is anchored at a corner of the range and opens towards the
					// inside; the top left one, for example, extends to the bottom right.
					oCaptions.Elements.Add(GetCaption(aX[0], aY[1], cs10.S10166, Orientation.BottomRight));
					oCaptions.Elements.Add(GetCaption(aX[1], aY[1], cs10.S10167, Orientation.BottomLeft));
					oCaptions.Elements.Add(GetCaption(aX[0], aY[0], cs10.S10168, Orientation.TopRight));
					oCaptions.Elements.Add(GetCaption(aX[1], aY[0], cs10.S10169, Orientation.TopLeft));
					m_oChart.SeriesCollection.Add(oCaptions);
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
			// An explicitly set Period wins, and the project's current period is used otherwise;
			// with neither, or with no matrix for it, the chart is empty.
			Period oPeriod = Period ?? oProject?.CurrentPeriod;
			InfluenceMatrix oMatrix = oPeriod == null ? null : oProject.InfluencesForPeriod(oPeriod);
			if (oMatrix == null)
				return new SeriesCollection();
			SeriesCollection oSC = GetFactorTypeSeries(oPeriod, oFactor =>
			{
				// A factor without a QQS record for the period or without an active sum returns
				// null and gets no point.
				double dQQS = oFactor.QQSForPeriod(oPeriod)?.AverageAsIs() ?? DH.INVALID_DOUBLE;
				double dActive = oMatrix.ActiveSumRelative(oFactor);
				if (dQQS == DH.INVALID_DOUBLE || dActive == DH.INVALID_DOUBLE)
					return null;
				// The active sum is a fraction and is scaled to percent: a QQS average of 75 and a
				// share of 0.35 give the point (75, 35) and the label "75% / 35%".
				return GetFactorElement(oFactor, dQQS, dActive * 100, dQQS.ToString("0") + "% / " + (dActive * 100).ToString("0") + "%");
			}, ref riNumberOfElements);
			foreach (Series oSeries in oSC)
				oSeries.DefaultElement.Marker = new ElementMarker(ElementMarkerType.Circle, (int)(10 * ChartDPI / 96f * ZoomFactor), Color.Empty);
			return oSC;
		}

		Element GetCaption(double dX, double dY, string sText, Orientation eOrientation)
		{
			Annotation oAnnotation = new Annotation(sText) { DynamicSize = false, Orientation = eOrientation };
			// The caption font is scaled in the same way, so 8 points at 96 DPI become 12 at 144
			// DPI.
			oAnnotation.Label.Font = new Font("Arial", 8 * ChartDPI / 96f * ZoomFactor);
			oAnnotation.Label.Color = Color.DarkBlue;
			oAnnotation.ClearColors();
			return new Element { XValue = dX, YValue = dY, Annotation = oAnnotation };
		}
	}
}
