using System;
using System.Collections;

namespace WELVAVEX.Collections
{
	/// <summary>
	/// indexed hashtable, allow duplicate entries
	/// </summary>
	[Serializable]
	public class IndexedHashtable : ICloneable
	{
		/// <summary>
		/// Keys and values are parallel lists, so index i in one always pairs with index i in the
		/// other. Every change must update both.
		/// </summary>
		protected ArrayList m_oaKeys;
		protected ArrayList m_oaValues;
		protected bool m_bAllowDuplicateKeys;

		/// <summary>
		/// empty constructor
		/// </summary>
		public IndexedHashtable()
		{
			_Initialise(0, false);
		}

		/// <summary>
		/// initial count constructor
		/// </summary>
		public IndexedHashtable(int iInitialCount)
		{
			_Initialise(iInitialCount, false);
		}

		/// <summary>
		/// empty constructor with allow duplicates
		/// </summary>
		public IndexedHashtable(bool bAllowDuplicateKeys)
		{
			_Initialise(0, bAllowDuplicateKeys);
		}

		/// <summary>
		/// initial count constructor with allow duplicates
		/// </summary>
		public IndexedHashtable(int iInitialCount, bool bAllowDuplicateKeys)
		{
			_Initialise(iInitialCount, bAllowDuplicateKeys);
		}

		/// <summary>
		/// constructor that clones the items from an existing dictionary
		/// </summary>
		public IndexedHashtable(IndexedHashtable oaToBeCopied)
		{
			// A null source falls back to defaults; an empty source keeps only its duplicate-key
			// setting.
			if (oaToBeCopied != null &&
				oaToBeCopied.Count > 0)
			{
				m_bAllowDuplicateKeys = oaToBeCopied.m_bAllowDuplicateKeys;
				m_oaKeys = new ArrayList(oaToBeCopied.m_oaKeys.Count);
				m_oaValues = new ArrayList(oaToBeCopied.m_oaValues.Count);
				// copy the keys and values
				for (int iCopy = 0; iCopy < oaToBeCopied.Count; iCopy++)
				{
					// Keys and values are copied by reference, so the clone shares any value
					// objects with the source.
					m_oaKeys.Add(oaToBeCopied.m_oaKeys[iCopy]);
					m_oaValues.Add(oaToBeCopied.m_oaValues[iCopy]);
				}
			}
			else
			{
				_Initialise(0, oaToBeCopied != null && oaToBeCopied.m_bAllowDuplicateKeys);
			}
		}

		#region ICloneable Members

		/// <summary>
		/// creates a copy of this hashtable
		/// </summary>
		public object Clone()
		{
			return new IndexedHashtable(this);
		}

		#endregion

		protected void _Initialise(int iInitialCount, bool bAllowDuplicateKeys)
		{
			if (iInitialCount > 0)
			{
				m_oaKeys = new ArrayList(iInitialCount);
				m_oaValues = new ArrayList(iInitialCount);
			}
			else
			{
				m_oaKeys = new ArrayList();
				m_oaValues = new ArrayList();
			}
			m_bAllowDuplicateKeys = bAllowDuplicateKeys;
		}
		/// <summary>
		/// gets a collection of keys for enumeration
		/// </summary>
		public ICollection Keys
		{
			get
			{
				return m_oaKeys;
			}
		}

		/// <summary>
		/// gets the keys as a list
		/// </summary>
		public ArrayList AllKeys
		{
			get
			{
				return m_oaKeys;
			}
		}

		/// <summary>
		/// gets a collection of values for enumeration
		/// </summary>
		public ICollection Values
		{
			get
			{
				return m_oaValues;
			}
		}

		/// <summary>
		/// gets the values as a list
		/// </summary>
		public ArrayList AllValues
		{
			get
			{
				return m_oaValues;
			}
		}

		/// <summary>
		/// quick count read
		/// </summary>
		public int Count
		{
			get
			{
				return m_oaKeys.Count;
			}
		}

		/// <summary>
		/// adds a value to the collection with the specified key, if the key exists and
		/// duplicates are allowed, we add a duplicate entry unless the same pair is present
		/// </summary>
		public void Add(string sKey, object oValue)
		{
			// Null or empty keys are silently ignored, not rejected.
			if (sKey != null &&
				sKey.Length > 0)
			{
				// adding duplicate keys determines by the global allow setting
				if (!m_bAllowDuplicateKeys &&
					FirstIndexOfKey(sKey) >= 0)
				{
					// error there exists the key, not allowed
					throw new Exception("key already present");
				}
				else
				{
					// as there is no first index of pair, we add
					if (FirstIndexOfPair(sKey, oValue) < 0)
					{
						m_oaKeys.Add(sKey);
						m_oaValues.Add(oValue);
					}
				}

			}
		}

		/// <summary>
		/// remove a key
		/// </summary>
		public bool RemoveKey(string sKey)
		{
			bool bRemovedAny = false;
			int iSearchIdx = FirstIndexOfKey(sKey);
			// Each removal shifts later entries down, so the search restarts from the front. This
			// costs O(n²) when many keys match.
			while (iSearchIdx >= 0)
			{
				// we have removed something
				bRemovedAny = true;
				// remove it
				RemoveAt(iSearchIdx);
				// possible duplicates, so retest
				iSearchIdx = FirstIndexOfKey(sKey);
			}
			// if we removed any then return true
			return bRemovedAny;
		}

		/// <summary>
		/// remove a value
		/// </summary>
		public bool RemoveValue(object oValue)
		{
			bool bRemovedAny = false;
			int iSearchIdx = FirstIndexOfValue(oValue);
			while (iSearchIdx >= 0)
			{
				// we have removed something
				bRemovedAny = true;
				// remove it
				RemoveAt(iSearchIdx);
				// possible duplicates, so retest
				iSearchIdx = FirstIndexOfValue(oValue);
			}
			// if we removed any then return true
			return bRemovedAny;
		}

		/// <summary>
		/// remove key and value pair
		/// </summary>
		public bool RemovePair(string sKey, object oValue)
		{
			bool bRemovedAny = false;
			int iSearchIdx = FirstIndexOfPair(sKey, oValue);
			while (iSearchIdx >= 0)
			{
				// we have removed something
				bRemovedAny = true;
				// remove it
				RemoveAt(iSearchIdx);
				// possible duplicates, so retest
				iSearchIdx = FirstIndexOfPair(sKey, oValue);
			}
			// if we removed any then return true
			return bRemovedAny;
		}

		/// <summary>
		/// simply removes an item at the specified index
		/// </summary>
		public bool RemoveAt(int iIdx)
		{
			bool bRemovedAny = false;
			if (iIdx >= 0 &&
				iIdx < m_oaKeys.Count)
			{
				// remove it
				m_oaKeys.RemoveAt(iIdx);
				m_oaValues.RemoveAt(iIdx);
				// return true
				bRemovedAny = true;
			}
			// if we removed any then return true
			return bRemovedAny;
		}

		/// <summary>
		/// indexer based access for keys
		/// </summary>
		public object this[string sKey]
		{
			get
			{
				object oValue = null;
				if (sKey != null &&
					sKey.Length > 0)
				{
					// With duplicate keys only the first match is read or written.
					int iIdx = FirstIndexOfKey(sKey);
					if (iIdx > -1)
					{
						// the index of the value w/attached key
						oValue = m_oaValues[iIdx];
					}
				}
				return oValue;
			}
			set
			{
				if (sKey != null &&
					sKey.Length > 0)
				{
					// get the index of the key
					int iIdx = FirstIndexOfKey(sKey);
					if (iIdx > -1)
					{
						m_oaValues[iIdx] = value;
					}
					else
					{
						// Assigning to a new key appends it without checking whether duplicates
						// are allowed. A key already present is never duplicated by this path.
						m_oaKeys.Add(sKey);
						m_oaValues.Add(value);
					}
				}
			}
		}

		/// <summary>
		/// indexer based value access for index
		/// </summary>
		public object this[int iIdx]
		{
			get
			{
				object oValue = null;
				if (iIdx > -1 &&
					iIdx < m_oaKeys.Count)
				{
					oValue = m_oaValues[iIdx];
				}
				return oValue;
			}
			set
			{
				if (iIdx > -1 &&
					iIdx < m_oaKeys.Count)
				{
					m_oaValues[iIdx] = value;
				}
			}
		}

		/// <summary>
		/// gets the first index or -1 for a search key
		/// </summary>
		public int FirstIndexOfKey(string sSearchKey)
		{
			int iSearchIdx = -1;
			if (sSearchKey != null &&
				sSearchKey.Length > 0 &&
				m_oaKeys.Count > 0)
			{
				string sCurrent = null;
				for (int iSearch = 0; iSearch < m_oaKeys.Count; iSearch++)
				{
					// cast to string
					sCurrent = m_oaKeys[iSearch] as string;
					// String == compares by value and is case-sensitive. Non-string keys become
					// null through the cast and never match.
					if (sCurrent == sSearchKey)
					{
						// found
						iSearchIdx = iSearch;
						// break
						break;
					}
				}
			}
			return iSearchIdx;
		}

		/// <summary>
		/// gets the first index or -1 for a search value
		/// </summary>
		public int FirstIndexOfValue(object oSearchValue)
		{
			int iSearchIdx = -1;
			if (oSearchValue != null &&
				m_oaValues.Count > 0)
			{
				object oCurrent = null;
				for (int iSearch = 0; iSearch < m_oaValues.Count; iSearch++)
				{
					oCurrent = m_oaValues[iSearch];
					// Values are compared by reference, not Equals, so equal boxed numbers or
					// separate string instances do not match.
					if (oCurrent == oSearchValue)
					{
						// found
						iSearchIdx = iSearch;
						// break
						break;
					}
				}
			}
			return iSearchIdx;
		}

		/// <summary>
		/// gets the first index or -1 for a search key & value pair
		/// </summary>
		public int FirstIndexOfPair(string sSearchKey, object oSearchValue)
		{
			int iSearchIdx = -1;
			if (sSearchKey != null &&
				sSearchKey.Length > 0 &&
				oSearchValue != null &&
				m_oaKeys.Count > 0)
			{
				string sCurrentKey = null;
				object oCurrentValue = null;
				for (int iSearch = 0; iSearch < m_oaKeys.Count; iSearch++)
				{
					// cast to string
					sCurrentKey = m_oaKeys[iSearch] as string;
					oCurrentValue = m_oaValues[iSearch];
					if ((sCurrentKey == sSearchKey &&
						oCurrentValue == oSearchValue))
					{
						// found
						iSearchIdx = iSearch;
						// break
						break;
					}
				}
			}
			return iSearchIdx;
		}
	}
}
