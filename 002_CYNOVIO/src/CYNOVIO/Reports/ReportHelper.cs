using System;
using System.Drawing;
using System.Text;
using CYNOVIO.Data;
using Config = WELVAVEX.Configuration.Config;
using Res = CYNOVIO.Reports.Properties.Resources;

namespace CYNOVIO.Reports
{
	/// <summary>
	/// Shared rules, texts and pictures of the reports.
	/// </summary>
	public static class ReportHelper
	{
		/// <summary>
		/// Whether a chart or list goes into a report: always with elements; without elements it
		/// depends on Config.Charts.ShowEmptyCharts (0 never, 1 only with an interpretation, 2 always).
		/// </summary>
		public static bool ReportIsToAdd(int iNumberOfElements, bool bHasInterpretation)
		{
			int iMode = Config.Charts.ShowEmptyCharts;
			return iNumberOfElements > 0 || (bHasInterpretation && iMode > 0) || iMode > 1;
		}

		/// <summary>
		/// Returns the text with an RTF form: the stored formatting when formatted reports are on,
		/// otherwise the plain text in the given font size.
		/// </summary>
		public static FString GetFormattedText(FString sText, int iFontSize)
		{
			string sPlain = sText ?? "";
			if (sText != null && sText.HasFormatted && Config.Charts.ShowFormattedReports)
			{
				return new FString(sPlain, sText.Formatted);
			}
			StringBuilder sb = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs" + (iFontSize * 2) + " ");
			foreach (char c in sPlain.Replace("\r\n", "\n"))
			{
				if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
				else if (c == '\n') sb.Append(@"\par ");
				else if (c > 127) sb.Append(@"\u").Append((int)c).Append('?');
				else sb.Append(c);
			}
			return new FString(sPlain, sb.Append('}').ToString());
		}

		/// <summary>The translated name of a factor type.</summary>
		public static string GetFactorTypeString(FactorType eType)
		{
			switch (eType)
			{
				case FactorType.GP: return cs40.S40087;
				case FactorType.GE: return cs40.S40086;
				case FactorType.HK: return cs40.S40088;
				case FactorType.SK: return cs40.S40089;
				case FactorType.BK: return cs40.S40085;
			}
			return "";
		}

		/// <summary>The factor type's code as stored in the project file.</summary>
		public static string GetFactorTypeAsString(FactorType eType)
		{
			return eType.ToString();
		}

		/// <summary>Position of the type in the report order GP, GE, HK, SK, BK; other types come last.</summary>
		public static int GetFactorTypeGroupIndex(FactorType eType)
		{
			int i = Array.IndexOf(new[] { FactorType.GP, FactorType.GE, FactorType.HK, FactorType.SK, FactorType.BK }, eType);
			return i < 0 ? 5 : i;
		}

		/// <summary>
		/// The periods of a time line from the start index up to the end index. A negative start
		/// means the first period, a negative end the current period; both are clamped to the list.
		/// </summary>
		public static PeriodList GetTimeLinePeriods(Project oProject, int iStartIndex, int iEndIndex)
		{
			PeriodList aPeriods = new PeriodList();
			int iLast = oProject.Periods.Count - 1;
			if (iEndIndex < 0 || iEndIndex > iLast)
			{
				iEndIndex = iEndIndex < 0 && oProject.CurrentPeriod != null ? oProject.Periods.IndexOf(oProject.CurrentPeriod) : iLast;
			}
			for (int i = Math.Max(0, iStartIndex); i <= iEndIndex; i++)
			{
				aPeriods.Add(oProject.Periods[i]);
			}
			return aPeriods;
		}

		/// <summary>The captions held '|'-separated under the key in the reports' Strings resource.</summary>
		public static string[] Captions(string sKey)
		{
			return (Strings.ResourceManager.GetString(sKey) ?? "").Split('|');
		}

		public static Image GetDevGoalImage(DevGoalType eGoal)
		{
			switch (eGoal)
			{
				case DevGoalType.INCREASE: return Res.picDevGoalIncrease;
				case DevGoalType.DECREASE: return Res.picDevGoalDecrease;
				case DevGoalType.HOLD: return Res.picDevGoalHold;
			}
			return Res.picTransparent;
		}

		public static Image GetQQSRatingImage(QQSRating eRating)
		{
			return RatingImage((int)eRating);
		}

		public static Image GetIndRatingImage(IndicatorRating eRating)
		{
			return RatingImage((int)eRating);
		}

		// Both rating enums count UNKNOWN, BAD, MEDIUM, GOOD from 0.
		private static Image RatingImage(int iRating)
		{
			switch (iRating)
			{
				case 1: return Res.picRatingBad;
				case 2: return Res.picRatingMiddle;
				case 3: return Res.picRatingGood;
			}
			return Res.picNoRating;
		}

		public static Image GetNoRatingImage()
		{
			return Res.picNoRating;
		}

		public static Image GetTransparentImage()
		{
			return Res.picTransparent;
		}
	}
}
