using System;
using System.Collections.Generic;

namespace WELVAVEX.Collections {
    /// <summary>
    /// allows a 2d matrix to be created for storing anything, with a key required for each
    /// element.
    /// <para>
    /// specific queries on columns and cells are also provided
    /// </para>
    /// </summary>
    /// <typeparam name="T">a type for the dictionary</typeparam>
    public class MatrixT<T> {
        /// <summary>
        /// our matrix store
        /// </summary>
        protected Dictionary<string, T> m_aDictionary;

        /// <summary>
        /// maximum row, -1 if no rows
        /// </summary>
        public Int32 MaxRow = -1;

        /// <summary>
        /// maximum column, -1 if no columns
        /// </summary>
        public Int32 MaxColumn = -1;

        /// <summary>
        /// standard matrix, bounds are internally managed
        /// </summary>
        public MatrixT() {
            // create dictionary
            m_aDictionary = new Dictionary<string, T>();
        }

        /// <summary>
        /// adds a cell to a given position on the matrix
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="iColumn"></param>
        /// <param name="oCell"></param>
        public void SetCell(
                int iRow,
                int iColumn,
                T oCell) {
            // Cells are stored sparsely under a "row:column" text key. For example, row 2 and
            // column 5 gives "2:5".
            string sKey = _Key(iRow, iColumn);
            // new or replace?
            if (m_aDictionary.ContainsKey(sKey)) {
                m_aDictionary[sKey] = oCell;
            }
            else {
                m_aDictionary.Add(sKey, oCell);
            }
            // update if bigger
            if (iRow > MaxRow) {
                // The maximum row and column only ever grow. Negative indices are stored but never
                // lower them below -1.
                MaxRow = iRow;
            }
            if (iColumn > MaxColumn) {
                MaxColumn = iColumn;
            }
        }

        /// <summary>
        /// puts a bunch of cells into a row starting at the starting column and iterating across,
        /// using T accordingly
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="iStartColumn"></param>
        /// <param name="aCells"></param>
        public void SetCellsInRow(
                int iRow,
                int iStartColumn,
                List<T> aCells) {
            if (aCells != null &&
                aCells.Count > 0) {
                for (int i = 0; i < aCells.Count; i++) {
                    // Each cell goes through SetCell, so the bounds update per cell. For example,
                    // a start column of 3 with 4 cells sets MaxColumn to at least 6.
                    SetCell(iRow, iStartColumn + i, aCells[i]);
                }
            }
        }

        /// <summary>
        /// puts a bunch of cells into a column starting at the starting row and iterating down,
        /// using T accordingly
        /// </summary>
        /// <param name="iStartRow"></param>
        /// <param name="iColumn"></param>
        /// <param name="aCells"></param>
        public void SetCellsInColumn(
                int iStartRow,
                int iColumn,
                List<T> aCells) {
            if (aCells != null &&
                aCells.Count > 0) {
                for (int i = 0; i < aCells.Count; i++) {
                    SetCell(iStartRow + i, iColumn, aCells[i]);
                }
            }
        }

        /// <summary>
        /// gets a cell at a given position, or returns T default if none present
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="iColumn"></param>
        /// <returns></returns>
        public T GetCell(
                int iRow,
                int iColumn) {
            // default T instance
            return GetCell(iRow, iColumn, default(T));
        }

        /// <summary>
        /// gets a cell from the matrix, or the default we give it if it doesnt exist
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="iColumn"></param>
        /// <param name="defaultVal"></param>
        /// <returns>the cell or default</returns>
        public T GetCell(
                int iRow,
                int iColumn,
                T defaultVal) {
            // return the cell we find
            T oCell = defaultVal;
            string sKey = _Key(iRow, iColumn);
            if (m_aDictionary.ContainsKey(sKey)) {
                // A stored default value is indistinguishable from a missing cell when the caller
                // uses default(T).
                oCell = m_aDictionary[sKey];
            }
            // return the cell we have found
            return oCell;
        }

        /// <summary>
        /// standard key formulator
        /// </summary>
        /// <param name="iRow"></param>
        /// <param name="iColumn"></param>
        /// <returns></returns>
        protected string _Key(int iRow, int iColumn) {
            return iRow.ToString() + ":" + iColumn.ToString();
        }

    }
}
