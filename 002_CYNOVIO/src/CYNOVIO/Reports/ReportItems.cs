/*
 * Plain data rows that the sub-reports read into table cells and text sections, each class being a
 * set of settable properties with no checks. Values meant for display are held as ready-formatted
 * strings, long texts as FString, and ratings as images that the sub-reports pair with their
 * values. ReportTimeSeriesItem alone has behaviour: fixed-size arrays of period values and rating
 * images, written through 1-based column setters.
 */
using System.Drawing;
using CYNOVIO.Data;

namespace CYNOVIO.Reports
{
	// Row items of the report tables, filled by ReportDataSourceHelper.

	public class ReportActionItem
	{
		/// <summary>
		/// The ID is kept as display text and shown as given.
		/// </summary>
		public string ID { get; set; }
		public int GroupIndex { get; set; }
		public string ActionName { get; set; }
		public string StartDate { get; set; }
		public string State { get; set; }
		public string Duration { get; set; }
		public string CommissionedBy { get; set; }
		public string ProjectLeader { get; set; }
		/// <summary>
		/// These FString texts become the captioned sections of each action, in a fixed order that
		/// ActionSubReport relies on.
		/// </summary>
		public FString Impact { get; set; }
		public FString Procedure { get; set; }
		public FString Resources { get; set; }
		public FString Result { get; set; }
		public FString Challenge { get; set; }
		public FString Effort { get; set; }
		public FString ResourcesExt { get; set; }
		public FString DueDates { get; set; }
		public FString ReviewPos { get; set; }
		public FString ReviewNeg { get; set; }
		public FString LessonsLearned { get; set; }
		public FString Rework { get; set; }
		public FString Remarks { get; set; }
	}

	public class ReportFactorItem
	{
		public string Type { get; set; }
		public int GroupIndex { get; set; }
		public string FactorTypeString { get; set; }
		public string ID { get; set; }
		public string FactorName { get; set; }
		public FString Definition { get; set; }
		public string QlAsIs { get; set; }
		public string QnAsIs { get; set; }
		public string SyAsIs { get; set; }
		/// <summary>
		/// Each rating image goes into the same cell as its matching as-is value.
		/// </summary>
		public Image QlRatingImage { get; set; }
		public Image QnRatingImage { get; set; }
		public Image SyRatingImage { get; set; }
		public FString QlQuestion { get; set; }
		public FString QnQuestion { get; set; }
		public FString SyQuestion { get; set; }
		public FString QlJustification { get; set; }
		public FString QnJustification { get; set; }
		public FString SyJustification { get; set; }
		public FString OverallInterpretation { get; set; }
	}

	public class ReportIndicatorItem
	{
		public int GroupIndex { get; set; }
		public string ID { get; set; }
		public string IndicatorName { get; set; }
		public FString Definition { get; set; }
		public FString Source { get; set; }
		public string Units { get; set; }
		public FString Interpretation { get; set; }
		public string RangeGoodFrom { get; set; }
		public string RangeGoodTo { get; set; }
		public string RangeMediumFrom { get; set; }
		public string RangeMediumTo { get; set; }
		public Image DevelopmentGoalImage { get; set; }
		public Image RatingImage { get; set; }
		public string ValueAsIs { get; set; }
		public string ValueToBe { get; set; }
	}

	public class ReportPersonItem
	{
		public string Name { get; set; }
		public string Role { get; set; }
		public string OU { get; set; }
		public string Function { get; set; }
		public string DelegateFor { get; set; }
	}

	public class ReportTableItem
	{
		public string Id { get; set; }
		public string Name { get; set; }
		/// <summary>
		/// The spelling AktiveSum is the name ImpactListSubReport reads, so renaming it means
		/// changing that caller too.
		/// </summary>
		public string AktiveSum { get; set; }
		public string PassivSum { get; set; }
		public string FactorWeight { get; set; }
		public string ControlAbility { get; set; }
		public string Quantity { get; set; }
		public string Quality { get; set; }
		public string Systematic { get; set; }
		public string QQSAverage { get; set; }
		public string QQAverage { get; set; }
	}

	/// <summary>One row of a time series: a QQS dimension or an indicator of a factor, with up to six period columns.</summary>
	public class ReportTimeSeriesItem
	{
		/// <summary>
		/// This caps the period columns of a row. TimeSeriesSubReport sizes its table from the same
		/// constant, so changing it changes both.
		/// </summary>
		public const int MaxColumns = 6;

		public string FactorType { get; set; }
		public int GroupIndex { get; set; }
		public string FactorID { get; set; }
		public int FactorGroupIndex { get; set; }
		public string FactorIDName { get; set; }
		public string Caption { get; set; }
		public string Ind { get; set; }
		/// <summary>
		/// Both arrays are created once with no setter and filled in place. Columns never set stay
		/// null.
		/// </summary>
		public string[] Values { get; } = new string[MaxColumns];
		public Image[] RatingImages { get; } = new Image[MaxColumns];

		/// <summary>Sets the value of the 1-based column.</summary>
		public void SetValue(int iColumn, string sValue)
		{
			// Column 1 maps to index 0, so SetValue(6, s) writes Values[5]. A column outside 1 to
			// MaxColumns throws IndexOutOfRangeException.
			Values[iColumn - 1] = sValue;
		}

		public void SetRatingImage(int iColumn, Image oImage)
		{
			// Uses the same 1-based mapping and range as SetValue.
			RatingImages[iColumn - 1] = oImage;
		}
	}
}
