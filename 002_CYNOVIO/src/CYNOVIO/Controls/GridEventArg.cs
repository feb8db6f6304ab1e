using System.Runtime.InteropServices;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// Delegate für den Event-Handler OnFocusedRowChanging
    /// (Aufruf bevor der Zeilenfokus wechselt)
    /// </summary>
    [ComVisible(true)]
    public delegate void FocusedRowChangingEventHandler(CYNOVIO_GridControl poSender,
                                                        CYNOVIO_GridControl.FocusedRowChangingEventArg poEventArgs);

    /// <summary>
    /// Delegate für den Event-Handler CellValueChanged
    /// </summary>
    [ComVisible(true)]
    public delegate void CellValueChangedEventHandler(
        CYNOVIO_GridControl poSender,
        CYNOVIO_GridControl.CellValueChangedEventArg poEventArgs);

    /// <summary>
    /// Delegate für den GetSetVirtualValue event
    /// </summary>
    [ComVisible(true)]
    public delegate void GetSetVirtualValueEventHandler(CYNOVIO_GridControl poSender,
                                                        CYNOVIO_GridControl.VirtualValueEventArg poEventArg);

    /// <summary>
    /// DelegateforGridControlEvents
    /// </summary>
    [ComVisible(true)]
    public delegate void GridControlEventHandler(CYNOVIO_GridControl poSender);

    /// <summary>
    /// Delegate für den CustomDrawCell
    /// </summary>
    [ComVisible(true)]
    public delegate void CustomDrawCellEventHandler(CYNOVIO_GridControl poSender,
                                                    CYNOVIO_GridControl.CustowDrawCellEventArg poEventArgs);

    /// <summary>
    /// Delegate für den OnCustomDrawRowIndicator
    /// </summary>
    [ComVisible(true)]
    public delegate void CustomDrawRowIndicatorEventHandler(CYNOVIO_GridControl poSender,
                                                            System.EventArgs poEventArg);

    /// <summary>
    /// Delegate für das ToolimgsShow event
    /// </summary>
    [ComVisible(true)]
    public delegate void ToolTipEventHandler(GridHitInfo oHitInfo,
                                             ToolTipControllerGetActiveObjectInfoEventArgs e);
}
