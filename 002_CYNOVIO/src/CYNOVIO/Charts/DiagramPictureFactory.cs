/*
 * Turns a project's data into a rendered chart image, either returned in memory as a JPEG stream
 * or written to a file in a requested format. Both public GenerateDiagram overloads parse the
 * diagram ID into a CYNOVIO_ChartType and hand it, with the parameter collection, to
 * CreateExportChart. They then pull a bitmap or stream from the returned dotnetCHARTING Chart.
 * CreateExportChart builds the matching BaseChart subclass, applies settings for that type and
 * then settings shared by all types, and asks the BaseChart to produce its Chart. The in-memory
 * path passes bExport false, which enlarges requested sizes by 1.5, while the file path passes
 * true and keeps them; GetChartingImageFormat stands apart and only maps System.Drawing image
 * formats onto the charting library's enum.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;

using CYNOVIO.ChartHelper;
using CYNOVIO.Data;

using dotnetCHARTING.WinForms;

namespace CYNOVIO.Charts
{
    /// <summary>
    /// Exposed to COM, so COM clients create it through the implicit parameterless constructor; the
    /// class holds no fields, so no state is shared between calls.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class DiagramPictureFactory
    {
        /// <summary>
        /// Renders the chart named by sDiagramID as a JPEG into a new MemoryStream. Returns null
        /// when the ID is null, when it parses to Unknown, when no chart or image comes back, or
        /// when any step throws; exceptions are logged, not rethrown. The stream's position is left
        /// where Image.Save stopped writing, so a caller must seek to 0 before reading it. Sizes
        /// given in aParams are scaled by 1.5 because bExport is false here.
        /// </summary>
        public MemoryStream GenerateDiagram(CYNOVIO.Data.Project oProject, string sDiagramID, NameValueCollection aParams)
        {
            MemoryStream oReturn = null;

            if (sDiagramID != null)
            {
                try
                {
                    // Unknown is passed as the fallback, so an unparsable ID lands on Unknown and
                    // skips all chart work, leaving the result null.
                    CYNOVIO_ChartType eChartType = Convert1.StringToEnum<CYNOVIO_ChartType>(sDiagramID, CYNOVIO_ChartType.Unknown);
                    if (eChartType != CYNOVIO_ChartType.Unknown)
                    {
                        // false selects the on-screen size path in CreateExportChart, where a
                        // requested 400 x 300 becomes 600 x 450.
                        Chart oChart = this.CreateExportChart(oProject, eChartType, aParams, false);

                        if (oChart != null)
                        {
                            Image oImage = oChart.GetChartBitmap();
                            
                            if (oImage != null)
                            {
                                oReturn = new MemoryStream();
                                // The stream is created only once a bitmap exists, so a null image
                                // leaves oReturn null.
                                oImage.Save(oReturn, System.Drawing.Imaging.ImageFormat.Jpeg);
                            }
                            oImage.Dispose();
                        }
                        oChart.Dispose();
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, including one from bitmap creation or saving, is logged and
                    // turns the result into null, discarding a partly written stream.
                    WELVAVEX.Configuration.Log.LogException(ex);
                    oReturn = null;
                }
            }
            return oReturn;
        }

        /// <summary>
        /// Writes the chart to the file named by sFileName and reports an integer status, with
        /// message text in rsErr. 0 means success; -1 covers a null ID, an unknown type, a null
        /// chart and exceptions outside the save step; -2 means no bitmap was produced; -3 means
        /// the save failed or threw. Every non-zero path prefixes cs10.S10447 to the message and
        /// logs it. The Chart is disposed in the finally block whatever the outcome.
        /// </summary>
        public int GenerateDiagram(CYNOVIO.Data.Project oProject, string sDiagramID, NameValueCollection aParams, string sFileName, ref string rsErr)
        {
            Chart oChart = null;
            Bitmap oBitmap = null;
            // nReturn starts at 0, so any path that sets no error code reports success.
            int nReturn = 0;

            // rsErr is cleared first, so a caller reusing the variable sees no text from an
            // earlier call when this one succeeds.
            rsErr = "";

            if (sDiagramID != null)
            {
                try
                {
                    CYNOVIO_ChartType eChartType = Convert1.StringToEnum<CYNOVIO_ChartType>(sDiagramID, CYNOVIO_ChartType.Unknown);
                    if (eChartType != CYNOVIO_ChartType.Unknown)
                    {
                        // true keeps the requested Width and Height unscaled, apart from rounding,
                        // for file output.
                        oChart = this.CreateExportChart(oProject, eChartType, aParams, true);

                        if (oChart != null)
                        {
                            // aParams is indexed directly here, so a null collection throws and
                            // ends in the outer catch with -1. A missing or unparsable ImageFormat
                            // falls back to BMP.
                            ImageFormat oImageFormat = Convert1.StringToEnum<ImageFormat>(aParams["ImageFormat"], ImageFormat.BMP);
                            oChart.ImageFormat = oImageFormat;
                            // The path is split: the directory goes to TempDirectory and the base
                            // name without extension goes to the file manager, so the extension
                            // written in sFileName is not used here.
                            oChart.TempDirectory = Path.GetDirectoryName(sFileName);
                            oChart.FileManager.FileName = Path.GetFileNameWithoutExtension(sFileName);

                            // Raster formats go through a bitmap whose resolution can be set; SVG
                            // and PDF are written from the chart's stream instead.
                            switch (oImageFormat)
                            {
                                case ImageFormat.PNG32:
                                case ImageFormat.JPEG:
                                case ImageFormat.BMP:
                                case ImageFormat.TIFF:
                                    try
                                    {
                                        // Quality is fixed at 100 before the bitmap is generated,
                                        // for every raster format in this group.
                                        oChart.FileManager.FileQuality = 100;

                                        oBitmap = oChart.GetChartBitmap();
                                        if (oBitmap != null)
                                        {
                                            // The configured export resolution is written into the
                                            // bitmap as both horizontal and vertical DPI, so a
                                            // setting of 300 gives 300 x 300.
                                            float fRes = WELVAVEX.Configuration.Config.Charts.ExportResolution;
                                            oBitmap.SetResolution(fRes, fRes);
                                            try
                                            {
                                                // A null or empty string from SaveImage is treated
                                                // as failure; the returned text is otherwise not
                                                // inspected.
                                                if (string.IsNullOrEmpty(oChart.FileManager.SaveImage(oBitmap, true)))
                                                {
                                                    nReturn = -3;
                                                    rsErr = cs10.S10447 + "Problem while saving";

                                                    WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                // Exceptions thrown by SaveImage are caught here, so
                                                // they yield -3 rather than the -1 of the enclosing
                                                // catch.
                                                nReturn = -3;
                                                rsErr = cs10.S10447 + ex.Message;
                                                WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                                            }
                                        }
                                        else
                                        {
                                            nReturn = -2;
                                            rsErr = cs10.S10447 + "Bitmap is Null";
                                            WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions from bitmap creation or SetResolution land
                                        // here with -1; the finally below still disposes the
                                        // bitmap.
                                        nReturn = -1;
                                        rsErr = cs10.S10447 + ex.Message;
                                        WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                                    }
                                    finally
                                    {
                                        // The bitmap is disposed and cleared on every path through
                                        // this case, so no image handle outlives the case.
                                        if(oBitmap != null)
                                        {
                                            oBitmap.Dispose();
                                            oBitmap = null;
                                        }
                                    }
                                break;
                                case ImageFormat.SVG:
                                case ImageFormat.PDF:
                                    // These formats skip the quality and resolution steps; nReturn
                                    // stays 0 unless an exception reaches the outer catch.
                                    Stream oStream = oChart.GetChartStream();
                                    oChart.FileManager.SaveImage(oStream, true);
                                break;
                            }
                        }
                        else
                        {
                            // Reached when CreateExportChart returns null, which it does when
                            // creation fails and after any exception it caught and logged.
                            nReturn = -1;
                            rsErr = cs10.S10447 + "Diagram is Null";
                            WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                        }
                    }
                    else
                    {
                        nReturn = -1;
                        rsErr = cs10.S10447 + "DiagramType Unknown";
                        WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                    }
                }
                catch (Exception ex)
                {
                    nReturn = -1;
                    rsErr = cs10.S10447 + ex.Message;
                    WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
                }
                finally
                {
                    // Runs whether the export succeeded or not, so the chart and its resources are
                    // released once per call.
                    if (oChart != null)
                    {
                        oChart.Dispose();
                        oChart = null;
                    }
                }
            }
            else
            {
                // Without an ID, no parsing or chart creation happens and no chart exists to
                // dispose.
                nReturn = -1;
                rsErr = cs10.S10447 + "DiagramID is Null";
                WELVAVEX.Configuration.Log.LogMessage(rsErr, true);
            }

            return nReturn;
        }

        /// <summary>
        /// Builds the BaseChart subclass for eChartType, applies settings specific to that type and
        /// then the settings all types share, and calls CreateChart. Returns the library Chart on
        /// success, and null on creation failure, on Unknown, or on any exception, which is logged.
        /// A null aParams selects fixed defaults in each section. bExport only affects how a
        /// requested Width and Height are scaled.
        /// </summary>
        private Chart CreateExportChart(Project oProject, CYNOVIO_ChartType eChartType, NameValueCollection aParams, bool bExport)
        {
            Chart oReturn = null;
            BaseChart oBaseChart = null; 

            try
            {
                // A chart type with no case here leaves oBaseChart null; the assignment after the
                // switch then throws into the catch, and null is returned.
                switch (eChartType)
                {
                    case CYNOVIO_ChartType.PotentialChart:
                        // This type reads aParams through the null-conditional operator, so a null
                        // collection hands Convert1 a null string for each key instead of
                        // throwing. The fallbacks given are an automatic range, X from 0 to 120
                        // and Y from 0 to 100.
                        oBaseChart = new PotentialChart();

                        ((PotentialChart)oBaseChart).AxisRange = Convert1.StringToEnum<AxisRange>(aParams?["AxisRange"], AxisRange.Automatic);
                        ((PotentialChart)oBaseChart).XAxisMinValue = Convert1.StringToValue<double>(aParams?["XAxisMinValue"], 0);
                        ((PotentialChart)oBaseChart).XAxisMaxValue = Convert1.StringToValue<double>(aParams?["XAxisMaxValue"], 120);
                        ((PotentialChart)oBaseChart).YAxisMinValue = Convert1.StringToValue<double>(aParams?["YAxisMinValue"], 0);
                        ((PotentialChart)oBaseChart).YAxisMaxValue = Convert1.StringToValue<double>(aParams?["YAxisMaxValue"], 100);

                        break;
                    case CYNOVIO_ChartType.PotentialPortfolioChart:
                        oBaseChart = new PotentialPortfolioChart();
                        // Without parameters, the portfolio chart gets the same values as the
                        // parse fallbacks: no bubble dimension, an automatic range, X from 0 to
                        // 120, Y from 0 to 100 and weights of 1.0.
                        if (aParams != null)
                        {
                            ((PotentialPortfolioChart)oBaseChart).BubbleDimension = Convert1.StringToEnum<QQSDimension>(aParams["Dimension"], QQSDimension.None);
                            ((PotentialPortfolioChart)oBaseChart).AxisRange = Convert1.StringToEnum<AxisRange>(aParams["AxisRange"], AxisRange.Automatic);
                            ((PotentialPortfolioChart)oBaseChart).XAxisMinValue = Convert1.StringToValue<double>(aParams["XAxisMinValue"], 0);
                            ((PotentialPortfolioChart)oBaseChart).XAxisMaxValue = Convert1.StringToValue<double>(aParams["XAxisMaxValue"], 120);
                            ((PotentialPortfolioChart)oBaseChart).YAxisMinValue = Convert1.StringToValue<double>(aParams["YAxisMinValue"], 0);
                            ((PotentialPortfolioChart)oBaseChart).YAxisMaxValue = Convert1.StringToValue<double>(aParams["YAxisMaxValue"], 100);
                            ((PotentialPortfolioChart)oBaseChart).WeightingQn = Convert1.StringToValue<double>(aParams["WeightingQn"], 1.0);
                            ((PotentialPortfolioChart)oBaseChart).WeightingQl = Convert1.StringToValue<double>(aParams["WeightingQl"], 1.0);
                            ((PotentialPortfolioChart)oBaseChart).WeightingSy = Convert1.StringToValue<double>(aParams["WeightingSy"], 1.0);
                        }
                        else
                        {
                            ((PotentialPortfolioChart)oBaseChart).BubbleDimension = QQSDimension.None;
                            ((PotentialPortfolioChart)oBaseChart).AxisRange = AxisRange.Automatic;
                            ((PotentialPortfolioChart)oBaseChart).XAxisMinValue = 0;
                            ((PotentialPortfolioChart)oBaseChart).XAxisMaxValue = 120;
                            ((PotentialPortfolioChart)oBaseChart).YAxisMinValue = 0;
                            ((PotentialPortfolioChart)oBaseChart).YAxisMaxValue = 100;
                            ((PotentialPortfolioChart)oBaseChart).WeightingQn = 1.0;
                            ((PotentialPortfolioChart)oBaseChart).WeightingQl = 1.0;
                            ((PotentialPortfolioChart)oBaseChart).WeightingSy = 1.0;
                        }
                        break;
                    case CYNOVIO_ChartType.QQSBarChart:
                        oBaseChart = new QQSBarChart();
                        // Without parameters the filter is HK, which matches the common block
                        // below; that block turns on only the HK flag for this type.
                        if (aParams != null)
                        {
                            FactorType ft = Convert1.StringToEnum<FactorType>(aParams["FactorType"], FactorType.HK);
                            // The bar chart filters on a single factor type. When several bits are
                            // set, the first match in this order wins: HK, SK, BK, GP, GE. If no
                            // bit matches, the chart keeps its own
                            // default filter.
                            if((ft & FactorType.HK) != 0)
                                ((QQSBarChart)oBaseChart).FilterFactorType = FactorType.HK; 
                            else if((ft & FactorType.SK) != 0)
                                ((QQSBarChart)oBaseChart).FilterFactorType = FactorType.SK; 
                            else if((ft & FactorType.BK) != 0)
                                ((QQSBarChart)oBaseChart).FilterFactorType = FactorType.BK; 
                            else if((ft & FactorType.GP) != 0)
                                ((QQSBarChart)oBaseChart).FilterFactorType = FactorType.GP;
                            else if ((ft & FactorType.GE) != 0)
                                ((QQSBarChart)oBaseChart).FilterFactorType = FactorType.GE;
                        }
                        else
                        {
                            ((QQSBarChart)oBaseChart).FilterFactorType = FactorType.HK;
                        }
                        break;
                    case CYNOVIO_ChartType.QQSPortfolioChart:
                        oBaseChart = new QQSPortfolioChart();
                        // Without parameters, the portfolio chart uses the Systematics layout and
                        // no previous period, and puts both axes at 0 to 120.
                        if (aParams != null)
                        {
                            QQSDimension dim;
                            // None is mapped to Systematics, as is an unparsable value through the
                            // fallback, so the chart gets one of the three layouts below.
                            dim = Convert1.StringToEnum<QQSDimension>(aParams["Dimension"], QQSDimension.Systematics);
                            if(dim == QQSDimension.None)
                                dim = QQSDimension.Systematics;
                            // The chosen dimension becomes the bubble size and the other two go on
                            // the axes; for example, Quantity gives X Quality, Y Systematics and
                            // bubble Quantity. A value outside these three cases leaves the three
                            // dimension properties unassigned here.
                            switch (dim)
                            {
                                case QQSDimension.Quality:
                                    ((QQSPortfolioChart)oBaseChart).XDimension = QQSDimension.Quantity;
                                    ((QQSPortfolioChart)oBaseChart).YDimension = QQSDimension.Systematics;
                                    ((QQSPortfolioChart)oBaseChart).BubbleDimension = QQSDimension.Quality;
                                break;
                                case QQSDimension.Quantity:
                                    ((QQSPortfolioChart)oBaseChart).XDimension = QQSDimension.Quality;
                                    ((QQSPortfolioChart)oBaseChart).YDimension = QQSDimension.Systematics;
                                    ((QQSPortfolioChart)oBaseChart).BubbleDimension = QQSDimension.Quantity;
                                break;
                                case QQSDimension.Systematics:
                                    ((QQSPortfolioChart)oBaseChart).XDimension = QQSDimension.Quality;
                                    ((QQSPortfolioChart)oBaseChart).YDimension = QQSDimension.Quantity;
                                    ((QQSPortfolioChart)oBaseChart).BubbleDimension = QQSDimension.Systematics;
                                break;
                            }

                            // -1 is both the parse fallback and the marker for no comparison,
                            // which writes "none" as the previous period ID. An index that
                            // FindByIndex cannot resolve leaves PreviousPeriodID unassigned.
                            int nPreviousPeriodIdx = Convert1.StringToValue<int>(aParams["PreviousPeriodIdx"], -1); 
                            if (nPreviousPeriodIdx != -1)
                            {
                                Period oPreviousPeriod = oProject.Periods.FindByIndex(nPreviousPeriodIdx);
                                if (oPreviousPeriod != null)
                                    ((QQSPortfolioChart)oBaseChart).PreviousPeriodID = oPreviousPeriod.ID;
                            }
                            else
                            {
                                ((QQSPortfolioChart)oBaseChart).PreviousPeriodID = "none";
                            }

                            ((QQSPortfolioChart)oBaseChart).AxisRange = Convert1.StringToEnum<AxisRange>(aParams["AxisRange"], AxisRange.Automatic);
                            ((QQSPortfolioChart)oBaseChart).XAxisMinValue = Convert1.StringToValue<double>(aParams["XAxisMinValue"], 0);
                            ((QQSPortfolioChart)oBaseChart).XAxisMaxValue = Convert1.StringToValue<double>(aParams["XAxisMaxValue"], 120);
                            ((QQSPortfolioChart)oBaseChart).YAxisMinValue = Convert1.StringToValue<double>(aParams["YAxisMinValue"], 0);
                            ((QQSPortfolioChart)oBaseChart).YAxisMaxValue = Convert1.StringToValue<double>(aParams["YAxisMaxValue"], 120);
                        }
                        else
                        {
                            ((QQSPortfolioChart)oBaseChart).XDimension = QQSDimension.Quality;
                            ((QQSPortfolioChart)oBaseChart).YDimension = QQSDimension.Quantity;
                            ((QQSPortfolioChart)oBaseChart).BubbleDimension = QQSDimension.Systematics;
                            ((QQSPortfolioChart)oBaseChart).PreviousPeriodID = "none";
                            ((QQSPortfolioChart)oBaseChart).AxisRange = AxisRange.Automatic;
                            ((QQSPortfolioChart)oBaseChart).XAxisMinValue = 0;
                            ((QQSPortfolioChart)oBaseChart).XAxisMaxValue = 120;
                            ((QQSPortfolioChart)oBaseChart).YAxisMinValue = 0;
                            ((QQSPortfolioChart)oBaseChart).YAxisMaxValue = 120;
                        }

                    break;
                    case CYNOVIO_ChartType.QQSProfileChart:
                        oBaseChart = new QQSProfileChart();
                        if (aParams != null)
                        {
                            // As for the portfolio chart, None and unparsable values both end at
                            // Systematics.
                            QQSDimension dim = Convert1.StringToEnum<QQSDimension>(aParams["Dimension"], QQSDimension.Systematics);
                            if(dim == QQSDimension.None)dim = QQSDimension.Systematics;
                            ((QQSProfileChart)oBaseChart).QQSDimension = dim;
                        
                        }
                        else
                        {
                            ((QQSProfileChart)oBaseChart).QQSDimension = QQSDimension.Systematics;
                        }
                    break;
                    case CYNOVIO_ChartType.TimeLineChart:
                        oBaseChart = new TimeLineChart();
                        if (aParams != null)
                        {
                            ((TimeLineChart)oBaseChart).TimeLineFilter = Convert1.StringToEnum<TimeLineFilter>(aParams["TimeLineFilter"], TimeLineFilter.Unknown);

                            // Only the Factor and FactorType filters read further parameters;
                            // Unknown, the fallback, leaves Factor and FactorType unassigned here.
                            switch (((TimeLineChart)oBaseChart).TimeLineFilter)
                                {
                                    case TimeLineFilter.Factor:
                                        string sLogicalID = null; 
                                        // Only the text before the first '+' is used as the
                                        // logical ID, so "A7+2" looks up "A7". Without the
                                        // parameter, FindByLogicalID is called with null.
                                        string sFactor = Convert1.StringToValue<string>(aParams["Factor"], null);
                                        if(sFactor != null)
                                        {
                                            sLogicalID = sFactor.Split('+')[0];   
                                        }
                                        ((TimeLineChart)oBaseChart).Factor = oProject.Factors.FindByLogicalID(sLogicalID);
                                        
                                    break;
                                    case TimeLineFilter.FactorType:
                                        FactorType ft = Convert1.StringToEnum<FactorType>(aParams["FactorType"], FactorType.ALL);
                                        // The same single-type priority applies as for the bar
                                        // chart. FactorType.ALL, the default, resolves to whichever of
                                        // its bits comes first in this order.
                                        if((ft & FactorType.HK) != 0)
                                            ((TimeLineChart)oBaseChart).FactorType = FactorType.HK; 
                                        else if((ft & FactorType.SK) != 0)
                                            ((TimeLineChart)oBaseChart).FactorType = FactorType.SK; 
                                        else if((ft & FactorType.BK) != 0)
                                            ((TimeLineChart)oBaseChart).FactorType = FactorType.BK; 
                                        else if((ft & FactorType.GP) != 0)
                                            ((TimeLineChart)oBaseChart).FactorType = FactorType.GP;
                                        else if((ft & FactorType.GE) != 0)
                                            ((TimeLineChart)oBaseChart).FactorType = FactorType.GE;

                                        break;
                                }

                            // oPeriod is reused for the From and To lookups; each lookup result is
                            // checked on its own before its ID is copied.
                            Period oPeriod = null;

                            // Without FromPeriodIdx, the timeline starts at the period with index
                            // 0.
                            int nFromPeriodIdx = Convert1.StringToValue<int>(aParams["FromPeriodIdx"], -1);
                            if (nFromPeriodIdx != -1)
                            {
                                oPeriod = oProject.Periods.FindByIndex(nFromPeriodIdx);
                            }
                            else
                            {
                                oPeriod = oProject.Periods.FindByIndex(0);
                            }

                            if (oPeriod != null)
                                ((TimeLineChart)oBaseChart).FromPeriodID = oPeriod.ID;

                            // Without ToPeriodIdx, the end is the index Count - 1, for example 4
                            // for a project with five periods. When FindByIndex returns null,
                            // ToPeriodID is left unassigned.
                            int nToPeriodIdx = Convert1.StringToValue<int>(aParams["ToPeriodIdx"], -1);
                            if (nToPeriodIdx != -1)
                            {
                                oPeriod = oProject.Periods.FindByIndex(nToPeriodIdx);
                            }
                            else
                            {
                                oPeriod = oProject.Periods.FindByIndex(oProject.Periods.Count - 1);
                            }

                            if (oPeriod != null)
                                ((TimeLineChart)oBaseChart).ToPeriodID = oPeriod.ID;

                            ((TimeLineChart)oBaseChart).AxisRange = Convert1.StringToEnum<AxisRange>(aParams["AxisRange"], AxisRange.Automatic);
                            ((TimeLineChart)oBaseChart).YAxisMinValue = Convert1.StringToValue<double>(aParams["YAxisMinValue"], 0);
                            ((TimeLineChart)oBaseChart).YAxisMaxValue = Convert1.StringToValue<double>(aParams["YAxisMaxValue"], 120);
                            ((TimeLineChart)oBaseChart).ElementMarker = Convert1.StringToValue<bool>(aParams["ElementMarker"], true);
                        }
                        else
                        {
                            ((TimeLineChart)oBaseChart).TimeLineFilter = TimeLineFilter.Unknown;
                            ((TimeLineChart)oBaseChart).Factor = null;
                            ((TimeLineChart)oBaseChart).FactorType = FactorType.ALL;
                            ((TimeLineChart)oBaseChart).FromPeriodID = null;
                            ((TimeLineChart)oBaseChart).ToPeriodID = null;
                            ((TimeLineChart)oBaseChart).AxisRange = AxisRange.Automatic;
                            ((TimeLineChart)oBaseChart).YAxisMinValue = 0;
                            ((TimeLineChart)oBaseChart).YAxisMaxValue = 120;
                            ((TimeLineChart)oBaseChart).ElementMarker = true;
                        }
                    break;
                    case CYNOVIO_ChartType.SensitivityChart:
                        oBaseChart = new SensitivityChart();
                        // Sensitivity axes fall back to a range of 0 to 1, unlike the 0 to 100 or
                        // 0 to 120 of the other charts, and ShowAxisRange falls back to off.
                        if (aParams != null)
                        {
                            ((SensitivityChart)oBaseChart).BubbleDimension = Convert1.StringToEnum<QQSDimension>(aParams["Dimension"], QQSDimension.None);
                            ((SensitivityChart)oBaseChart).ShowAxisRange = Convert1.StringToValue<bool>(aParams["ShowAxisRange"], false);
                            ((SensitivityChart)oBaseChart).AxisRange = Convert1.StringToEnum<AxisRange>(aParams["AxisRange"], AxisRange.Automatic);
                            ((SensitivityChart)oBaseChart).XAxisMinValue = Convert1.StringToValue<double>(aParams["XAxisMinValue"], 0.0);
                            ((SensitivityChart)oBaseChart).XAxisMaxValue = Convert1.StringToValue<double>(aParams["XAxisMaxValue"], 1.0);
                            ((SensitivityChart)oBaseChart).YAxisMinValue = Convert1.StringToValue<double>(aParams["YAxisMinValue"], 0.0);
                            ((SensitivityChart)oBaseChart).YAxisMaxValue = Convert1.StringToValue<double>(aParams["YAxisMaxValue"], 1.0);
                        }
                        else
                        {
                            ((SensitivityChart)oBaseChart).BubbleDimension = QQSDimension.None;
                            ((SensitivityChart)oBaseChart).ShowAxisRange = false;
                            ((SensitivityChart)oBaseChart).AxisRange = AxisRange.Automatic;
                            ((SensitivityChart)oBaseChart).XAxisMinValue = 0;
                            ((SensitivityChart)oBaseChart).XAxisMaxValue = 1;
                            ((SensitivityChart)oBaseChart).YAxisMinValue = 0;
                            ((SensitivityChart)oBaseChart).YAxisMaxValue = 1;
                        }
                        break;
                    case CYNOVIO_ChartType.Unknown:
                        // Unknown returns null before any chart object exists, so the caller gets
                        // nothing to dispose.
                        return oReturn;
                }

                // From here the settings apply to every chart type: the project, a white
                // background, no tooltips and header and legend colors from configuration are set
                // before the values taken from parameters.
                oBaseChart.WorkingProject = oProject;
                oBaseChart.ChartBackColor = Color.White;
                oBaseChart.ChartToolTipMode = ChartToolTipMode.None;
                oBaseChart.CalculateLegendBoxHeight = false;
                oBaseChart.ChartHeaderBackColor = WELVAVEX.Configuration.Config.Colors.ChartsHeaderBackColor;
                oBaseChart.ChartHeaderForeColor = WELVAVEX.Configuration.Config.Colors.ChartsHeaderForeColor;
                oBaseChart.ChartLegendBackColor = WELVAVEX.Configuration.Config.Colors.ChartsLegendBackColor;

                // Each common parameter below is read with its own fallback, so a missing key
                // still yields a complete configuration.
                if (aParams != null)
                {
                    // Period
                    int nPeriodIdx = Convert1.StringToValue<int>(aParams["PeriodIdx"], -1);
                    // A non-negative index goes straight to the Periods indexer; -1, the fallback,
                    // picks the last period instead.
                    if (nPeriodIdx > -1)
                    {
                        oBaseChart.Period = (Period)oProject.Periods[nPeriodIdx];
                    }
                    else
                    {
                        oBaseChart.Period = oProject.Periods.Last();
                    }

                    // FactorType
                    FactorType eFactorType = Convert1.StringToEnum<FactorType>(aParams["FactorType"], FactorType.ALL);
                    // Each filter flag is one bit of the FactorType value. The default
                    // FactorType.ALL sets every flag that ALL contains, and a combined value such
                    // as HK | SK switches on both matching filters.
                    oBaseChart.FilterFactorTypeGE = ((int)eFactorType & (int)FactorType.GE) != 0;
                    oBaseChart.FilterFactorTypeGP = ((int)eFactorType & (int)FactorType.GP) != 0;
                    oBaseChart.FilterFactorTypeHK = ((int)eFactorType & (int)FactorType.HK) != 0;
                    oBaseChart.FilterFactorTypeSK = ((int)eFactorType & (int)FactorType.SK) != 0;
                    oBaseChart.FilterFactorTypeBK = ((int)eFactorType & (int)FactorType.BK) != 0;

                    // ChartLabelMode
                    oBaseChart.ChartLabelMode = Convert1.StringToEnum<ChartLabelMode>(aParams["ChartLabelMode"], ChartLabelMode.Full);

                    // ChartLabelAlignment
                    oBaseChart.ChartLabelAlignment = Convert1.StringToEnum<ChartLabelAlignment>(aParams["ChartLabelAlignment"], ChartLabelAlignment.Automatic);

                    // ChartLegendMode
                    oBaseChart.ChartLegendMode = Convert1.StringToEnum<ChartLegendMode>(aParams["ChartLegendMode"], ChartLegendMode.None);

                    // ChartDPI
                    oBaseChart.ChartDPI = Convert1.StringToValue<int>(aParams["Dpi"], WELVAVEX.Configuration.Config.Charts.ExportResolution);

                    // Size
                    double fWidth = Convert1.StringToValue<double>(aParams["Width"], 0);
                    // Width and Height are read as doubles, so fractional values are rounded below
                    // rather than truncated.
                    double fHeight = Convert1.StringToValue<double>(aParams["Height"], 0);

                    // A zero in either dimension, including a missing key, discards both values
                    // and uses 800 x 600.
                    if (fWidth == 0 || fHeight == 0)
                    {
                        oBaseChart.Width = 800;
                        oBaseChart.Height = 600;
                    }
                    else if (!bExport)
                    {
                        // Non-export sizes are enlarged by half and rounded away from zero: 401
                        // becomes 601.5 and then 602, while 400.3 becomes 600.45 and then 600.
                        oBaseChart.Width = (int)Math.Round(fWidth * 1.5, MidpointRounding.AwayFromZero);
                        oBaseChart.Height = (int)Math.Round(fHeight * 1.5, MidpointRounding.AwayFromZero);
                    }
                    else
                    {
                        // Export sizes are only rounded, so 640.5 becomes 641.
                        oBaseChart.Width = (int)Math.Round(fWidth, MidpointRounding.AwayFromZero);
                        oBaseChart.Height = (int)Math.Round(fHeight, MidpointRounding.AwayFromZero);
                    }

                    // LegendBoxOrientation
                    Orientation oOrientation = Convert1.StringToEnum<Orientation>(aParams["LegendBoxOrientation"], Orientation.Bottom);

                    // NA is replaced by Bottom, so the extra legend box gets a placement.
                    if (oOrientation == Orientation.NA)
                    {
                        oBaseChart.ExtraLegendBoxOrientation = Orientation.Bottom;
                    }
                    else
                    {
                        oBaseChart.ExtraLegendBoxOrientation = oOrientation;
                    }

                    // With parameters, hatching is off unless requested; without parameters the
                    // configured default is used instead.
                    oBaseChart.BarChartHatching = Convert1.StringToValue<bool>(aParams["Hatching"], false);
                    oBaseChart.AxisMarkers = Convert1.StringToValue<bool>(aParams["AxisMarkers"], true);

                    // ZoomFactor is a whole percentage: 150 gives 1.5, and 100, the fallback,
                    // gives 1.0. Zero or negative percentages become 1.0 on the next line.
                    float fZoomFactor = Convert1.StringToValue<int>(aParams["ZoomFactor"], 100) / 100.0F;
                    oBaseChart.ZoomFactor = fZoomFactor > 0 ? fZoomFactor : 1.0F;
                }
                else
                {
                    // Without parameters, the project's current period is used rather than the
                    // last period chosen in the other branch.
                    oBaseChart.Period = oProject.CurrentPeriod;

                    // Matches the single HK filter set on the bar chart earlier; every other type
                    // shows all five factor types.
                    if (eChartType == CYNOVIO_ChartType.QQSBarChart)
                    {
                        oBaseChart.FilterFactorTypeHK = true;
                        oBaseChart.FilterFactorTypeGE = false;
                        oBaseChart.FilterFactorTypeGP = false;
                        oBaseChart.FilterFactorTypeSK = false;
                        oBaseChart.FilterFactorTypeBK = false;
                    }
                    else
                    {
                        oBaseChart.FilterFactorTypeGE = true;
                        oBaseChart.FilterFactorTypeGP = true;
                        oBaseChart.FilterFactorTypeHK = true;
                        oBaseChart.FilterFactorTypeSK = true;
                        oBaseChart.FilterFactorTypeBK = true;
                    }

                    oBaseChart.ChartLabelMode = ChartLabelMode.Full;
                    oBaseChart.ChartLabelAlignment = ChartLabelAlignment.Automatic;
                    oBaseChart.ChartLegendMode = ChartLegendMode.None;
                    // DPI is fixed at 150 here, while the parameter path falls back to the
                    // configured export resolution.
                    oBaseChart.ChartDPI = 150;
                    oBaseChart.Width = 800;
                    oBaseChart.Height = 600;
                    oBaseChart.ExtraLegendBoxOrientation = Orientation.Bottom;
                    oBaseChart.BarChartHatching = WELVAVEX.Configuration.Config.Charts.BarChartHatching;
                    oBaseChart.AxisMarkers = true;
                    oBaseChart.ZoomFactor = 1.0F;
                }

                string sCreateError = "";

                // CreateChart fills sCreateError on failure, but the text is neither logged nor
                // returned; a false result only becomes null.
                if (oBaseChart.CreateChart(ref sCreateError))
                {
                    oReturn = oBaseChart.Chart;
                }
                else
                {
                    oReturn = null;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from settings or creation are logged and mapped to null, so callers
                // see the same result as a failed CreateChart.
                oReturn = null;
                WELVAVEX.Configuration.Log.LogException(ex);
            }

            return oReturn;
        }
        /// <summary>
        /// Maps a System.Drawing image format onto the charting library's ImageFormat by comparing
        /// with == against four static formats; PNG maps to PNG32. Any other format, including Gif,
        /// and null yield BMP, the initial value.
        /// </summary>
        public static ImageFormat GetChartingImageFormat(System.Drawing.Imaging.ImageFormat oImageFormat)
        {
            ImageFormat oReturn = ImageFormat.BMP;

            if (oImageFormat == System.Drawing.Imaging.ImageFormat.Bmp)
            {
                oReturn = ImageFormat.BMP;
            }
            else if (oImageFormat == System.Drawing.Imaging.ImageFormat.Jpeg)
            {
                oReturn = ImageFormat.JPEG;
            }
            else if (oImageFormat == System.Drawing.Imaging.ImageFormat.Png)
            {
                oReturn = ImageFormat.PNG32;
            }
            else if (oImageFormat == System.Drawing.Imaging.ImageFormat.Tiff)
            {
                oReturn = ImageFormat.TIFF;
            }

            return oReturn;
        }
    }
}
