// Replacement for the missing ListEntry (one template tag) of the Word export: written from this project's callers.
namespace CYNOVIO.IMEX.Word
{
	/// <summary>
	/// One tag of a template, the text between "&lt;&lt;" and "&gt;&gt;": "prefix.suffix" or "prefix.suffix(key=value; key=value)".
	/// </summary>
	public class ListEntry
	{
		private readonly string m_sTag;

		public ListEntry(string sTag)
		{
			m_sTag = sTag;
			int iOpen = sTag.IndexOf('(');
			Text = (iOpen < 0 ? sTag : sTag.Substring(0, iOpen)).Trim();
			if (iOpen >= 0)
			{
				int iClose = sTag.LastIndexOf(')');
				string sParams = iClose > iOpen ? sTag.Substring(iOpen + 1, iClose - iOpen - 1) : sTag.Substring(iOpen + 1);
				// ';' separates the parameters, so ',' stays free for column lines and decimal commas
				Params = new ParamListString(sParams, ';', '=').Params;
			}
		}

		/// <summary>"prefix.suffix".</summary>
		public string Text { get; }

		/// <summary>The parameters, or null when the tag has none.</summary>
		public ParamCollection Params { get; set; }

		public override string ToString() => m_sTag;
	}
}
