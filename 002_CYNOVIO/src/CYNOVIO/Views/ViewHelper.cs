// Texts and the report start shared by the replacement views of steps 6-8: written for this project.
namespace CYNOVIO.Views
{
	using System;
	using System.Resources;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;
	using CYNOVIO.Reports;
	using WELVAVEX.Configuration;

	internal static class ViewHelper
	{
		private static readonly ResourceManager s_oTexts = new ResourceManager("CYNOVIO.Views.ViewTexts", typeof(ViewHelper).Assembly);

		// The text of the key, or null when there is none.
		public static string Find(string sKey)
		{
			return s_oTexts.GetString(sKey);
		}

		public static string Get(string sKey)
		{
			return Find(sKey) ?? sKey;
		}

		// Shows the preview of the report that fnCreate fills, or the error text fnCreate returns instead of null.
		// The view's previous preview (roReport) is closed first; progress goes to the host.
		public static void ShowReport(ref ReportTemplate roReport, ReportTemplate oReport, IfcDetailViewHost oHost, Func<ReportTemplate, string> fnCreate)
		{
			try
			{
				if (roReport != null)
					roReport.ClosePreview();
				roReport = oReport;
				oReport.ReportPreviewClosed += (s, e) => oReport.Dispose();
				if (oHost != null)
				{
					oReport.StartProgressDisplay += oHost.StartProgressDisplay;
					oReport.UpdateProgressDisplay += oHost.UpdateProgressDisplay;
					oReport.FinishProgressDisplay += oHost.FinishProgressDisplay;
				}
				string sErr = fnCreate(oReport);
				if (sErr == null)
					oReport.ShowPreview(null);
				else
					MBH.Information(sErr == "" ? cs20.S20649 : sErr, oReport.Title);
			}
			catch (Exception oException)
			{
				Log.LogException(oException);
			}
		}

		public static void ShowReport(ref ReportTemplate roReport, Project oProject, IfcDetailViewHost oHost, string sTitle, eReportType eType, params object[] aValues)
		{
			ShowReport(ref roReport, new SingleReport(oProject) { Title = sTitle }, oHost, r =>
			{
				string sErr = "";
				return ((SingleReport)r).CreateReport(eType, ref sErr, null, aValues) > 0 ? null : sErr;
			});
		}
	}
}

// Imported by DVAnalysisImpactList, declares nothing used there.
namespace WELVAVEX.Configuration.Controls { }
