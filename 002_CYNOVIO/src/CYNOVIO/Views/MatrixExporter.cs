/*
 * Renders a project's influence matrix for one period, as an impact or delay grid, onto a Windows
 * Forms panel, then either saves that panel as an image file or returns it wrapped in a control.
 * Each public export, control or size call stores its arguments in the instance fields.
 * CreateExportPanel then picks the visible row and column factors, measures the name column and
 * sizes the panel, all scaled by Resolution/96. The panel's Paint handler, OnPanelPaint, reads
 * those same fields to draw the header, column headers, rows, sums and legend, so the panel must
 * be built by CreateExportPanel before it paints. Export goes through DrawToBitmap, which makes
 * the panel run its Paint handler into the bitmap.
 */
using System;
using System.Windows.Forms;
using CYNOVIO.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using CYNOVIO.Controls;
using WELVAVEX.Configuration;

namespace CYNOVIO.Views
{
	/// <summary>
	/// Each call builds one matrix image or control; the settings and factor lists chosen by the
	/// last build stay in fields and are reused by later calls on the same instance.
	/// </summary>
	[ComVisible(true)]
	public class MatrixExporter
	{
		/// <summary>
		/// Layout sizes in pixels at 96 dpi; every use passes through GetValue, which scales them
		/// to the chosen Resolution.
		/// </summary>
		private const int cFactorIDColumnWidth = 45;
		private const int cFactorColumnWidth = 20;
		private const int cActiveSumCoulumnWidth = 30;
		private const int cRowHeight = 20;
		private const int cRowHeaderHeight = 50;
		private const int cHeaderHeight = 36;

		private CYNOVIO.Data.Project m_oProject;
		private CYNOVIO.Data.Period m_oPeriod;
		private InfluenceMatrixHelper.MatrixType m_eType;

		/// <summary>
		/// Width of the factor name column in 96-dpi pixels, set while the panel is built; it is
		/// never reset, so on one instance it keeps the largest value any build reached.
		/// </summary>
		private int m_iFactorNameColumnWidth;

		private string m_sHeader = string.Empty;
		private string m_sLegendText = string.Empty;

		/// <summary>
		/// 1-based positions of the first and last factor shown as a column or row, counted over
		/// the sorted non-null factors; the defaults of 1 and Int32.MaxValue take every factor.
		/// </summary>
		private int m_iStartColumn = 1;
		private int m_iEndColumn = Int32.MaxValue;
		private int m_iStartRow = 1;
		private int m_iEndRow = Int32.MaxValue;

		private int m_iBorderWidth = 1;

		/// <summary>
		/// Output dots per inch; 96 gives a scale factor of 1, and 192 doubles every size and font.
		/// </summary>
		private int m_iResolution = 96;

		/// <summary>
		/// Height of the legend band in 96-dpi pixels, recomputed from the legend text when the
		/// panel is built and read again when it paints.
		/// </summary>
		private int iLegendHeight = 29;

		private bool m_bShowActivSum = true;
		private bool m_bShowPassiveSum = true;
		private bool m_bShowLegend = true;

		/// <summary>
		/// Factors picked as rows and as columns by CreateExportPanel; OnPanelPaint draws from
		/// these, so they must be set before the panel paints.
		/// </summary>
		private FactorList m_aFactorsRows;
		private FactorList m_aFactorsColumns;

		public MatrixExporter(CYNOVIO.Data.Project oProject, CYNOVIO.Data.Period oPeriod, InfluenceMatrixHelper.MatrixType eMatrixType)
		{
			m_oProject = oProject;
			m_oPeriod = oPeriod;
			m_eType = eMatrixType;
		}

		/// <summary>
		/// Also overwritten by every ExportMatrix or MatrixControl call that takes a header
		/// argument.
		/// </summary>
		public string Header
		{
			set
			{
				if (value != null)
				{
					m_sHeader = value;
				}
				else
				{
					m_sHeader = "";
				}
			}
			get
			{
				return m_sHeader;
			}
		}

		public string LegendText
		{
			set
			{
				if (value != null)
				{
					m_sLegendText = value;
				}
				else
				{
					m_sLegendText = "";
				}
			}
			get
			{
				return m_sLegendText;
			}
		}

		/// <summary>
		/// Read both when the panel is sized and when it paints, so set it before building the
		/// panel or control; the saved image also gets this value as its DPI.
		/// </summary>
		public int Resolution
		{
			set
			{
				m_iResolution = value;
			}
			get
			{
				return m_iResolution;
			}
		}

		/// <summary>
		/// Any build of a Delay matrix forces this and ShowPassiveSum to false and does not restore
		/// them, so an instance switched back to Impact keeps both sums hidden until they are set
		/// again.
		/// </summary>
		public bool ShowActiveSum
		{
			set
			{
				m_bShowActivSum = value;
			}
			get
			{
				return m_bShowActivSum;
			}
		}

		public bool ShowPassiveSum
		{
			set
			{
				m_bShowPassiveSum = value;
			}
			get
			{
				return m_bShowPassiveSum;
			}
		}

		/// <summary>
		/// With an empty legend text the legend band is still reserved at its base height of 29 at
		/// 96 dpi.
		/// </summary>
		public bool ShowLegend
		{
			set
			{
				m_bShowLegend = value;
			}
			get
			{
				return m_bShowLegend;
			}
		}

		public CYNOVIO.Data.Period Period
		{
			set
			{
				m_oPeriod = value;
			}
			get
			{
				return m_oPeriod;
			}
		}

		public CYNOVIO.Data.Project Project
		{
			set
			{
				m_oProject = value;
			}
			get
			{
				return m_oProject;
			}
		}

		public InfluenceMatrixHelper.MatrixType MatrixType
		{
			set
			{
				m_eType = value;
			}
			get
			{
				return m_eType;
			}
		}

		public int StartColumn
		{
			set
			{
				m_iStartColumn = value;
			}
			get
			{
				return m_iStartColumn;
			}
		}

		public int EndColumn
		{
			set
			{
				m_iEndColumn = value;
			}
			get
			{
				return m_iEndColumn;
			}
		}

		public int StartRow
		{
			set
			{
				m_iStartRow = value;
			}
			get
			{
				return m_iStartRow;
			}
		}

		public int EndRow
		{
			set
			{
				m_iEndRow = value;
			}
			get
			{
				return m_iEndRow;
			}
		}

		/// <summary>
		/// These overloads fill the missing arguments from the current fields and all lead to the
		/// eight-argument overload.
		/// </summary>
		public bool ExportMatrix(string sSavePath, System.Drawing.Imaging.ImageFormat eImageFormat)
		{
			return ExportMatrix(sSavePath, m_sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, m_iBorderWidth, eImageFormat);
		}

		public bool ExportMatrix(string sSavePath, string sHeader, System.Drawing.Imaging.ImageFormat eImageFormat)
		{
			return ExportMatrix(sSavePath, sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, m_iBorderWidth, eImageFormat);
		}

		public bool ExportMatrix(string sSavePath, string sHeader, int iStartIndex, int iEndIndex,
		                         int iStartRow, int iEndRow, System.Drawing.Imaging.ImageFormat eImageFormat)
		{
			return ExportMatrix(sSavePath, sHeader, iStartIndex, iEndIndex, iStartRow, iEndRow, m_iBorderWidth, eImageFormat);
		}

		public bool ExportMatrix(string sSavePath, string sHeader, int iBorderWidth, System.Drawing.Imaging.ImageFormat eImageFormat)
		{
			return ExportMatrix(sSavePath, sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, iBorderWidth, eImageFormat);
		}

		/// <summary>
		/// Stores every argument in the fields, so later calls without arguments repeat this
		/// selection; a border width below 1 is raised to 1 here. Returns false when no panel could
		/// be built because the project or period is null, or when building or saving throws; the
		/// exception is logged, not rethrown.
		/// </summary>
		public bool ExportMatrix(string sSavePath, string sHeader, int iStartColumn, int iEndColumn,
		                         int iStartRow, int iEndRow, int iBorderWidth, System.Drawing.Imaging.ImageFormat eImageFormat)
		{
			bool bReturn = true;

			m_sHeader = sHeader;
			m_iStartColumn = iStartColumn;
			m_iEndColumn = iEndColumn;
			m_iStartRow = iStartRow;
			m_iEndRow = iEndRow;
			m_iBorderWidth = iBorderWidth < 1 ? 1 : iBorderWidth;

			try
			{
				Bitmap oExportBitmap = CreateExportMatrixBitmap();

				if (oExportBitmap != null)
				{
					// The bitmap already has the scaled pixel size; SetResolution only records the
					// DPI, so the physical size stays that of 96 dpi. For example, at 192 dpi a
					// panel 407 wide becomes 814 pixels, still 4.24 inches.
					oExportBitmap.SetResolution(m_iResolution, m_iResolution);
					oExportBitmap.Save(sSavePath, eImageFormat);
				}
				else
				{
					bReturn = false;
				}
			}
			catch (Exception exc)
			{
				bReturn = false;
				WELVAVEX.Configuration.Log.LogException(exc);
			}

			return bReturn;
		}

		/// <summary>
		/// These overloads fill the missing arguments from the current fields and all lead to the
		/// six-argument overload.
		/// </summary>
		public Control MatrixControl()
		{
			return MatrixControl(m_sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, m_iBorderWidth);
		}

		public Control MatrixControl(string sHeader)
		{
			return MatrixControl(sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, m_iBorderWidth);
		}

		public Control MatrixControl(int iBorderWidth)
		{
			return MatrixControl(m_sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, iBorderWidth);
		}

		public Control MatrixControl(int iStartColumn, int iEndColumn, int iStartRow, int iEndRow)
		{
			return MatrixControl(m_sHeader, iStartColumn, iEndColumn, iStartRow, iEndRow, m_iBorderWidth);
		}

		public Control MatrixControl(string sHeader, int iBorderWidth)
		{
			return MatrixControl(sHeader, m_iStartColumn, m_iEndColumn, m_iStartRow, m_iEndRow, iBorderWidth);
		}

		public Control MatrixControl(string sHeader, int iStartColumn, int iEndColumn, int iStartRow, int iEndRow)
		{
			return MatrixControl(sHeader, iStartColumn, iEndColumn, iStartRow, iEndRow, m_iBorderWidth);
		}

		/// <summary>
		/// Unlike ExportMatrix, this stores the border width without raising it to 1. Returns null
		/// when the project or period is missing or when building throws; otherwise the panel is
		/// docked to fill a plain control of the panel's own size.
		/// </summary>
		public Control MatrixControl(string sHeader, int iStartColumn, int iEndColumn, int iStartRow, int iEndRow, int iBorderWidth)
		{
			Control oExportControl = null;

			m_sHeader = sHeader;
			m_iStartColumn = iStartColumn;
			m_iEndColumn = iEndColumn;
			m_iStartRow = iStartRow;
			m_iEndRow = iEndRow;
			m_iBorderWidth = iBorderWidth;

			try
			{
				Panel oExportPanel = CreateExportPanel();

				if (oExportPanel != null)
				{
					oExportControl = new System.Windows.Forms.Control();
					oExportControl.Size = oExportPanel.Size;
					oExportPanel.Dock = DockStyle.Fill;
					oExportControl.Controls.Add(oExportPanel);
					oExportControl.Update();
				}
			}
			catch (Exception exc)
			{
				oExportControl = null;
				WELVAVEX.Configuration.Log.LogException(exc);
			}

			return oExportControl;
		}

		/// <summary>
		/// Builds a throwaway panel only to read its size, which also refreshes the factor lists,
		/// name column width, legend height and Delay flags as a build does. Returns 0 without a
		/// project or period, and uses the current fields, so call it after setting ranges and
		/// flags.
		/// </summary>
		public int GetControlWidth()
		{
			int iReturn = 0;

			Panel oExportPanel = CreateExportPanel();
			if (oExportPanel != null)
			{
				iReturn = oExportPanel.Width;
			}

			return iReturn;
		}

		public int GetControlHeight()
		{
			int iReturn = 0;

			Panel oExportPanel = CreateExportPanel();
			if (oExportPanel != null)
			{
				iReturn = oExportPanel.Height;
			}

			return iReturn;
		}

		/// <summary>
		/// Returns null when the project or period is null, or when anything throws (the exception
		/// is logged). Otherwise returns a white panel whose size is the sum of the layout parts
		/// scaled to Resolution.
		/// </summary>
		private Panel CreateExportPanel()
		{
			Panel oSource = null;
			try
			{
				if (m_oProject != null && m_oPeriod != null)
				{
					oSource = new Panel();
					oSource.BackColor = Color.White;
					oSource.Paint += OnPanelPaint;

					// Factors for this single period, sorted by SortByType2, so the positions in
					// the row and column ranges refer to this sorted order.
					FactorList oFactors = m_oProject.FactorsByPeriod(new PeriodList() { m_oPeriod });
					m_aFactorsRows = new FactorList();
					m_aFactorsColumns = new FactorList();

					if (oFactors != null)
					{

						int iColumnIndex = 0;
						int iRowIndex = 0;
						oFactors.SortByType2();
						foreach (Factor oFactor in oFactors)
						{
							if (oFactor != null)
							{
								// Both counters move together and skip null entries, so both
								// ranges count the same factors. For example, StartColumn 3 and
								// EndColumn 5 over ten factors gives the 3rd to 5th factors as
								// columns while all ten stay rows.
								iColumnIndex++;
								iRowIndex++;


								if (iColumnIndex >= m_iStartColumn && iColumnIndex <= m_iEndColumn)
								{
									m_aFactorsColumns.Add(oFactor);
								}

								if (iRowIndex >= m_iStartRow && iRowIndex <= m_iEndRow)
								{
									m_aFactorsRows.Add(oFactor);
								}

								// Every factor is measured, including those outside the ranges.
								// The width is raised only when a name is wider than the current
								// width, and then 30 is added: name widths 100, 120 and 140 give
								// 130, then 130 unchanged, then 170.
								Size oMesurement = TextRenderer.MeasureText(oFactor.Name, new Font("Arial", 8));

								if ((oMesurement.Width) > m_iFactorNameColumnWidth)
								{
									m_iFactorNameColumnWidth = oMesurement.Width + cActiveSumCoulumnWidth;
								}
							}
						}
					}

					// A delay matrix never shows sums; this writes the shared flags, so they stay
					// false for later builds.
					if (m_eType == InfluenceMatrixHelper.MatrixType.Delay)
					{
						m_bShowActivSum = false;
						m_bShowPassiveSum = false;
					}

					// Example: name column 130, ten columns and border 1 give 45 + 130 + 200 + 2 =
					// 377 at 96 dpi; the active sum column adds 30, for 407.
					oSource.Width = (int)GetValue(cFactorIDColumnWidth + m_iFactorNameColumnWidth + m_aFactorsColumns.Count * cFactorColumnWidth + m_iBorderWidth * 2);

					if (m_bShowActivSum)
					{
						oSource.Width += (int)GetValue(cActiveSumCoulumnWidth);
					}

					// Example: ten rows and border 1 give 200 + 36 + 50 + 2 = 288; the passive sum
					// adds two rows, a blank one and the totals row, for 328.
					oSource.Height = (int)GetValue(m_aFactorsRows.Count * cRowHeight + cHeaderHeight + cRowHeaderHeight + m_iBorderWidth * 2);

					if (m_bShowPassiveSum)
					{
						oSource.Height += (int)GetValue(2 * cRowHeight);
					}

					// The legend is measured as one line and split by the panel width, and each
					// line beyond the first adds 10 to the base of 29. For example, text 1500 wide
					// on a panel 407 wide gives ceil(3.69) = 4 lines, so 29 + 30 = 59; both widths
					// are in scaled pixels.
					if (m_bShowLegend)
					{
						Size oLegendSize = TextRenderer.MeasureText(m_sLegendText, new Font("Arial", 8));
						double iRows = Math.Ceiling(GetValue(oLegendSize.Width) / oSource.Width);
						iLegendHeight = 29;

						for (double row = iRows; row > 1; row--)
						{
							iLegendHeight += 10;
						}

						oSource.Height += (int)GetValue(iLegendHeight);
					}
				}
			}
			catch (Exception exc)
			{
				oSource = null;
				WELVAVEX.Configuration.Log.LogException(exc);
			}

			return oSource;
		}

		/// <summary>
		/// Returns null when no panel could be built; otherwise a bitmap of the panel's scaled size
		/// holding its painted content.
		/// </summary>
		private Bitmap CreateExportMatrixBitmap()
		{
			Bitmap oImage = null;

			Panel oSource = CreateExportPanel();

			if (oSource != null)
			{
				oImage = new Bitmap(oSource.Width, oSource.Height);

				oSource.DrawToBitmap(oImage, new Rectangle(0, 0, oSource.Width, oSource.Height));
			}

			return oImage;
		}

		/// <summary>
		/// Returns white for a null factor or an unlisted type; the other colors come from the
		/// configuration.
		/// </summary>
		private Color GetFactorColor(Factor oFactor)
		{
			Color eReturn = Color.White;

			if (oFactor != null)
			{
				switch (oFactor.Type)
				{
					case FactorType.GP:
						eReturn = Config.Colors.GP;
						break;
					case FactorType.GE:
						eReturn = Config.Colors.GE;
						break;
					case FactorType.HK:
						eReturn = Config.Colors.HK;
						break;
					case FactorType.SK:
						eReturn = Config.Colors.SK;
						break;
					case FactorType.BK:
						eReturn = Config.Colors.BK;
						break;
				}
			}

			return eReturn;
		}

		/// <summary>
		/// Converts a 96-dpi length to the output resolution: at 300 dpi the factor is 3.125, so 20
		/// becomes 62.5.
		/// </summary>
		private float GetValue(int iValue)
		{
			float fResolutionFactor = m_iResolution / 96f;
			return iValue * fResolutionFactor;
		}

		/// <summary>
		/// Scales position and size alike; if scaling throws, the rectangle is returned unscaled.
		/// </summary>
		private RectangleF GetValue(RectangleF oRectangle)
		{
			RectangleF oReturn = new RectangleF();
			float fResolutionFactor = m_iResolution / 96f;

			try
			{
				oReturn.X = oRectangle.X * fResolutionFactor;
				oReturn.Y = oRectangle.Y * fResolutionFactor;
				oReturn.Width = oRectangle.Width * fResolutionFactor;
				oReturn.Height = oRectangle.Height * fResolutionFactor;
			}
			catch
			{
				oReturn = oRectangle;
			}

			return oReturn;
		}

		/// <summary>
		/// Builds every position in 96-dpi units from the constants, the border width and the row
		/// counter, then scales it with GetValue, so any layout change here must match the sizes
		/// computed in CreateExportPanel.
		/// </summary>
		private void OnPanelPaint(object sender, PaintEventArgs e)
		{
			Graphics oGraph = e.Graphics;
			// Header and legend widths come from the panel's client rectangle, so they span the
			// full panel width even when only part of the panel is repainted.
			Rectangle oRect = ((Control)sender).ClientRectangle;
			Pen oPen = new Pen(Color.Silver, GetValue(1));
			Font oFont = new Font("Arial", GetValue(8));
			int iRowIndex = 0;

			// oHLeft does not wrap, so a long factor name stays on one line and is clipped by its
			// cell.
			StringFormat oHCenter = new StringFormat();
			oHCenter.Alignment = StringAlignment.Center;
			oHCenter.LineAlignment = StringAlignment.Center;

			StringFormat oHLeft = new StringFormat();
			oHLeft.Alignment = StringAlignment.Near;
			oHLeft.LineAlignment = StringAlignment.Center;
			oHLeft.FormatFlags = StringFormatFlags.NoWrap;

			StringFormat oHRight = new StringFormat();
			oHRight.Alignment = StringAlignment.Far;
			oHRight.LineAlignment = StringAlignment.Center;

			StringFormat oHBottom = new StringFormat();
			oHBottom.Alignment = StringAlignment.Near;
			oHBottom.LineAlignment = StringAlignment.Far;

			StringFormat oMiddleLeft = new StringFormat();
			oMiddleLeft.Alignment = StringAlignment.Near;
			oMiddleLeft.LineAlignment = StringAlignment.Center;

			// Without stored influences for the period, an empty matrix is used, so cells show no
			// values and the sums come from that empty matrix.
			InfluenceMatrix oMatrix = m_oProject.InfluencesForPeriod(m_oPeriod);
			if (oMatrix == null)
			{
				oMatrix = new InfluenceMatrix(m_oProject);
			}

			oGraph.Clear(Color.White);
			oGraph.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			oGraph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			// The header band spans the panel width between the borders; the client width is
			// already in pixels, so only the borders are scaled.
			RectangleF oHeaderRect = new RectangleF(GetValue(m_iBorderWidth),
			                        GetValue(m_iBorderWidth),
			                        oRect.Width - GetValue(m_iBorderWidth * 2),
			                        GetValue(cHeaderHeight));
			Brush oFontBrush = Brushes.Black;

			// The band color follows the matrix type, with any type other than Impact using the
			// delay color; the text turns white where the helper says so for that color.
			if (m_eType == InfluenceMatrixHelper.MatrixType.Impact)
			{
				oGraph.FillRectangle(new SolidBrush(Config.Colors.ImpactMatrix), oHeaderRect);
				if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(Config.Colors.ImpactMatrix))
				{
					oFontBrush = Brushes.White;
				}
			}
			else
			{
				oGraph.FillRectangle(new SolidBrush(Config.Colors.DelayMatrix), oHeaderRect);
				if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(Config.Colors.DelayMatrix))
				{
					oFontBrush = Brushes.White;
				}
			}

			// The leading space keeps the text off the band's left edge.
			oGraph.DrawString(" " + m_sHeader, oFont, oFontBrush, oHeaderRect, oMiddleLeft);
			oGraph.DrawRectangle(oPen, oHeaderRect.Left, oHeaderRect.Top, oHeaderRect.Width, oHeaderRect.Height);

			SolidBrush oFactorOverviewColor = new SolidBrush(Color.FromArgb(149, 177, 219));
			Font oBoldFont = new Font("Arial", GetValue(8), FontStyle.Bold);

			// The header row below the band is 50 high and holds the ID cell and the name cell,
			// which carries the column caption at its bottom left.
			RectangleF oFactorIDRect = GetValue(new RectangleF(m_iBorderWidth,
			                           m_iBorderWidth + cHeaderHeight,
			                           cFactorIDColumnWidth,
			                           cRowHeaderHeight));
			RectangleF oFactorNameRect = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth,
			                             m_iBorderWidth + cHeaderHeight,
			                             m_iFactorNameColumnWidth,
			                             cRowHeaderHeight));
			oGraph.FillRectangles(oFactorOverviewColor, new RectangleF[] { oFactorIDRect, oFactorNameRect });
			oGraph.DrawString(CYNOVIO.Resources.Language.Export_FactorName, oBoldFont, Brushes.Black, oFactorNameRect, oHBottom);
			oGraph.DrawRectangles(oPen, new RectangleF[] { oFactorIDRect, oFactorNameRect });

			if (m_bShowActivSum)
			{
				// Vertical caption: the text is drawn into a bitmap with width and height swapped
				// (50 by 30 at 96 dpi), then rotated 270 degrees and drawn into the upright cell,
				// so it reads bottom to top.
				RectangleF oActivSumRect = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth + m_iFactorNameColumnWidth + m_aFactorsColumns.Count * cFactorColumnWidth,
				                           m_iBorderWidth + cHeaderHeight,
				                           cActiveSumCoulumnWidth,
				                           cRowHeaderHeight));
				Bitmap bitmapTxt = new Bitmap((int)Math.Round(oActivSumRect.Height, MidpointRounding.AwayFromZero),(int)Math.Round(oActivSumRect.Width));
				Graphics gTxt = Graphics.FromImage(bitmapTxt);

				gTxt.TextRenderingHint = oGraph.TextRenderingHint;
				gTxt.FillRectangle( oFactorOverviewColor, new RectangleF(0f,0f,bitmapTxt.Width, bitmapTxt.Height));
				gTxt.DrawString(CYNOVIO.Resources.Language.Export_ActivSum, oBoldFont,Brushes.Black,
													new RectangleF(0f,0f,bitmapTxt.Width, bitmapTxt.Height), oHCenter);
				bitmapTxt.RotateFlip(RotateFlipType.Rotate270FlipNone); // damit die Schrift im Export richtig herum gedreht ist
				oGraph.DrawImage (bitmapTxt, oActivSumRect);

				oGraph.DrawRectangles(oPen, new RectangleF[] { oActivSumRect });

			}

			for (int iIndex = 0; iIndex < m_aFactorsColumns.Count; iIndex++)
			{
				// Each column header shows the column factor's logical ID, rotated the same way;
				// the bitmap size truncates the scaled cell to whole pixels.
				RectangleF oFactorColumnHeader = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth + m_iFactorNameColumnWidth + iIndex * cFactorColumnWidth,
				                                   m_iBorderWidth + cHeaderHeight, cFactorColumnWidth,
				                                   cRowHeaderHeight));

				Bitmap bitmapTxt = new Bitmap((int)oFactorColumnHeader.Height, (int)oFactorColumnHeader.Width);
				Graphics gTxt = Graphics.FromImage(bitmapTxt);

				gTxt.TextRenderingHint = oGraph.TextRenderingHint;
				gTxt.FillRectangle( oFactorOverviewColor, new RectangleF(0f,0f,bitmapTxt.Width, bitmapTxt.Height));
				gTxt.DrawString(((Factor)m_aFactorsColumns[iIndex]).LogicalID, oBoldFont,Brushes.Black,
													new RectangleF(0f,0f,bitmapTxt.Width, bitmapTxt.Height), oHCenter);

				bitmapTxt.RotateFlip(RotateFlipType.Rotate270FlipNone); // damit die Schrift im Export richtig herum gedreht ist
				oGraph.DrawImage (bitmapTxt, oFactorColumnHeader);

				oGraph.DrawRectangles(oPen, new RectangleF[] { oFactorColumnHeader });
			}

			// Each non-null row factor takes one 20-high row below the header row; iRowIndex
			// counts the drawn rows and also places the sum rows and the legend below them.
			if (m_aFactorsRows != null)
			{
				foreach (Factor oRowFactor in m_aFactorsRows)
				{
					if (oRowFactor != null)
					{
						RectangleF oFactorRowHeaderID = GetValue(new RectangleF(m_iBorderWidth,
						                                  m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
						                                  cFactorIDColumnWidth, cRowHeight));
						RectangleF oFactorRowHeaderName = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth,
						                                   m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
						                                   m_iFactorNameColumnWidth, cRowHeight));
						// A vertical gradient from white to the factor type's color fills the ID
						// and name cells.
						System.Drawing.Drawing2D.LinearGradientBrush oGradIDBkg =
							new System.Drawing.Drawing2D.LinearGradientBrush(oFactorRowHeaderID,
						                                                 Color.White, GetFactorColor(oRowFactor), 90);
						System.Drawing.Drawing2D.LinearGradientBrush oGradNameBkg =
							new System.Drawing.Drawing2D.LinearGradientBrush(oFactorRowHeaderName,
						                                                 Color.White, GetFactorColor(oRowFactor), 90);

						oGraph.FillRectangle(oGradIDBkg, oFactorRowHeaderID);
						oGraph.FillRectangle(oGradNameBkg, oFactorRowHeaderName);

						oGraph.DrawString(oRowFactor.LogicalID, oFont, Brushes.Black, oFactorRowHeaderID, oHCenter);
						oGraph.DrawString(oRowFactor.Name, oFont, Brushes.Black, oFactorRowHeaderName, oHLeft);

						oGraph.DrawRectangles(oPen, new RectangleF[] { oFactorRowHeaderID, oFactorRowHeaderName });

						if (m_bShowActivSum)
						{
							// The active sum for this row factor sits at the right end of the row
							// on grey.
							RectangleF oActivSum = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth +
							                                           m_iFactorNameColumnWidth +
							                                           m_aFactorsColumns.Count * cFactorColumnWidth,
							                                           m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
							                                           cActiveSumCoulumnWidth, cRowHeight));
							oGraph.FillRectangle(new SolidBrush(Color.FromArgb(232, 232, 232)), oActivSum);

							oGraph.DrawString(oMatrix.ActiveSum(oRowFactor, false).ToString(), oFont, Brushes.Black, oActivSum, oHCenter);

							oGraph.DrawRectangles(oPen, new RectangleF[] { oActivSum });
						}

						for (int iIndex = 0; iIndex < m_aFactorsColumns.Count; iIndex++)
						{
							string sText = "";
							RectangleF oCell = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth + m_iFactorNameColumnWidth +
							                                 iIndex * cFactorColumnWidth,
							                                 m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
							                                 cFactorColumnWidth, cRowHeight));

							// Looks up the influence of the row factor on this column factor.
							Influence oInfluence = oMatrix.GetInfluence(oRowFactor, (Factor)m_aFactorsColumns[iIndex]);

							if (oInfluence != null)
							{
								System.Drawing.Drawing2D.LinearGradientBrush oBrush = null;
								System.Drawing.Drawing2D.LinearGradientBrush oGradBrush = null;

								Pen oInfoPen = new Pen(Color.FromArgb(255, 64, 64), GetValue(1));
								PointF oEdgeLeft = new PointF(oCell.Right - GetValue(5), oCell.Top);
								PointF oEdgeRight = new PointF(oCell.Right, oCell.Top);
								PointF oEdgeBottom = new PointF(oCell.Right, oCell.Top + GetValue(5));

								// Impact cells show the strength from -3 to 3, shading from white
								// into deeper red for negative values and deeper green for
								// positive ones; 0 stays white.
								if (m_eType == InfluenceMatrixHelper.MatrixType.Impact)
								{
									sText = oInfluence.Strength.ToString();

									switch (oInfluence.Strength)
									{
										case -3:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                     Color.FromArgb(255, 16, 16), 90);
											break;
										case -2:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                     Color.FromArgb(255, 96, 96), 90);
											break;
										case -1:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                     Color.FromArgb(255, 175, 175), 90);
											break;
										case 0:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White, Color.White, 90);
											break;
										case 1:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                     Color.FromArgb(175, 255, 175), 90);
											break;
										case 2:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                     Color.FromArgb(96, 255, 96), 90);
											break;
										case 3:
											oBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                     Color.FromArgb(16, 255, 16), 90);
											break;
									}

									oGraph.FillRectangle(oBrush, oCell);

									// A comment on the strength is marked by a red triangle 5 wide
									// in the cell's top-right corner, built from the three corner
									// points above.
									if (!string.IsNullOrEmpty(oInfluence.CommentStrength))
									{
										oGraph.FillPolygon(new SolidBrush(Color.FromArgb(255, 64, 64)),
										                   new PointF[] { oEdgeLeft, oEdgeRight, oEdgeBottom });
										oGraph.DrawPolygon(oInfoPen, new PointF[] { oEdgeLeft, oEdgeRight, oEdgeBottom });
									}
								}
								else
								{
									// A delay from 1 to 4 deepens the yellow; as on screen, only a
									// non-zero strength has a delay to show. Otherwise a zero
									// strength is greyed, and any other strength stays white.
									if (oInfluence.Delay > 0 && oInfluence.Strength != 0)
									{
										sText = InfluenceMatrixHelper.DelayToString(oInfluence.Delay);

										switch (oInfluence.Delay)
										{
											case 1:
												oGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
												                                                         Color.FromArgb(255, 255, 199), 90);
												break;
											case 2:
												oGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
												                                                         Color.FromArgb(255, 255, 142), 90);
												break;
											case 3:
												oGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
												                                                         Color.FromArgb(255, 255, 85), 90);
												break;
											case 4:
												oGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
												                                                         Color.FromArgb(255, 255, 28), 90);
												break;
										}
									}
									else
									{
										if (oInfluence.Strength == 0)
										{
											oGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell,
											                                                         Color.FromArgb(232, 232, 232),
											                                                         Color.FromArgb(232, 232, 232), 90);
										}
										else
										{
											oGradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(oCell, Color.White,
											                                                         Color.White, 90);
										}
									}

									oGraph.FillRectangle(oGradBrush, oCell);

									if (!string.IsNullOrEmpty(oInfluence.CommentDelay))
									{
										oGraph.FillPolygon(new SolidBrush(Color.FromArgb(255, 64, 64)),
										                   new PointF[] { oEdgeLeft, oEdgeRight, oEdgeBottom });
										oGraph.DrawPolygon(oInfoPen, new PointF[] { oEdgeLeft, oEdgeRight, oEdgeBottom });
									}
								}
							}
							else
							{
								// With no influence, the cell where row and column are the same
								// factor gets the diagonal text on grey; in a delay matrix every
								// empty cell is grey as well.
								if (oRowFactor.ID == ((Factor)m_aFactorsColumns[iIndex]).ID)
								{
									sText = CYNOVIO.Resources.Language.Export_DiagnalFeedback;
									oGraph.FillRectangle(new SolidBrush(Color.FromArgb(232, 232, 232)), oCell);
								}

								if (m_eType == InfluenceMatrixHelper.MatrixType.Delay)
								{
									oGraph.FillRectangle(new SolidBrush(Color.FromArgb(232, 232, 232)), oCell);
								}
							}

							// The text stays empty when there is no value, so only the cell border
							// shows.
							oGraph.DrawString(sText, oFont, Brushes.Black, oCell, oHCenter);
							oGraph.DrawRectangle(oPen, oCell.Left, oCell.Top, oCell.Width, oCell.Height);
						}

						iRowIndex++;
					}
				}
			}

			// Adds two rows: a blank row with borders only, then the totals row with its caption
			// and the passive sum of each column factor; the cell under the active sum column is
			// grey and empty in both rows.
			if (m_bShowPassiveSum)
			{
				RectangleF oPassiveFactorRowHeaderID = GetValue(new RectangleF(m_iBorderWidth,
				                                            m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
				                                            cFactorIDColumnWidth, cRowHeight));
				RectangleF oPassiveFactorRowHeaderName = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth,
				                                             m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
				                                             m_iFactorNameColumnWidth, cRowHeight));
				if (m_bShowActivSum)
				{
					RectangleF oPassiveActiveSum = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth +
					                                               m_iFactorNameColumnWidth +
					                                               m_aFactorsColumns.Count * cFactorColumnWidth,
					                                               m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
					                                               cActiveSumCoulumnWidth, cRowHeight));

					oGraph.FillRectangle(new SolidBrush(Color.FromArgb(232, 232, 232)), oPassiveActiveSum);

					oGraph.DrawRectangles(oPen, new RectangleF[] { oPassiveActiveSum });
				}

				oGraph.DrawRectangles(oPen, new RectangleF[] { oPassiveFactorRowHeaderID, oPassiveFactorRowHeaderName });

				for (int iIndex = 0; iIndex < m_aFactorsColumns.Count; iIndex++)
				{
					RectangleF oPassiveCell = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth + m_iFactorNameColumnWidth +
					                                      iIndex * cFactorColumnWidth,
					                                      m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
					                                      cFactorColumnWidth, cRowHeight));

					oGraph.DrawRectangle(oPen, oPassiveCell.Left, oPassiveCell.Top, oPassiveCell.Width, oPassiveCell.Height);
				}

				// Advances to the totals row.
				iRowIndex++;

				RectangleF oPassiveSumRowHeaderID = GetValue(new RectangleF(m_iBorderWidth,
				                                            m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
				                                            cFactorIDColumnWidth, cRowHeight));
				RectangleF oPassiveSumRowHeaderName = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth,
				                                             m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
				                                             m_iFactorNameColumnWidth, cRowHeight));
				oGraph.FillRectangles(new SolidBrush(Color.FromArgb(232, 232, 232)), new RectangleF[] { oPassiveSumRowHeaderID, oPassiveSumRowHeaderName });

				oGraph.DrawString(CYNOVIO.Resources.Language.Export_PassiveSum, oFont, Brushes.Black, oPassiveSumRowHeaderName, oHLeft);
				oGraph.DrawRectangles(oPen, new RectangleF[] { oPassiveSumRowHeaderID, oPassiveSumRowHeaderName });

				if (m_bShowActivSum)
				{
					RectangleF oPassiveSumActiveSum = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth +
					                                                  m_iFactorNameColumnWidth +
					                                                  m_aFactorsColumns.Count * cFactorColumnWidth,
					                                                  m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
					                                                  cActiveSumCoulumnWidth, cRowHeight));
					oGraph.FillRectangles(new SolidBrush(Color.FromArgb(232, 232, 232)), new RectangleF[] { oPassiveSumActiveSum });
					oGraph.DrawRectangles(oPen, new RectangleF[] { oPassiveSumActiveSum });
				}

				for (int iIndex = 0; iIndex < m_aFactorsColumns.Count; iIndex++)
				{
					RectangleF oPassiveSumCell = GetValue(new RectangleF(m_iBorderWidth + cFactorIDColumnWidth + m_iFactorNameColumnWidth +
					                                         iIndex * cFactorColumnWidth,
					                                         m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight,
					                                         cFactorColumnWidth, cRowHeight));

					oGraph.FillRectangle(new SolidBrush(Color.FromArgb(232, 232, 232)), oPassiveSumCell);

					oGraph.DrawString(oMatrix.PassiveSum((Factor)m_aFactorsColumns[iIndex]).ToString(), oFont, Brushes.Black, oPassiveSumCell, oHCenter);

					oGraph.DrawRectangle(oPen, oPassiveSumCell.Left, oPassiveSumCell.Top, oPassiveSumCell.Width, oPassiveSumCell.Height);
				}

				// Counts the totals row, so the legend starts below it.
				iRowIndex++;
			}

			// The legend spans the full width below the last row, at the height computed in
			// CreateExportPanel.
			if (m_bShowLegend)
			{
				RectangleF oLegendRect = new RectangleF(GetValue(m_iBorderWidth),
				                                         GetValue(m_iBorderWidth + cHeaderHeight + iRowIndex * cRowHeight + cRowHeaderHeight),
				                                         oRect.Width - GetValue(m_iBorderWidth * 2),
				                                         GetValue(iLegendHeight));

				oGraph.DrawString(m_sLegendText, oFont, Brushes.Black, oLegendRect, oMiddleLeft);
			}

			oGraph.Flush();
		}
	}
}
