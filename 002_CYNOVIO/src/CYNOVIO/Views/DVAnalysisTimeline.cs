// Replacement for the program's missing time line chart view (step 6): written from this project's callers.
namespace CYNOVIO.Views
{
	using System.Collections.Generic;
	using System.Linq;
	using CYNOVIO.ChartHelper;
	using CYNOVIO.Charts;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Data;

	// The QQS values over a range of periods of one factor, of the factors of one type or of all factor types;
	// each of these has its own interpretation.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVAnalysisTimeline : DVAnalysisChartView
	{
		public DVAnalysisTimeline(TabIDType eType, Project oProject, IfcDetailViewHost oHost) : base(eType, oProject, oHost, new TimeLineChart { TimeLineFilter = TimeLineFilter.FactorTypes })
		{
			AddChoice("TimeLineFilter", () => new[] { TimeLineFilter.Factor, TimeLineFilter.FactorType, TimeLineFilter.FactorTypes }, () => C.TimeLineFilter, v => C.TimeLineFilter = v);
			AddChoice("Factor", Factors, () => C.Factor, v => C.Factor = v, () => C.TimeLineFilter == TimeLineFilter.Factor);
			AddChoice("FactorType", () => s_aFactorTypes, () => C.FactorType, v => C.FactorType = v, () => C.TimeLineFilter == TimeLineFilter.FactorType);
			AddChoice("FromPeriod", Periods, () => Periods().FirstOrDefault(p => p.ID == C.FromPeriodID) ?? Periods().First(), v => C.FromPeriodID = v.ID);
			AddChoice("ToPeriod", Periods, () => Periods().FirstOrDefault(p => p.ID == C.ToPeriodID) ?? Periods().Last(), v => C.ToPeriodID = v.ID);
			AddChoice("AxisRange", () => s_aAxisRanges, () => C.AxisRange, v => C.AxisRange = v);
			AddCheck(ViewHelper.Get("ElementMarker"), () => C.ElementMarker, b => C.ElementMarker = b);
			AddChartOptions(C, false);
		}

		private TimeLineChart C
		{
			get { return (TimeLineChart)m_oChart; }
		}

		private IEnumerable<Period> Periods()
		{
			return WorkingProject.Periods.Cast<Period>();
		}

		private IEnumerable<Factor> Factors()
		{
			return WorkingProject.ValidFactorsForPeriod(WorkingProject.CurrentPeriod, false)?.Cast<Factor>() ?? new Factor[0];
		}

		protected override string Title
		{
			get { return Reports.Strings.TimeLineChartFactorTypes; }
		}

		protected override string InterpretationName
		{
			get { return C.TimeLineFilter == TimeLineFilter.Factor ? "InterpretationTimeline" : C.TimeLineFilter == TimeLineFilter.FactorType ? "InterpretationTimeline" + C.FactorType : "InterpretationTimelineAllFactorTypes"; }
		}

		// The time line of a factor is interpreted in the factor's data of the current period.
		protected override object InterpretationOwner
		{
			get { return C.TimeLineFilter != TimeLineFilter.Factor ? base.InterpretationOwner : C.Factor == null ? null : C.Factor.ExtensionForPeriod(WorkingProject.CurrentPeriod, true); }
		}

		// A factor not (or no longer) in the period gives way to the period's first factor.
		protected override void ReadOptions(Project oProject)
		{
			if (!Factors().Contains(C.Factor))
				C.Factor = Factors().FirstOrDefault();
		}

		protected override object[] ReportValues()
		{
			return C.TimeLineFilter == TimeLineFilter.Factor ? new object[] { C, C.Factor } : C.TimeLineFilter == TimeLineFilter.FactorType ? new object[] { C, C.FactorType } : new object[] { C };
		}
	}
}
