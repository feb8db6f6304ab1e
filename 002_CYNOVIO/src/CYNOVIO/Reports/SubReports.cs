/*
 * Builds the report's content sections from a project. Every class derives from ReportTemplate,
 * and each CreateReport first sets WorkingProject, then gathers rows, mostly through
 * ReportDataSourceHelper. It then writes a heading with BeginContent, followed by texts, captioned
 * sections and tables through AddText, AddSection, AddTable and AddRow. Table cells are plain
 * strings, FStrings, or Tuple pairs of a value with its rating image. The reports that take a
 * factor-type array count what they output through a ref parameter, and they return true even when
 * that count stays zero.
 */
using System;
using System.Collections;
using DevExpress.XtraReports.UI;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using WELVAVEX.Configuration;
using Action = CYNOVIO.Data.Action;

namespace CYNOVIO.Reports
{
	// The sub-reports built from the project's lists and texts. Each one fills its detail band in
	// CreateReport and returns false with the NoData text when the project has nothing to show.

	public class ActionSubReport : ReportTemplate
	{
		/// <summary>
		/// When false, the four texts from ReviewPos to Rework are left out of every action.
		/// </summary>
		public bool ShowLessonsLearned { get; set; }

		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			ArrayList aRows = new ReportDataSourceHelper().GetReportActionList(oProject);
			if (aRows.Count == 0) return NoData(ref rsErr);
			BeginContent(cs40.S40932);
			// Captions are taken by position, so aCaptions[i] must line up with aTexts[i] below,
			// thirteen entries in all.
			string[] aCaptions = ReportHelper.Captions("ActionTexts");
			foreach (ReportActionItem o in aRows)
			{
				AddText(o.ActionName);
				// Each action gets its own one-row table holding start date, duration, state,
				// commissioned by and project leader.
				AddRow(AddTable(ReportHelper.Captions("ActionColumns")), o.StartDate, o.Duration, o.State, o.CommissionedBy, o.ProjectLeader);
				FString[] aTexts = { o.Impact, o.Procedure, o.Resources, o.Result, o.Challenge, o.Effort, o.ResourcesExt, o.DueDates, o.ReviewPos, o.ReviewNeg, o.LessonsLearned, o.Rework, o.Remarks };
				// Indexes 8 to 11 are ReviewPos, ReviewNeg, LessonsLearned and Rework. For
				// example, with ShowLessonsLearned false, i = 10 is skipped but i = 12 (Remarks)
				// is kept.
				for (int i = 0; i < aTexts.Length; i++)
				{
					// reviews, lessons learned and rework form the lessons-learned part
					if (ShowLessonsLearned || i < 8 || i > 11) AddSection(aCaptions[i], aTexts[i]);
				}
			}
			return true;
		}
	}

	public class FactorSubReport : ReportTemplate
	{
		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			// The template's m_eFactorType is handed on to select the factors.
			ArrayList aRows = new ReportDataSourceHelper().GetReportFactorList(oProject, m_eFactorType);
			if (aRows.Count == 0) return NoData(ref rsErr);
			BeginContent(cs40.S40943);
			XRTable oTable = AddTable(ReportHelper.Captions("FactorColumns"));
			foreach (ReportFactorItem o in aRows) AddRow(oTable, o.ID, o.FactorName, o.FactorTypeString, o.Definition);
			return true;
		}
	}

	public class IndicatorSubReport : ReportTemplate
	{
		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			ArrayList aRows = new ReportDataSourceHelper().GetReportIndicatorList(oProject);
			if (aRows.Count == 0) return NoData(ref rsErr);
			BeginContent(cs40.S40940);
			XRTable oTable = AddTable(ReportHelper.Captions("IndicatorColumns"));
			foreach (ReportIndicatorItem o in aRows)
			{
				// Ranges are joined as "from - to". The as-is and to-be cells each pair a value
				// with its image.
				AddRow(oTable, o.IndicatorName, o.Definition, o.Units, o.Source, o.RangeGoodFrom + " - " + o.RangeGoodTo, o.RangeMediumFrom + " - " + o.RangeMediumTo,
					Tuple.Create(o.ValueAsIs, o.RatingImage), Tuple.Create(o.ValueToBe, o.DevelopmentGoalImage), o.Interpretation);
			}
			return true;
		}
	}

	/// <summary>The QQS values of the current period with their ratings.</summary>
	public class QQSSubReport : ReportTemplate
	{
		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			// Uses the same data helper as QQSListSubReport but shows only the values and ratings,
			// one row per factor.
			ArrayList aRows = new ReportDataSourceHelper().GetReportQQSList(oProject, m_eFactorType);
			if (aRows.Count == 0) return NoData(ref rsErr);
			BeginContent(cs40.S40945);
			XRTable oTable = AddTable(ReportHelper.Captions("QQSColumns"));
			foreach (ReportFactorItem o in aRows)
			{
				AddRow(oTable, o.ID, o.FactorName, Tuple.Create(o.QnAsIs, o.QnRatingImage), Tuple.Create(o.QlAsIs, o.QlRatingImage), Tuple.Create(o.SyAsIs, o.SyRatingImage));
			}
			return true;
		}
	}

	/// <summary>Per factor the QQS questions, values and justifications, for the given factor types (null: all).</summary>
	public class QQSListSubReport : ReportTemplate
	{
		public FString Interpretation { get; set; }

		public bool CreateReport(Project oProject, FactorType[] aFactorTypes, ref int riNumberOfElements, ref string rsErr)
		{
			WorkingProject = oProject;
			riNumberOfElements = 0;
			BeginContent(Strings.QQSList);
			string[] aTexts = ReportHelper.Captions("QQSListTexts");
			// A null array becomes a single pass with FactorType.UNKNOWN.
			foreach (FactorType eType in aFactorTypes ?? new[] { FactorType.UNKNOWN })
			{
				foreach (ReportFactorItem o in new ReportDataSourceHelper().GetReportQQSList(oProject, eType))
				{
					// Counts one element per factor. There is no empty check, so with no factors
					// the report holds only the heading and Interpretation and still returns true.
					riNumberOfElements++;
					AddText(o.ID + ": " + o.FactorName);
					AddSection(aTexts[0], o.Definition);
					// Each factor gets its own three-row table for quantity, quality and
					// systematics, each row with question, value and rating, and justification.
					XRTable oTable = AddTable(ReportHelper.Captions("QQSListColumns"));
					AddRow(oTable, StringTable.GetString("CAPTION_Quantity"), o.QnQuestion, Tuple.Create(o.QnAsIs, o.QnRatingImage), o.QnJustification);
					AddRow(oTable, StringTable.GetString("CAPTION_Quality"), o.QlQuestion, Tuple.Create(o.QlAsIs, o.QlRatingImage), o.QlJustification);
					AddRow(oTable, StringTable.GetString("CAPTION_Systematics"), o.SyQuestion, Tuple.Create(o.SyAsIs, o.SyRatingImage), o.SyJustification);
					AddSection(aTexts[1], o.OverallInterpretation);
				}
			}
			// The free interpretation text always comes last, after all factors.
			AddRichText(Interpretation);
			return true;
		}
	}

	/// <summary>Active and passive sums, weights and QQS values of the factors of the given types (null: all).</summary>
	public class ImpactListSubReport : ReportTemplate
	{
		public FString Interpretation { get; set; }

		public bool CreateReport(Project oProject, FactorType[] aFactorTypes, ref int riNumberOfElements, ref string rsErr)
		{
			WorkingProject = oProject;
			riNumberOfElements = 0;
			BeginContent(Strings.ImpactList);
			// One shared table collects all types, so rows of several factor types follow one
			// another in the order of aFactorTypes.
			XRTable oTable = AddTable(ReportHelper.Captions("ImpactColumns"));
			foreach (FactorType eType in aFactorTypes ?? new[] { FactorType.UNKNOWN })
			{
				foreach (ReportTableItem o in new ReportDataSourceHelper().GetReportTableItemList(oProject, eType))
				{
					riNumberOfElements++;
					// The eleven cells must follow the order of the ImpactColumns captions.
					AddRow(oTable, o.Id, o.Name, o.AktiveSum, o.PassivSum, o.FactorWeight, o.ControlAbility, o.Quantity, o.Quality, o.Systematic, o.QQSAverage, o.QQAverage);
				}
			}
			AddRichText(Interpretation);
			return true;
		}
	}

	/// <summary>The impact or delay matrix of the current period.</summary>
	public class MatrixSubReport : ReportTemplate
	{
		private readonly InfluenceMatrixHelper.MatrixType m_eMatrixType;

		public MatrixSubReport(InfluenceMatrixHelper.MatrixType eMatrixType)
		{
			m_eMatrixType = eMatrixType;
		}

		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			// Only the matrix of the current period is used. A missing matrix or no valid factors
			// ends in NoData.
			InfluenceMatrix oMatrix = oProject.InfluenceMatrices.FindByPeriod(oProject.CurrentPeriod);
			FactorList aFactors = oProject.ValidFactorsForCurrentPeriod(true);
			if (oMatrix == null || aFactors.Count == 0) return NoData(ref rsErr);
			BeginContent(m_eMatrixType == InfluenceMatrixHelper.MatrixType.Impact ? global::Resources.Resource.ImpactMatrix : global::Resources.Resource.DelayMatrix);
			// The header row's first cell stays null as the corner, followed by each factor's
			// LogicalID. For example, three factors give four cells: null, then three IDs.
			object[] aCells = new object[aFactors.Count + 1];
			for (int i = 0; i < aFactors.Count; i++) aCells[i + 1] = ((Factor)aFactors[i]).LogicalID;
			XRTable oTable = AddTable(aCells);
			foreach (Factor oRow in aFactors)
			{
				aCells = new object[aFactors.Count + 1];
				aCells[0] = oRow.LogicalID + ": " + oRow.Name;
				// GetInfluence is called with the row factor first and the column factor second.
				// The result is then turned into a cell value for impact or delay by GetValue.
				for (int i = 0; i < aFactors.Count; i++) aCells[i + 1] = InfluenceMatrixHelper.GetValue(oMatrix.GetInfluence(oRow, (Factor)aFactors[i]), m_eMatrixType);
				AddRow(oTable, aCells);
			}
			return true;
		}
	}

	/// <summary>The QQS values and indicator values of the factors over the time line's periods, the last one as plan.</summary>
	public class TimeSeriesSubReport : ReportTemplate
	{
		/// <summary>
		/// Stays null unless ShowAsContent(Action) ran. While null, the action passed to the data
		/// helper is null, and AddText gets null.
		/// </summary>
		private Action m_oAction;

		public bool ShowBookmarks { get; set; }
		public bool ShowIndicatorData { get; set; }
		public bool ShowQQSData { get; set; }
		public PeriodList TimeLinePeriods { get; set; }

		/// <summary>As ShowAsContent(), limited to the reference factors of the action.</summary>
		public void ShowAsContent(Action oAction)
		{
			// The base ShowAsContent runs first, and then the action is stored for CreateReport.
			ShowAsContent();
			m_oAction = oAction;
		}

		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			// Explicit TimeLinePeriods take precedence. Otherwise ReportHelper picks the periods,
			// called with -1 and -1.
			PeriodList aPeriods = TimeLinePeriods ?? ReportHelper.GetTimeLinePeriods(oProject, -1, -1);
			ArrayList aRows = new ReportDataSourceHelper().GetReportTimeSeriesList(oProject, aPeriods, ShowQQSData, ShowIndicatorData, m_oAction, m_eFactorType);
			if (aRows.Count == 0) return NoData(ref rsErr);
			BeginContent(cs40.S40925);
			AddText(m_oAction?.Name);
			// as-is columns for the shown periods before the last one, then the plan column
			int iStart = Math.Max(0, aPeriods.Count - ReportTimeSeriesItem.MaxColumns), iColumns = aPeriods.Count - iStart;
			string[] aCaptions = ReportHelper.Captions("TimeSeriesColumns");
			object[] aCells = new object[iColumns + 2];
			aCells[0] = aCaptions[0];
			aCells[1] = aCaptions[1];
			// Only the first iColumns - 1 shown periods are headed by their ShortName. The last
			// column is headed by aCaptions[2]. With 9 periods, periods 3 to 7 are named and
			// period 8 gets aCaptions[2].
			for (int i = 0; i < iColumns - 1; i++) aCells[i + 2] = ((Period)aPeriods[iStart + i]).ShortName;
			aCells[iColumns + 1] = aCaptions[2];
			XRTable oTable = AddTable(aCells);
			foreach (ReportTimeSeriesItem o in aRows)
			{
				aCells = new object[iColumns + 2];
				aCells[0] = o.FactorIDName;
				// A row with null Ind shows its caption alone. Otherwise it shows "Ind: Caption".
				aCells[1] = o.Ind == null ? o.Caption : o.Ind + ": " + o.Caption;
				// Values[0] lands under the first shown period and Values[iColumns - 1] under the
				// last header. Unset entries give null cells.
				for (int i = 0; i < iColumns; i++) aCells[i + 2] = Tuple.Create(o.Values[i], o.RatingImages[i]);
				AddRow(oTable, aCells);
			}
			return true;
		}
	}

	/// <summary>Vision, system boundaries, commercial strategy and environment of the current period.</summary>
	public class ScopeSubReport : ReportTemplate
	{
		public bool CreateReport(Project oProject, ref string rsErr)
		{
			WorkingProject = oProject;
			Period oPeriod = oProject.CurrentPeriod;
			// Only a missing current period counts as no data. Empty texts still produce their
			// sections.
			if (oPeriod == null) return NoData(ref rsErr);
			BeginContent(cs40.S40920);
			string[] aCaptions = ReportHelper.Captions("ScopeTexts");
			AddSection(aCaptions[0], oPeriod.Vision);
			AddSection(aCaptions[1], oPeriod.SystemBoundaries);
			AddSection(aCaptions[2], oPeriod.CommercialStrategy);
			AddSection(aCaptions[3], oPeriod.CommercialEnvmt);
			return true;
		}
	}

	/// <summary>One session: date, time, topic, place and participants.</summary>
	public class ProcessDocumentationSubReport : ReportTemplate
	{
		public Session Session { get; set; }

		public bool CreateReport(ref string rsErr)
		{
			if (Session == null) return NoData(ref rsErr);
			// WorkingProject stays null when the session has no ReferencePeriod.
			WorkingProject = Session.ReferencePeriod?.ParentProject;
			BeginContent(cs40.S40941);
			// A date equal to DH.INVALID_DATE shows as an empty cell instead of a date.
			AddRow(AddTable(ReportHelper.Captions("SessionColumns")), Session.Date == DH.INVALID_DATE ? "" : Session.Date.ToShortDateString(), Session.FromUntil, Session.Topic, Session.Location);
			XRTable oTable = AddTable(ReportHelper.Captions("PersonColumns"));
			foreach (ReportPersonItem o in new ReportDataSourceHelper().GetReportParticipantsList(Session))
			{
				AddRow(oTable, o.Name, o.Role, o.OU, o.Function, o.DelegateFor);
			}
			return true;
		}
	}

	/// <summary>The rule deviations noted for the current period; the count is the number of non-empty ones.</summary>
	public class RuleDeviationsSubReport : ReportTemplate
	{
		public bool CreateReport(Project oProject, ref int riNumberOfElements, ref string rsErr)
		{
			WorkingProject = oProject;
			riNumberOfElements = 0;
			BeginContent(Strings.RuleDeviations);
			// A null current period or a null collection leaves only the heading, with a count of
			// 0, and the method still returns true.
			FStringCollection aDeviations = oProject.CurrentPeriod?.AnswersRuleDeviations;
			if (aDeviations != null)
			{
				foreach (FString s in aDeviations)
				{
					// Null or empty entries are neither shown nor counted. For example, three
					// entries with one empty give a count of 2.
					if (!FString.IsNullOrEmpty(s))
					{
						riNumberOfElements++;
						AddRichText(s);
					}
				}
			}
			return true;
		}
	}
}
