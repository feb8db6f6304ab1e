// The menu pictures of CYNOVIO_Memo_WF (blank placeholders), from Resources.resx.
namespace CYNOVIO.Controls.Properties {
	internal class Resources {
		private static global::System.Resources.ResourceManager resourceMan;

		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Controls.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		public static global::System.Drawing.Image MemoEdit { get { return (global::System.Drawing.Image)ResourceManager.GetObject("MemoEdit"); } }

		public static global::System.Drawing.Image Undo { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Undo"); } }

		public static global::System.Drawing.Image Cut { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Cut"); } }

		public static global::System.Drawing.Image Copy { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Copy"); } }

		public static global::System.Drawing.Image Paste { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Paste"); } }

		public static global::System.Drawing.Image IndentIncrease { get { return (global::System.Drawing.Image)ResourceManager.GetObject("IndentIncrease"); } }

		public static global::System.Drawing.Image IndentDecrease { get { return (global::System.Drawing.Image)ResourceManager.GetObject("IndentDecrease"); } }

		public static global::System.Drawing.Image Font { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Font"); } }

		public static global::System.Drawing.Image Paragraph { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Paragraph"); } }

		public static global::System.Drawing.Image ListBullets { get { return (global::System.Drawing.Image)ResourceManager.GetObject("ListBullets"); } }

		public static global::System.Drawing.Image Hyperlink { get { return (global::System.Drawing.Image)ResourceManager.GetObject("Hyperlink"); } }
	}
}
