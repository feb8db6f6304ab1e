/*
 * Shows a table of Q/Q/S values for the project's current period, filtered by five factor-type
 * checkboxes, next to a memo whose text is stored on that period. The host calls ShowData to load
 * options, checkbox states and memo text, and to render the table. It calls CanProceed to write
 * the memo back. Ticking a checkbox copies all five states into the table's filters and redraws
 * it; m_bInitializing keeps that from running while InitView sets the boxes itself. Two buttons
 * produce output: one opens a report preview whose progress events are passed on to the host, and
 * one writes a spreadsheet with per-factor rows, overall averages, per-type averages and the
 * interpretation text.
 */
namespace CYNOVIO.Views {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Drawing;
    using System.Resources;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using WELVAVEX.Collections;
    using WELVAVEX.Configuration;
    using LD.Office;
    using LD.Tech;
    using CYNOVIO.Controls;
    using CYNOVIO.Data;
    using DevExpress.XtraBars;
    using CYNOVIO.ComponentDefs;
    using CYNOVIO.Reports;

    /// <summary>
    /// Exposes the detail view to COM clients; the host drives it through the IfcDetailView members
    /// below.
    /// </summary>
    [ComVisible(true)]
    public class DVAnalysisQQSList : CYNOVIO_UserControl, IfcDetailView {
        /// <summary>
        /// Project whose CurrentPeriod supplies the interpretation text and the export data; it is
        /// also handed to m_oTableQQS so both read the same project.
        /// </summary>
        private Project m_oProject = null;
        /// <summary>
        /// Identifier returned by ID; it stays INVALID only until the constructor stores the real
        /// value.
        /// </summary>
        private TabIDType m_eType = TabIDType.INVALID;
        /// <summary>
        /// Receives forwarded report progress; the three progress handlers call it without a null
        /// check, so it must be set before a report is created.
        /// </summary>
        private IfcDetailViewHost m_oHost = null;
        /// <summary>
        /// True only while InitView copies stored filter flags into the checkboxes, so
        /// OnOptionsChanged ignores the CheckedChanged events that this raises.
        /// </summary>
        private bool m_bInitializing = false;
        /// <summary>
        /// At most one report is kept: a new click closes the previous preview, and closing a
        /// preview disposes the report and clears this field.
        /// </summary>
        private SingleReport m_oListReport = null;
        private IContainer components = null;
        private CYNOVIO_ScrollPanel m_oPanelOptions;
        private CYNOVIO_Button m_oButtonExcelExport;
        private CYNOVIO_Label m_oLabelOptions;
        private CYNOVIO_Button m_oButtonReport;
        private GroupBox m_oGroupBoxFactors;
        private CYNOVIO_Checkbox m_oCheckBoxGE;
        private CYNOVIO_Checkbox m_oCheckBoxGP;
        private CYNOVIO_Checkbox m_oCheckBoxSK;
        private CYNOVIO_Checkbox m_oCheckBoxHK;
        private CYNOVIO_Checkbox m_oCheckBoxBK;
        private TableQQS m_oTableQQS;
        private CYNOVIO_Label m_oLabelInterpretation;
        private CYNOVIO_Memo_WF m_oMemoEditInterpretation;
        
        /// <summary>
        /// InitializeComponent runs first because m_oTableQQS only exists after it; any exception
        /// in the assignments is logged, and the control is still constructed.
        /// </summary>
        public DVAnalysisQQSList(TabIDType eType, Project oProject, IfcDetailViewHost oHost) {
            InitializeComponent();
            try {
                m_oProject = oProject;
                m_eType = eType;
                m_oHost = oHost;
                m_oTableQQS.WorkingProject = m_oProject;
            } catch (Exception oException) {
                Log.LogException(oException);
            } finally {
            }
        }
        
        /// <summary>
        /// The setter also forwards the project to the table, so the view and the table never point
        /// at different projects.
        /// </summary>
        public Project WorkingProject {
            get {
                return m_oProject;
            }
            set {
                m_oProject = value;
                m_oTableQQS.WorkingProject = value;
            }
        }
        
        public IfcDetailViewHost Host {
            get {
                return m_oHost;
            }
            set {
                m_oHost = value;
            }
        }

        /// <summary>
        /// Loads state with InitView and then renders with ShowTable; exceptions are logged and the
        /// result is 0 in every case.
        /// </summary>
        public int ShowData() {
            int iRetValue = 0;
            try {
                InitView();
                ShowTable();
            } catch (Exception oException) {
                Log.LogException(oException);
            } finally {
            }
            return iRetValue;
        }

        /// <summary>
        /// Saves the memo text into the current period before the host moves on; navigation is
        /// never blocked, since the result is true.
        /// </summary>
        public bool CanProceed() {
            bool bRetValue = true;
            try {
                SaveInterpretation();
            } catch (Exception oException) {
                Log.LogException(oException);
            } finally {
            }
            return bRetValue;
        }

        /// <summary>
        /// Reports FINISHED and leaves rsMessageText unchanged, because bCanFinish is set to true
        /// before the test.
        /// </summary>
        public WorkingStatusType CanFinish(ref string rsMessageText) {
            WorkingStatusType eRetValue = WorkingStatusType.FINISHED;
            bool bCanFinish = true;
            try {
                if (bCanFinish == true) {
                    eRetValue = WorkingStatusType.FINISHED;
                } else {
                    eRetValue = WorkingStatusType.UNFINISHED;
                    rsMessageText = cs20.S20635;
                }
            } catch (Exception oException) {
               Log.LogException(oException);
            } finally {
            }
            return eRetValue;
        }

        public bool RollbackPossible() {
            return true;
        }

        public TabIDType ID {
            get {
                return m_eType;
            }
        }

        /// <summary>
        /// Reloads everything through ShowData; LoadInterpretation then replaces any unsaved memo
        /// edits with the text stored on the period.
        /// </summary>
        public void Rollback() {
            ShowData();
        }

        // Methods
        private void InitView() {
            // Setting Checked below raises CheckedChanged; without this flag, each assignment
            // would write partial states back into the table and redraw it in the middle of
            // initialisation.
            m_bInitializing = true;
            m_oTableQQS.TableHeaderTitleColor = Config.Colors.TableHeaderForeColor;
            m_oTableQQS.TableHeaderBackColor = Config.Colors.TableHeaderBackColor;
            m_oMemoEditInterpretation.AcceptsTab = Config.Applic.AcceptTabsInMemo;
            m_oMemoEditInterpretation.Font = Config.Applic.DefaultFontMemos;
            // Stored options must be read before the filter flags are copied, or the checkboxes
            // would show the table's previous values.
            m_oTableQQS.ReadOptions();
            m_oCheckBoxHK.Checked = m_oTableQQS.FilterFactorTypeHK;
            m_oCheckBoxSK.Checked = m_oTableQQS.FilterFactorTypeSK;
            m_oCheckBoxBK.Checked = m_oTableQQS.FilterFactorTypeBK;
            m_oCheckBoxGP.Checked = m_oTableQQS.FilterFactorTypeGP;
            m_oCheckBoxGE.Checked = m_oTableQQS.FilterFactorTypeGE;
            LoadInterpretation();
            m_bInitializing = false;
        }
        
        private void ShowTable() {
            // Renders first and then persists the current filter options, so every redraw also
            // saves the checkbox choice.
            m_oTableQQS.ShowTables();
            m_oTableQQS.WriteOptions();
        }

        private void SaveInterpretation() {
            try {
                // Nothing is stored when there is no project or no current period; the memo edit
                // is then lost.
                if ((m_oProject != null) && (m_oProject.CurrentPeriod != null)) {
                    m_oProject.CurrentPeriod.InterpretationQQSList = m_oMemoEditInterpretation.FText;
                }
            } catch (Exception oException) {
                Log.LogException(oException);
            } finally {
            }
        }
        
        private void LoadInterpretation() {
            try {
                // The memo is cleared first, so a missing period leaves it empty instead of
                // showing the previous period's text.
                m_oMemoEditInterpretation.FText = new FString();
                if ((m_oProject != null) && (m_oProject.CurrentPeriod != null)) {
                    m_oMemoEditInterpretation.FText = m_oProject.CurrentPeriod.InterpretationQQSList;
                }
            } catch (Exception oException) {
                Log.LogException(oException);
            } finally {
            }
        }

        /// <summary>
        /// Builds the checked types in the fixed order GP, GE, HK, SK, BK; for example, with SK and
        /// GE ticked the result is [GE, SK]. With none ticked the array is empty. The export uses
        /// this order for its per-type rows.
        /// </summary>
        private FactorType[] SelectedFactorTypes() {
            List<FactorType> oTypes = new List<FactorType>();
            if (m_oCheckBoxGP.Checked == true) {
                oTypes.Add(FactorType.GP);
            }
            if (m_oCheckBoxGE.Checked == true) {
                oTypes.Add(FactorType.GE);
            }
            if (m_oCheckBoxHK.Checked == true) {
                oTypes.Add(FactorType.HK);
            }
            if (m_oCheckBoxSK.Checked == true) {
                oTypes.Add(FactorType.SK);
            }
            if (m_oCheckBoxBK.Checked == true) {
                oTypes.Add(FactorType.BK);
            }
            return oTypes.ToArray();
        }
        
        // Events
        private void OnOptionsChanged(object sender, EventArgs e) {
            // All five states are copied on any single change, so the table filters always match
            // the whole checkbox group.
            if (m_bInitializing == false) {
                m_oTableQQS.FilterFactorTypeHK = m_oCheckBoxHK.Checked;
                m_oTableQQS.FilterFactorTypeSK = m_oCheckBoxSK.Checked;
                m_oTableQQS.FilterFactorTypeBK = m_oCheckBoxBK.Checked;
                m_oTableQQS.FilterFactorTypeGP = m_oCheckBoxGP.Checked;
                m_oTableQQS.FilterFactorTypeGE = m_oCheckBoxGE.Checked;
                ShowTable();
            }
        }
        
        private void OnButtonReportClick(object sender, EventArgs e) {
            string sMessage = "";
            try {
                // The memo is saved before the report is built, so the report built from
                // m_oProject sees the current interpretation text.
                SaveInterpretation();
                if (m_oListReport != null) {
                    // Closing the old preview first keeps only one preview open.
                    m_oListReport.ClosePreview();
                }
                m_oListReport = new SingleReport(m_oProject);
                m_oListReport.Title = cs20.S20292;
                // The handlers are attached to the new instance only; the previous instance has
                // already been replaced.
                m_oListReport.ReportPreviewClosed += new FormClosedEventHandler(OnListReportPreviewClosed);
                m_oListReport.StartProgressDisplay += new Action<string, string>(OnStartProgressDisplay);
                m_oListReport.UpdateProgressDisplay += new Action<string, string, int>(OnUpdateProgressDisplay);
                m_oListReport.FinishProgressDisplay += new Action<string>(OnFinishProgressDisplay);
                // The factor types come from the table's GetSelectedFactorTypes, wrapped as the
                // only element of the parameter array. A result above zero opens the preview.
                // Otherwise the report's message is shown, or a default text if it left the
                // message empty.
                if (m_oListReport.CreateReport(eReportType.QQSListReport, ref sMessage, null, new object[]{ m_oTableQQS.GetSelectedFactorTypes() }) > 0) {
                    m_oListReport.ShowPreview(null);
                } else {
                    if (sMessage == "") {
                        sMessage = cs20.S20649;
                    }
                    MBH.Information(sMessage, cs20.S20619);
                }
            } catch (Exception oException) {
                Log.LogException(oException);
            } finally {
            }
        }

        private void OnButtonExcelExportClick(object sender, EventArgs e) {
            // Called for its side effect of saving the memo, because the export below reads the
            // interpretation back from the current period.
            CanProceed();
            SaveFileDialog oSaveFileDialog = new SaveFileDialog();
            oSaveFileDialog.Title = cs20.S20352;
            oSaveFileDialog.FileName = cs20.S20292 + ".xls";
            oSaveFileDialog.InitialDirectory = Config.Applic.ExportDirCurrent;
            oSaveFileDialog.Filter = cs20.S20353;
            oSaveFileDialog.FilterIndex = 0;
            oSaveFileDialog.AddExtension = true;
            oSaveFileDialog.DefaultExt = "*.xls";
            oSaveFileDialog.CheckPathExists = true;
            oSaveFileDialog.ValidateNames = true;
            oSaveFileDialog.RestoreDirectory = true;
            if (oSaveFileDialog.ShowDialog() == DialogResult.OK) {
                string sPath = oSaveFileDialog.FileName;
                string sDir = Path.GetDirectoryName(sPath);
                // Cancelling the dialog, or choosing a folder that does not exist, ends the
                // handler without writing anything or showing a message. On success the folder
                // becomes the next default.
                if (Directory.Exists(sDir) == true) {
                    Config.Applic.ExportDirCurrent = sDir;
                    ExcelDocument oDoc = new ExcelDocument();
                    ExcelPage oPage1 = new ExcelPage(cs20.S20292);
                    // Widens the name column (1) and the two average columns (5 and 6); the other
                    // columns keep their default width.
                    oPage1.SetColumnWidth(1, 300);
                    oPage1.SetColumnWidth(5, 100);
                    oPage1.SetColumnWidth(6, 100);
                    oDoc.Pages.Add(oPage1);
                    oDoc.DefaultCell.Style.FontSize = 10;
                    oDoc.DefaultCell.Style.HAlign = HAlignType.Center;

                    // Shared write cursor for the delegates below: each one writes at (iLine,
                    // iCol) and then increments iCol. Callers start a new row with iLine++
                    // followed by iCol = 0.
                    int iLine = 0;
                    int iCol = 0;
                    // The delegates capture these variables and read them at call time, so
                    // changing cText or cBack before a call restyles only the cells written after
                    // it.
                    Color cText = Color.Black;
                    Color cBack = Color.White;
                    ExcelCell oCell = null;
                    QQSRecord oQQSAsIs = null;

                    // Writes a cell spanning iMergeAcross extra columns, yet iCol advances by only
                    // one, whatever the span.
                    Action<string, HAlignType, int> AddCell = delegate(string sText, HAlignType eHAlign, int iMergeAcross) {
                        oCell = oDoc.NewCell(sText);
                        oCell.Style.ForeColor = cText;
                        oCell.Style.BackColor = cBack;
                        // White text replaces black only on backgrounds that UseWhiteTextOn
                        // accepts; a header foreground that is not black is kept as it is.
                        if (CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) == true && oCell.Style.ForeColor == Color.Black) {
                            oCell.Style.ForeColor = Color.White;
                        }
                        oCell.Style.HAlign = eHAlign;
                        oCell.MergeAcross = iMergeAcross;
                        oPage1.Entries.SetCell(iLine, iCol++, oCell);
                    };
                    
                    Action<string, HAlignType> AddAlignedCell = delegate(string sText, HAlignType eHAlign) {
                        oCell = oDoc.NewCell(sText);
                        oCell.Style.ForeColor = cText;
                        oCell.Style.BackColor = cBack;
                        if (CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) == true && oCell.Style.ForeColor == Color.Black) {
                            oCell.Style.ForeColor = Color.White;
                        }
                        oCell.Style.HAlign = eHAlign;
                        oPage1.Entries.SetCell(iLine, iCol++, oCell);
                    };
                    
                    // Sets no alignment, so the document's default centre alignment applies.
                    Action<string> AddCellDefault = delegate(string sText) {
                        oCell = oDoc.NewCell(sText);
                        oCell.Style.ForeColor = cText;
                        oCell.Style.BackColor = cBack;
                        if (CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) == true && oCell.Style.ForeColor == Color.Black) {
                            oCell.Style.ForeColor = Color.White;
                        }
                        oPage1.Entries.SetCell(iLine, iCol++, oCell);
                    };
                    
                    // DH.INVALID_DOUBLE is written as a "-" text cell. Other values become numeric
                    // cells with format "0.0", so 2.35 is shown with one decimal while the full
                    // value is kept; the English formatting gives a '.' decimal separator whatever
                    // the UI culture.
                    Action<double> AddCellNumberDouble = delegate(double d) {
                        if (d != DH.INVALID_DOUBLE) {
                            oCell = oDoc.NewCell(DH.DoubleToString_EN(d));
                            oCell.DataType = DataElementType.Number;
                            oCell.Style.NumberFormat = "0.0";
                        } else {
                            oCell = oDoc.NewCell("-");
                            oCell.DataType = DataElementType.String;
                        }
                        oCell.Style.ForeColor = cText;
                        oCell.Style.BackColor = cBack;
                        if (CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) == true && oCell.Style.ForeColor == Color.Black) {
                            oCell.Style.ForeColor = Color.White;
                        }
                        oPage1.Entries.SetCell(iLine, iCol++, oCell);
                    };
                    
                    // Same handling for integers: INVALID_INT becomes "-", and any other value
                    // becomes a numeric cell with no format.
                    Action<int> AddCellNumberInt = delegate(int i) {
                        if (i != DH.INVALID_INT) {
                            oCell = oDoc.NewCell(i.ToString());
                            oCell.DataType = DataElementType.Number;
                        } else {
                            oCell = oDoc.NewCell("-");
                            oCell.DataType = DataElementType.String;
                        }
                        oCell.Style.ForeColor = cText;
                        oCell.Style.BackColor = cBack;
                        if (CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) == true && oCell.Style.ForeColor == Color.Black) {
                            oCell.Style.ForeColor = Color.White;
                        }
                        oPage1.Entries.SetCell(iLine, iCol++, oCell);
                    };
                    
                    cText = Config.Colors.TableHeaderForeColor;
                    cBack = Config.Colors.TableHeaderBackColor;
                    // The section title merges across 6 extra columns, so it spans all seven data
                    // columns.
                    AddCell(string.Format(cs20.S20338, m_oProject.CurrentPeriod.ShortName), HAlignType.Center, 6);
                    iLine++;
                    iCol = 0;
                    // Seven headings, one for each cell written per factor row: ID, name, three
                    // counts and two averages.
                    AddCellDefault(cs20.S20057);
                    AddAlignedCell(cs20.S20058, HAlignType.Left);
                    AddCellDefault(cs20.S20339);
                    AddCellDefault(cs20.S20340);
                    AddCellDefault(cs20.S20341);
                    AddCellDefault(cs20.S20342);
                    AddCellDefault(cs20.S20343);
                    iLine++;
                    iCol = 0;
                    cText = Color.Black;
                    cBack = Color.White;

                    // Factors of the ticked types only; if the result is null, the totals row
                    // still follows.
                    FactorList oFactors = m_oProject.FactorsByType(true, SelectedFactorTypes());
                    if (oFactors != null) {
                        foreach (Factor oFactor in oFactors) {
                            FactorExtension oExt = oFactor.ExtensionForPeriod(m_oProject.CurrentPeriod, true);
                            oQQSAsIs = oExt.QQS;
                            if ((oExt != null) && (oQQSAsIs != null)) {
                                FactorType eType = oFactor.Type;
                                // Each row takes the colour of its factor type; the colour is kept
                                // until the totals row resets it.
                                cBack = Config.Colors.ColorOfFactorType(eType.ToString());

                                AddCellDefault(oFactor.LogicalID);
                                AddAlignedCell(oFactor.Name, HAlignType.Left);
                                AddCellNumberInt(oQQSAsIs.QuantityAsIs);
                                AddCellNumberInt(oQQSAsIs.QualityAsIs);
                                AddCellNumberInt(oQQSAsIs.SystematicsAsIs);
                                // AverageAsIs(false) and AverageAsIs(true) fill the last two
                                // columns in heading order.
                                AddCellNumberDouble(oQQSAsIs.AverageAsIs(false));
                                AddCellNumberDouble(oQQSAsIs.AverageAsIs(true));
                            }
                            // The row advances even for factors without QQS data, so such a factor
                            // leaves an empty row.
                            iLine++;
                            iCol = 0;
                        }
                    }
                    // In the totals row the label and an empty name cell precede the five
                    // averages; if CalcQQSAverage returns null, only those two cells appear.
                    cBack = Color.LightGray;
                    AddCellDefault(cs20.S20337);
                    AddCellDefault("");
                    QQSAverageValues oValues = m_oProject.CalcQQSAverage(m_oProject.CurrentPeriod, false, SelectedFactorTypes());
                    if (oValues != null) {
                        AddCellNumberDouble(oValues.QnAverage);
                        AddCellNumberDouble(oValues.QlAverage);
                        AddCellNumberDouble(oValues.SyAverage);
                        AddCellNumberDouble(oValues.QQSAverage);
                        AddCellNumberDouble(oValues.QQAverage);
                    }
                    iLine++;
                    iCol = 0;

                    // Two blank rows separate the sections.
                    iLine += 2;
                    cText = Config.Colors.TableHeaderForeColor;
                    cBack = Config.Colors.TableHeaderBackColor;
                    AddCell(string.Format(cs20.S20345, m_oProject.CurrentPeriod.ShortName), HAlignType.Center, 6);
                    iLine++;
                    iCol = 0;
                    // An empty cell spanning two columns stands above the type labels in place of
                    // the ID and name headings.
                    AddCell("", HAlignType.Center, 1);
                    AddCellDefault(cs20.S20339);
                    AddCellDefault(cs20.S20340);
                    AddCellDefault(cs20.S20341);
                    AddCellDefault(cs20.S20342);
                    AddCellDefault(cs20.S20343);
                    iLine++;
                    iCol = 0;
                    cText = Color.Black;
                    cBack = Color.White;
                    // One row per ticked type, in SelectedFactorTypes order, with averages
                    // computed for that single type.
                    foreach (FactorType eType in SelectedFactorTypes()) {
                        cBack = Config.Colors.ColorOfFactorType(eType.ToString());
                        string sFactorType = null;
                        switch (eType) {
                            case FactorType.GP: sFactorType = cs50.S50001; break;
                            case FactorType.GE: sFactorType = cs50.S50002; break;
                            case FactorType.HK: sFactorType = cs50.S50003; break;
                            case FactorType.SK: sFactorType = cs50.S50004; break;
                            case FactorType.BK: sFactorType = cs50.S50005; break;
                            // Any type outside the five known ones is labelled "???".
                            default:            sFactorType = "???"; break;
                        }
                        AddCell(sFactorType, HAlignType.Left, 1);
                        oValues = m_oProject.CalcQQSAverage(m_oProject.CurrentPeriod, false, new FactorType[]{ eType });
                        if (oValues != null) {
                            AddCellNumberDouble(oValues.QnAverage);
                            AddCellNumberDouble(oValues.QlAverage);
                            AddCellNumberDouble(oValues.SyAverage);
                            AddCellNumberDouble(oValues.QQSAverage);
                            AddCellNumberDouble(oValues.QQAverage);
                        }
                        iLine++;
                        iCol = 0;
                    }
                
                    iLine += 2;
                    cBack = Color.LightGray;
                    // Heading of the interpretation block, merged across the full width on a light
                    // gray background.
                    AddCell(cs20.S20351, HAlignType.Center, 6);
                    iLine++;
                    iCol = 0;
                        
                    // The FString from the period is cast to string, so the cell holds text only.
                    string sInterpretation = (string)m_oProject.CurrentPeriod.InterpretationQQSList;
                    oCell = oDoc.NewCell(sInterpretation);
                    oCell.Style.BackColor = Color.White;
                    oCell.Style.HAlign = HAlignType.Left;
                    oCell.Style.VAlign = VAlignType.Top;
                    oCell.Style.WrapText = true;
                    oCell.MergeAcross = 6;
                    oPage1.Entries.SetCell(iLine, iCol++, oCell);
                    // The row is fixed at height 150, and the merged cell wraps the text from the
                    // top left.
                    oPage1.SetRowHeight(iLine, 150);
                
                    ExcelExporterXML oExporter = new ExcelExporterXML();
                    bool bError = false;
                    try {
                        // Both a negative result and an exception count as failure and show the
                        // error message; any other result shows the success message.
                        if (oExporter.Export(oDoc, sPath) >= 0) {
                            MBH.Information(cs20.S20276);
                        } else {
                            bError = true;
                        }
                    } catch (Exception oException) {
                        Log.LogException(oException);
                        bError = true;
                    }
                    if (bError == true) {
                        MBH.Error(cs20.S20344);
                    }
                }
            }
        }
        
        private void OnListReportPreviewClosed(object sender, FormClosedEventArgs e) {
            // The report is disposed and the field cleared, so the next report click does not call
            // ClosePreview on a disposed report.
            if (m_oListReport != null) {
                m_oListReport.Dispose();
                m_oListReport = null;
            }
        }
        
        // Propagate events to host
        private void OnStartProgressDisplay(string sMessage, string sDetails) {
            // Forwards the report's progress start to the host.
            m_oHost.StartProgressDisplay(sMessage, sDetails);
        }
        
        private void OnUpdateProgressDisplay(string sMessage, string sDetails, int iPercent) {
            // Forwards each progress update, with its percentage, to the host.
            m_oHost.UpdateProgressDisplay(sMessage, sDetails, iPercent);
        }
        
        private void OnFinishProgressDisplay(string sFinalMessage) {
            // Forwards the final progress message to the host.
            m_oHost.FinishProgressDisplay(sFinalMessage);
        }
        
        protected override void Dispose(bool disposing) {
            // Releases designer components only when disposing is true.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires all five checkboxes' CheckedChanged to OnOptionsChanged and
        /// the two buttons to their click handlers; the table starts with no project until the
        /// constructor assigns one.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVAnalysisQQSList));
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
            this.m_oTableQQS = new CYNOVIO.Controls.TableQQS();
            this.m_oLabelInterpretation = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_oMemoEditInterpretation = new CYNOVIO.Controls.CYNOVIO_Memo_WF();
            this.m_oPanelOptions.SuspendLayout();
            this.m_oGroupBoxFactors.SuspendLayout();
            this.m_oCheckBoxGE.Properties.BeginInit();
            this.m_oCheckBoxGP.Properties.BeginInit();
            this.m_oCheckBoxSK.Properties.BeginInit();
            this.m_oCheckBoxHK.Properties.BeginInit();
            this.m_oCheckBoxBK.Properties.BeginInit();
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
            // m_oTableQQS
            // 
            resources.ApplyResources(this.m_oTableQQS, "m_oTableQQS");
            this.m_oTableQQS.Name = "m_oTableQQS";
            this.m_oTableQQS.TabStop = false;
            this.m_oTableQQS.UseGradientBrush = false;
            this.m_oTableQQS.WorkingProject = null;
            // 
            // m_oLabelInterpretation
            // 
            resources.ApplyResources(this.m_oLabelInterpretation, "m_oLabelInterpretation");
            this.m_oLabelInterpretation.Name = "m_oLabelInterpretation";
            // 
            // m_oMemoEditInterpretation
            // 
            resources.ApplyResources(this.m_oMemoEditInterpretation, "m_oMemoEditInterpretation");
            this.m_oMemoEditInterpretation.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("m_oMemoEditInterpretation.Appearance.Font")));
            this.m_oMemoEditInterpretation.Appearance.Options.UseFont = true;
            fString1.Formatted = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\r\n\\viewki" +
                "nd4\\uc1\\pard\\fs17\\par\r\n}\r\n";
            this.m_oMemoEditInterpretation.FText = fString1;
            this.m_oMemoEditInterpretation.Name = "m_oMemoEditInterpretation";
            this.m_oMemoEditInterpretation.ToolTip = "$06.Diagramm.InterpretationTabelle";
            // 
            // DVAnalysisQQSList
            // 
            this.Controls.Add(this.m_oLabelInterpretation);
            this.Controls.Add(this.m_oMemoEditInterpretation);
            this.Controls.Add(this.m_oTableQQS);
            this.Controls.Add(this.m_oPanelOptions);
            this.Name = "DVAnalysisQQSList";
            resources.ApplyResources(this, "$this");
            this.m_oPanelOptions.ResumeLayout(false);
            this.m_oPanelOptions.PerformLayout();
            this.m_oGroupBoxFactors.ResumeLayout(false);
            this.m_oCheckBoxGE.Properties.EndInit();
            this.m_oCheckBoxGP.Properties.EndInit();
            this.m_oCheckBoxSK.Properties.EndInit();
            this.m_oCheckBoxHK.Properties.EndInit();
            this.m_oCheckBoxBK.Properties.EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
