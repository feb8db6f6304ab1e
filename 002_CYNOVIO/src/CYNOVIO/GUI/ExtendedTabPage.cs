/*
 * A DevExpress tab page that records which detail view it should host and creates that control on
 * first use rather than at construction. The constructor stores the tab ID, flag, view type and
 * argument array. Load builds the control from ViewType and Params, docks it inside the page and
 * keeps it as DetailView, and LoadAndShow then calls ShowData on it. WorkingProject reads and
 * writes the project as the second argument and forwards it to the view once loaded.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using DevExpress.XtraTab.ViewInfo;

using LD.Runtime;
using CYNOVIO.Application;
using CYNOVIO.ComponentDefs;
using CYNOVIO.Data;

namespace CYNOVIO.GUI
{
    [ComVisible(true)]
    public class ExtendedTabPage : DevExpress.XtraTab.XtraTabPage
    {
        public TabIDType   TabID        = 0;
        public Boolean     Finishable   = false;
        public Type        ViewType     = null;
        public Object[]    Params       = null;
        public IfcDetailView DetailView = null;

        #region Properties

        /// <summary>
        /// Working project
        /// </summary>
        public Project WorkingProject
        {
            get
            {
                Project oWP = null;
                // The project is looked for at index 1 of Params; with fewer than two arguments,
                // or a non-Project value there, the getter returns null.
                if (Params != null && Params.Length > 1)
                {
                    oWP = Params[1] as Project;
                }
                return oWP;
            }
            set
            {
                if (Params != null && Params.Length > 1)
                {
                    // Replacing the argument means the array handed to Load's creation call
                    // carries the new project.
                    Params[1] = value;
                }
                // An already created view is not given the argument array again, so it is updated
                // directly.
                if (IsLoaded == true)
                {
                    DetailView.WorkingProject = value;
                }
            }
        }

        /// <summary>
        /// Wheter the detail view is instantiated
        /// </summary>
        public Boolean IsLoaded
        {
            get
            {
                return (DetailView != null);
            }
        }

        #endregion

        #region Construction 

        /// <summary>
        /// Initialization
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="eID"></param>
        /// <param name="bFinishable"></param>
        /// <param name="tViewType"></param>
        /// <param name="aParams"></param>
        public ExtendedTabPage(String sTitle, TabIDType eID, Boolean bFinishable
                              ,Type tViewType, Object[] aParams)
        {
            TabID        = eID;
            Finishable   = bFinishable;
            ViewType     = tViewType;
            Params       = aParams;
            base.Text    = sTitle;
            
            CustomInitialize();
        }

        /// <summary>
        /// Custom initialization
        /// </summary>
        protected void CustomInitialize()
        {
        }

        /// <summary>
        /// Event handler for got focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, EventArgs e)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the detail view control if it has not been so yet
        /// </summary>
        public Control Load()
        {
            Control oCtrl = DetailView as Control;
            if (oCtrl == null)
            {
                // Runs only while no view is held; a result that is not a Control leaves
                // DetailView null, so the next Load tries again.
                oCtrl = RTH.CreateObjectByType(ViewType, Params) as Control;
                if (oCtrl != null)
                {
                    oCtrl.Dock  = DockStyle.Fill;
                    base.Controls.Add(oCtrl);
                    DetailView  = oCtrl as IfcDetailView;
                    // The control is already a child of this page when the page is passed to
                    // AppState.Help.FillToolTips.
                    AppState.Help.FillToolTips(this);
                }
            }

            return oCtrl;
        }

        /// <summary>
        /// Loads and shows the detail view
        /// </summary>
        public Control LoadAndShow()
        {
            Control oRes = Load();
            // ShowData runs on each call, including when the view already existed.
            if (oRes != null)
            {
                (oRes as IfcDetailView).ShowData();
            }
            return oRes;
        }
        #endregion
    }
}
