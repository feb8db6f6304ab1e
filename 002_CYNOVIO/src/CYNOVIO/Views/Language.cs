// Texts of the matrix image export, from Language.resx.
namespace CYNOVIO.Resources {
	public class Language {
		private static global::System.Resources.ResourceManager resourceMan;

		internal Language() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Resources.Language", typeof(Language).Assembly);
				}
				return resourceMan;
			}
		}

		public static string Export_FactorName { get { return ResourceManager.GetString("Export_FactorName"); } }

		public static string Export_ActivSum { get { return ResourceManager.GetString("Export_ActivSum"); } }

		public static string Export_DiagnalFeedback { get { return ResourceManager.GetString("Export_DiagnalFeedback"); } }

		public static string Export_PassiveSum { get { return ResourceManager.GetString("Export_PassiveSum"); } }
	}
}
