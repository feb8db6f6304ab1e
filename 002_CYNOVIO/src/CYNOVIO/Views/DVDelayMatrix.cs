// The program's missing delay matrix view: written from this project's callers.
namespace CYNOVIO.Views
{
	using CYNOVIO.ComponentDefs;
	using CYNOVIO.Controls;
	using CYNOVIO.Data;

	[System.Runtime.InteropServices.ComVisible(true)]
	public class DVDelayMatrix : DVMatrixView
	{
		public DVDelayMatrix(TabIDType eType, Project oPrj, IfcDetailViewHost oHost)
			: base(eType, oPrj, oHost, InfluenceMatrixHelper.MatrixType.Delay, global::Resources.Resource.DelayMatrix)
		{
			Name = "DVDelayMatrix";
		}
	}
}
