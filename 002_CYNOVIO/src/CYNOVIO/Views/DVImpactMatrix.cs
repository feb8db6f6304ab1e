// The program's missing impact matrix view: written from this project's callers.
namespace CYNOVIO.Views
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// A matrix of the current period with its legend below, which also goes into the picture that the
	// matrix's context menu exports.
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class DVMatrixView : CYNOVIO_UserControl, IfcDetailView
	{
		private readonly MatrixGridControl m_oMatrixCtrl;
		private readonly CYNOVIO_Label m_oLegend;
		private readonly InfluenceMatrixHelper.MatrixType m_eMatrixType;
		private readonly TabIDType m_eType;
		private Project m_oProject;
		private IfcDetailViewHost m_oHost;

		protected DVMatrixView(TabIDType eType, Project oPrj, IfcDetailViewHost oHost, InfluenceMatrixHelper.MatrixType eMatrixType, string sCaption)
		{
			ComponentResourceManager resources = new ComponentResourceManager(GetType());
			m_eType = eType;
			m_oProject = oPrj;
			m_oHost = oHost;
			m_eMatrixType = eMatrixType;
			SuspendLayout();
			m_oMatrixCtrl = new MatrixGridControl { Dock = DockStyle.Fill, Name = "m_oMatrixCtrl", Type = eMatrixType, ShowCaption = true, Caption = sCaption };
			m_oMatrixCtrl.StartProgressDisplay += (s, d) => m_oHost?.StartProgressDisplay(s, d);
			m_oMatrixCtrl.UpdateProgressDisplay += (s, d, i) => m_oHost?.UpdateProgressDisplay(s, d, i);
			m_oMatrixCtrl.FinishProgressDisplay += s => m_oHost?.FinishProgressDisplay(s);
			m_oLegend = new CYNOVIO_Label { Dock = DockStyle.Bottom, Name = "m_oLegend" };
			resources.ApplyResources(m_oLegend, "m_oLegend");
			Controls.Add(m_oMatrixCtrl);
			Controls.Add(m_oLegend);
			ResumeLayout(false);
		}

		public string LegendText => m_oLegend.Text;

		public TabIDType ID => m_eType;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project WorkingProject
		{
			get => m_oProject;
			set => m_oProject = value;
		}

		public IfcDetailViewHost Host
		{
			get => m_oHost;
			set => m_oHost = value;
		}

		public int ShowData()
		{
			m_oMatrixCtrl.WorkingProject = m_oProject;
			m_oMatrixCtrl.ShowData();
			m_oMatrixCtrl.SetFactorColumnWidths();
			return 0;
		}

		// An entry that is being typed must be valid before the matrix may be left.
		public bool CanProceed()
		{
			if (m_oMatrixCtrl.IsEditing)
			{
				if (!m_oMatrixCtrl.ValidateEditor())
					return false;
				m_oMatrixCtrl.CloseEditor(false);
			}
			m_oMatrixCtrl.GetFactorColumnWidths();
			return true;
		}

		// The impact matrix is finished when every pair of factors has a strength, the delay matrix when
		// every influence has a delay.
		public WorkingStatusType CanFinish(ref string rsMessageText)
		{
			InfluenceMatrix oMatrix = m_oMatrixCtrl.InfluenceMatrix;
			if (oMatrix == null)
				return WorkingStatusType.UNDEF;
			bool bComplete = m_eMatrixType == InfluenceMatrixHelper.MatrixType.Impact ? oMatrix.IsStrengthMatrixComplete() : oMatrix.IsDelayMatrixComplete();
			return bComplete ? WorkingStatusType.FINISHED : WorkingStatusType.UNFINISHED;
		}

		public bool RollbackPossible() => true;

		public void Rollback() => ShowData();
	}

	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVImpactMatrix : DVMatrixView
	{
		public DVImpactMatrix(TabIDType eType, Project oPrj, IfcDetailViewHost oHost)
			: base(eType, oPrj, oHost, InfluenceMatrixHelper.MatrixType.Impact, global::Resources.Resource.ImpactMatrix)
		{
			Name = "DVImpactMatrix";
		}
	}
}
