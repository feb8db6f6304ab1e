namespace CYNOVIO.Controls
{
    using DevExpress.Utils;
    using DevExpress.Utils.Commands;
    using DevExpress.Utils.Menu;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraRichEdit;
    using DevExpress.XtraRichEdit.API.Native;
    using DevExpress.XtraRichEdit.Commands;
    using WELVAVEX.Configuration;
    using Resources;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using CYNOVIO.Data;

    [ComVisible(true)]
    public class CYNOVIO_Memo_WF : XtraUserControl
    {
        private IfcValidator m_oValidator;
        private FieldValidateResultType m_eLastValidationResult;
        private string m_sToolTip;
        private bool m_bAcceptsTab;
        private IContainer components;
        private RichTextBox m_oRichTextBox;
        private ToolTipController m_oToolTipController;
        private BarManager m_oBarManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private CYNOVIO_Panel m_oPanelRichTextBox;

        [Browsable(true)]
        public event EventHandler TextChanged;

        private bool m_bEditValueChanged = true;
        private BorderStyle m_eBorderStyle = BorderStyle.FixedSingle;

        public CYNOVIO_Memo_WF()
        {
            ShowMemoEditMenu = true;
            ShowToolTip = true;
            ShowContextMenu = true;
            ShowHyperlinks = false;
            InitializeComponent();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IfcValidator Validator
        {
            get => m_oValidator;
            set
            {
                m_oValidator = value;
                if (!DesignMode)
                {
                    OnEditValueChanged(this, EventArgs.Empty);
                }
            }
        }

        public FieldValidateResultType LastValidationResult => m_eLastValidationResult;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisableAndClear
        {
            get => !m_oRichTextBox.Enabled;
            set
            {
                if (m_oRichTextBox.Enabled == value)
                {
                    m_oRichTextBox.Enabled = !value;
                    if (value)
                    {
                        m_bEditValueChanged = false;
                        FText = "";
                        m_bEditValueChanged = true;
                    }
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get => m_oRichTextBox.ReadOnly;
            set
            {
                m_oRichTextBox.ReadOnly = value;
                if (value)
                {
                    m_oRichTextBox.AcceptsTab = false;
                    BackColor = SystemColors.ControlLight;
                }
                else
                {
                    m_oRichTextBox.AcceptsTab = m_bAcceptsTab;
                    OnEditValueChanged(this, null);
                }
            }
        }

        public bool Enabled
        {
            get => m_oRichTextBox.Enabled;
            set
            {
                m_oRichTextBox.Enabled = value;
                // the background follows the state, as with ReadOnly
                OnEditValueChanged(this, null);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("besser FText statt dessen nehmen")]
        public string FormattedText
        {
            get => m_oRichTextBox.Rtf;
            set
            {
                if (_IsRtf(value))
                {
                    m_oRichTextBox.Rtf = value;
                }
            }
        }

        [Browsable(true)]
        public FString FText
        {
            get
            {
                FString sReturn = new FString(m_oRichTextBox.Text, m_oRichTextBox.Rtf);
                return FString.IsNullOrEmpty(sReturn) ? null : sReturn;
            }

            set
            {
                m_oRichTextBox.SuspendLayout();
                m_oRichTextBox.Text = " ";
                m_oRichTextBox.Text = null;
                m_oRichTextBox.Rtf = "";
                if (!FString.IsNullOrEmpty(value))
                {
                    m_oRichTextBox.Text = value;
                    if (value != null && _IsRtf(value.Formatted))
                    {
                        m_oRichTextBox.Rtf = value.Formatted;
                        // Mono reads the closing \par as one more line: drop it where the text has none
                        if (m_oRichTextBox.Text == value.ToString().Replace("\r\n", "\n") + "\n")
                        {
                            m_oRichTextBox.Select(m_oRichTextBox.TextLength - 1, 1);
                            m_oRichTextBox.SelectedText = "";
                            m_oRichTextBox.Rtf = m_oRichTextBox.Rtf;
                        }
                    }
                }
                m_oRichTextBox.ResumeLayout(true);
            }
        }

        [Browsable(true)]
        public string Text
        {
            get => m_oRichTextBox.Text;
            set
            {
                m_oRichTextBox.SuspendLayout();
                m_oRichTextBox.Text = " ";
                m_oRichTextBox.Text = null;
                m_oRichTextBox.Rtf = "";
                m_oRichTextBox.Text = value;
                m_oRichTextBox.ResumeLayout(true);
            }
        }

        [Browsable(true)]
        public string ToolTip
        {
            get => m_sToolTip;
            set
            {
                m_sToolTip = value;
                if (ShowToolTip)
                {
                    m_oToolTipController.SetToolTip(m_oRichTextBox, value);
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool ShowMemoEditMenu { get; set; }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool ShowToolTip { get; set; }

        [Browsable(true)]
        [DefaultValue(typeof(Color), "White")]
        public override Color BackColor
        {
            get => m_oRichTextBox.BackColor;
            set => m_oRichTextBox.BackColor = value;
        }

        [Browsable(true)]
        [DefaultValue(true)]
        public bool ShowContextMenu { get; set; }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool ShowHyperlinks { get; set; }

        [Browsable(true)]
        [DefaultValue(typeof(BorderStyle), "FixedSingle")]
        public BorderStyle BorderStyle
        {
            get => m_eBorderStyle;
            set
            {
                m_eBorderStyle = value;
                if (value == BorderStyle.FixedSingle)
                {
                    m_oPanelRichTextBox.Padding = new Padding(1);
                    m_oRichTextBox.BorderStyle = BorderStyle.None;
                }
                else
                {
                    m_oPanelRichTextBox.Padding = new Padding(0);
                    m_oRichTextBox.BorderStyle = value;
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get => m_oPanelRichTextBox.BackColor;
            set => m_oPanelRichTextBox.BackColor = value;
        }

        [Browsable(true)]
        [DefaultValue(typeof(System.Drawing.Font), "Arial; 8,25pt")]
        public new System.Drawing.Font Font
        {
            get => m_oRichTextBox.Font;
            set
            {
                m_oRichTextBox.SuspendLayout();
                m_oRichTextBox.Font = value;
                base.Font = value;
                if (string.IsNullOrEmpty(Text))
                {
                    m_bEditValueChanged = false;
                    m_oRichTextBox.Text = " ";
                    m_oRichTextBox.Text = null;
                    m_oRichTextBox.Rtf = "";
                    m_bEditValueChanged = true;
                }
                m_oRichTextBox.ResumeLayout(true);
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        public bool AcceptsTab
        {
            get => m_bAcceptsTab;
            set
            {
                m_bAcceptsTab = value;
                if (!ReadOnly)
                {
                    m_oRichTextBox.AcceptsTab = value;
                }
                else
                {
                    m_oRichTextBox.AcceptsTab = false;
                }
            }
        }

        protected bool _IsRtf(string s)
        {
            if (s == null)
            {
                return false;
            }
            return s.StartsWith(@"{\rtf");
        }

        protected bool _IsWordML(string s)
        {
            if (s == null)
            {
                return false;
            }
            return s.StartsWith(@"&lt;?xml");
        }

        private void OnEditValueChanged(object oSender, EventArgs oEventArgs)
        {
            if (m_bEditValueChanged)
            {
                if (Validator != null)
                {
                    FieldValidateResultType eValidateState = FieldValidateResultType.none;
                    string sValue = null;
                    if (Text != null)
                    {
                        sValue = Text.Trim();
                    }

                    eValidateState = Validator.Validate(sValue);
                    m_eLastValidationResult = eValidateState;
                    CYNOVIO_ControlHelper.ValidateAction(this, eValidateState);
                }
                else
                {
                    if (m_eLastValidationResult != FieldValidateResultType.none)
                    {
                        m_eLastValidationResult = FieldValidateResultType.disabled;
                    }

                    CYNOVIO_ControlHelper.ValidateAction(this, m_eLastValidationResult);
                }

                if (string.IsNullOrEmpty(Text))
                {
                    m_bEditValueChanged = false;
                    m_oRichTextBox.SuspendLayout();
                    m_oRichTextBox.Text = " ";
                    m_oRichTextBox.Text = null;
                    m_oRichTextBox.Rtf = "";
                    m_oRichTextBox.ResumeLayout(true);
                    m_bEditValueChanged = true;
                }
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DXPopupMenu oContextMenu = new DXPopupMenu();
                oContextMenu.MenuViewType = MenuViewType.Menu;

                DXMenuItem oMemoEditor = new DXMenuItem(cs60.S60040, OnMenuItemClicked, Properties.Resources.MemoEdit)
                {
                    Tag = "Editor"
                };

                DXMenuItem oUndo = new DXMenuItem(cs60.S60508, OnMenuItemClicked, Properties.Resources.Undo)
                {
                    Tag = "Undo",
                    BeginGroup = true
                };

                DXMenuItem oCut = new DXMenuItem(cs60.S60498, OnMenuItemClicked, Properties.Resources.Cut)
                {
                    Tag = "Cut",
                    BeginGroup = true,
                    Enabled = !ReadOnly
                };

                DXMenuItem oCopy = new DXMenuItem(cs60.S60499, OnMenuItemClicked, Properties.Resources.Copy)
                {
                    Tag = "Copy"
                };

                DXMenuItem oPaste = new DXMenuItem(cs60.S60500, OnMenuItemClicked, Properties.Resources.Paste)
                {
                    Tag = "Paste"
                };

                DXMenuItem oIndentInc = new DXMenuItem(cs60.S60501, OnMenuItemClicked, Properties.Resources.IndentIncrease)
                {
                    Tag = "IndentInc",
                    BeginGroup = true,
                    Enabled = !ReadOnly
                };

                DXMenuItem oIndentDec = new DXMenuItem(cs60.S60502, OnMenuItemClicked, Properties.Resources.IndentDecrease)
                {
                    Tag = "IndentDec",
                    Enabled = !ReadOnly
                };

                DXMenuItem oFont = new DXMenuItem(cs60.S60503, OnMenuItemClicked, Properties.Resources.Font)
                {
                    Tag = "Font",
                    BeginGroup = true,
                    Enabled = !ReadOnly
                };

                DXMenuItem oParagraph = new DXMenuItem(cs60.S60504, OnMenuItemClicked, Properties.Resources.Paragraph)
                {
                    Tag = "Paragraph",
                    Enabled = !ReadOnly
                };

                DXMenuItem oListBullet = new DXMenuItem(cs60.S60505, OnMenuItemClicked, Properties.Resources.ListBullets)
                {
                    Tag = "ListBullets",
                    Enabled = !ReadOnly
                };

                DXMenuItem oHyperlink = new DXMenuItem(cs60.S60506, OnMenuItemClicked, Properties.Resources.Hyperlink)
                {
                    Tag = "Hyperlink",
                    BeginGroup = true,
                    Enabled = !ReadOnly
                };

                DXMenuCheckItem oTab = new DXMenuCheckItem(cs60.S60507, m_oRichTextBox.AcceptsTab, null, OnMenuItemClicked)
                {
                    Tag = "Tab",
                    BeginGroup = true,
                    Enabled = !ReadOnly
                };

                if (!m_oRichTextBox.CanUndo || ReadOnly)
                {
                    oUndo.Enabled = false;
                }

                if (m_oRichTextBox.SelectedText.Length == 0)
                {
                    oCopy.Enabled = false;
                    oCut.Enabled = false;
                }

                if (!Clipboard.ContainsText() || ReadOnly)
                {
                    oPaste.Enabled = false;
                }

                if (ShowMemoEditMenu)
                {
                    oContextMenu.Items.Add(oMemoEditor);
                }

                oContextMenu.Items.Add(oUndo);
                oContextMenu.Items.Add(oCut);
                oContextMenu.Items.Add(oCopy);
                oContextMenu.Items.Add(oPaste);
                oContextMenu.Items.Add(oIndentInc);
                oContextMenu.Items.Add(oIndentDec);
                oContextMenu.Items.Add(oFont);
                oContextMenu.Items.Add(oParagraph);
                oContextMenu.Items.Add(oListBullet);
                if (ShowHyperlinks && !ReadOnly)
                {
                    oContextMenu.Items.Add(oHyperlink);
                }

                oContextMenu.Items.Add(oTab);

                oContextMenu.Show(m_oBarManager, this, e.Location);
            }
        }

        private void OnMenuItemClicked(object sender, EventArgs e)
        {
            DXMenuItem oSender = (DXMenuItem)sender;
            switch ((string)oSender.Tag)
            {
                case "Editor":
                    bool bReadOnly = ReadOnly || !Enabled;
                    CYNOVIO_MemoEditor oMemoEditor = CYNOVIO_MemoEditor.Instance(Config.Applic.UseSpellChecking);
                    oMemoEditor.ReadOnly = bReadOnly;
                    oMemoEditor.FTextValue = FText;
                    oMemoEditor.Text = cs60.S60522;
                    if (ToolTip != null)
                    {
                        oMemoEditor.Text = oMemoEditor.Text + " (" + ToolTip.Replace("\r\n", " ").Replace("\n", " ") + ")";
                    }

                    oMemoEditor.EvntCtrlSPressed += OnEditorCtrlSPressed;
                    if (DialogResult.OK == oMemoEditor.ShowDialog(ParentForm) && !bReadOnly)
                    {
                        FText = oMemoEditor.FTextValue;
                    }
                    oMemoEditor.EvntCtrlSPressed -= OnEditorCtrlSPressed;
                    break;

                case "Undo":
                    if (m_oRichTextBox.CanUndo)
                    {
                        m_oRichTextBox.Undo();
                    }

                    break;

                case "Cut":
                    m_oRichTextBox.Cut();
                    break;

                case "Copy":
                    m_oRichTextBox.Copy();
                    break;

                case "Paste":
                    m_oRichTextBox.Paste();
                    break;

                case "IndentInc":
                    m_oRichTextBox.SelectionIndent = m_oRichTextBox.SelectionIndent + 40;
                    break;

                case "IndentDec":
                    m_oRichTextBox.SelectionIndent = m_oRichTextBox.SelectionIndent - 40;
                    if (m_oRichTextBox.SelectionIndent < 0)
                    {
                        m_oRichTextBox.SelectionIndent = 0;
                    }
                    break;

                case "Font":
                case "Paragraph":
                case "Hyperlink":
                case "ListBullets":
                    int iSelStart = m_oRichTextBox.SelectionStart;
                    int iSelLength = m_oRichTextBox.SelectionLength;
                    RichEditControl oRichEditControl = new RichEditControl
                    {
                        RtfText = m_oRichTextBox.Rtf
                    };
                    DocumentPosition oDocPosition = oRichEditControl.Document.CreatePosition(m_oRichTextBox.SelectionStart);
                    DocumentRange oDocRange = oRichEditControl.Document.CreateRange(oDocPosition, m_oRichTextBox.SelectionLength);
                    oRichEditControl.Document.Selection = oDocRange;
                    switch ((string)oSender.Tag)
                    {
                        case "Font":
                            new ShowFontFormCommand(oRichEditControl).Execute();
                            break;

                        case "Paragraph":
                            new ShowParagraphFormCommand(oRichEditControl).Execute();
                            break;

                        case "ListBullets":
                            new ShowNumberingListFormCommand(oRichEditControl).Execute();
                            break;

                        case "Hyperlink":
                            new ShowHyperlinkFormCommand(oRichEditControl).Execute();
                            break;
                    }

                    m_oRichTextBox.Rtf = oRichEditControl.RtfText;
                    m_oRichTextBox.Focus();
                    m_oRichTextBox.SelectionStart = iSelStart;
                    m_oRichTextBox.SelectionLength = iSelLength;
                    break;

                case "Tab":
                    m_oRichTextBox.AcceptsTab = ((DXMenuCheckItem)sender).Checked;
                    break;
            }
        }

        private void OnEditorCtrlSPressed(object oSender, EventArgs e)
        {
            if (!(ReadOnly || !Enabled))
            {
                FText = ((CYNOVIO_MemoEditor)oSender).FTextValue;
            }
        }

        private void OnMemoTextChanged(object sender, EventArgs e)
        {
            if (!DesignMode)
            {
                OnEditValueChanged(this, e);
            }

            if (TextChanged != null)
            {
                TextChanged(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CYNOVIO_Memo_WF));
            m_oRichTextBox = new System.Windows.Forms.RichTextBox();
            m_oToolTipController = new DevExpress.Utils.ToolTipController(components);
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            m_oPanelRichTextBox = new CYNOVIO_Panel(components);
            m_oBarManager = new DevExpress.XtraBars.BarManager(components);
            ((System.ComponentModel.ISupportInitialize)(this.m_oPanelRichTextBox)).BeginInit();
            this.m_oPanelRichTextBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_oBarManager)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oRichTextBox
            // 
            this.m_oRichTextBox.AutoWordSelection = true;
            this.m_oRichTextBox.BackColor = System.Drawing.Color.White;
            this.m_oRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.m_oRichTextBox, "m_oRichTextBox");
            this.m_oRichTextBox.EnableAutoDragDrop = true;
            this.m_oRichTextBox.ForeColor = System.Drawing.Color.Black;
            this.m_oRichTextBox.HideSelection = false;
            this.m_oRichTextBox.Name = "m_oRichTextBox";
            this.m_oRichTextBox.TextChanged += new System.EventHandler(this.OnMemoTextChanged);
            this.m_oRichTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            // 
            // m_oToolTipController
            // 
            this.m_oToolTipController.AutoPopDelay = 10000;
            this.m_oToolTipController.ToolTipType = DevExpress.Utils.ToolTipType.Standard;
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
            // m_oPanelRichTextBox
            // 
            this.m_oPanelRichTextBox.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("m_oPanelRichTextBox.Appearance.BackColor")));
            this.m_oPanelRichTextBox.Appearance.BorderColor = ((System.Drawing.Color)(resources.GetObject("m_oPanelRichTextBox.Appearance.BorderColor")));
            this.m_oPanelRichTextBox.Appearance.Options.UseBackColor = true;
            this.m_oPanelRichTextBox.Appearance.Options.UseBorderColor = true;
            this.m_oPanelRichTextBox.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.m_oPanelRichTextBox.Controls.Add(this.m_oRichTextBox);
            resources.ApplyResources(this.m_oPanelRichTextBox, "m_oPanelRichTextBox");
            this.m_oPanelRichTextBox.Name = "m_oPanelRichTextBox";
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
            // CYNOVIO_Memo_WF
            // 
            this.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("CYNOVIO_Memo_WF.Appearance.Font")));
            this.Appearance.Options.UseFont = true;
            this.Controls.Add(this.m_oPanelRichTextBox);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.DoubleBuffered = true;
            this.Name = "CYNOVIO_Memo_WF";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.m_oPanelRichTextBox)).EndInit();
            this.m_oPanelRichTextBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_oBarManager)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
