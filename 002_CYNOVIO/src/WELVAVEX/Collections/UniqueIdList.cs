using System;
using System.Collections;

namespace WELVAVEX.Collections
{
	/// <summary>
	/// A list of unique string IDs.
	/// </summary>
	public class UniqueIdList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UniqueIdList"/> class.
		/// </summary>
		public UniqueIdList()
		{
			m_oList = new ArrayList();
		}

		/// <summary>
		/// Adds to ID and returns if it was added, i.e. was unique and is no a duplicate of existing members
		/// </summary>
		/// <param name="sID">The ID to add.</param>
		/// <returns><c>true</c> if added; otherwise, <c>false</c>, if it exists already</returns>
		public bool Add(string sID)
		{
			bool bAdded = false;
			// ArrayList.Contains uses Equals, so string IDs match by value and case-sensitively. A
			// null ID can be added once.
			if (!m_oList.Contains(sID))
			{
				m_oList.Add(sID);
				bAdded = true;
			}
			return bAdded;
		}

		/// <summary>
		/// Gets the count.
		/// </summary>
		/// <value>the ID count.</value>
		public int Count
		{
			get { return m_oList.Count; }
		}

		/// <summary>
		/// Determines whether the specified ID exists within this instance.
		/// </summary>
		/// <param name="sID">The string identifier.</param>
		/// <returns>
		/// 	<c>true</c> if the specified ID exists; otherwise, <c>false</c>.
		/// </returns>
		public bool Contains(string sID)
		{
			return m_oList.Contains(sID);
		}

		/// <summary>
		/// Gets the list of Ids as an array, or null if there are none
		/// </summary>
		/// <value>all IDs.</value>
		public string[] AllIDs
		{
			get
			{
				string[] oa = null;
				if (m_oList.Count > 0)
				{
					oa = new string[m_oList.Count];
					for (int io = 0; io < m_oList.Count; io++)
					{
						// A stored null ID is copied as null.
						oa[io] = (string)m_oList[io];
					}
				}
				return oa;
			}
		}

		/// <summary>
		/// Clears the IDs stored within this instance.
		/// </summary>
		public void Clear()
		{
			m_oList.Clear();
		}

		/// <summary>
		/// The internal ID store.
		/// </summary>
		protected ArrayList m_oList;
	}
}
