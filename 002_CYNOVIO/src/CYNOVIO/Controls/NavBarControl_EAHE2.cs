/*
 * Shows a navigation bar of eight process steps, each drawn as a picture box icon with a label,
 * and reports icon clicks to the host. A Hashtable of PSStatus objects keyed by ProcessStep holds
 * each step's Enabled, Finished and Active flags. EnableProcessStep, DisableProcessStep and
 * SetProcessStepStatus change those flags, while SetActiveProcessStep and SetProcessStepStatus
 * turn them into icons and label fonts. The icons come from an image list whose six entries
 * InitializeViews picks by index, so InitializeComponent must run before InitializeViews. A click
 * only raises ProcessStepChange; the highlight moves only when the host then calls
 * SetActiveProcessStep.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using CYNOVIO.Data;

namespace CYNOVIO.Controls
{
	/// <summary>
	/// NavBarControl_EAHE2 的摘要说明。
	/// 此控件专用于eahe2.0系统。
	/// </summary>
	[ComVisible(true)]
	public class NavBarControl_EAHE2 : System.Windows.Forms.UserControl, IfcNavBarControl
	{
		private System.ComponentModel.IContainer components;

		// 菜单图标.
		private Image o_iconActive_n;
		/// <summary>
		/// The six step icons cover two states (finished or not) times three looks (active, normal,
		/// disabled). The _fin variants are for finished steps and the _n variants for unfinished
		/// ones. InitializeViews fills them from o_imageList_menuIcons.
		/// </summary>
		private Image o_iconNormal_n;
		private Image o_iconDisabled_n;
		private Image o_iconActive_fin;
		private Image o_iconNormal_fin;
		private Image o_iconDisabled_fin;
		
		/// <summary>
		/// Label backgrounds taken from o_imageList_labelBg by InitializeViews. The hover handlers
		/// swap between them together with the label border.
		/// </summary>
		private Image o_labelBg_over;
		private Image o_labelBg_out;
		
		/// <summary>
		/// Each picture box after the background one is tied to a step by the code: FRAME is STEP1,
		/// ICDEF STEP2, QQS STEP3, IND STEP4, IMP STEP5, ANA STEP6, ACN STEP7 and CREA STEP8. The
		/// same mapping holds for the labels of the same suffix.
		/// </summary>
		private System.Windows.Forms.PictureBox o_pictureBox_BG;
		private System.Windows.Forms.PictureBox o_pictureBox_FRAME;
		private System.Windows.Forms.PictureBox o_pictureBox_ICDEF;
		private System.Windows.Forms.PictureBox o_pictureBox_QQS;
		private System.Windows.Forms.PictureBox o_pictureBox_IND;
		private System.Windows.Forms.PictureBox o_pictureBox_IMP;
		private System.Windows.Forms.PictureBox o_pictureBox_ANA;
		private System.Windows.Forms.PictureBox o_pictureBox_ACN;
		private System.Windows.Forms.PictureBox o_pictureBox_CREA;

		private System.Windows.Forms.Label o_label_FRAME;
		private System.Windows.Forms.Label o_label_ICDEF;
		private System.Windows.Forms.Label o_label_QQS;
		private System.Windows.Forms.Label o_label_IND;
		private System.Windows.Forms.Label o_label_IMP;
		private System.Windows.Forms.Label o_label_ANA;
		private System.Windows.Forms.Label o_label_ACN;
		private System.Windows.Forms.Label o_label_CREA;

		private System.Windows.Forms.ImageList o_imageList_menuIcons;
		private System.Windows.Forms.ImageList o_imageList_labelBg;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;

		/// <summary>
		/// Both fonts are created in the constructor, outside the components container, which is
		/// why Dispose releases them separately. The bold one marks the active step's label.
		/// </summary>
		Font m_oFontNormal = null;
		Font m_oFontBold   = null;

		private System.Windows.Forms.Label o_label_Cm;

		/// <summary>
		/// One PSStatus per step from STEP1 to STEP8, filled once in the constructor. No entry
		/// exists for UNDEFINED, so the Hashtable indexer returns null for it, and any method here
		/// that sets a flag through that null throws NullReferenceException.
		/// </summary>
		protected Hashtable m_aStatusInfos;

		/// <summary>
		/// Raised by the icon click handlers with the clicked step. Nothing is raised when no
		/// handler is attached.
		/// </summary>
		public event ProcessStepReceiverFunc ProcessStepChange;

		/// <summary>
		/// InitializeComponent creates the image lists that InitializeViews reads, so the two calls
		/// must stay in this order. The status table and fonts are ready only when the constructor
		/// returns, so no display method may be called before then.
		/// </summary>
		public NavBarControl_EAHE2()
		{
			InitializeComponent();
			InitializeViews();

			m_aStatusInfos = new Hashtable();
			m_aStatusInfos.Add(ProcessStep.STEP1, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP2, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP3, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP4, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP5, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP6, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP7, new PSStatus());
			m_aStatusInfos.Add(ProcessStep.STEP8, new PSStatus());

			m_oFontNormal = new Font("Arial", 8, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			m_oFontBold   = new Font("Arial", 8, FontStyle.Bold, GraphicsUnit.Point, ((System.Byte)(0)));
		}

		/// <summary>
		/// Repaints every icon from its Finished and Enabled flags, resets all label fonts to
		/// normal, moves the Active flag to eStep, and then gives that one step the active icon and
		/// a bold label. Example: STEP3 is finished and enabled and eStep is STEP5, so STEP3 shows
		/// o_iconNormal_fin and STEP5 shows o_iconActive_n, or o_iconActive_fin if STEP5 is
		/// finished.
		/// </summary>
		public void SetActiveProcessStep(ProcessStep eStep)
		{
			// The first pass ignores Active on purpose, because the previously active step must
			// lose its highlight before the new one is drawn.
			if(ProcessStep.UNDEFINED != eStep)
			{	// 显示既定部分步骤的活动图标.
				o_pictureBox_FRAME.Image = (m_aStatusInfos[ProcessStep.STEP1] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP1] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP1] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_pictureBox_ICDEF.Image = (m_aStatusInfos[ProcessStep.STEP2] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP2] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP2] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_pictureBox_QQS.Image = (m_aStatusInfos[ProcessStep.STEP3] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP3] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP3] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
				
				o_pictureBox_IND.Image = (m_aStatusInfos[ProcessStep.STEP4] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP4] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP4] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_pictureBox_IMP.Image = (m_aStatusInfos[ProcessStep.STEP5] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP5] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP5] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_pictureBox_ANA.Image = (m_aStatusInfos[ProcessStep.STEP6] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP6] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP6] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_pictureBox_ACN.Image = (m_aStatusInfos[ProcessStep.STEP7] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP7] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP7] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_pictureBox_CREA.Image = (m_aStatusInfos[ProcessStep.STEP8] as PSStatus).Finished ?
					(m_aStatusInfos[ProcessStep.STEP8] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
					(m_aStatusInfos[ProcessStep.STEP8] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;

				o_label_FRAME.Font = m_oFontNormal;
				o_label_ICDEF.Font = m_oFontNormal;
				o_label_QQS.Font = m_oFontNormal;
				o_label_IND.Font = m_oFontNormal;
				o_label_IMP.Font = m_oFontNormal;
				o_label_ANA.Font = m_oFontNormal;
				o_label_ACN.Font = m_oFontNormal;
				o_label_CREA.Font = m_oFontNormal;

				// Every flag is cleared before one is set, so at most one step is Active after
				// this call.
				foreach(ProcessStep step in m_aStatusInfos.Keys)
				{
					(m_aStatusInfos[step] as PSStatus).Active = false;
				}

				(m_aStatusInfos[eStep] as PSStatus).Active = true;

				// Only this branch uses the active icons and the bold font. A step value with no
				// case leaves every step drawn by the first pass.
				switch(eStep)
				{
					case ProcessStep.STEP1 :
						o_pictureBox_FRAME.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_FRAME.Font = m_oFontBold;
						break;
					case ProcessStep.STEP2 :
						o_pictureBox_ICDEF.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_ICDEF.Font = m_oFontBold;
						break;
					case ProcessStep.STEP3 :
						o_pictureBox_QQS.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_QQS.Font = m_oFontBold;
						break;
					case ProcessStep.STEP4 :
						o_pictureBox_IND.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_IND.Font = m_oFontBold;
						break;
					case ProcessStep.STEP5 :
						o_pictureBox_IMP.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_IMP.Font = m_oFontBold;
						break;
					case ProcessStep.STEP6 :
						o_pictureBox_ANA.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_ANA.Font = m_oFontBold;
						break;
					case ProcessStep.STEP7 :
						o_pictureBox_ACN.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_ACN.Font = m_oFontBold;
						break;
					case ProcessStep.STEP8 :
						o_pictureBox_CREA.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
							o_iconActive_fin : o_iconActive_n;
						o_label_CREA.Font = m_oFontBold;
						break;
				}
			}
			else
			{	// 显示所有图标（恢复成不可用状态）.
				// With UNDEFINED, every step shows the unfinished disabled icon with a normal
				// font, whatever its flags say. The Active flags are not cleared here, so a later
				// SetProcessStepStatus can still draw the previously active step as active.
				o_pictureBox_FRAME.Image = o_iconDisabled_n;
				o_pictureBox_ICDEF.Image = o_iconDisabled_n;
				o_pictureBox_QQS.Image = o_iconDisabled_n;
				o_pictureBox_IND.Image = o_iconDisabled_n;
				o_pictureBox_IMP.Image = o_iconDisabled_n;
				o_pictureBox_ANA.Image = o_iconDisabled_n;
				o_pictureBox_ACN.Image = o_iconDisabled_n;
				o_pictureBox_CREA.Image = o_iconDisabled_n;


				o_label_FRAME.Font = m_oFontNormal;
				o_label_ICDEF.Font = m_oFontNormal;
				o_label_QQS.Font = m_oFontNormal;
				o_label_IND.Font = m_oFontNormal;
				o_label_IMP.Font = m_oFontNormal;
				o_label_ANA.Font = m_oFontNormal;
				o_label_ACN.Font = m_oFontNormal;
				o_label_CREA.Font = m_oFontNormal;
			}
		}

		/// <summary>
		/// Only the flag changes; the icon is redrawn on the next SetActiveProcessStep, or on a
		/// SetProcessStepStatus call for this step.
		/// </summary>
		public void EnableProcessStep(ProcessStep eStep)
		{
			(m_aStatusInfos[eStep] as PSStatus).Enabled = true;
		}

		/// <summary>
		/// Like EnableProcessStep, this does not repaint. A disabled step still raises
		/// ProcessStepChange when its icon is clicked, because the click handlers do not check
		/// Enabled.
		/// </summary>
		public void DisableProcessStep(ProcessStep eStep)
		{
			(m_aStatusInfos[eStep] as PSStatus).Enabled = false;
		}

		/// <summary>
		/// The fonts are disposed on both the disposing and the finalizer path. The designer
		/// components are released only when disposing is true.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			m_oFontNormal.Dispose();
			m_oFontBold.Dispose();
			
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavBarControl_EAHE2));
			this.o_pictureBox_BG = new System.Windows.Forms.PictureBox();
			this.o_label_FRAME = new System.Windows.Forms.Label();
			this.o_pictureBox_FRAME = new System.Windows.Forms.PictureBox();
			this.o_label_ICDEF = new System.Windows.Forms.Label();
			this.o_pictureBox_ICDEF = new System.Windows.Forms.PictureBox();
			this.o_label_QQS = new System.Windows.Forms.Label();
			this.o_pictureBox_QQS = new System.Windows.Forms.PictureBox();
			this.o_label_IND = new System.Windows.Forms.Label();
			this.o_pictureBox_IND = new System.Windows.Forms.PictureBox();
			this.o_label_IMP = new System.Windows.Forms.Label();
			this.o_pictureBox_IMP = new System.Windows.Forms.PictureBox();
			this.o_label_ANA = new System.Windows.Forms.Label();
			this.o_label_ACN = new System.Windows.Forms.Label();
			this.o_label_CREA = new System.Windows.Forms.Label();
			this.o_pictureBox_ANA = new System.Windows.Forms.PictureBox();
			this.o_pictureBox_ACN = new System.Windows.Forms.PictureBox();
			this.o_pictureBox_CREA = new System.Windows.Forms.PictureBox();
			this.o_imageList_menuIcons = new System.Windows.Forms.ImageList(this.components);
			this.o_imageList_labelBg = new System.Windows.Forms.ImageList(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel4 = new System.Windows.Forms.Panel();
			this.o_label_Cm = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_BG)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_FRAME)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_ICDEF)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_QQS)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_IND)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_IMP)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_ANA)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_ACN)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_CREA)).BeginInit();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// o_pictureBox_BG
			// 
			this.o_pictureBox_BG.AccessibleDescription = null;
			this.o_pictureBox_BG.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_BG, "o_pictureBox_BG");
			this.o_pictureBox_BG.BackgroundImage = null;
			this.o_pictureBox_BG.Font = null;
			this.o_pictureBox_BG.ImageLocation = null;
			this.o_pictureBox_BG.Name = "o_pictureBox_BG";
			this.o_pictureBox_BG.TabStop = false;
			// 
			// o_label_FRAME
			// 
			this.o_label_FRAME.AccessibleDescription = null;
			this.o_label_FRAME.AccessibleName = null;
			resources.ApplyResources(this.o_label_FRAME, "o_label_FRAME");
			this.o_label_FRAME.BackColor = System.Drawing.Color.Transparent;
			this.o_label_FRAME.Name = "o_label_FRAME";
			// 
			// o_pictureBox_FRAME
			// 
			this.o_pictureBox_FRAME.AccessibleDescription = null;
			this.o_pictureBox_FRAME.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_FRAME, "o_pictureBox_FRAME");
			this.o_pictureBox_FRAME.BackgroundImage = null;
			this.o_pictureBox_FRAME.Font = null;
			this.o_pictureBox_FRAME.ImageLocation = null;
			this.o_pictureBox_FRAME.Name = "o_pictureBox_FRAME";
			this.o_pictureBox_FRAME.TabStop = false;
			this.o_pictureBox_FRAME.Click += new System.EventHandler(this.o_pictureBox_FRAME_Click);
			// 
			// o_label_ICDEF
			// 
			this.o_label_ICDEF.AccessibleDescription = null;
			this.o_label_ICDEF.AccessibleName = null;
			resources.ApplyResources(this.o_label_ICDEF, "o_label_ICDEF");
			this.o_label_ICDEF.BackColor = System.Drawing.Color.Transparent;
			this.o_label_ICDEF.Name = "o_label_ICDEF";
			// 
			// o_pictureBox_ICDEF
			// 
			this.o_pictureBox_ICDEF.AccessibleDescription = null;
			this.o_pictureBox_ICDEF.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_ICDEF, "o_pictureBox_ICDEF");
			this.o_pictureBox_ICDEF.BackgroundImage = null;
			this.o_pictureBox_ICDEF.Font = null;
			this.o_pictureBox_ICDEF.ImageLocation = null;
			this.o_pictureBox_ICDEF.Name = "o_pictureBox_ICDEF";
			this.o_pictureBox_ICDEF.TabStop = false;
			this.o_pictureBox_ICDEF.Click += new System.EventHandler(this.o_pictureBox_ICDEF_Click);
			// 
			// o_label_QQS
			// 
			this.o_label_QQS.AccessibleDescription = null;
			this.o_label_QQS.AccessibleName = null;
			resources.ApplyResources(this.o_label_QQS, "o_label_QQS");
			this.o_label_QQS.BackColor = System.Drawing.Color.Transparent;
			this.o_label_QQS.Name = "o_label_QQS";
			// 
			// o_pictureBox_QQS
			// 
			this.o_pictureBox_QQS.AccessibleDescription = null;
			this.o_pictureBox_QQS.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_QQS, "o_pictureBox_QQS");
			this.o_pictureBox_QQS.BackgroundImage = null;
			this.o_pictureBox_QQS.Font = null;
			this.o_pictureBox_QQS.ImageLocation = null;
			this.o_pictureBox_QQS.Name = "o_pictureBox_QQS";
			this.o_pictureBox_QQS.TabStop = false;
			this.o_pictureBox_QQS.Click += new System.EventHandler(this.o_pictureBox_QQS_Click);
			// 
			// o_label_IND
			// 
			this.o_label_IND.AccessibleDescription = null;
			this.o_label_IND.AccessibleName = null;
			resources.ApplyResources(this.o_label_IND, "o_label_IND");
			this.o_label_IND.BackColor = System.Drawing.Color.Transparent;
			this.o_label_IND.Name = "o_label_IND";
			// 
			// o_pictureBox_IND
			// 
			this.o_pictureBox_IND.AccessibleDescription = null;
			this.o_pictureBox_IND.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_IND, "o_pictureBox_IND");
			this.o_pictureBox_IND.BackgroundImage = null;
			this.o_pictureBox_IND.Font = null;
			this.o_pictureBox_IND.ImageLocation = null;
			this.o_pictureBox_IND.Name = "o_pictureBox_IND";
			this.o_pictureBox_IND.TabStop = false;
			this.o_pictureBox_IND.Click += new System.EventHandler(this.o_pictureBox_IND_Click);
			// 
			// o_label_IMP
			// 
			this.o_label_IMP.AccessibleDescription = null;
			this.o_label_IMP.AccessibleName = null;
			resources.ApplyResources(this.o_label_IMP, "o_label_IMP");
			this.o_label_IMP.BackColor = System.Drawing.Color.Transparent;
			this.o_label_IMP.Name = "o_label_IMP";
			// 
			// o_pictureBox_IMP
			// 
			this.o_pictureBox_IMP.AccessibleDescription = null;
			this.o_pictureBox_IMP.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_IMP, "o_pictureBox_IMP");
			this.o_pictureBox_IMP.BackgroundImage = null;
			this.o_pictureBox_IMP.Font = null;
			this.o_pictureBox_IMP.ImageLocation = null;
			this.o_pictureBox_IMP.Name = "o_pictureBox_IMP";
			this.o_pictureBox_IMP.TabStop = false;
			this.o_pictureBox_IMP.Click += new System.EventHandler(this.o_pictureBox_IMP_Click);
			// 
			// o_label_ANA
			// 
			this.o_label_ANA.AccessibleDescription = null;
			this.o_label_ANA.AccessibleName = null;
			resources.ApplyResources(this.o_label_ANA, "o_label_ANA");
			this.o_label_ANA.BackColor = System.Drawing.Color.Transparent;
			this.o_label_ANA.Name = "o_label_ANA";
			// 
			// o_label_ACN
			// 
			this.o_label_ACN.AccessibleDescription = null;
			this.o_label_ACN.AccessibleName = null;
			resources.ApplyResources(this.o_label_ACN, "o_label_ACN");
			this.o_label_ACN.BackColor = System.Drawing.Color.Transparent;
			this.o_label_ACN.Name = "o_label_ACN";
			// 
			// o_label_CREA
			// 
			this.o_label_CREA.AccessibleDescription = null;
			this.o_label_CREA.AccessibleName = null;
			resources.ApplyResources(this.o_label_CREA, "o_label_CREA");
			this.o_label_CREA.BackColor = System.Drawing.Color.Transparent;
			this.o_label_CREA.Name = "o_label_CREA";
			// 
			// o_pictureBox_ANA
			// 
			this.o_pictureBox_ANA.AccessibleDescription = null;
			this.o_pictureBox_ANA.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_ANA, "o_pictureBox_ANA");
			this.o_pictureBox_ANA.BackgroundImage = null;
			this.o_pictureBox_ANA.Font = null;
			this.o_pictureBox_ANA.ImageLocation = null;
			this.o_pictureBox_ANA.Name = "o_pictureBox_ANA";
			this.o_pictureBox_ANA.TabStop = false;
			this.o_pictureBox_ANA.Click += new System.EventHandler(this.o_pictureBox_ANA_Click);
			// 
			// o_pictureBox_ACN
			// 
			this.o_pictureBox_ACN.AccessibleDescription = null;
			this.o_pictureBox_ACN.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_ACN, "o_pictureBox_ACN");
			this.o_pictureBox_ACN.BackgroundImage = null;
			this.o_pictureBox_ACN.Font = null;
			this.o_pictureBox_ACN.ImageLocation = null;
			this.o_pictureBox_ACN.Name = "o_pictureBox_ACN";
			this.o_pictureBox_ACN.TabStop = false;
			this.o_pictureBox_ACN.Click += new System.EventHandler(this.o_pictureBox_ACN_Click);
			// 
			// o_pictureBox_CREA
			// 
			this.o_pictureBox_CREA.AccessibleDescription = null;
			this.o_pictureBox_CREA.AccessibleName = null;
			resources.ApplyResources(this.o_pictureBox_CREA, "o_pictureBox_CREA");
			this.o_pictureBox_CREA.BackgroundImage = null;
			this.o_pictureBox_CREA.Font = null;
			this.o_pictureBox_CREA.ImageLocation = null;
			this.o_pictureBox_CREA.Name = "o_pictureBox_CREA";
			this.o_pictureBox_CREA.TabStop = false;
			this.o_pictureBox_CREA.Click += new System.EventHandler(this.o_pictureBox_CREA_Click);
			// 
			// o_imageList_menuIcons
			// 
			this.o_imageList_menuIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("o_imageList_menuIcons.ImageStream")));
			this.o_imageList_menuIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.o_imageList_menuIcons.Images.SetKeyName(0, "");
			this.o_imageList_menuIcons.Images.SetKeyName(1, "");
			this.o_imageList_menuIcons.Images.SetKeyName(2, "");
			this.o_imageList_menuIcons.Images.SetKeyName(3, "");
			this.o_imageList_menuIcons.Images.SetKeyName(4, "");
			this.o_imageList_menuIcons.Images.SetKeyName(5, "");
			// 
			// o_imageList_labelBg
			// 
			this.o_imageList_labelBg.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("o_imageList_labelBg.ImageStream")));
			this.o_imageList_labelBg.TransparentColor = System.Drawing.Color.Transparent;
			this.o_imageList_labelBg.Images.SetKeyName(0, "");
			this.o_imageList_labelBg.Images.SetKeyName(1, "");
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = null;
			this.panel1.AccessibleName = null;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(103)), ((System.Byte)(124)), ((System.Byte)(141)));
			this.panel1.BackgroundImage = null;
			this.panel1.Font = null;
			this.panel1.Name = "panel1";
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = null;
			this.panel2.AccessibleName = null;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(103)), ((System.Byte)(124)), ((System.Byte)(141)));
			this.panel2.BackgroundImage = null;
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Font = null;
			this.panel2.Name = "panel2";
			// 
			// panel3
			// 
			this.panel3.AccessibleDescription = null;
			this.panel3.AccessibleName = null;
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(103)), ((System.Byte)(124)), ((System.Byte)(141)));
			this.panel3.BackgroundImage = null;
			this.panel3.Font = null;
			this.panel3.Name = "panel3";
			// 
			// panel4
			// 
			this.panel4.AccessibleDescription = null;
			this.panel4.AccessibleName = null;
			resources.ApplyResources(this.panel4, "panel4");
			this.panel4.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(103)), ((System.Byte)(124)), ((System.Byte)(141)));
			this.panel4.BackgroundImage = null;
			this.panel4.Font = null;
			this.panel4.Name = "panel4";
			// 
			// o_label_Cm
			// 
			this.o_label_Cm.AccessibleDescription = null;
			this.o_label_Cm.AccessibleName = null;
			resources.ApplyResources(this.o_label_Cm, "o_label_Cm");
			this.o_label_Cm.BackColor = System.Drawing.Color.Transparent;
			this.o_label_Cm.Name = "o_label_Cm";
			// 
			// NavBarControl_EAHE2
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(221)), ((System.Byte)(230)), ((System.Byte)(242)));
			this.BackgroundImage = null;
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.o_label_CREA);
			this.Controls.Add(this.o_label_ACN);
			this.Controls.Add(this.o_label_ANA);
			this.Controls.Add(this.o_label_IMP);
			this.Controls.Add(this.o_label_IND);
			this.Controls.Add(this.o_label_QQS);
			this.Controls.Add(this.o_label_ICDEF);
			this.Controls.Add(this.o_label_FRAME);
			this.Controls.Add(this.o_pictureBox_CREA);
			this.Controls.Add(this.o_pictureBox_ACN);
			this.Controls.Add(this.o_pictureBox_ANA);
			this.Controls.Add(this.o_pictureBox_IMP);
			this.Controls.Add(this.o_pictureBox_IND);
			this.Controls.Add(this.o_pictureBox_QQS);
			this.Controls.Add(this.o_pictureBox_ICDEF);
			this.Controls.Add(this.o_pictureBox_FRAME);
			this.Controls.Add(this.o_pictureBox_BG);
			this.Controls.Add(this.o_label_Cm);
			this.Font = null;
			this.Name = "NavBarControl_EAHE2";
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_BG)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_FRAME)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_ICDEF)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_QQS)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_IND)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_IMP)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_ANA)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_ACN)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.o_pictureBox_CREA)).EndInit();
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The index order must match the order of the images stored in the menu icon stream: 0
		/// active finished, 1 active, 2 disabled finished, 3 disabled, 4 normal finished, 5 normal.
		/// Reordering the resource silently swaps the icons.
		/// </summary>
		private void InitializeViews()
		{
			o_iconActive_fin	= o_imageList_menuIcons.Images[0];
			o_iconActive_n		= o_imageList_menuIcons.Images[1];
			o_iconDisabled_fin	= o_imageList_menuIcons.Images[2];
			o_iconDisabled_n	= o_imageList_menuIcons.Images[3];
			o_iconNormal_fin	= o_imageList_menuIcons.Images[4];
			o_iconNormal_n		= o_imageList_menuIcons.Images[5];

			o_labelBg_over		= o_imageList_labelBg.Images[0];
			o_labelBg_out		= o_imageList_labelBg.Images[1];

			// The background picture box goes to the back of the z-order so the icons and labels
			// stay visible above it.
			o_pictureBox_BG.SendToBack();
		}

		/// <summary>
		/// Any status other than FINISHED clears Finished, so a step can be marked as not done
		/// again. Only the icon of eStep is redrawn; fonts and other steps are left as they are.
		/// </summary>
		public void SetProcessStepStatus(ProcessStep eStep, WorkingStatusType eStatus)
		{
			if(WorkingStatusType.FINISHED == eStatus)
			{
				(m_aStatusInfos[eStep] as PSStatus).Finished = true;
			}
			else
			{
				(m_aStatusInfos[eStep] as PSStatus).Finished = false;
			}
			// Within each finished or unfinished group, Active wins over Enabled, and Enabled wins
			// over disabled. Example: STEP4 is set FINISHED while it is not active but is enabled,
			// so o_pictureBox_IND gets o_iconNormal_fin; had it been active, it would get
			// o_iconActive_fin even if disabled.
			switch(eStep)
			{
				case ProcessStep.STEP1 :
					o_pictureBox_FRAME.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP2 :
					o_pictureBox_ICDEF.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
						(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP3 :
					o_pictureBox_QQS.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP4 :
					o_pictureBox_IND.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP5 :
					o_pictureBox_IMP.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP6 :
					o_pictureBox_ANA.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP7 :
					o_pictureBox_ACN.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
				case ProcessStep.STEP8 :
					o_pictureBox_CREA.Image = (m_aStatusInfos[eStep] as PSStatus).Finished ?
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_fin :
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_fin : o_iconDisabled_fin :
						(m_aStatusInfos[eStep] as PSStatus).Active ? o_iconActive_n : 
							(m_aStatusInfos[eStep] as PSStatus).Enabled ? o_iconNormal_n : o_iconDisabled_n;
					break;
			}
		}

		private void OnSizeChanged(object sender, System.EventArgs e)
		{
			int iWidth = this.ClientSize.Width;
			int iHeight = this.ClientSize.Height;
		}

		/// <summary>
		/// Each icon click handler reports its fixed step through ProcessStepChange and changes no
		/// state itself. The null check skips the call when nobody is subscribed.
		/// </summary>
		private void o_pictureBox_FRAME_Click(object sender, System.EventArgs e)
		{
			if(null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP1);
			}
		}

		private void o_pictureBox_ICDEF_Click(object sender, System.EventArgs e)
		{
			if(null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP2);
			}
		}

		private void o_pictureBox_QQS_Click(object sender, System.EventArgs e)
		{
			if(null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP3);
			}
		}

		private void o_pictureBox_IND_Click(object sender, System.EventArgs e)
		{
			if(null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP4);
			}
		}

		private void o_pictureBox_IMP_Click(object sender, System.EventArgs e)
		{
			if(null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP5);
			}
		}

		private void o_pictureBox_ANA_Click(object sender, System.EventArgs e)
		{
			if (null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP6);
			}
		}

		private void o_pictureBox_ACN_Click(object sender, System.EventArgs e)
		{
			if (null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP7);
			}
		}

		private void o_pictureBox_CREA_Click(object sender, System.EventArgs e)
		{
			if (null != ProcessStepChange)
			{
				ProcessStepChange(ProcessStep.STEP8);
			}
		}

		/// <summary>
		/// Each hover handler gives the matching label a single border and the over background, and
		/// each leave handler removes the border and sets the out background. Neither touches the
		/// icon or the step flags.
		/// </summary>
		private void o_pictureBox_FRAME_MouseHover(object sender, System.EventArgs e)
		{
			o_label_FRAME.BorderStyle = BorderStyle.FixedSingle;
			o_label_FRAME.Image = o_labelBg_over;
		}

		private void o_pictureBox_FRAME_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_FRAME.BorderStyle = BorderStyle.None;
			o_label_FRAME.Image = o_labelBg_out;
		}

		private void o_pictureBox_ICDEF_MouseHover(object sender, System.EventArgs e)
		{
			o_label_ICDEF.BorderStyle = BorderStyle.FixedSingle;
			o_label_ICDEF.Image = o_labelBg_over;
		}

		private void o_pictureBox_ICDEF_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_ICDEF.BorderStyle = BorderStyle.None;
			o_label_ICDEF.Image = o_labelBg_out;
		}

		private void o_pictureBox_QQS_MouseHover(object sender, System.EventArgs e)
		{
			o_label_QQS.BorderStyle = BorderStyle.FixedSingle;
			o_label_QQS.Image = o_labelBg_over;
		}

		private void o_pictureBox_QQS_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_QQS.BorderStyle = BorderStyle.None;
			o_label_QQS.Image = o_labelBg_out;
		}

		private void o_pictureBox_IND_MouseHover(object sender, System.EventArgs e)
		{
			o_label_IND.BorderStyle = BorderStyle.FixedSingle;
			o_label_IND.Image = o_labelBg_over;
		}

		private void o_pictureBox_IND_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_IND.BorderStyle = BorderStyle.None;
			o_label_IND.Image = o_labelBg_out;
		}

		private void o_pictureBox_IMP_MouseHover(object sender, System.EventArgs e)
		{
			o_label_IMP.BorderStyle = BorderStyle.FixedSingle;
			o_label_IMP.Image = o_labelBg_over;
		}

		private void o_pictureBox_IMP_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_IMP.BorderStyle = BorderStyle.None;
			o_label_IMP.Image = o_labelBg_out;
		}

		private void o_pictureBox_ANA_MouseHover(object sender, System.EventArgs e)
		{
			o_label_ANA.BorderStyle = BorderStyle.FixedSingle;
			o_label_ANA.Image = o_labelBg_over;
		}

		private void o_pictureBox_ANA_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_ANA.BorderStyle = BorderStyle.None;
			o_label_ANA.Image = o_labelBg_out;
		}

		private void o_pictureBox_ACN_MouseHover(object sender, System.EventArgs e)
		{
			o_label_ACN.BorderStyle = BorderStyle.FixedSingle;
			o_label_ACN.Image = o_labelBg_over;
		}

		private void o_pictureBox_ACN_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_ACN.BorderStyle = BorderStyle.None;
			o_label_ACN.Image = o_labelBg_out;
		}

		private void o_pictureBox_CREA_MouseHover(object sender, System.EventArgs e)
		{
			o_label_CREA.BorderStyle = BorderStyle.FixedSingle;
			o_label_CREA.Image = o_labelBg_over;
		}

		private void o_pictureBox_CREA_MouseLeave(object sender, System.EventArgs e)
		{
			o_label_CREA.BorderStyle = BorderStyle.None;
			o_label_CREA.Image = o_labelBg_out;
		}
	}
}
