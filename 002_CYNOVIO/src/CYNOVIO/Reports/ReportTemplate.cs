using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using CYNOVIO.Data;
using Config = WELVAVEX.Configuration.Config;

namespace CYNOVIO.Reports
{
	/// <summary>
	/// Base of the reports and sub-reports: the project, the progress events, the preview window
	/// and the helpers that fill the report's detail band with texts, tables and pictures.
	/// </summary>
	public class ReportTemplate : XtraReport
	{
		private static Form s_oLastPreview;
		private Form m_oPreview;
		private DetailBand m_oContent;
		protected bool m_bAsContent;
		protected FactorType m_eFactorType = FactorType.UNKNOWN;

		public ReportTemplate() { }

		public ReportTemplate(Project oProject)
		{
			WorkingProject = oProject;
		}

		public Project WorkingProject { get; set; }

		/// <summary>Caption of the preview window.</summary>
		public string Title { get; set; }

		public event System.Action<string, string> StartProgressDisplay;
		public event System.Action<string, string, int> UpdateProgressDisplay;
		public event System.Action<string> FinishProgressDisplay;
		public event FormClosedEventHandler ReportPreviewClosed;

		protected void RaiseStartProgressDisplay(string sCaption, string sText) => StartProgressDisplay?.Invoke(sCaption, sText);

		protected void RaiseUpdateProgressDisplay(string sCaption, string sText, int iProgress = -1) => UpdateProgressDisplay?.Invoke(sCaption, sText, iProgress);

		protected void RaiseFinishProgressDisplay(string sText = null) => FinishProgressDisplay?.Invoke(sText);

		/// <summary>Appends a detail band holding an empty sub-report and returns the sub-report.</summary>
		protected XRSubreport AddEmptySubReport()
		{
			XRSubreport oSub = new XRSubreport();
			DetailBand oBand = new DetailBand();
			oBand.Controls.Add(oSub);
			Bands.Add(oBand);
			return oSub;
		}

		/// <summary>
		/// Shows the report in its own window and ends the progress display. Without
		/// AllowMultiplePreviews an open preview of another report is closed first.
		/// </summary>
		public new void ShowPreview(IWin32Window owner)
		{
			if (!Config.Charts.AllowMultiplePreviews && s_oLastPreview != null && !s_oLastPreview.IsDisposed)
			{
				s_oLastPreview.Close();
			}
			m_oPreview = s_oLastPreview = base.ShowPreview(owner);
			m_oPreview.Text = Title ?? m_oPreview.Text;
			if (Config.Charts.MaximiseReports)
			{
				m_oPreview.WindowState = FormWindowState.Maximized;
			}
			m_oPreview.FormClosed += (s, e) => ReportPreviewClosed?.Invoke(this, e);
			RaiseFinishProgressDisplay(null);
		}

		public void ClosePreview()
		{
			if (m_oPreview != null && !m_oPreview.IsDisposed)
			{
				m_oPreview.Close();
			}
			m_oPreview = null;
		}

		/// <summary>
		/// Marks a sub-report as part of a bigger report: it then leaves out the project name and
		/// its own title, which the surrounding report shows.
		/// </summary>
		public virtual void ShowAsContent()
		{
			m_bAsContent = true;
		}

		/// <summary>As ShowAsContent(), limited to the factors of one type.</summary>
		public void ShowAsContent(FactorType eFactorType)
		{
			ShowAsContent();
			m_eFactorType = eFactorType;
		}

		protected static bool NoData(ref string rsErr)
		{
			rsErr = Strings.NoData;
			return false;
		}

		/// <summary>Starts the content of a sub-report; stand-alone it opens with project name and title.</summary>
		protected void BeginContent(string sTitle)
		{
			Bands.Clear();
			m_oContent = new DetailBand();
			Bands.Add(m_oContent);
			if (!m_bAsContent)
			{
				AddText(WorkingProject?.Name);
				AddText(sTitle);
			}
		}

		protected void AddText(string sText)
		{
			if (!string.IsNullOrEmpty(sText))
			{
				m_oContent.Controls.Add(new XRLabel { Text = sText });
			}
		}

		protected void AddRichText(FString sText)
		{
			if (!FString.IsNullOrEmpty(sText))
			{
				m_oContent.Controls.Add(new XRRichText { Rtf = ReportHelper.GetFormattedText(sText, 8).Formatted });
			}
		}

		/// <summary>Adds a caption line and the text below it, when there is a text.</summary>
		protected void AddSection(string sCaption, FString sText)
		{
			if (!FString.IsNullOrEmpty(sText))
			{
				AddText(sCaption);
				AddRichText(sText);
			}
		}

		protected void AddPicture(Image oImage)
		{
			if (oImage != null)
			{
				m_oContent.Controls.Add(new XRPictureBox { Image = oImage });
			}
		}

		/// <summary>Adds a table with the given header row.</summary>
		protected XRTable AddTable(params object[] aHeader)
		{
			XRTable oTable = new XRTable();
			AddRow(oTable, aHeader);
			m_oContent.Controls.Add(oTable);
			return oTable;
		}

		/// <summary>Adds a row; a cell value is a text, a formatted text, a picture or a pair of text and picture.</summary>
		protected static void AddRow(XRTable oTable, params object[] aCells)
		{
			XRTableRow oRow = new XRTableRow();
			foreach (object o in aCells)
			{
				XRTableCell oCell = new XRTableCell();
				Image oImage = o as Image;
				if (o is Tuple<string, Image> t)
				{
					oCell.Text = t.Item1;
					oImage = t.Item2;
				}
				else if (oImage == null)
				{
					oCell.Text = o?.ToString();
				}
				if (oImage != null)
				{
					oCell.Controls.Add(new XRPictureBox { Image = oImage });
				}
				oRow.Cells.Add(oCell);
			}
			oTable.Rows.Add(oRow);
		}
	}
}
