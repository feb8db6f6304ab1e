// Replacement for the program's missing validator of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System.Globalization;

	// A whole number from min to max is green, anything else red. bCanEmpty: an empty value is allowed
	// (yellow, a value should be given); bEmptyIsValue: an empty value is a complete entry (green), as an
	// empty matrix cell means "no influence".
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_IntRangeValidator : IfcValidator
	{
		private readonly int m_iMin, m_iMax;
		private readonly bool m_bCanEmpty, m_bEmptyIsValue;

		public CYNOVIO_IntRangeValidator(int iMin, int iMax, bool bCanEmpty) : this(iMin, iMax, bCanEmpty, false) { }

		public CYNOVIO_IntRangeValidator(int iMin, int iMax, bool bCanEmpty, bool bEmptyIsValue)
		{
			m_iMin = iMin;
			m_iMax = iMax;
			m_bCanEmpty = bCanEmpty;
			m_bEmptyIsValue = bEmptyIsValue;
		}

		public FieldValidateResultType Validate(object poValue)
		{
			if (CYNOVIO_EmptyValidator.IsEmpty(poValue))
			{
				if (!m_bCanEmpty) return FieldValidateResultType.red;
				return m_bEmptyIsValue ? FieldValidateResultType.green : FieldValidateResultType.yellow;
			}
			int iValue;
			if (!int.TryParse(poValue.ToString().Trim(), NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out iValue)) return FieldValidateResultType.red;
			return iValue >= m_iMin && iValue <= m_iMax ? FieldValidateResultType.green : FieldValidateResultType.red;
		}

		public string ErrorText
		{
			get { return string.Format("Enter a whole number from {0} to {1}.", m_iMin, m_iMax); }
		}
	}
}
