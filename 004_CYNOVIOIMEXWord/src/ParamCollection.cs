using System;
using System.Collections.Generic;
using System.Collections.Specialized;


namespace CYNOVIO.IMEX.Word
{
	/// <summary>
	/// A collection for comfortable retrieval of simple parameters.
	/// </summary>
	public class ParamCollection : NameValueCollection
	{

		/// <summary>
		/// Keys are lowercased before lookup, so stored keys must be lowercase. Returns the value
		/// of the first key present, or null when none is.
		/// </summary>
		public string FirstValueOf(List<string> aKeys)
		{
			string sKey   = null;
			string sValue = null;

			if (aKeys != null && aKeys.Count > 0)
			{
				foreach (string sK in aKeys)
				{
					sKey   = sK.ToLower();
					sValue = this[sKey];
					if (sValue != null)
					{
						break;
					}
				}
			}

			return sValue;
		}

		/// <summary>
		/// Merges the parameters in the given parameter collection with the
		/// parameters in this collection. Keys are not replaced unless
		/// the bReplaceKeys argument is true.
		/// </summary>
		public ParamCollection MergeWith(
				ParamCollection oNewParams,
				bool            bReplaceKeys = false)
		{
			if (oNewParams != null && oNewParams.Count > 0)
			{
				string sKey = null;

				// Keys are lowercased before reading from oNewParams as well, so a mixed-case key
				// there reads as missing.
				foreach (Object oKeyObj in oNewParams)
				{
					sKey = ((string) oKeyObj).ToLower();
					if (bReplaceKeys || this[sKey] == null)
					{
						this[sKey] = oNewParams[sKey];
					}
				}
			}

			return this;
		}


		/// <summary>
		/// Removes all keys contained in the given param list from this
		/// collection.
		/// </summary>
		public ParamCollection Remove(ParamCollection oParamsToBeRemoved)
		{
			if (oParamsToBeRemoved != null && oParamsToBeRemoved.Count > 0)
			{
				string sKey = null;

				foreach (Object oKeyObj in oParamsToBeRemoved)
				{
					// Keys are lowercased before removal, so only lowercase entries here are
					// removed.
					sKey = ((string) oKeyObj).ToLower();
					Remove(sKey);
				}
			}

			return this;
		}


	} // class ParamCollection

} // namespace CYNOVIO.IMEX.Word
