// Replacement for the program's missing dialog of this name: written from this project's callers.
namespace CYNOVIO.Views
{
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// Edits a participant; OK writes the fields back.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DlgPersonDetails : DlgDetailsBase
	{
		/// <summary>
		/// The person may be null. LoadData and SaveData then leave everything unchanged.
		/// </summary>
		private readonly Person m_oPerson;
		private readonly CYNOVIO_TextEdit m_oName, m_oRole, m_oOU, m_oFunction, m_oDelegateFor;

		public DlgPersonDetails(Person oPerson)
		{
			m_oPerson = oPerson;
			// Only the name is required. The role has a validator that allows empty text, and the
			// other three fields have no validator.
			m_oName = AddText(cs20.S21032, CYNOVIO_EmptyValidator.NonEmptyValidator);
			m_oRole = AddText(cs20.S21033, CYNOVIO_EmptyValidator.CanEmptyValidator);
			m_oOU = AddText(cs20.S21034, null);
			m_oFunction = AddText(cs20.S21035, null);
			m_oDelegateFor = AddText(cs20.S21036, null);
		}

		protected override void LoadData()
		{
			if (m_oPerson == null)
				return;
			Text = m_oPerson.Name;
			m_oName.Text = m_oPerson.Name;
			m_oRole.Text = m_oPerson.Role;
			m_oOU.Text = m_oPerson.OU;
			m_oFunction.Text = m_oPerson.Function;
			m_oDelegateFor.Text = m_oPerson.DelegateFor;
		}

		protected override void SaveData()
		{
			if (m_oPerson == null)
				return;
			// All five texts are written back exactly as typed.
			m_oPerson.Name = m_oName.Text;
			m_oPerson.Role = m_oRole.Text;
			m_oPerson.OU = m_oOU.Text;
			m_oPerson.Function = m_oFunction.Text;
			m_oPerson.DelegateFor = m_oDelegateFor.Text;
		}
	}
}
