/*
 * Lets the user edit the topic, date, location and from-until text of one Session in a dialog. The
 * constructor stores the session, fills tooltips and installs validators. OnLoad copies the
 * session into the editors and then enables OK only when FindFirstRedControl finds no red editor,
 * and each later editor change repeats that check. On OK the yellow check runs first, and only if
 * it passes with a non-null session are the editor values written back and the dialog closed with
 * OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CYNOVIO.Data;
using System.Runtime.InteropServices;
using CYNOVIO.Controls;
using System.ComponentModel;

namespace CYNOVIO.Views
{ 
	[ComVisible(true)]
	public class DlgSessionDetails :  CYNOVIO_Form
	{
        #region Private Field
        private Session m_oSession;
        /// <summary>
        /// Set while OnLoad fills the editors, so the EditValueChanged events raised by those
        /// assignments do not run UpdateUI one field at a time.
        /// </summary>
        bool m_bIgnoreUpdate;
        #endregion

        /// <summary>
		/// Constructor
		/// </summary>
		public DlgSessionDetails(Session oSession)
		{
            InitializeComponent();

            try
            {
                m_oSession = oSession;
                // Failures here are logged and the dialog is still created, possibly without
                // tooltips or validators.
                InitView();
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
            }
		}

        private void InitView()
        {
            CYNOVIO.ComponentDefs.IfcTooltipProvider oProvider = DVHelper.TooltipProvider;
            // The tooltip provider is a static on DVHelper and may not have been set, in which
            // case tooltips are skipped.
            if (oProvider != null)
                oProvider.FillToolTips(this);
            InitializeValidation();
        }
        void UpdateUI()
        {
            Control oControl = DVHelper.FindFirstRedControl(this);
            // The search skips disabled and invisible controls, so an editor that is red but
            // hidden does not disable OK.
            m_ButtonOK.Enabled = (oControl == null);
        }
        private void InitializeValidation()
        {
            // Topic must not be empty, while date and location may be empty; the from-until editor
            // gets no validator here.
            m_oTextEditTopic.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
            m_oDateEditDate.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
            m_oTextEditLocation.Validator = CYNOVIO_EmptyValidator.CanEmptyValidator;
        }

		#region Form Closing Event Handler OnLoad, OnOkButton
		
		private void OnLoad(object sender, System.EventArgs e)
		{
            m_bIgnoreUpdate = true;
            if (m_oSession != null)
            {
                m_oTextEditTopic.Text = m_oSession.Topic;
                m_oDateEditDate.DateTime = m_oSession.Date;
                m_oTextEditLocation.Text = m_oSession.Location;
                m_oTextEditFromUntil.Text = m_oSession.FromUntil;
            }
            m_bIgnoreUpdate = false;
            // One check after all fields are loaded sets OK's initial enabled state.
            UpdateUI();
		}

        private void OnValueChanged(object sender, EventArgs e)
        {
            if (!m_bIgnoreUpdate)
                UpdateUI();
        }

		private void OnButtonOKClick(object sender, EventArgs e)
		{
            try
            {
                // A false result means the user declined the yellow warnings; focus has already
                // moved to the first yellow editor.
                if (DVHelper.ProceedYellowCheck(this, false))
                {
                    if (m_oSession != null)
                    {
                        m_oSession.Topic = m_oTextEditTopic.Text;
                        m_oSession.Date = m_oDateEditDate.DateTime;
                        m_oSession.Location = m_oTextEditLocation.Text;
                        m_oSession.FromUntil = m_oTextEditFromUntil.Text;
                        // The OK button has no DialogResult of its own, so the dialog closes only
                        // here; DialogResult None in the other branches keeps it open.
                        DialogResult = DialogResult.OK;
                    }
                    else
                        DialogResult = DialogResult.None;
                }
                else
                    DialogResult = DialogResult.None;
            }
            catch (Exception ex)
            {
                WELVAVEX.Configuration.Log.LogException(ex);
                // Session fields assigned before the exception stay assigned, even though the
                // dialog ends with Cancel.
                DialogResult = DialogResult.Cancel;
            }
		}
		#endregion

        #region Dispose, InitializeComponent
        /// <summary> 
        /// Clean up any resources being used.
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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgSessionDetails));
            this.m_oDateEditDate = new CYNOVIO.Controls.CYNOVIO_DateEdit();
            this.m_oLabelDate = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_oTextEditTopic = new CYNOVIO.Controls.CYNOVIO_TextEdit();
            this.m_oLabelTopic = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_oTextEditLocation = new CYNOVIO.Controls.CYNOVIO_TextEdit();
            this.m_oLabelLocation = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_oTextEditFromUntil = new CYNOVIO.Controls.CYNOVIO_TextEdit();
            this.m_oLabelFromUntil = new CYNOVIO.Controls.CYNOVIO_Label(this.components);
            this.m_ButtonCancel = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
            this.m_ButtonOK = new CYNOVIO.Controls.CYNOVIO_Button(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_oDateEditDate.Properties.VistaTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oDateEditDate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTextEditTopic.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTextEditLocation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTextEditFromUntil.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oDateEditDate
            // 
            resources.ApplyResources(this.m_oDateEditDate, "m_oDateEditDate");
            this.m_oDateEditDate.Name = "m_oDateEditDate";
            this.m_oDateEditDate.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("m_oDateEditDate.Properties.Appearance.BackColor")));
            this.m_oDateEditDate.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oDateEditDate.Properties.Appearance.BorderColor")));
            this.m_oDateEditDate.Properties.Appearance.Options.UseBackColor = true;
            this.m_oDateEditDate.Properties.Appearance.Options.UseBorderColor = true;
            this.m_oDateEditDate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_oDateEditDate.Properties.Buttons"))))});
            this.m_oDateEditDate.Properties.MaxValue = new System.DateTime(2999, 12, 31, 0, 0, 0, 0);
            this.m_oDateEditDate.Properties.MinValue = new System.DateTime(1990, 1, 1, 0, 0, 0, 0);
            this.m_oDateEditDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.m_oDateEditDate.EditValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // m_oLabelDate
            // 
            resources.ApplyResources(this.m_oLabelDate, "m_oLabelDate");
            this.m_oLabelDate.Name = "m_oLabelDate";
            // 
            // m_oTextEditTopic
            // 
            resources.ApplyResources(this.m_oTextEditTopic, "m_oTextEditTopic");
            this.m_oTextEditTopic.Name = "m_oTextEditTopic";
            this.m_oTextEditTopic.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oTextEditTopic.Properties.Appearance.BorderColor")));
            this.m_oTextEditTopic.Properties.Appearance.Options.UseBorderColor = true;
            this.m_oTextEditTopic.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_oTextEditTopic.EditValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // m_oLabelTopic
            // 
            this.m_oLabelTopic.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.m_oLabelTopic.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.m_oLabelTopic, "m_oLabelTopic");
            this.m_oLabelTopic.Name = "m_oLabelTopic";
            // 
            // m_oTextEditLocation
            // 
            resources.ApplyResources(this.m_oTextEditLocation, "m_oTextEditLocation");
            this.m_oTextEditLocation.Name = "m_oTextEditLocation";
            this.m_oTextEditLocation.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oTextEditLocation.Properties.Appearance.BorderColor")));
            this.m_oTextEditLocation.Properties.Appearance.Options.UseBorderColor = true;
            this.m_oTextEditLocation.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_oTextEditLocation.EditValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // m_oLabelLocation
            // 
            resources.ApplyResources(this.m_oLabelLocation, "m_oLabelLocation");
            this.m_oLabelLocation.Name = "m_oLabelLocation";
            // 
            // m_oTextEditFromUntil
            // 
            resources.ApplyResources(this.m_oTextEditFromUntil, "m_oTextEditFromUntil");
            this.m_oTextEditFromUntil.Name = "m_oTextEditFromUntil";
            this.m_oTextEditFromUntil.Properties.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oTextEditFromUntil.Properties.Appearance.BorderColor")));
            this.m_oTextEditFromUntil.Properties.Appearance.Options.UseBorderColor = true;
            this.m_oTextEditFromUntil.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.m_oTextEditFromUntil.EditValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // m_oLabelFromUntil
            // 
            resources.ApplyResources(this.m_oLabelFromUntil, "m_oLabelFromUntil");
            this.m_oLabelFromUntil.Name = "m_oLabelFromUntil";
            // 
            // m_ButtonCancel
            // 
            resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonCancel.Image")));
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            // 
            // m_ButtonOK
            // 
            resources.ApplyResources(this.m_ButtonOK, "m_ButtonOK");
            this.m_ButtonOK.Image = ((System.Drawing.Image)(resources.GetObject("m_ButtonOK.Image")));
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.Click += new System.EventHandler(this.OnButtonOKClick);
            // 
            // DlgSessionDetails
            // 
            this.AcceptButton = this.m_ButtonOK;
            this.CancelButton = this.m_ButtonCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.Controls.Add(this.m_oLabelFromUntil);
            this.Controls.Add(this.m_oTextEditFromUntil);
            this.Controls.Add(this.m_oTextEditTopic);
            this.Controls.Add(this.m_oLabelLocation);
            this.Controls.Add(this.m_oTextEditLocation);
            this.Controls.Add(this.m_oLabelTopic);
            this.Controls.Add(this.m_oLabelDate);
            this.Controls.Add(this.m_oDateEditDate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DlgSessionDetails";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.m_oDateEditDate.Properties.VistaTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oDateEditDate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTextEditTopic.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTextEditLocation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oTextEditFromUntil.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

        #region Private Member
        private IContainer components;
        private CYNOVIO_DateEdit m_oDateEditDate;
        private CYNOVIO_Label m_oLabelDate;
        private CYNOVIO_TextEdit m_oTextEditTopic;
        private CYNOVIO_Label m_oLabelTopic;
        private CYNOVIO_TextEdit m_oTextEditLocation;
        private CYNOVIO_Label m_oLabelLocation;
        private CYNOVIO_TextEdit m_oTextEditFromUntil;
        private CYNOVIO_Label m_oLabelFromUntil;
        private CYNOVIO_Button m_ButtonCancel;
        private CYNOVIO_Button m_ButtonOK;
        #endregion
    }
}
