/*
 * Gives the data layer's localised texts as static properties. Each property reads the text from
 * the embedded resource set CYNOVIO.Data.cs80 at the moment it is accessed. The derived class
 * Strings adds no members, so Strings.S80006 and cs80.S80006 return the same text.
 */
using System.Resources;

namespace CYNOVIO.Data
{
	/// <summary>
	/// Texts of the data layer, from cs80.resx.
	/// </summary>
	internal class cs80
	{
		/// <summary>
		/// The manager is created once per process and holds the lookup for the base name
		/// CYNOVIO.Data.cs80 in this assembly, from which the culture-specific sets are loaded as
		/// they are first needed.
		/// </summary>
		private static readonly ResourceManager s_oResourceManager = new ResourceManager("CYNOVIO.Data.cs80", typeof(cs80).Assembly);

		/// <summary>
		/// ResourceManager.GetString uses the current UI culture and returns null for a key that is
		/// not in the resource set, so a property whose key is missing yields null rather than
		/// throwing.
		/// </summary>
		protected static string _Get(string sKey) { return s_oResourceManager.GetString(sKey); }

		/// <summary>
		/// Nothing is cached, so every read performs a lookup, and a change of the thread's UI
		/// culture takes effect on the next read.
		/// </summary>
		internal static string S80006 { get { return _Get("S80006"); } }
		internal static string S80007 { get { return _Get("S80007"); } }
		internal static string S80008 { get { return _Get("S80008"); } }
		internal static string S80009 { get { return _Get("S80009"); } }
		internal static string S80010 { get { return _Get("S80010"); } }
		internal static string S80011 { get { return _Get("S80011"); } }
		internal static string S80013 { get { return _Get("S80013"); } }
		internal static string S80018 { get { return _Get("S80018"); } }
		internal static string S80019 { get { return _Get("S80019"); } }
		internal static string S80020 { get { return _Get("S80020"); } }
		internal static string S80021 { get { return _Get("S80021"); } }
		internal static string S80022 { get { return _Get("S80022"); } }
		internal static string S80023 { get { return _Get("S80023"); } }
		internal static string S80024 { get { return _Get("S80024"); } }
		internal static string S80025 { get { return _Get("S80025"); } }
		internal static string S80026 { get { return _Get("S80026"); } }
		internal static string S80027 { get { return _Get("S80027"); } }
		internal static string S80028 { get { return _Get("S80028"); } }
		internal static string S80029 { get { return _Get("S80029"); } }
		internal static string S80030 { get { return _Get("S80030"); } }
		internal static string S80031 { get { return _Get("S80031"); } }
		internal static string S80032 { get { return _Get("S80032"); } }
		internal static string S80034 { get { return _Get("S80034"); } }
		internal static string S80035 { get { return _Get("S80035"); } }
		internal static string S80036 { get { return _Get("S80036"); } }
		internal static string S80037 { get { return _Get("S80037"); } }
		internal static string S80038 { get { return _Get("S80038"); } }
		internal static string S80039 { get { return _Get("S80039"); } }
		internal static string S80040 { get { return _Get("S80040"); } }
		internal static string S80041 { get { return _Get("S80041"); } }
		internal static string S80042 { get { return _Get("S80042"); } }
		internal static string S80043 { get { return _Get("S80043"); } }
		internal static string S80044 { get { return _Get("S80044"); } }
		internal static string S80045 { get { return _Get("S80045"); } }
		internal static string S80048 { get { return _Get("S80048"); } }
		internal static string S80049 { get { return _Get("S80049"); } }
		internal static string S80050 { get { return _Get("S80050"); } }
	}

	/// <summary>
	/// The same texts under the name Project.cs uses.
	/// </summary>
	internal class Strings : cs80
	{
	}
}
