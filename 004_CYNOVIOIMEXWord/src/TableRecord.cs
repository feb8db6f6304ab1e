/*
 * Holds a table's content as rows of FString cells in two groups: regular rows and additional
 * rows. The additional rows form blocks of AdditionalRecordSize rows. The Add methods drop null or
 * empty rows. The count properties and ColumnCountMax are computed on demand from the current
 * lists.
 */
using System.Collections.Generic;

using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
	public class TableRecord
	{

		/// <summary>
		/// The number of rows contained in a "normal record".
		/// </summary>
		public int RegularRowCount
		{
			get { return m_aRegularRows.Count; }
		}

		public int AdditionalRecordCount
		{
			get
			{
				if (m_iAdditionalRecordSize > 0)
				{
					// Integer division counts only complete blocks. For example, 7 rows with size
					// 3 give 2, and a size of 0 or less gives 0.
					return m_aAdditionalRows.Count / m_iAdditionalRecordSize;
				}
				else
				{
					return 0;
				}
			}
		}

		private int m_iAdditionalRecordSize = 0;
		/// <summary>
		/// The number of rows contained in a "additional record".
		/// </summary>
		public int AdditionalRecordSize
		{
			get { return m_iAdditionalRecordSize; }
			set { m_iAdditionalRecordSize = value; }
		}

		public int RequiredTemplateLines
		{
			// Counts one block of additional rows. For example, 2 regular rows and size 3 need 5
			// template lines.
			get { return m_aRegularRows.Count + m_iAdditionalRecordSize; }
		}

		/// <summary>
		/// Returns the widest row across both groups, or 0 when both are empty. Null rows are
		/// skipped, since the exposed lists can receive them directly.
		/// </summary>
		public int ColumnCountMax()
		{
			int iRet = 0;

			if (m_aRegularRows.Count > 0)
			{
				foreach (List<FString> aCols in m_aRegularRows)
				{
					if (aCols != null)
					{
						if (aCols.Count > iRet)
						{
							iRet = aCols.Count;
						}
					}
				}
			}

			if (m_aAdditionalRows.Count > 0)
			{
				foreach (List<FString> aCols in m_aAdditionalRows)
				{
					if (aCols != null)
					{
						if (aCols.Count > iRet)
						{
							iRet = aCols.Count;
						}
					}
				}
			}

			return iRet;
		}

		private List<List<FString>> m_aRegularRows = new List<List<FString>>();
		/// <summary>
		/// Returns the live list, so rows added here bypass the null and empty filter in
		/// AddRegularRow.
		/// </summary>
		public List<List<FString>> RegularRows
		{
			get { return m_aRegularRows; }
		}

		private List<List<FString>> m_aAdditionalRows = new List<List<FString>>();
		public List<List<FString>> AdditionalRows
		{
			get { return m_aAdditionalRows; }
		}

		public void AddRegularRow(List<FString> aColumns)
		{
			if (aColumns != null && aColumns.Count > 0)
			{
				m_aRegularRows.Add(aColumns);
			}
		}

		public void AddAdditionalRow(List<FString> aColumns)
		{
			if (aColumns != null && aColumns.Count > 0)
			{
				m_aAdditionalRows.Add(aColumns);
			}
		}

		/// <summary>
		/// AdditionalRecordSize is kept, so the derived counts still use the old block size.
		/// </summary>
		public void Clear()
		{
			m_aRegularRows.Clear();
			m_aAdditionalRows.Clear();
		}

	}
}
