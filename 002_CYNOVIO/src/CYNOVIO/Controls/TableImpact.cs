// Stand-in for the missing impact list table (on BaseTable): written from this project's callers.
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CYNOVIO.Data;
using CYNOVIO.Views;
using WELVAVEX.Configuration;

namespace CYNOVIO.Controls
{
	/// <summary>
	/// Per factor of the current period ID, name, active sum, passive sum, relative active sum and
	/// controllability in the period's influence matrix.
	/// </summary>
	[ComVisible(true)]
	public class TableImpact : BaseTable
	{
		readonly CYNOVIO_Label m_oTitle = TableGrid.NewTitle(DockStyle.Top);
		readonly DataGridView m_oGrid = TableGrid.NewGrid(DockStyle.Fill, 2, cs20.S20057, cs20.S20058, cs20.S20241, cs20.S20247, cs20.S20354, cs20.S20355);

		public TableImpact()
		{
			Controls.AddRange(new Control[] { m_oGrid, m_oTitle });
		}

		public void ReadOptions()
		{
			ReadDisplayOptions("TableImpact", WorkingProject);
		}

		public void WriteOptions()
		{
			WriteDisplayOptions("TableImpact", WorkingProject);
		}

		public void ShowTable()
		{
			SetTableTitleColor();
			m_oGrid.Rows.Clear();
			m_oTitle.Text = "";
			Project oProject = WorkingProject;
			Period oPeriod = oProject?.CurrentPeriod;
			if (oPeriod == null)
				return;
			m_oTitle.Text = cs20.S20998 + " " + oPeriod.ShortName;
			FactorList oFactors = oProject.FactorsByType(true, GetSelectedFactorTypes());
			InfluenceMatrix oMatrix = oProject.InfluencesForPeriod(oPeriod);
			if (oFactors == null || oMatrix == null)
				return;
			foreach (Factor oFactor in oFactors)
				TableGrid.AddRow(m_oGrid, Config.Colors.ColorOfFactorType(oFactor.Type.ToString()), oFactor.LogicalID, oFactor.Name,
					TableGrid.V(oMatrix.ActiveSum(oFactor, false)), TableGrid.V(oMatrix.PassiveSum(oFactor)),
					TableGrid.V(oMatrix.ActiveSumRelative(oFactor), "P0"), TableGrid.V(oMatrix.Controllability(oFactor)));
		}

		protected override void SetTableTitleColor()
		{
			TableGrid.SetColors(this, m_oTitle, m_oGrid);
		}
	}
}
