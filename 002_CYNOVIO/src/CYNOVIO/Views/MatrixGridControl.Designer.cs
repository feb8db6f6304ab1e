namespace CYNOVIO.Views {
    using System.ComponentModel;
    /// <summary>Summary description for MatrixGridControl.</summary>
    partial class MatrixGridControl {
        private IContainer components;
        DevExpress.XtraBars.BarManager m_oBarManager;
        DevExpress.XtraBars.BarDockControl barDockControlTop;
        DevExpress.XtraBars.BarDockControl barDockControlBottom;
        DevExpress.XtraBars.BarDockControl barDockControlLeft;
        DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        /// <summary>Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MatrixGridControl));
            this.m_oBarManager = new DevExpress.XtraBars.BarManager();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_oBarManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oBarManager
            // 
            this.m_oBarManager.DockControls.Add(this.barDockControlTop);
            this.m_oBarManager.DockControls.Add(this.barDockControlBottom);
            this.m_oBarManager.DockControls.Add(this.barDockControlLeft);
            this.m_oBarManager.DockControls.Add(this.barDockControlRight);
            this.m_oBarManager.Form = this;
            this.m_oBarManager.MaxItemId = 0;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            // 
            // MatrixGridControl
            // 
            this.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("MatrixGridControl.Appearance.BorderColor")));
            this.Appearance.Options.UseBorderColor = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IndicatorWidth = 52;
            this.Name = "MatrixGridControl";
            this.ShowIndicator = false;
            this.CustomDrawCell += new CYNOVIO.Controls.CustomDrawCellEventHandler(this.OnCustomDrawCell);
            this.DeleteRow += new CYNOVIO.Controls.GridControlEventHandler(this.OnDeleteCell);
            this.StartingCellEditor += new System.ComponentModel.CancelEventHandler(this.OnStartingCellEditor);
            this.GetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnGetVirtualCellValue);
            this.SetVirtualCellValue += new CYNOVIO.Controls.GetSetVirtualValueEventHandler(this.OnSetVirtualCellValue);
            this.Controls.SetChildIndex(this.barDockControlTop, 0);
            this.Controls.SetChildIndex(this.barDockControlBottom, 0);
            this.Controls.SetChildIndex(this.barDockControlRight, 0);
            this.Controls.SetChildIndex(this.barDockControlLeft, 0);
            ((System.ComponentModel.ISupportInitialize)(this.m_oBarManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
