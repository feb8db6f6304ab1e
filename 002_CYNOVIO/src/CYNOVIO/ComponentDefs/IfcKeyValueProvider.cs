/*
 * Looks up text values by category and key, either one value or a list of values.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CYNOVIO.ComponentDefs
{
	[ComVisible(true)]
	public interface IfcKeyValueProvider
	{
		string GetValue(string sCategory,string sKey);

		/// <summary>
		/// sKey is optional and defaults to null.
		/// </summary>
		List<string> GetValues(string sCategory, string sKey = null);
	}
}
