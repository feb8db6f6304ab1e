/*
 * Declares the COM-visible enums that chart code uses to choose the chart kind and how labels,
 * tooltips, legends, axis limits and filters are shown. Members with no explicit value are
 * numbered from zero in the order written, so inserting or reordering a member shifts the stored
 * number of every member after it.
 */
using CYNOVIO.Data;
using CYNOVIO.ComponentDefs;
using System.Runtime.InteropServices;

namespace CYNOVIO.ChartHelper
{
    [ComVisible(true)]
    public enum ChartLabelMode
    {
        Short,
        Full,
        ShortWithValue,
        FullWithValue,
        /// <summary>
        /// None sits in the middle of this enum, so Long is 5 and LongWithValue is 6; their numbers
        /// are not grouped with Full and FullWithValue.
        /// </summary>
        None,
        Long,
        LongWithValue
    }

    [ComVisible(true)]
    public enum ChartLabelAlignment
    {
        Automatic,
        Top,
        Center,
        Bottom
    }

    [ComVisible(true)]
    public enum ChartToolTipMode
    {
        None,
        Full,
        Value,
        FullWithValue
    }

    [ComVisible(true)]
    public enum ChartLegendMode
    {
        None,
        ShortWithValue,
        Full,
        FullWithValue
    }

    [ComVisible(true)]
    public enum AxisBorders
    {
        XMin,
        XMax,
        YMin,
        YMax
    }

    [ComVisible(true)]
    public enum AxisRange
    {
        Complete,
        Automatic,
        User
    }

    [ComVisible(true)]
    public enum CYNOVIO_ChartType
    {
        Unknown = 0,

        QQSPortfolioChart,

        QQSBarChart,

        QQSProfileChart,

        PotentialChart,

        PotentialPortfolioChart,

        TimeLineChart,

        /// <summary>
        /// The implicit members run from QQSPortfolioChart = 1 to TimeLineChart = 6, so 7 and 8
        /// name no chart type before SensitivityChart at 9.
        /// </summary>
        SensitivityChart = 9
    }

    [ComVisible(true)]
    public enum QQSDimension
    {
        None,
        Systematics,
        Quantity,
        Quality,
        QQSAverage
    }

    [ComVisible(true)]
    public enum TimeLineFilter
    {
        Factor,

        FactorType,

        FactorTypes,

        Unknown
    }
}
