/*
 * Shows a project's impact table for the current period as a detail view, filtered by five
 * factor-type checkboxes, with a free-text interpretation memo beside it. The host drives it
 * through ShowData, CanProceed and Rollback: ShowData loads the stored filter options and the
 * memo, then draws the table and writes the options back. CanProceed and both buttons first copy
 * the memo into the current period. One button builds a report preview whose progress is passed to
 * the host; the other writes the same figures plus the memo into an Excel file. A flag set during
 * initialisation stops checkbox updates from redrawing the table.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;

using WELVAVEX.Configuration;
using WELVAVEX.Configuration.Controls;
using LD.Tools;
using LD.Office;

using CYNOVIO.ComponentDefs;
using CYNOVIO.Controls;
using CYNOVIO.Data;
using CYNOVIO.Reports;

namespace CYNOVIO.Views
{
    /// <summary>
    /// Implements the detail-view contract so a host can show, leave and reset this page. The
    /// constructor supplies the project, tab type and host, but the project and host can be swapped
    /// later through the properties.
    /// </summary>
    [ComVisible(true)]
    public class DVAnalysisImpactList : Controls.CYNOVIO_UserControl, IfcDetailView
    {
        private Project m_oProject;
        /// <summary>
        /// Tab identifier handed back unchanged through ID; nothing in this view branches on it.
        /// </summary>
        private TabIDType m_eType;
        private IfcDetailViewHost m_oHost;
        /// <summary>
        /// True while InitView pushes the stored filter values into the checkboxes.
        /// OnOptionsChanged ignores CheckedChanged events while it is set, so loading options
        /// neither writes them back nor redraws the table.
        /// </summary>
        private bool m_bInitializing;

        /// <summary>
        /// Report whose preview is open, or null. It is replaced on each report click and cleared
        /// when its preview window closes.
        /// </summary>
        private SingleReport m_oListReport = null;

        #region basic properties

        /// <summary>
        /// InitializeComponent must run first because it creates m_oTableImpact, which is then
        /// handed the project. Any failure here is logged rather than thrown, so construction
        /// itself does not fail.
        /// </summary>
        public DVAnalysisImpactList(TabIDType eType, Project oProject, IfcDetailViewHost oHost)
        {
            // Initialize
            InitializeComponent();

            try
            {
                m_oProject = oProject;
                m_eType    = eType;
                m_oHost    = oHost;

                m_oTableImpact.WorkingProject = m_oProject;
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }
        }

        public Project WorkingProject
        {
            get
            { return m_oProject; }
            // Keeps the table's project in step with the view's. Setting only the field would
            // leave the table working on the previous project.
            set
            {
                m_oProject = value;
                m_oTableImpact.WorkingProject = value;
            }
        }

        public IfcDetailViewHost Host
        {
            get
            {
                return m_oHost;
            }
            set
            {
                m_oHost = value;
            }
        }

        #endregion

        #region IfcDetailView Members

        /// <summary>
        /// InitView must precede ShowTable: it reads the stored options into the table, and
        /// ShowTable then writes the table's options back. Always returns 0; errors are only
        /// logged.
        /// </summary>
        public int ShowData()
        {
            int iResult = 0;

            try
            {
                InitView();
                ShowTable();
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }

            return iResult;
        }

        /// <summary>
        /// Saves the memo into the current period so that leaving the view keeps the typed text. It
        /// returns true in every case, so this view never blocks navigation.
        /// </summary>
        public bool CanProceed()
        {
            bool bResult = true;

            try
            {
                SaveInterpretation();
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }

            return bResult;
        }

        /// <summary>
        /// The result is FINISHED unless the try block throws, in which case UNDEF is returned and
        /// the exception is logged.
        /// </summary>
        public WorkingStatusType CanFinish(ref string rsMessageText)
        {
            WorkingStatusType eResult = WorkingStatusType.UNDEF;

            bool bCanFinish = true;

            try
            {
                if (bCanFinish)
                    eResult = WorkingStatusType.FINISHED;
                else
                {
                    eResult = WorkingStatusType.UNFINISHED;
                    rsMessageText = cs20.S20635; // error!
                }
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }

            return eResult;
        }

        public bool RollbackPossible()
        {
            return true;
        }

        public TabIDType ID
        {
            get
            {
                return m_eType;
            }
        }

        /// <summary>
        /// Re-runs ShowData, which reloads the memo from the current period and so discards any
        /// memo edits not yet saved by CanProceed or a button click.
        /// </summary>
        public void Rollback()
        {
            ShowData();
        }

        #endregion

        #region private methods

        /// <summary>
        /// Order matters here. m_bInitializing is raised before the checkboxes are set, because
        /// each assignment fires OnOptionsChanged. ReadOptions must run before the checkboxes copy
        /// the table's filter flags, or they would show the old values.
        /// </summary>
        void InitView()
        {
            m_bInitializing = true;

            m_oTableImpact.TableHeaderTitleColor = Config.Colors.TableHeaderForeColor;
            m_oTableImpact.TableHeaderBackColor  = Config.Colors.TableHeaderBackColor;

            // memo edits
            m_oMemoEditInterpretation.AcceptsTab = Config.Applic.AcceptTabsInMemo;

            // apply default fonts to memo controls
            m_oMemoEditInterpretation.Font = Config.Applic.DefaultFontMemos;
            
            //set options
            m_oTableImpact.ReadOptions();

            m_oCheckBoxHK.Checked = m_oTableImpact.FilterFactorTypeHK;
            m_oCheckBoxSK.Checked = m_oTableImpact.FilterFactorTypeSK;
            m_oCheckBoxBK.Checked = m_oTableImpact.FilterFactorTypeBK;
            m_oCheckBoxGP.Checked = m_oTableImpact.FilterFactorTypeGP;
            m_oCheckBoxGE.Checked = m_oTableImpact.FilterFactorTypeGE;

            // Interpretation
            LoadInterpretation();

            m_bInitializing = false;
        }

        /// <summary>
        /// Redraws the table with its current filters and then stores them, so a filter change made
        /// through the checkboxes is remembered by the next InitView.
        /// </summary>
        void ShowTable()
        {
            m_oTableImpact.ShowTable();
            m_oTableImpact.WriteOptions();
        }

        /// <summary>
        /// Copies the memo into the current period's impact-list interpretation. With no project or
        /// no current period, nothing is stored and the memo text is dropped.
        /// </summary>
        void SaveInterpretation()
        {
            try
            {
                // Interpretation
                if (m_oProject != null &&
                    m_oProject.CurrentPeriod != null)
                    m_oProject.CurrentPeriod.InterpretationImpactList = m_oMemoEditInterpretation.FText;
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }
        }

        void LoadInterpretation()
        {
            // The memo is first cleared to an empty FString. When there is no project or no
            // period, it therefore does not keep the text of the previously shown period.
            try
            {
                // Interpretation
                m_oMemoEditInterpretation.FText = new FString();
                if (m_oProject != null &&
                    m_oProject.CurrentPeriod != null)
                    m_oMemoEditInterpretation.FText = m_oProject.CurrentPeriod.InterpretationImpactList;
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Runs for each checkbox's CheckedChanged. All five flags are copied together, then the
        /// table is redrawn and the options stored. During InitView the guard skips this, since the
        /// checkboxes are only mirroring the table.
        /// </summary>
        void OnOptionsChanged(object sender, EventArgs e)
        {
            if (!m_bInitializing)
            {
                m_oTableImpact.FilterFactorTypeHK = m_oCheckBoxHK.Checked;
                m_oTableImpact.FilterFactorTypeSK = m_oCheckBoxSK.Checked;
                m_oTableImpact.FilterFactorTypeBK = m_oCheckBoxBK.Checked;
                m_oTableImpact.FilterFactorTypeGP = m_oCheckBoxGP.Checked;
                m_oTableImpact.FilterFactorTypeGE = m_oCheckBoxGE.Checked;

                ShowTable();
            }
        }


        /// <summary>
        /// Saves the memo first so the report includes the text currently on screen.
        /// </summary>
        void OnButtonReportClick(object sender, EventArgs e)
        {
            string sError = "";

            try
            {
                SaveInterpretation();

                // release old report
                if (m_oListReport != null)
                {
                    // A previous preview that is still open is closed before the field is
                    // overwritten by a new report.
                    m_oListReport.ClosePreview();
                }

                m_oListReport = new SingleReport(m_oProject);
                m_oListReport.Title = cs20.S20998; // title to use for toolbar

                // Closing the preview disposes the report. The three progress events are passed to
                // the host, so the host must be set before a report is created.
                m_oListReport.ReportPreviewClosed   += new System.Windows.Forms.FormClosedEventHandler(OnListReportPreviewClosed);
                m_oListReport.StartProgressDisplay  += new Action<string, string>(OnStartProgressDisplay);
                m_oListReport.UpdateProgressDisplay += new Action<string, string, int>(OnUpdateProgressDisplay);
                m_oListReport.FinishProgressDisplay += new Action<string>(OnFinishProgressDisplay);

                // The table's selected factor types are passed as the single extra argument. A
                // result above 0 means success; otherwise the report's error text is shown, with a
                // generic message when that text came back empty.
                if (m_oListReport.CreateReport(eReportType.ImpactListReport, ref sError, null, new object[] { m_oTableImpact.GetSelectedFactorTypes() }) > 0)
                {	// OK
                    m_oListReport.ShowPreview(null);
                }
                else
                {
                    if (sError == "")
                    {   // error string is empty!?
                        sError = cs20.S20649; // error!
                    }

                    MBH.Information(sError,cs20.S20619);// Listenreport
                }
            }
            catch (Exception exc)
            {
                Log.LogException(exc);
            }
            finally
            {
            }

        }

        /// <summary>
        /// Saves the memo through CanProceed so the exported interpretation matches the screen,
        /// then asks for a file name. Nothing is written if the dialog is cancelled or the chosen
        /// directory does not exist. Otherwise that directory becomes the start directory for the
        /// next export.
        /// </summary>
        void OnButtonExcelExportClick(object sender, System.EventArgs e)
        {
            this.CanProceed();

            // Excel

            SaveFileDialog oSaveXlsDlg = new SaveFileDialog();
            oSaveXlsDlg.Title = cs20.S20352; // Exportieren einer Excel-Datei
            oSaveXlsDlg.FileName = cs20.S20998 + ".xls"; // Listenreport
            oSaveXlsDlg.InitialDirectory = Config.Applic.ExportDirCurrent;
            oSaveXlsDlg.Filter = cs20.S20353; // Excel-Dateien (*.xls)|*.xls
            oSaveXlsDlg.FilterIndex = 0;
            oSaveXlsDlg.AddExtension = true;
            oSaveXlsDlg.DefaultExt = "*.xls";
            oSaveXlsDlg.CheckPathExists = true;
            oSaveXlsDlg.ValidateNames = true;
            oSaveXlsDlg.RestoreDirectory = true;

            if (oSaveXlsDlg.ShowDialog() == DialogResult.OK)
            {
                string sFileName = oSaveXlsDlg.FileName;
                string sDirectory = Path.GetDirectoryName(sFileName);

                if (Directory.Exists(sDirectory))
                {
                    Config.Applic.ExportDirCurrent = sDirectory;

                    // Document
                    var xlsDoc = new ExcelDocument();

                    // first page
                    var xlsPage1 = new ExcelPage(cs20.S20998); // Listenreport
                    xlsPage1.SetColumnWidth(1,300);
                    xlsPage1.SetColumnWidth(4,100);
                    xlsPage1.SetColumnWidth(5,100);
                    xlsDoc.Pages.Add(xlsPage1);
                    xlsDoc.DefaultCell.Style.FontSize = 10;
                    xlsDoc.DefaultCell.Style.HAlign = HAlignType.Center;

                    // fill page

                    int         iLine    = 0;
                    int         iCol     = 0;
                    Color       cText    = System.Drawing.Color.Black;
                    Color       cBack    = System.Drawing.Color.White;

                    // The helpers below capture iLine, iCol, cText and cBack as shared variables,
                    // not copies. Each one reads the colours set just before the call, writes at
                    // the current iLine/iCol and advances iCol by one. Callers set the colours
                    // first and reset iCol to 0 for each new row.
                    ExcelCell   xlsCell  = null;

                    // header
                    Action<string,HAlignType,int> fAddCellInBigHeader = 
                        delegate(string sText,HAlignType eHAlign,int iMergeAcross)
                        {
                            // A merged cell still advances iCol by only one. Every merged header
                            // is therefore followed by iLine++ and iCol = 0 before further cells
                            // are written.
                            xlsCell = xlsDoc.NewCell(sText);
                            xlsCell.Style.ForeColor = cText;
                            xlsCell.Style.BackColor = cBack;
                            // On backgrounds that need light text, black text is switched to
                            // white; any text colour other than black is kept as set.
                            if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) &&
                                xlsCell.Style.ForeColor == Color.Black)
                            {
                                xlsCell.Style.ForeColor = Color.White;
                            }
                            xlsCell.Style.HAlign = eHAlign;
                            xlsCell.MergeAcross = iMergeAcross;
                            xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        };

                    // Works like the big-header helper but without a merge. It is used for the
                    // Name column in both the title row and each factor row.
                    Action<string,HAlignType> fAddSmallHeaderCell = 
                        delegate(string sText,HAlignType eHAlign)
                        {
                            xlsCell = xlsDoc.NewCell(sText);
                            xlsCell.Style.ForeColor = cText;
                            xlsCell.Style.BackColor = cBack;
                            if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) &&
                                xlsCell.Style.ForeColor == Color.Black)
                            {
                                xlsCell.Style.ForeColor = Color.White;
                            }
                            xlsCell.Style.HAlign = eHAlign;
                            xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        };

                    // Factor column
                    Action<string> fAddFactorCell = 
                        delegate(string sText)
                        {
                            // Colour-only cell with no alignment set. It is used for the ID column
                            // and for the column titles other than Name.
                            xlsCell = xlsDoc.NewCell(sText);
                            xlsCell.Style.ForeColor = cText;
                            xlsCell.Style.BackColor = cBack;
                            if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) &&
                                xlsCell.Style.ForeColor == Color.Black)
                            {
                                xlsCell.Style.ForeColor = Color.White;
                            }
                            xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        };


                    // value with one decimal
                    Action<double> fAddNotationCell = 
                        delegate(double d)
                        {
                            // A value equal to DH.INVALID_DOUBLE is shown as "-" instead of a
                            // number. Valid values get the 0.0 format, so a stored 2.36 is
                            // displayed as 2.4.
                            if (d != DH.INVALID_DOUBLE)
                            {
                                xlsCell = xlsDoc.NewCell(DH.DoubleToString_EN(d));
                                xlsCell.Style.NumberFormat = "0.0";
                            }
                            else
                            {
                                xlsCell = xlsDoc.NewCell("-");
                            }
                            xlsCell.Style.ForeColor = cText;
                            xlsCell.Style.BackColor = cBack;
                            if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) &&
                                xlsCell.Style.ForeColor == Color.Black)
                            {
                                xlsCell.Style.ForeColor = Color.White;
                            }
                            // The type is Number for values and String for the "-" placeholder,
                            // like the relative and integer cells.
                            xlsCell.DataType = (d != DH.INVALID_DOUBLE) ? DataElementType.Number : DataElementType.String;

                            xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        };
                    // percent value
                    Action<double> fAddRelativeCell = 
                        delegate(double d)
                        {
                            // The Percent format is applied to every cell here, so a stored 0.25
                            // is displayed as 25.00%. On a "-" cell the format has no visible
                            // effect.
                            if (d != DH.INVALID_DOUBLE)
                            {
                                xlsCell = xlsDoc.NewCell(DH.DoubleToString_EN(d));
                                xlsCell.DataType = DataElementType.Number;
                            }
                            else
                            {
                                xlsCell = xlsDoc.NewCell("-");
                                xlsCell.DataType = DataElementType.String;
                            }

                            xlsCell.Style.ForeColor = cText;
                            xlsCell.Style.BackColor = cBack;
                            if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) &&
                                xlsCell.Style.ForeColor == Color.Black)
                            {
                                xlsCell.Style.ForeColor = Color.White;
                            }
                            xlsCell.Style.NumberFormat = "Percent";

                            xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        };
                    Action<int> fAddIntCell = 
                        delegate(int i)
                        {
                            // DH.INVALID_INT marks a missing sum, and the cell shows "-" instead.
                            if (i != DH.INVALID_INT)
                            {
                                xlsCell = xlsDoc.NewCell(i.ToString());
                                xlsCell.DataType = DataElementType.Number;
                            }
                            else
                            {
                                xlsCell = xlsDoc.NewCell("-");
                                xlsCell.DataType = DataElementType.String;
                            }
                            xlsCell.Style.ForeColor = cText;
                            xlsCell.Style.BackColor = cBack;
                            if (CYNOVIO.Controls.CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) &&
                                xlsCell.Style.ForeColor == Color.Black)
                            {
                                xlsCell.Style.ForeColor = Color.White;
                            }

                            xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        };

                    // ListItem for header text in colors
                    cText = Config.Colors.TableHeaderForeColor;
                    // Title rows use the table header colours from configuration, so the export
                    // matches the header of the on-screen table.
                    cBack = Config.Colors.TableHeaderBackColor;
                    
                    // Period description as header of list
                    fAddCellInBigHeader(cs20.S20998 + " " + m_oProject.CurrentPeriod.ShortName, HAlignType.Center, 5); // Listenreport ...

                    // Row index 1 holds the six column titles; index 0 is the merged title cell
                    // above them.
                    iLine++;    // -> line 2
                    iCol = 0;   // -> column 0
                    
                    // Factors
                    fAddFactorCell(cs20.S20057);// ID
                    fAddSmallHeaderCell(cs20.S20058,HAlignType.Left);// Name
                    fAddFactorCell(cs20.S20241);// AS
                    fAddFactorCell(cs20.S20247);// PS
                    fAddFactorCell(cs20.S20354);// AS#
                    fAddFactorCell(cs20.S20355);// PS#


                    iLine++;    // -> line 3
                    iCol = 0;   // -> column 0

                    // list item for set colors
                    cText = Color.Black;
                    // Factor rows start as black on white; cBack is then replaced for each factor.
                    cBack = Color.White;

                    // factor list and factor infos
                    FactorList oFL = m_oProject.FactorsByType(true, this.SelectedFactorTypes());
                    // Rows come from the checkbox selection via SelectedFactorTypes. With no
                    // factor list, or no influence matrix for the current period, only the headers
                    // and the interpretation are written.
                    if (oFL != null)
                    {
                        InfluenceMatrix oIM = m_oProject.InfluencesForPeriod(m_oProject.CurrentPeriod);
                        if (oIM != null)
                        {
                            foreach (Factor oF in oFL)
                            {
                                // For each factor, four values are written: the integer active and
                                // passive sums, the relative active sum as a percentage, and
                                // controllability with one decimal. They follow the same column
                                // order as the title row.
                                int iAS = oIM.ActiveSum(oF, false);
                                int iPS = oIM.PassiveSum(oF);
                                double dAS = oIM.ActiveSumRelative(oF);
                                double dControl = oIM.Controllability(oF);

                                // factor colors
                                var fType = oF.Type;
                                
                                // Each row's background is the configured colour of its factor
                                // type. The contrast check in the helpers turns the black text
                                // white where needed.
                                cBack = Config.Colors.ColorOfFactorType(fType.ToString());

                                // new line in excel
                                fAddFactorCell(oF.LogicalID);// ID
                                fAddSmallHeaderCell(oF.Name,HAlignType.Left);// Name
                                fAddIntCell(iAS);
                                fAddIntCell(iPS);
                                fAddRelativeCell(dAS);
                                fAddNotationCell(dControl);

                                iLine++;    // -> next line in matrix
                                iCol = 0;   // -> column 0

                            }
                        }
                    }
                    
                    // free 2 lines
                    iLine += 2;
                    // Two blank rows separate the list from the interpretation block, whose header
                    // is light grey. cText is still black from the factor rows.
                    cBack = Color.LightGray;
                    fAddCellInBigHeader(cs20.S20351, HAlignType.Center, 5); // Interpretation

                    iLine++;    // -> next line in matrix
                    iCol = 0;   // -> column 0

                    // Interpretation memo (large cell)
                    {
                        // The memo text is read back from the current period, which CanProceed
                        // filled at the start of this handler.
                        String sTemp = (string)m_oProject.CurrentPeriod.InterpretationImpactList;

                        xlsCell = xlsDoc.NewCell(sTemp);
                        // This cell is built directly, not through a helper, so it can take top
                        // alignment, text wrapping and a fixed row height of 150. MergeAcross 5
                        // gives it the same width as the title cell.
                        xlsCell.Style.BackColor = Color.White;
                        xlsCell.Style.HAlign = HAlignType.Left;
                        xlsCell.Style.VAlign = VAlignType.Top;
                        xlsCell.Style.WrapText = true;
                        xlsCell.MergeAcross = 5;
                        xlsPage1.Entries.SetCell(iLine,iCol++,xlsCell);
                        xlsPage1.SetRowHeight(iLine, 150);
                    }

                    // Save XML
                    var xlsExp = new ExcelExporterXML();
                    // Export it to the Excel file.                    
                    bool bError = false;
                    try
                    {
                        // A negative return and an exception are both treated as failure and
                        // reported with the same error message. Success shows a confirmation.
                        if (xlsExp.Export(xlsDoc, sFileName) < 0)
                            bError = true;
                        else
                        {
                            // Datei erfolgreich geschrieben
                            MBH.Information(cs20.S20276);
                        }
                    }
                    catch (Exception lexc)
                    {
                        Log.LogException(lexc);
                        bError = true;
                    }
                    finally
                    { }

                    if (bError)
                        MBH.Error(cs20.S20344);
                }
            }
        }

        /// <summary>
        /// Disposes the report once its preview window closes and clears the field, so the next
        /// report click has no old report to close.
        /// </summary>
        void OnListReportPreviewClosed(object sender, FormClosedEventArgs e)
        {
            if (m_oListReport != null)
            {
                m_oListReport.Dispose();
                m_oListReport = null;
            }
        }

        /// <summary>
        /// The three progress handlers pass report progress straight through to m_oHost.
        /// </summary>
        void OnStartProgressDisplay(string sMessage, string sDetails)
        {
            m_oHost.StartProgressDisplay(sMessage, sDetails);
        }

        void OnUpdateProgressDisplay(string sMessage, string sDetails, int iPercent)
        {
            m_oHost.UpdateProgressDisplay(sMessage, sDetails, iPercent);
        }

        void OnFinishProgressDisplay(string sFinalMessage)
        {
            m_oHost.FinishProgressDisplay(sFinalMessage);
        }

        #endregion

        /// <summary>
        /// Builds the type filter for the Excel export from the checkboxes, in the order GP, GE,
        /// HK, SK, BK. For example, with only HK and BK ticked it returns { HK, BK }; with none
        /// ticked the array is empty.
        /// </summary>
        private FactorType[] SelectedFactorTypes()
        {
            List<FactorType> list = new List<FactorType>();
            if (m_oCheckBoxGP.Checked)
                list.Add(FactorType.GP);

            if (m_oCheckBoxGE.Checked)
                list.Add(FactorType.GE);

            if (m_oCheckBoxHK.Checked)
                list.Add(FactorType.HK);

            if (m_oCheckBoxSK.Checked)
                list.Add(FactorType.SK);

            if (m_oCheckBoxBK.Checked)
                list.Add(FactorType.BK);

            // Convert to arrray
            return list.ToArray();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-created components. The report field is released separately by
            // its preview-closed handler.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Besides the layout, this connects each checkbox's CheckedChanged to OnOptionsChanged and
        /// the two buttons to their click handlers. It also sets the table's GE and GP filters to
        /// false before InitView reads the stored options.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVAnalysisImpactList));
            CYNOVIO.Data.FString fString1 = new CYNOVIO.Data.FString();
            this.m_oPanelOptions = new CYNOVIO.Controls.CYNOVIO_ScrollPanel(this.components);
            this.m_oButtonExcelExport = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
            this.m_oLabelOptions = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_oButtonReport = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
            this.m_oGroupBoxFactors = new System.Windows.Forms.GroupBox();
            this.m_oCheckBoxGE = new CYNOVIO.Controls.CYNOVIO_Checkbox(this.components);
            this.m_oCheckBoxGP = new CYNOVIO.Controls.CYNOVIO_Checkbox(this.components);
            this.m_oCheckBoxSK = new CYNOVIO.Controls.CYNOVIO_Checkbox(this.components);
            this.m_oCheckBoxHK = new CYNOVIO.Controls.CYNOVIO_Checkbox(this.components);
            this.m_oCheckBoxBK = new CYNOVIO.Controls.CYNOVIO_Checkbox(this.components);
            this.m_oTableImpact = new CYNOVIO.Controls.TableImpact();
            this.m_oMemoEditInterpretation = new CYNOVIO.Controls.CYNOVIO_Memo_WF();
            this.m_oLabelInterpretation = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_oPanelOptions.SuspendLayout();
            this.m_oGroupBoxFactors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxGE.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxGP.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxSK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxHK.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxBK.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oPanelOptions
            // 
            resources.ApplyResources(this.m_oPanelOptions, "m_oPanelOptions");
            this.m_oPanelOptions.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("m_oPanelOptions.Appearance.BackColor")));
            this.m_oPanelOptions.Appearance.Options.UseBackColor = true;
            this.m_oPanelOptions.Controls.Add(this.m_oButtonExcelExport);
            this.m_oPanelOptions.Controls.Add(this.m_oLabelOptions);
            this.m_oPanelOptions.Controls.Add(this.m_oButtonReport);
            this.m_oPanelOptions.Controls.Add(this.m_oGroupBoxFactors);
            this.m_oPanelOptions.Name = "m_oPanelOptions";
            this.m_oPanelOptions.TabStop = false;
            // 
            // m_oButtonExcelExport
            // 
            this.m_oButtonExcelExport.Image = ((System.Drawing.Image)(resources.GetObject("m_oButtonExcelExport.Image")));
            resources.ApplyResources(this.m_oButtonExcelExport, "m_oButtonExcelExport");
            this.m_oButtonExcelExport.Name = "m_oButtonExcelExport";
            this.m_oButtonExcelExport.Click += new System.EventHandler(this.OnButtonExcelExportClick);
            // 
            // m_oLabelOptions
            // 
            resources.ApplyResources(this.m_oLabelOptions, "m_oLabelOptions");
            this.m_oLabelOptions.Name = "m_oLabelOptions";
            // 
            // m_oButtonReport
            // 
            this.m_oButtonReport.Image = ((System.Drawing.Image)(resources.GetObject("m_oButtonReport.Image")));
            resources.ApplyResources(this.m_oButtonReport, "m_oButtonReport");
            this.m_oButtonReport.Name = "m_oButtonReport";
            this.m_oButtonReport.Click += new System.EventHandler(this.OnButtonReportClick);
            // 
            // m_oGroupBoxFactors
            // 
            this.m_oGroupBoxFactors.Controls.Add(this.m_oCheckBoxGE);
            this.m_oGroupBoxFactors.Controls.Add(this.m_oCheckBoxGP);
            this.m_oGroupBoxFactors.Controls.Add(this.m_oCheckBoxSK);
            this.m_oGroupBoxFactors.Controls.Add(this.m_oCheckBoxHK);
            this.m_oGroupBoxFactors.Controls.Add(this.m_oCheckBoxBK);
            resources.ApplyResources(this.m_oGroupBoxFactors, "m_oGroupBoxFactors");
            this.m_oGroupBoxFactors.Name = "m_oGroupBoxFactors";
            this.m_oGroupBoxFactors.TabStop = false;
            // 
            // m_oCheckBoxGE
            // 
            resources.ApplyResources(this.m_oCheckBoxGE, "m_oCheckBoxGE");
            this.m_oCheckBoxGE.Name = "m_oCheckBoxGE";
            this.m_oCheckBoxGE.Properties.Caption = resources.GetString("m_oCheckBoxGE.Properties.Caption");
            this.m_oCheckBoxGE.CheckedChanged += new System.EventHandler(this.OnOptionsChanged);
            // 
            // m_oCheckBoxGP
            // 
            resources.ApplyResources(this.m_oCheckBoxGP, "m_oCheckBoxGP");
            this.m_oCheckBoxGP.Name = "m_oCheckBoxGP";
            this.m_oCheckBoxGP.Properties.Caption = resources.GetString("m_oCheckBoxGP.Properties.Caption");
            this.m_oCheckBoxGP.CheckedChanged += new System.EventHandler(this.OnOptionsChanged);
            // 
            // m_oCheckBoxSK
            // 
            resources.ApplyResources(this.m_oCheckBoxSK, "m_oCheckBoxSK");
            this.m_oCheckBoxSK.Name = "m_oCheckBoxSK";
            this.m_oCheckBoxSK.Properties.Caption = resources.GetString("m_oCheckBoxSK.Properties.Caption");
            this.m_oCheckBoxSK.CheckedChanged += new System.EventHandler(this.OnOptionsChanged);
            // 
            // m_oCheckBoxHK
            // 
            resources.ApplyResources(this.m_oCheckBoxHK, "m_oCheckBoxHK");
            this.m_oCheckBoxHK.Name = "m_oCheckBoxHK";
            this.m_oCheckBoxHK.Properties.Caption = resources.GetString("m_oCheckBoxHK.Properties.Caption");
            this.m_oCheckBoxHK.CheckedChanged += new System.EventHandler(this.OnOptionsChanged);
            // 
            // m_oCheckBoxBK
            // 
            resources.ApplyResources(this.m_oCheckBoxBK, "m_oCheckBoxBK");
            this.m_oCheckBoxBK.Name = "m_oCheckBoxBK";
            this.m_oCheckBoxBK.Properties.Caption = resources.GetString("m_oCheckBoxBK.Properties.Caption");
            this.m_oCheckBoxBK.CheckedChanged += new System.EventHandler(this.OnOptionsChanged);
            // 
            // m_oTableImpact
            // 
            resources.ApplyResources(this.m_oTableImpact, "m_oTableImpact");
            this.m_oTableImpact.FilterFactorTypeGE = false;
            this.m_oTableImpact.FilterFactorTypeGP = false;
            this.m_oTableImpact.Name = "m_oTableImpact";
            this.m_oTableImpact.TabStop = false;
            this.m_oTableImpact.UseGradientBrush = false;
            this.m_oTableImpact.WorkingProject = null;
            // 
            // m_oMemoEditInterpretation
            // 
            resources.ApplyResources(this.m_oMemoEditInterpretation, "m_oMemoEditInterpretation");
            this.m_oMemoEditInterpretation.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("m_oMemoEditInterpretation.Appearance.Font")));
            this.m_oMemoEditInterpretation.Appearance.Options.UseFont = true;
            fString1.Formatted = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\r\n\\viewkind4\\uc1\\pard\\fs17\\par\r\n}\r\n";
            this.m_oMemoEditInterpretation.FText = fString1;
            this.m_oMemoEditInterpretation.Name = "m_oMemoEditInterpretation";
            this.m_oMemoEditInterpretation.ToolTip = "$06.Diagramm.InterpretationTabelle";
            // 
            // m_oLabelInterpretation
            // 
            resources.ApplyResources(this.m_oLabelInterpretation, "m_oLabelInterpretation");
            this.m_oLabelInterpretation.Name = "m_oLabelInterpretation";
            // 
            // DVAnalysisImpactList
            // 
            this.Controls.Add(this.m_oLabelInterpretation);
            this.Controls.Add(this.m_oMemoEditInterpretation);
            this.Controls.Add(this.m_oTableImpact);
            this.Controls.Add(this.m_oPanelOptions);
            this.Name = "DVAnalysisImpactList";
            resources.ApplyResources(this, "$this");
            this.m_oPanelOptions.ResumeLayout(false);
            this.m_oPanelOptions.PerformLayout();
            this.m_oGroupBoxFactors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxGE.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxGP.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxSK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxHK.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oCheckBoxBK.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private CYNOVIO.Controls.CYNOVIO_ScrollPanel m_oPanelOptions;
        private CYNOVIO.Controls.CYNOVIO_Label m_oLabelOptions;
        private CYNOVIO.Controls.CYNOVIO_Button m_oButtonReport;
        private System.Windows.Forms.GroupBox m_oGroupBoxFactors;
        private CYNOVIO.Controls.CYNOVIO_Checkbox m_oCheckBoxGE;
        private CYNOVIO.Controls.CYNOVIO_Checkbox m_oCheckBoxGP;
        private CYNOVIO.Controls.CYNOVIO_Checkbox m_oCheckBoxSK;
        private CYNOVIO.Controls.CYNOVIO_Checkbox m_oCheckBoxHK;
        private CYNOVIO.Controls.CYNOVIO_Checkbox m_oCheckBoxBK;
        /// <summary>
        /// Impact grid whose filter flags the checkboxes mirror; the report receives its selected
        /// factor types.
        /// </summary>
        private CYNOVIO.Controls.TableImpact m_oTableImpact;
        private CYNOVIO.Controls.CYNOVIO_Memo_WF m_oMemoEditInterpretation;
        private CYNOVIO.Controls.CYNOVIO_Button m_oButtonExcelExport;
        private CYNOVIO.Controls.CYNOVIO_Label m_oLabelInterpretation;
    }
}
