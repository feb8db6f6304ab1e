/*
 * A WinForms detail view that lists a project's indicators in a grid and lets the user open, add,
 * duplicate and delete them through buttons or grid events. Both constructors build the designer
 * controls, set the basic column layout and set the button states. The project, tab type and host
 * are then shared by every handler. ShowData loads the caption color, filter and saved column
 * widths from configuration, and CanProceed writes the current widths back under the same key.
 * CanFinish reports whether the project's indicators are complete for the current period.
 */
namespace CYNOVIO.Views
{
	using System;
	using System.Windows.Forms;

    using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	[System.Runtime.InteropServices.ComVisible( true )]
    public class DVIndicatorList : CYNOVIO_UserControl, IfcDetailView
	{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The grid's focused row decides which buttons are enabled and which indicator Delete and
		/// Duplicate act on.
		/// </summary>
		private IndGridControl m_oIndicatorCtrl;
		private CYNOVIO_Button m_oDetailsButton;
		private CYNOVIO_Button m_oDuplicateButton;
		private CYNOVIO_Button m_oDeleteButton;
		private CYNOVIO_Button m_oNewButton;

		/// <summary>
		/// OnNew uses this field directly, so a project must be set before a new indicator is
		/// requested.
		/// </summary>
		private Project m_oProject;
		private TabIDType m_eType;
		private IfcDetailViewHost m_oHost;

		/// <summary> 
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYNOVIO.Views.DVIndicatorList));
			this.m_oIndicatorCtrl = new CYNOVIO.Views.IndGridControl();
			this.m_oDetailsButton = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
			this.m_oDuplicateButton = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
			this.m_oDeleteButton = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
			this.m_oNewButton = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
			((System.ComponentModel.ISupportInitialize)(this.m_oIndicatorCtrl)).BeginInit();
			this.SuspendLayout();
			// 
			// m_oIndicatorCtrl
			// 
			this.m_oIndicatorCtrl.AllowMultiSelect = false;
			resources.ApplyResources(this.m_oIndicatorCtrl, "m_oIndicatorCtrl");
			this.m_oIndicatorCtrl.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("m_oIndicatorCtrl.Appearance.BackColor")));
			this.m_oIndicatorCtrl.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oIndicatorCtrl.Appearance.BorderColor")));
			this.m_oIndicatorCtrl.Appearance.Options.UseBackColor = true;
			this.m_oIndicatorCtrl.Appearance.Options.UseBorderColor = true;
			this.m_oIndicatorCtrl.ColumnAutoWidth = true;
			this.m_oIndicatorCtrl.IndicatorWidth = 12;
			this.m_oIndicatorCtrl.Name = "m_oIndicatorCtrl";
			this.m_oIndicatorCtrl.ShowCaption = true;
			this.m_oIndicatorCtrl.ShowIndicator = true;
			this.m_oIndicatorCtrl.FocusedRowChanged += new CYNOVIO.Controls.GridControlEventHandler(this.OnFocusedRowChanged);
			this.m_oIndicatorCtrl.InsertRow += new GridControlEventHandler( this.OnNew);
			this.m_oIndicatorCtrl.DeleteRow += new CYNOVIO.Controls.GridControlEventHandler( this.OnDelete);
			this.m_oIndicatorCtrl.ReturnPressed += new CYNOVIO.Controls.GridControlEventHandler(this.OnReturnPressed);
			this.m_oIndicatorCtrl.DoubleClick += new System.EventHandler(this.OnDetails);
			// 
			// m_oDetailsButton
			// 
			resources.ApplyResources(this.m_oDetailsButton, "m_oDetailsButton");
			this.m_oDetailsButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oDetailsButton.Image")));
			this.m_oDetailsButton.Name = "m_oDetailsButton";
			this.m_oDetailsButton.Click += new System.EventHandler(this.OnDetails);
			// 
			// m_oDuplicateButton
			// 
			resources.ApplyResources(this.m_oDuplicateButton, "m_oDuplicateButton");
			this.m_oDuplicateButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oDuplicateButton.Image")));
			this.m_oDuplicateButton.Name = "m_oDuplicateButton";
			this.m_oDuplicateButton.Click += new System.EventHandler(this.OnDuplicate);
			// 
			// m_oDeleteButton
			// 
			resources.ApplyResources(this.m_oDeleteButton, "m_oDeleteButton");
			this.m_oDeleteButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oDeleteButton.Image")));
			this.m_oDeleteButton.Name = "m_oDeleteButton";
			this.m_oDeleteButton.Click += new System.EventHandler(this.OnDelete);
			// 
			// m_oNewButton
			// 
			resources.ApplyResources(this.m_oNewButton, "m_oNewButton");
			this.m_oNewButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oNewButton.Image")));
			this.m_oNewButton.Name = "m_oNewButton";
			this.m_oNewButton.Click += new System.EventHandler(this.OnNew);
			// 
			// DVIndicatorList
			// 
			this.Controls.Add(this.m_oDetailsButton);
			this.Controls.Add(this.m_oIndicatorCtrl);
			this.Controls.Add(this.m_oDuplicateButton);
			this.Controls.Add(this.m_oDeleteButton);
			this.Controls.Add(this.m_oNewButton);
			this.Name = "DVIndicatorList";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.m_oIndicatorCtrl)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public DVIndicatorList( ) : base( )
		{
			InitializeComponent( );
			InitializeView();
		}

		/// <summary>
		/// The fields are stored before InitializeComponent, so they are already set when
		/// InitializeView runs.
		/// </summary>
		public DVIndicatorList( TabIDType eType, Project oPrj, IfcDetailViewHost oHost ) : base( )
		{
			m_oProject = oPrj;
			m_eType = eType;
			m_oHost = oHost;
			
			InitializeComponent( );
			InitializeView();
		}

		public TabIDType ID
		{
			get { return m_eType;	}
		}

		[ System.ComponentModel.Browsable( false )]
		[ System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden ) ]
		public Project WorkingProject
		{
			get { return m_oProject;	}
			set { m_oProject = value;	}
		}

		public IfcDetailViewHost Host
		{
			get { return m_oHost;		}
			set { m_oHost = value;	}
		}

		protected void InitializeView()
		{
			m_oIndicatorCtrl.ColumnLayout = IndGridControl.ColumnLayoutType.Basic;

			UpdateUI();
		}

		/// <summary>
		/// Details, Duplicate and Delete need a focused row and are disabled when there is none;
		/// the New button is never changed here.
		/// </summary>
		protected void UpdateUI()
		{
			if( CYNOVIO_GridControl.InvalidRowHandle == m_oIndicatorCtrl.FocusedRowHandle)
			{
				m_oDetailsButton.Enabled  = false;
				m_oDuplicateButton.Enabled  = false;
				m_oDeleteButton.Enabled = false;
			}
			else
			{
				m_oDetailsButton.Enabled  = true;
				m_oDuplicateButton.Enabled  = true;
				m_oDeleteButton.Enabled = true;
			}
		}

		/// <summary>
		/// Reapplies the caption color, filter and stored column widths, then refreshes the
		/// buttons; always returns 0. Rollback reuses it to redisplay the data.
		/// </summary>
		public int ShowData()
		{
			int iResult = 0;

			m_oIndicatorCtrl.CaptionColor = WELVAVEX.Configuration.Config.Colors.IndicatorList;
			m_oIndicatorCtrl.UpdateFilter();

			// loadding column widthes from  configuration
			int[] viColumnWidth = WELVAVEX.Configuration.Config.GetValueListI("grid-layout", DVHelper.GCID_IndicatorList);
			m_oIndicatorCtrl.SetColumnsWidth(viColumnWidth);
			
			UpdateUI();

			// finito:
			return iResult;
		}
		
		/// <summary>
		/// Stores the grid's current column widths under the key ShowData reads, so the layout
		/// survives leaving the view; always allows proceeding.
		/// </summary>
		public bool CanProceed()
		{
			// save column layout
			int[] widths = m_oIndicatorCtrl.GetColumnsWidth(-1);
			WELVAVEX.Configuration.Config.PutValueListI("grid-layout", DVHelper.GCID_IndicatorList, widths);

			return true;
		}
	

		/// <summary>
		/// Without a project this reports FINISHED and leaves the message untouched. A message
		/// longer than 512 characters is cut, e.g. 600 characters become the first 512 plus "...",
		/// which is 515.
		/// </summary>
		public WorkingStatusType CanFinish( ref string rsMessageText )
		{
			WorkingStatusType eResult = WorkingStatusType.FINISHED;

			if( WorkingProject != null )
			{
				bool bAllComplete = WorkingProject.IndicatorsCompleteInPeriod( WorkingProject.CurrentPeriod, ref rsMessageText );
					
				if( bAllComplete )
				{
					eResult = WorkingStatusType.FINISHED;
				}
				else
				{
					eResult = WorkingStatusType.UNFINISHED;
				}

				if( rsMessageText != null  && rsMessageText.Length > 512 )
				{
					rsMessageText = rsMessageText.Substring( 0, 512 )+ "...";
				}
			}

			return eResult;
		}

		public bool RollbackPossible( )
		{
			return true;   // data was saved by controls, so we need rollback definetely.
		}

		public void Rollback()
		{
			ShowData();
		}

		/// <summary>
		/// Passing null lets the grid show details for its own selection; the filter is refreshed
		/// only when the dialog returns OK.
		/// </summary>
		private void OnDetails(object sender, System.EventArgs e)
		{
			if(DialogResult.OK == m_oIndicatorCtrl.ShowDetails( null ))
				m_oIndicatorCtrl.UpdateFilter( );
		}

		/// <summary>
		/// Asks for confirmation with No as the default button. On Yes, the row is removed from the
		/// grid, then the indicator is deleted from the project inside BeginUpdate/EndUpdate.
		/// Exceptions are logged and not rethrown.
		/// </summary>
		private void OnDelete(object sender, System.EventArgs e)
		{
			try
			{
				int iFocusedHandle = m_oIndicatorCtrl.FocusedRowHandle;
					
				if(CYNOVIO_GridControl.InvalidRowHandle != iFocusedHandle && WorkingProject != null)
				{
					Indicator oInd = m_oIndicatorCtrl.GetRow(iFocusedHandle) as Indicator;				

					if(oInd != null && DialogResult.Yes == MBH.WarningYesNo("S_132", System.Windows.Forms.MessageBoxDefaultButton.Button2))
					{
						m_oIndicatorCtrl.DeleteFocusedRow();
						m_oIndicatorCtrl.BeginUpdate();
						WorkingProject.DeleteIndicator( oInd );
						m_oIndicatorCtrl.EndUpdate();
					}
				}
			}
			catch( Exception ex )
			{
				WELVAVEX.Configuration.Log.LogException( ex );
			}
		}

		private void OnReturnPressed(CYNOVIO_GridControl poSender)
		{
			OnDetails( poSender, EventArgs.Empty );
		}

		/// <summary>
		/// Adapts the grid's InsertRow event signature to the button handler.
		/// </summary>
		private void OnNew(CYNOVIO_GridControl poSender)
		{
			OnNew( (object)poSender, System.EventArgs.Empty );
		}

		/// <summary>
		/// The indicator is added to the project and given an extension for the current period
		/// before the dialog opens. If the dialog is cancelled, it is deleted again.
		/// </summary>
		private void OnNew(object sender, System.EventArgs e)
		{
			Indicator poInd = m_oProject.AddNewIndicator();
			poInd.NewExtension( m_oProject.CurrentPeriod );
			
			if(DialogResult.OK == m_oIndicatorCtrl.ShowDetails( poInd ))
			{
				m_oIndicatorCtrl.UpdateFilter();
				m_oIndicatorCtrl.SelectObject( poInd );		
			}
			else
			{
				m_oProject.DeleteIndicator( poInd );
			}
		}

		/// <summary>
		/// Copies the focused indicator into the project. On OK the copy is appended to the grid's
		/// data source list, then the filter is refreshed and the copy selected. On cancel the copy
		/// is deleted. Exceptions are logged.
		/// </summary>
		private void OnDuplicate(object sender, System.EventArgs e)
		{
			try
			{
				int iFocusedHandle = m_oIndicatorCtrl.FocusedRowHandle;
					
				if(CYNOVIO_GridControl.InvalidRowHandle != iFocusedHandle && WorkingProject != null)
				{
					Indicator oInd = m_oIndicatorCtrl.GetRow(iFocusedHandle) as Indicator;				

					if( oInd != null )
					{
						Indicator oNewInd = WorkingProject.AddNewIndicator( oInd );
					
						if(DialogResult.OK == m_oIndicatorCtrl.ShowDetails( oNewInd ))
						{
							// Need to be added explicitly, because not recognized by update ...
							m_oIndicatorCtrl.BeginUpdate();
							System.Collections.IList iList = m_oIndicatorCtrl.DataSource as System.Collections.IList;
							if( iList != null )
								iList.Add( oNewInd );
							m_oIndicatorCtrl.EndUpdate();

							m_oIndicatorCtrl.UpdateFilter();
							m_oIndicatorCtrl.SelectObject( oNewInd );		
						}
						else
						{
							WorkingProject.DeleteIndicator( oNewInd );
						}
					}
				}
			}
			catch( Exception ex )
			{
				WELVAVEX.Configuration.Log.LogException( ex );
			}
		}

		private void OnFocusedRowChanged(CYNOVIO_GridControl poSender)
		{
			UpdateUI();
		}

		/// <summary>
		/// Adapts the grid's DeleteRow event signature to the button handler.
		/// </summary>
		private void OnDelete(CYNOVIO_GridControl poSender)
		{
			OnDelete((object)poSender, System.EventArgs.Empty );
		}
	}
}
