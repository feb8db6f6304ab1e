// Replacement for the program's missing validator of this name: written from this project's callers.
namespace CYNOVIO.Controls
{
	// Accepts an empty cell (no delay) or one of the delay texts of InfluenceMatrixHelper.DelayToString.
	[System.Runtime.InteropServices.ComVisible(true)]
	public class CYNOVIO_DelayValidator : IfcValidator
	{
		public FieldValidateResultType Validate(object poValue)
		{
			if (CYNOVIO_EmptyValidator.IsEmpty(poValue)) return FieldValidateResultType.green;
			return InfluenceMatrixHelper.StringToDelay(poValue.ToString()) != 0 ? FieldValidateResultType.green : FieldValidateResultType.red;
		}

		public string ErrorText
		{
			get { return string.Join(", ", InfluenceMatrixHelper.DelayToString(1), InfluenceMatrixHelper.DelayToString(2), InfluenceMatrixHelper.DelayToString(3), InfluenceMatrixHelper.DelayToString(4)); }
		}
	}
}
