namespace CYNOVIO.Data
	{
	/// <summary>
	/// Internal class holding the single string constant ElemFormattedTextAdd.
	/// </summary>
	class cs
		{
		public const string ElemFormattedTextAdd = "-fmt";
		}
	}
