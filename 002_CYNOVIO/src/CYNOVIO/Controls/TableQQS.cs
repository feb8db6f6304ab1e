// Stand-in for the missing QQS list table (on BaseTable): written from this project's callers.
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CYNOVIO.Data;
using CYNOVIO.Views;
using WELVAVEX.Configuration;

namespace CYNOVIO.Controls
{
	/// <summary>
	/// Per factor of the current period ID, name, Qn, Ql, Sy, QQS and QQ average, the total row,
	/// and below it the averages per factor type.
	/// </summary>
	[ComVisible(true)]
	public class TableQQS : BaseTable
	{
		readonly CYNOVIO_Label m_oTitle = TableGrid.NewTitle(DockStyle.Top);
		readonly CYNOVIO_Label m_oTitleTypes = TableGrid.NewTitle(DockStyle.Bottom);
		readonly DataGridView m_oGrid = TableGrid.NewGrid(DockStyle.Fill, 2, cs20.S20057, cs20.S20058, cs20.S20339, cs20.S20340, cs20.S20341, cs20.S20342, cs20.S20343);
		readonly DataGridView m_oGridTypes = TableGrid.NewGrid(DockStyle.Bottom, 1, "", cs20.S20339, cs20.S20340, cs20.S20341, cs20.S20342, cs20.S20343);

		public TableQQS()
		{
			// docked from the last one: title on top, per-type table at the bottom, the factor table fills the rest
			Controls.AddRange(new Control[] { m_oGrid, m_oTitleTypes, m_oGridTypes, m_oTitle });
		}

		public void ReadOptions()
		{
			ReadDisplayOptions("TableQQS", WorkingProject);
		}

		public void WriteOptions()
		{
			WriteDisplayOptions("TableQQS", WorkingProject);
		}

		public void ShowTables()
		{
			SetTableTitleColor();
			m_oGrid.Rows.Clear();
			m_oGridTypes.Rows.Clear();
			m_oTitle.Text = m_oTitleTypes.Text = "";
			Project oProject = WorkingProject;
			Period oPeriod = oProject?.CurrentPeriod;
			FactorType[] aTypes = GetSelectedFactorTypes();
			if (oPeriod != null)
			{
				m_oTitle.Text = string.Format(cs20.S20338, oPeriod.ShortName);
				m_oTitleTypes.Text = string.Format(cs20.S20345, oPeriod.ShortName);
				FactorList oFactors = oProject.FactorsByType(true, aTypes);
				if (oFactors != null)
				{
					foreach (Factor oFactor in oFactors)
					{
						QQSRecord oQQS = oFactor.QQSForPeriod(oPeriod);
						if (oQQS != null)
							TableGrid.AddRow(m_oGrid, Config.Colors.ColorOfFactorType(oFactor.Type.ToString()), oFactor.LogicalID, oFactor.Name,
								TableGrid.V(oQQS.QuantityAsIs), TableGrid.V(oQQS.QualityAsIs), TableGrid.V(oQQS.SystematicsAsIs),
								TableGrid.V(oQQS.AverageAsIs(false)), TableGrid.V(oQQS.AverageAsIs(true)));
					}
				}
				if (aTypes != null)
				{
					AddAverages(m_oGrid, Color.LightGray, oProject.CalcQQSAverage(oPeriod, false, aTypes), cs20.S20337, "");
					foreach (FactorType eType in aTypes)
						AddAverages(m_oGridTypes, Config.Colors.ColorOfFactorType(eType.ToString()),
							oProject.CalcQQSAverage(oPeriod, false, new FactorType[] { eType }), MapFactorTypeToString(eType));
				}
			}
			TableGrid.FitHeight(m_oGridTypes, 5);
		}

		static void AddAverages(DataGridView oGrid, Color cBack, QQSAverageValues oValues, params object[] aLabels)
		{
			if (oValues != null)
				aLabels = aLabels.Concat(new object[] { TableGrid.V(oValues.QnAverage), TableGrid.V(oValues.QlAverage),
					TableGrid.V(oValues.SyAverage), TableGrid.V(oValues.QQSAverage), TableGrid.V(oValues.QQAverage) }).ToArray();
			TableGrid.AddRow(oGrid, cBack, aLabels);
		}

		protected override void SetTableTitleColor()
		{
			TableGrid.SetColors(this, m_oTitle, m_oGrid);
			TableGrid.SetColors(this, m_oTitleTypes, m_oGridTypes);
		}
	}

	/// <summary>
	/// The read-only grid and the title label that TableQQS and TableImpact are made of.
	/// </summary>
	internal static class TableGrid
	{
		public static CYNOVIO_Label NewTitle(DockStyle eDock)
		{
			CYNOVIO_Label oLabel = new CYNOVIO_Label();
			oLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			oLabel.Dock = eDock;
			oLabel.Height = 22;
			oLabel.Font = new Font(oLabel.Font, FontStyle.Bold);
			oLabel.TextAlign = ContentAlignment.MiddleCenter;
			return oLabel;
		}

		/// <summary>
		/// The first iTextColumns columns hold IDs, labels or names, the widest one last; the others numbers.
		/// </summary>
		public static DataGridView NewGrid(DockStyle eDock, int iTextColumns, params string[] aHeaders)
		{
			DataGridView oGrid = new DataGridView();
			oGrid.Dock = eDock;
			oGrid.ReadOnly = true;
			oGrid.AllowUserToAddRows = oGrid.AllowUserToDeleteRows = oGrid.AllowUserToResizeRows = false;
			oGrid.RowHeadersVisible = false;
			oGrid.EnableHeadersVisualStyles = false;
			oGrid.BackgroundColor = Color.White;
			oGrid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			oGrid.TabStop = false;
			foreach (string sHeader in aHeaders)
			{
				int i = oGrid.Columns.Add("c" + oGrid.Columns.Count, sHeader);
				if (i >= iTextColumns)
					oGrid.Columns[i].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
				oGrid.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
			oGrid.Columns[iTextColumns - 1].FillWeight = 100 * iTextColumns + 100;
			return oGrid;
		}

		public static void AddRow(DataGridView oGrid, Color cBack, params object[] aValues)
		{
			// a style of its own: under Mono the rows may share their template's style
			DataGridViewCellStyle oStyle = oGrid.Rows[oGrid.Rows.Add(aValues)].DefaultCellStyle = new DataGridViewCellStyle();
			oStyle.BackColor = oStyle.SelectionBackColor = cBack;
			oStyle.ForeColor = oStyle.SelectionForeColor = CYNOVIO_ControlHelper.UseWhiteTextOn(cBack) ? Color.White : Color.Black;
		}

		/// <summary>
		/// Shows the invalid marker as "-".
		/// </summary>
		public static object V(int i)
		{
			return i == DH.INVALID_INT ? (object)"-" : i;
		}

		public static object V(double d, string sFormat = "0.0")
		{
			return d == DH.INVALID_DOUBLE ? "-" : d.ToString(sFormat);
		}

		/// <summary>
		/// A grid docked at the bottom gets the height of its header and iRows rows.
		/// </summary>
		public static void FitHeight(DataGridView oGrid, int iRows)
		{
			oGrid.Height = oGrid.ColumnHeadersHeight + iRows * oGrid.RowTemplate.Height + 3;
		}

		public static void SetColors(BaseTable oTable, Label oTitle, DataGridView oGrid)
		{
			oTitle.ForeColor = oGrid.ColumnHeadersDefaultCellStyle.ForeColor = oTable.TableHeaderTitleColor;
			oTitle.BackColor = oGrid.ColumnHeadersDefaultCellStyle.BackColor = oTable.TableHeaderBackColor;
			oGrid.GridColor = oTable.GridColor;
		}
	}
}
