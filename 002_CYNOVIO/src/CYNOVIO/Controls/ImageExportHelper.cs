// Replacement for the program's missing ImageExportHelper and ImageExportDialogResult: written from this project's callers.
namespace CYNOVIO.Controls
{
	using System.Drawing.Imaging;
	using System.IO;
	using System.Windows.Forms;
	using CYNOVIO.ComponentDefs;
	using WELVAVEX.Configuration;

	/// <summary>
	/// DlgResult starts as Cancel. FileName and Format are filled only when the user confirms with
	/// OK.
	/// </summary>
	public class ImageExportDialogResult
	{
		public DialogResult DlgResult { get; internal set; }
		public string FileName { get; internal set; }
		public ImageFileType Format { get; internal set; }
	}

	// A save dialog that offers the allowed picture types and starts in the current export folder.
	public static class ImageExportHelper
	{
		/// <summary>
		/// These are parallel arrays: the filter at index i describes the type at index i, so both
		/// must keep the same order and length.
		/// </summary>
		private static readonly ImageFileType[] s_aTypes = { ImageFileType.PNG, ImageFileType.JPG, ImageFileType.BMP, ImageFileType.TIF, ImageFileType.GIF };
		private static readonly string[] s_aFilters = { "PNG (*.png)|*.png", "JPEG (*.jpg)|*.jpg", "Bitmap (*.bmp)|*.bmp", "TIFF (*.tif)|*.tif", "GIF (*.gif)|*.gif" };

		public static ImageExportDialogResult ShowImageExportDialog(string sTitle, string sFileName, ImageFileType eAllowed, ImageFileType ePreselected, IWin32Window oOwner)
		{
			var oResult = new ImageExportDialogResult { DlgResult = DialogResult.Cancel };
			var aOffered = new System.Collections.Generic.List<ImageFileType>();
			string sFilter = "";
			for (int i = 0; i < s_aTypes.Length; i++)
			{
				// eAllowed is a flag set, and only types whose bit is in it are offered. If no
				// type matches, the filter string stays empty.
				if ((eAllowed & s_aTypes[i]) == 0) continue;
				sFilter += (sFilter.Length > 0 ? "|" : "") + s_aFilters[i];
				aOffered.Add(s_aTypes[i]);
			}
			using (var oDialog = new SaveFileDialog())
			{
				oDialog.Title = sTitle;
				oDialog.Filter = sFilter;
				// FilterIndex is 1-based. An unoffered ePreselected gives IndexOf -1, which is
				// clamped to 0, so the first offered type is chosen. Example: allowed PNG|JPG|GIF
				// with GIF preselected gives aOffered [PNG, JPG, GIF], index 2, FilterIndex 3.
				oDialog.FilterIndex = System.Math.Max(0, aOffered.IndexOf(ePreselected)) + 1;
				oDialog.FileName = sFileName;
				oDialog.InitialDirectory = Config.Applic.ExportDirCurrent;
				oDialog.AddExtension = true;
				oDialog.OverwritePrompt = true;
				oResult.DlgResult = oDialog.ShowDialog(oOwner);
				if (oResult.DlgResult != DialogResult.OK) return oResult;
				oResult.FileName = oDialog.FileName;
				// The chosen filter is mapped back through aOffered, which was built in the same
				// order as the filter string.
				oResult.Format = aOffered[oDialog.FilterIndex - 1];
				// The chosen folder becomes the next start folder. It only changes after OK.
				Config.Applic.ExportDirCurrent = Path.GetDirectoryName(oDialog.FileName);
			}
			return oResult;
		}

		public static ImageFormat ToIF(ImageFileType eFormat)
		{
			switch (eFormat)
			{
				case ImageFileType.JPG: return ImageFormat.Jpeg;
				case ImageFileType.TIF: return ImageFormat.Tiff;
				case ImageFileType.GIF: return ImageFormat.Gif;
				case ImageFileType.BMP: return ImageFormat.Bmp;
				// Any other value, including combined flags, falls back to PNG.
				default: return ImageFormat.Png;
			}
		}
	}
}
