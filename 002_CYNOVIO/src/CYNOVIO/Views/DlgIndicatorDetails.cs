// Replacement for the program's missing indicator details dialog: written from this project's callers.
namespace CYNOVIO.Views
{
	using System;
	using System.ComponentModel;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	// Edits an indicator, its texts and its values in the current period; OK writes them back.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class DlgIndicatorDetails : DlgDetailsBase
	{
		/// <summary>
		/// The indicator and its current-period extension are fixed when the dialog is built. A new
		/// dialog is created for each indicator.
		/// </summary>
		private readonly Indicator m_oIndicator;
		private readonly IndicatorExtension m_oExt;
		private readonly CYNOVIO_TextEdit m_oName, m_oUnits;
		private readonly CYNOVIO_ComboBox m_oFactor;
		private readonly CYNOVIO_Memo_WF m_oDefinition, m_oInterpretation, m_oSource;
		// as-is, target, good from, good to, medium from, medium to
		private readonly CYNOVIO_TextEdit[] m_aValues = new CYNOVIO_TextEdit[6];

		public DlgIndicatorDetails(Project oProject, Indicator oIndicator)
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DlgIndicatorDetails));
			m_oIndicator = oIndicator;
			// Without a project there is no extension. The six value fields are then disabled, and
			// LoadData and SaveData skip them.
			m_oExt = oProject == null ? null : oIndicator.ExtensionForPeriod(oProject.CurrentPeriod, true);
			m_oName = AddText(resources.GetString("m_oLabelName.Text"), CYNOVIO_EmptyValidator.NonEmptyValidator);
			m_oDefinition = AddMemo(resources.GetString("m_oLabelDefinition.Text"));
			m_oUnits = AddText(resources.GetString("m_oLabelUnits.Text"), null);
			m_oSource = AddMemo(resources.GetString("m_oLabelSource.Text"));
			m_oFactor = AddRow(resources.GetString("m_oLabelFactor.Text"), new CYNOVIO_ComboBox());
			// The first entry has an empty label and a null value, so choosing it clears the
			// reference factor.
			m_oFactor.Properties.Items.Add(new CYNOVIO_ComboBoxItem("", null));
			if (oProject != null)
				foreach (Factor oFactor in oProject.Factors)
					m_oFactor.Properties.Items.Add(new CYNOVIO_ComboBoxItem(oFactor.LogicalID + " " + oFactor.Name, oFactor));
			for (int i = 0; i < m_aValues.Length; i++)
			{
				// The labels come from "m_oLabelValue0.Text" through "m_oLabelValue5.Text". The
				// index order matches aValues in LoadData and the assignments in SaveData.
				m_aValues[i] = AddText(resources.GetString("m_oLabelValue" + i + ".Text"), NumberValidator.Instance);
				m_aValues[i].Enabled = m_oExt != null;
			}
			m_oInterpretation = AddMemo(resources.GetString("m_oLabelInterpretation.Text"));
		}

		protected override void LoadData()
		{
			Text = m_oIndicator.Name;
			m_oName.Text = m_oIndicator.Name;
			m_oDefinition.FText = m_oIndicator.Definition;
			m_oUnits.Text = m_oIndicator.Units;
			m_oSource.FText = m_oIndicator.Source;
			m_oInterpretation.FText = m_oIndicator.Interpretation;
			// Entries are matched by reference. A null reference factor selects the empty entry,
			// and a factor that is not in the list leaves the selection unchanged.
			foreach (CYNOVIO_ComboBoxItem oItem in m_oFactor.Properties.Items)
				if (oItem.Value == m_oIndicator.ReferenceFactor)
					m_oFactor.SelectedItem = oItem;
			if (m_oExt == null)
				return;
			double[] aValues = { m_oExt.ValueAsIs, m_oExt.ValueToBe, m_oExt.RangeGoodFrom, m_oExt.RangeGoodTo, m_oExt.RangeMediumFrom, m_oExt.RangeMediumTo };
			for (int i = 0; i < aValues.Length; i++)
				m_aValues[i].Text = NumberValidator.ToCell(aValues[i]).ToString();
		}

		protected override void SaveData()
		{
			m_oIndicator.Name = m_oName.Text;
			m_oIndicator.Definition = m_oDefinition.FText;
			m_oIndicator.Units = m_oUnits.Text;
			m_oIndicator.Source = m_oSource.FText;
			m_oIndicator.Interpretation = m_oInterpretation.FText;
			// With no selection, or with the empty entry, the reference factor becomes null.
			m_oIndicator.ReferenceFactor = (m_oFactor.SelectedItem as CYNOVIO_ComboBoxItem)?.Value as Factor;
			if (m_oExt == null)
				return;
			// FromCell stores DH.INVALID_DOUBLE for an empty or unparsable field. For example, a
			// cleared target value becomes DH.INVALID_DOUBLE.
			m_oExt.ValueAsIs = NumberValidator.FromCell(m_aValues[0].Text);
			m_oExt.ValueToBe = NumberValidator.FromCell(m_aValues[1].Text);
			m_oExt.RangeGoodFrom = NumberValidator.FromCell(m_aValues[2].Text);
			m_oExt.RangeGoodTo = NumberValidator.FromCell(m_aValues[3].Text);
			m_oExt.RangeMediumFrom = NumberValidator.FromCell(m_aValues[4].Text);
			m_oExt.RangeMediumTo = NumberValidator.FromCell(m_aValues[5].Text);
		}
	}

	// An indicator value: empty (DH.INVALID_DOUBLE) or a number; anything else is red.
	internal class NumberValidator : IfcValidator
	{
		/// <summary>
		/// IndGridControl compares a column's validator with this instance by reference to
		/// recognise number columns.
		/// </summary>
		public static readonly NumberValidator Instance = new NumberValidator();

		/// <summary>
		/// The cast to object lets both branches share one type: an empty string for no value, or
		/// the boxed double.
		/// </summary>
		public static object ToCell(double dValue) => dValue == DH.INVALID_DOUBLE ? (object)"" : dValue;

		public static double FromCell(object oValue)
		{
			double dValue;
			// double.TryParse uses the current culture, so "12.5" parses only where the decimal
			// separator is a dot.
			return double.TryParse(Convert.ToString(oValue), out dValue) ? dValue : DH.INVALID_DOUBLE;
		}

		public FieldValidateResultType Validate(object poValue)
		{
			string sValue = Convert.ToString(poValue).Trim();
			// Empty or blank text counts as none, text that parses counts as green, and anything
			// else counts as red. For example, "abc" is red.
			return sValue.Length == 0 ? FieldValidateResultType.none : FromCell(sValue) != DH.INVALID_DOUBLE ? FieldValidateResultType.green : FieldValidateResultType.red;
		}

		public string ErrorText => cs20.S20037;
	}
}
