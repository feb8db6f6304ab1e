/*
 * Hosts a chart whose plot is made invisible so that only an extra legend box shows, then sizes
 * the control to fit that legend. The constructor styles the chart, hides its series, axes, title
 * and built-in legend, and adds a placeholder legend with one sample entry. The first
 * AddLegendBoxEntry call replaces that placeholder with the box held in m_oLegendBox, and later
 * calls append entries colored by factor type. CalculateOptimalHeight is meant to run after the
 * entries are added. It renders the chart repeatedly to measure the legend, then settles the
 * control height and the legend's horizontal position.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using dotnetCHARTING.WinForms;

using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.ChartHelper;

namespace CYNOVIO.Charts
{
    /// <summary>
    /// Erstellt eine Legende für ein dotnetCHARTING-Chart.
    /// 
    /// ChartLegendBox.Template ändert das Aussehen der einzelnen Legendeneinträge.
    /// </summary>
    
    [System.Runtime.InteropServices.ComVisible(true)]
    public class ChartLegendBox : BaseChart
    {
        /// <summary>
        /// Null until the first AddLegendBoxEntry call creates it; CalculateOptimalHeight
        /// repositions it and relies on the entry flag to know it exists.
        /// </summary>
        private LegendBox m_oLegendBox;
        /// <summary>
        /// Set by AddLegendBoxEntry; while false, CalculateOptimalHeight removes all legend boxes
        /// and collapses the control to height 0.
        /// </summary>
        private bool m_bLegendEntryAdded;
        
        /// <summary>
        /// Read only when a legend box or entry is created, so a changed Template affects boxes
        /// created afterwards, not the sample box built in the constructor.
        /// </summary>
        string m_sTemplate = "%Icon %CustomToken";
        ElementMarkerType m_oIconType = ElementMarkerType.Box;

        private System.ComponentModel.IContainer components = null;

        public ChartLegendBox()
        {
            InitializeComponent();

            // Einstellungen vornehmen
            SetChartBasis(CYNOVIO_ChartType.QQSBarChart, "", "");
            MakeChartInvisible();
            
            CreateSampleLegendBox();
        }


        /// **************************************
        /// private methods
        /// ***************************************

        private void MakeChartInvisible()
        {
            // One transparent series with a single element of value 0 leaves nothing of the plot
            // visible, so only the extra legend boxes remain on screen.
            m_oChart.SeriesCollection.Add(new Series("", new Element[] { new Element("", 0d) }));
            m_oChart.SeriesCollection[0].DefaultElement.Color = Color.Transparent;

            // Legende und Titel des Chart invisible machen
            m_oChart.LegendBox.Visible = false;
            m_oChart.TitleBox.Visible = false;

            m_oChart.ChartArea.ClearColors();
            m_oChart.ChartArea.XAxis.ClearValues = true;
            m_oChart.ChartArea.YAxis.ClearValues = true;

            m_oChart.ChartArea.XAxis.Line.Color = Color.Transparent;
            m_oChart.ChartArea.YAxis.Line.Color = Color.Transparent;

        }

        private void CreateSampleLegendBox()
        {
            LegendBox oLegendBox = GetLegendBox();
            oLegendBox.Template = this.Template;
            oLegendBox.Position = new Point(0, 0);

            // Beispieleintrag anlegen
            LegendEntry oLegendEntry = new LegendEntry("Entry 1", "No Value", new Background(Color.Orange));
			oLegendEntry.SeriesType = SeriesType.Line;
			oLegendEntry.Marker.Type = this.IconType;
            oLegendEntry.CustomAttributes.Add("customToken", "customString");
            oLegendBox.ExtraEntries.Add(oLegendEntry);

            m_oChart.ExtraLegendBoxes.Add(oLegendBox);

        }

        /// <summary>
        /// Fügt einen Eintrag der Legende hinzu.
        /// </summary>
        /// <param name="sName">Eintragsname</param>
        /// <param name="sValue">Eintragswert</param>
        /// <param name="eFactorType">FactorType ist entscheidend für die Farbe.</param>
        public void AddLegendBoxEntry(string sName, string sValue, FactorType eFactorType)
        {
            LegendEntry oLegendEntry = new LegendEntry();
            oLegendEntry.SeriesType = SeriesType.Line;
            oLegendEntry.Marker.Type = this.IconType;
            // Factor types not listed here keep the marker's default color.
            switch (eFactorType)
            {
                case FactorType.GP:
                    oLegendEntry.Marker.Color = Config.Colors.GP;
                    break;
                case FactorType.GE:
                    oLegendEntry.Marker.Color = Config.Colors.GE;
                    break;
                case FactorType.HK:
                    oLegendEntry.Marker.Color = Config.Colors.HK;
                    break;
                case FactorType.SK:
                    oLegendEntry.Marker.Color = Config.Colors.SK;
                    break;
                case FactorType.BK:
                    oLegendEntry.Marker.Color = Config.Colors.BK;
                    break;
            }

            // Example: name "GP" with value "12" yields "GP (12)"; a null or empty value leaves
            // just the name.
            string sToken = sName;
            if (!String.IsNullOrEmpty(sValue))
            {
                sToken += " (" + sValue + ")";
            }
            oLegendEntry.CustomAttributes.Add("customToken", sToken);
            
            if (m_oLegendBox == null)
            {
                // Clearing here removes the sample box from the constructor, so it never shows
                // beside real entries.
                m_oChart.ExtraLegendBoxes.Clear();
                m_oLegendBox = GetLegendBox();
                m_oLegendBox.Template = this.Template;
                m_oLegendBox.Position = new Point(0, 1);

                m_oChart.ExtraLegendBoxes.Add(m_oLegendBox);
            }
            m_oLegendBox.ExtraEntries.Add(oLegendEntry);
            m_bLegendEntryAdded = true;
        }

        public string Template
        {
            get { return m_sTemplate; }
            set { m_sTemplate = value; }
        }
        public ElementMarkerType IconType
        {
            get { return m_oIconType; }
            set { m_oIconType = value; }
        }

        public void CalculateOptimalHeight()
        {
            int iFittedHeight = 0;
            int? iFirstGap = null;
            if (m_bLegendEntryAdded && m_oChart.ExtraLegendBoxes.Count > 0)
            {
                // Loops until the rendered legend is narrower than the control, growing the height
                // by 15 each pass; it also stops once the added height exceeds the legend height,
                // since the legend can then no longer wrap into a narrower layout.
                while (iFittedHeight == 0)
                {
                    // Rendering and discarding a bitmap makes the chart lay out the legend, so
                    // GetRectangle below reports its current size.
                    m_oChart.GetChartBitmap().Dispose();
                    Rectangle oRect = m_oChart.ExtraLegendBoxes[0].GetRectangle();
                    // Example: a control height of 40 with a 30-high legend that is still too wide
                    // records a first gap of 10 and grows to 55. At a height of 85, 85 - 30 = 55
                    // exceeds 10 + 30, so the loop stops.
                    if (oRect.Width < this.Width
                        || (iFirstGap.HasValue && this.Height - oRect.Height > iFirstGap.Value + oRect.Height))
                    {
                        iFittedHeight = oRect.Height;
                        // The legend is centered horizontally, and the control keeps 10 pixels
                        // beyond the legend's height.
                        this.Height = oRect.Height + 10;
                        m_oLegendBox.Position = new Point((this.Width - oRect.Width) / 2, 1);
                    }
                    else
                    {
                        if (!iFirstGap.HasValue)
                        {
                            iFirstGap = this.Height - oRect.Height;
                        }
                        this.Height = this.Height + 15;
                    }
                }
            }
            else
            {
                m_oChart.ExtraLegendBoxes.Clear();
                this.Height = 0;
            }
        }

        /// <summary>
        /// Disposes the designer components, then lets the base class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            dotnetCHARTING.WinForms.BoxHeaderOptions boxHeaderOptions1 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
            dotnetCHARTING.WinForms.BoxHeaderOptions boxHeaderOptions2 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
            ((System.ComponentModel.ISupportInitialize)(this.m_oChart)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oChart
            // 
            this.m_oChart.Background.Color = System.Drawing.Color.White;
            this.m_oChart.ChartArea.Background.Color = System.Drawing.Color.FromArgb(232, 235, 238);
            this.m_oChart.ChartArea.CornerTopLeft = dotnetCHARTING.WinForms.BoxCorner.Square;
            this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Line.Color = System.Drawing.Color.FromArgb(93, 28, 59);
            this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Visible = true;
            this.m_oChart.ChartArea.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
            this.m_oChart.ChartArea.InteriorLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.Label.Font = new System.Drawing.Font("Tahoma", 8F);
            this.m_oChart.ChartArea.LegendBox.Background.Color = System.Drawing.Color.FromArgb(255, 255, 219);
            this.m_oChart.ChartArea.LegendBox.CornerBottomRight = dotnetCHARTING.WinForms.BoxCorner.Cut;
            this.m_oChart.ChartArea.LegendBox.DefaultEntry.DividerLine.Color = System.Drawing.Color.Empty;
            boxHeaderOptions1.Background.Color = System.Drawing.Color.White;
            boxHeaderOptions1.Label.Alignment = System.Drawing.StringAlignment.Center;
            boxHeaderOptions1.Line.Color = System.Drawing.Color.Gray;
            boxHeaderOptions1.Shadow.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.LegendBox.Header = boxHeaderOptions1;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.DividerLine.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Name = "Name";
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.SortOrder = -1;
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Value = "Value";
            this.m_oChart.ChartArea.LegendBox.HeaderEntry.Visible = false;
            this.m_oChart.ChartArea.LegendBox.InteriorLine.Color = System.Drawing.Color.FromArgb(70, 128, 128, 128);
            this.m_oChart.ChartArea.LegendBox.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.LegendBox.Padding = 4;
            this.m_oChart.ChartArea.LegendBox.Position = dotnetCHARTING.WinForms.LegendBoxPosition.Top;
            this.m_oChart.ChartArea.LegendBox.Visible = true;
            this.m_oChart.ChartArea.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.Shadow.Depth = 0;
            this.m_oChart.ChartArea.Shadow.Visible = false;
            this.m_oChart.ChartArea.StartDateOfYear = new System.DateTime(0L);
            this.m_oChart.ChartArea.TitleBox.Background.Color = System.Drawing.Color.FromArgb(255, 255, 219);
            boxHeaderOptions2.Background.Color = System.Drawing.Color.White;
            boxHeaderOptions2.Label.Alignment = System.Drawing.StringAlignment.Center;
            boxHeaderOptions2.Line.Color = System.Drawing.Color.Gray;
            boxHeaderOptions2.Shadow.Color = System.Drawing.Color.Transparent;
            this.m_oChart.ChartArea.TitleBox.Header = boxHeaderOptions2;
            this.m_oChart.ChartArea.TitleBox.InteriorLine.Color = System.Drawing.Color.FromArgb(70, 128, 128, 128);
            this.m_oChart.ChartArea.TitleBox.Label.Color = System.Drawing.Color.FromArgb(97, 45, 38);
            this.m_oChart.ChartArea.TitleBox.Label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.m_oChart.ChartArea.TitleBox.Label.LineAlignment = System.Drawing.StringAlignment.Center;
            this.m_oChart.ChartArea.TitleBox.Line.Color = System.Drawing.Color.Gray;
            this.m_oChart.ChartArea.TitleBox.Visible = true;
            this.m_oChart.ChartArea.XAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.XAxis.DefaultTick.Line.Length = 3;
            this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Start = new System.DateTime(0L);
            this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Day;
            this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Start = new System.DateTime(0L);
            this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Days;
            this.m_oChart.ChartArea.XAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
            this.m_oChart.ChartArea.XAxis.ZeroTick.Line.Length = 3;
            this.m_oChart.ChartArea.YAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
            this.m_oChart.ChartArea.YAxis.DefaultTick.Line.Length = 3;
            this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Start = new System.DateTime(0L);
            this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Days;
            this.m_oChart.ChartArea.YAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
            this.m_oChart.ChartArea.YAxis.ZeroTick.Line.Length = 3;
            this.m_oChart.DefaultElement.DefaultSubValue.Visible = true;
            this.m_oChart.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
            this.m_oChart.DefaultShadow.Visible = false;
            this.m_oChart.NoDataLabel.Text = "Keine Daten zum Anzeigen vorhanden";
            this.m_oChart.ToolTipTemplate = "";
            // 
            // ChartLegendBox
            // 
            this.Name = "ChartLegendBox";
            ((System.ComponentModel.ISupportInitialize)(this.m_oChart)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
