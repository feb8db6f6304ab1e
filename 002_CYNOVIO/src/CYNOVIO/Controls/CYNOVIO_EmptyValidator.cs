// Replacement for the program's missing validator of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System;

	// NonEmptyValidator: red when empty; CanEmptyValidator: yellow when empty (at most yellow). Filled is green.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_EmptyValidator : IfcValidator
	{
		public static readonly CYNOVIO_EmptyValidator NonEmptyValidator = new CYNOVIO_EmptyValidator(FieldValidateResultType.red);
		public static readonly CYNOVIO_EmptyValidator CanEmptyValidator = new CYNOVIO_EmptyValidator(FieldValidateResultType.yellow);

		private readonly FieldValidateResultType m_eEmptyResult;

		private CYNOVIO_EmptyValidator(FieldValidateResultType eEmptyResult)
		{
			m_eEmptyResult = eEmptyResult;
		}

		internal static bool IsEmpty(object poValue)
		{
			return poValue == null || poValue is DBNull || poValue.ToString().Trim().Length == 0;
		}

		public FieldValidateResultType Validate(object poValue)
		{
			return IsEmpty(poValue) ? m_eEmptyResult : FieldValidateResultType.green;
		}

		public string ErrorText
		{
			get { return m_eEmptyResult == FieldValidateResultType.red ? "A value is required." : "A value should be given."; }
		}
	}
}
