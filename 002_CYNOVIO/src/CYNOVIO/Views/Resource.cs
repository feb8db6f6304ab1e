// Texts of the matrix grid, from Resource.resx. MatrixGridControl reaches them both as
// Resources.Resource (which binds to CYNOVIO.Resources.Resource) and, through "using Resources;",
// as Resource (the global Resources.Resource); both classes read the same manifest.
namespace CYNOVIO.Resources {
	public class Resource {
		private static global::System.Resources.ResourceManager resourceMan;

		internal Resource() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Resources.Resource", typeof(Resource).Assembly);
				}
				return resourceMan;
			}
		}

		public static string Export { get { return ResourceManager.GetString("Export"); } }

		public static string ExportMatrix { get { return ResourceManager.GetString("ExportMatrix"); } }

		public static string ExportMatrixMessage { get { return ResourceManager.GetString("ExportMatrixMessage"); } }

		public static string ErrorExportMatrix { get { return ResourceManager.GetString("ErrorExportMatrix"); } }

		public static string QuestionOpenResult { get { return ResourceManager.GetString("QuestionOpenResult"); } }
	}
}

namespace Resources {
	public class Resource {
		internal Resource() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get { return CYNOVIO.Resources.Resource.ResourceManager; }
		}

		public static string Matrix { get { return ResourceManager.GetString("Matrix"); } }

		public static string TotalActiveSum { get { return ResourceManager.GetString("TotalActiveSum"); } }

		public static string Sum { get { return ResourceManager.GetString("Sum"); } }

		public static string ImpactMatrix { get { return ResourceManager.GetString("ImpactMatrix"); } }

		public static string DelayMatrix { get { return ResourceManager.GetString("DelayMatrix"); } }
	}
}
