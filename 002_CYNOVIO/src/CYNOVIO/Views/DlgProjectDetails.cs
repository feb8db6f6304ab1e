// The project's details dialog, for the project properties that the title, the reports and the Word export show.
namespace CYNOVIO.Views
{
	using System.ComponentModel;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// Edits a project's name, company, author and consultant; for a new project also the start and the
	// duration of its periods, which its first period takes. OK writes them back.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DlgProjectDetails : DlgDetailsBase
	{
		private readonly Project m_oProject;
		private readonly CYNOVIO_TextEdit m_oName, m_oCompany, m_oAuthor, m_oConsultant, m_oDuration;
		private readonly CYNOVIO_DateEdit m_oStart;
		private readonly bool m_bNewProject;

		public DlgProjectDetails(Project oProject, bool bNewProject)
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgProjectDetails));
			m_oProject = oProject;
			m_bNewProject = bNewProject;
			m_oName = AddText(resources.GetString("m_oLabelName.Text"), CYNOVIO_EmptyValidator.NonEmptyValidator);
			m_oCompany = AddText(resources.GetString("m_oLabelCompany.Text"), null);
			m_oAuthor = AddText(resources.GetString("m_oLabelAuthor.Text"), null);
			m_oConsultant = AddText(resources.GetString("m_oLabelConsultant.Text"), null);
			m_oStart = AddRow(resources.GetString("m_oLabelStart.Text"), new CYNOVIO_DateEdit());
			m_oStart.Validator = CYNOVIO_EmptyValidator.NonEmptyValidator;
			m_oDuration = AddText(resources.GetString("m_oLabelDuration.Text"), new CYNOVIO_IntRangeValidator(1, int.MaxValue, false));
			// the periods of a project that has them keep their span
			ShowRow(m_oStart, bNewProject);
			ShowRow(m_oDuration, bNewProject);
			Text = resources.GetString("$this.Text");
		}

		protected override void LoadData()
		{
			m_oName.Text = m_oProject.Name;
			m_oCompany.Text = m_oProject.CompanyName;
			m_oAuthor.Text = m_oProject.Author;
			m_oConsultant.Text = m_oProject.Consultant;
			m_oStart.DateTime = m_oProject.StartFirstPeriod;
			m_oDuration.Text = m_oProject.PeriodDuration.ToString();
		}

		protected override void SaveData()
		{
			m_oProject.Name = m_oName.Text;
			m_oProject.CompanyName = m_oCompany.Text;
			m_oProject.Author = m_oAuthor.Text;
			m_oProject.Consultant = m_oConsultant.Text;
			if (!m_bNewProject)
				return;
			m_oProject.PeriodDuration = CYNOVIO_ControlHelper.ConvertToInt(m_oDuration.Text);
			m_oProject.StartFirstPeriod = m_oStart.DateTime;
		}
	}
}
