// Replacement for the program's missing dialog of this name: written from this project's callers.
namespace CYNOVIO.Views
{
	using System.ComponentModel;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// Edits the QQS values of a factor in the current period: per dimension (quantity, quality,
	// systematics) whether it is used, its question, its as-is value, with ShowAllValues its target
	// value, and its justification; then the overall interpretation. OK writes them back. One dialog
	// is reused.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DlgQQSDetails : DlgDetailsBase
	{
		/// <summary>
		/// One shared dialog exists. The caller sets WorkingProject, WorkingFactor and
		/// ShowAllValues before showing it, because LoadData reads them.
		/// </summary>
		private static DlgQQSDetails s_oInstance;
		/// <summary>
		/// Every per-dimension array uses the same index: 0 for quantity, 1 for quality and 2 for
		/// systematics.
		/// </summary>
		private readonly CYNOVIO_Checkbox[] m_aUsed = new CYNOVIO_Checkbox[3];
		private readonly CYNOVIO_TextEdit[] m_aAsIs = new CYNOVIO_TextEdit[3], m_aToBe = new CYNOVIO_TextEdit[3];
		private readonly CYNOVIO_Memo_WF[] m_aQuestion = new CYNOVIO_Memo_WF[3], m_aJustification = new CYNOVIO_Memo_WF[3];
		private readonly CYNOVIO_Memo_WF m_oInterpretation;
		private QQSRecord m_oRecord;

		private DlgQQSDetails()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgQQSDetails));
			// The labels come in threes per dimension: used, as-is and to-be. Dimension i uses
			// indices 3i, 3i+1 and 3i+2, so quality (i = 1) uses indices 3, 4 and 5.
			string[] aLabels = { cs20.S20075, cs20.S20081, cs20.S20084, cs20.S20077, cs20.S20086, cs20.S20089, cs20.S20079, cs20.S20091, cs20.S20094 };
			for (int i = 0; i < 3; i++)
			{
				// Each control is also kept in a local variable declared inside the loop body.
				// Each handler therefore captures the controls of its own dimension.
				CYNOVIO_Checkbox oUsed = m_aUsed[i] = AddRow(aLabels[3 * i], new CYNOVIO_Checkbox());
				CYNOVIO_Memo_WF oQuestion = m_aQuestion[i] = AddMemo(resources.GetString("m_oLabelQuestion" + i + ".Text"));
				// The as-is and to-be values are integers from 0 to 120.
				CYNOVIO_TextEdit oAsIs = m_aAsIs[i] = AddText(aLabels[3 * i + 1], new CYNOVIO_IntRangeValidator(0, 120, true));
				CYNOVIO_TextEdit oToBe = m_aToBe[i] = AddText(aLabels[3 * i + 2], new CYNOVIO_IntRangeValidator(0, 120, true));
				CYNOVIO_Memo_WF oJustification = m_aJustification[i] = AddMemo(resources.GetString("m_oLabelJustification" + i + ".Text"));
				// the values of an unused dimension cannot be edited
				oUsed.CheckedChanged += (s, e) => oAsIs.Enabled = oToBe.Enabled = oQuestion.Enabled = oJustification.Enabled = oUsed.Checked;
			}
			m_oInterpretation = AddMemo(resources.GetString("m_oLabelInterpretation.Text"));
		}

		/// <summary>
		/// Instance does not reset the properties. Values set on an earlier use stay until the
		/// caller sets them again.
		/// </summary>
		public static DlgQQSDetails Instance()
		{
			if (s_oInstance == null || s_oInstance.IsDisposed)
				s_oInstance = new DlgQQSDetails();
			return s_oInstance;
		}

		public Project WorkingProject { private get; set; }
		public Factor WorkingFactor { private get; set; }
		public bool ShowAllValues { private get; set; }

		protected override void LoadData()
		{
			// If the factor or the project is null, the null-conditionals leave the record null.
			// Nothing is then loaded, and SaveData writes nothing.
			m_oRecord = WorkingFactor?.QQSForPeriod(WorkingProject?.CurrentPeriod);
			if (m_oRecord == null)
				return;
			Text = WorkingFactor.LogicalID + " " + WorkingFactor.Name;
			ShowDimension(0, m_oRecord.QuantityUsed, m_oRecord.QuantityQuestion, m_oRecord.QuantityAsIs, m_oRecord.QuantityToBe, m_oRecord.QuantityJustification);
			ShowDimension(1, m_oRecord.QualityUsed, m_oRecord.QualityQuestion, m_oRecord.QualityAsIs, m_oRecord.QualityToBe, m_oRecord.QualityJustification);
			ShowDimension(2, m_oRecord.SystematicsUsed, m_oRecord.SystematicsQuestion, m_oRecord.SystematicsAsIs, m_oRecord.SystematicsToBe, m_oRecord.SystematicsJustification);
			m_oInterpretation.FText = m_oRecord.OverallInterpretation;
		}

		/// <summary>
		/// The enabled states are set directly from bUsed, so they are correct even if setting
		/// Checked raises no change event.
		/// </summary>
		private void ShowDimension(int i, bool bUsed, FString sQuestion, int iAsIs, int iToBe, FString sJustification)
		{
			m_aUsed[i].Checked = bUsed;
			m_aAsIs[i].Enabled = m_aToBe[i].Enabled = m_aQuestion[i].Enabled = m_aJustification[i].Enabled = bUsed;
			m_aQuestion[i].FText = sQuestion;
			m_aJustification[i].FText = sJustification;
			// DH.INVALID_INT is shown as an empty field.
			m_aAsIs[i].Text = iAsIs == DH.INVALID_INT ? "" : iAsIs.ToString();
			m_aToBe[i].Text = iToBe == DH.INVALID_INT ? "" : iToBe.ToString();
			// The target row is shown only when ShowAllValues is set.
			ShowRow(m_aToBe[i], ShowAllValues);
		}

		private int Value(CYNOVIO_TextEdit oEdit) => CYNOVIO_ControlHelper.ConvertToInt(oEdit.Text);

		protected override void SaveData()
		{
			if (m_oRecord == null)
				return;
			// An unused dimension is still written back. Its disabled fields keep the text that
			// LoadData put in them.
			m_oRecord.QuantityUsed = m_aUsed[0].Checked;
			m_oRecord.QuantityQuestion = m_aQuestion[0].FText;
			m_oRecord.QuantityAsIs = Value(m_aAsIs[0]);
			m_oRecord.QuantityToBe = Value(m_aToBe[0]);
			m_oRecord.QuantityJustification = m_aJustification[0].FText;
			m_oRecord.QualityUsed = m_aUsed[1].Checked;
			m_oRecord.QualityQuestion = m_aQuestion[1].FText;
			m_oRecord.QualityAsIs = Value(m_aAsIs[1]);
			m_oRecord.QualityToBe = Value(m_aToBe[1]);
			m_oRecord.QualityJustification = m_aJustification[1].FText;
			m_oRecord.SystematicsUsed = m_aUsed[2].Checked;
			m_oRecord.SystematicsQuestion = m_aQuestion[2].FText;
			m_oRecord.SystematicsAsIs = Value(m_aAsIs[2]);
			m_oRecord.SystematicsToBe = Value(m_aToBe[2]);
			m_oRecord.SystematicsJustification = m_aJustification[2].FText;
			m_oRecord.OverallInterpretation = m_oInterpretation.FText;
		}
	}
}
