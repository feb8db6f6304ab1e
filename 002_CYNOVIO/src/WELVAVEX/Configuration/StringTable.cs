// Captions looked up by key, from StringTable.resx.
namespace WELVAVEX.Configuration {
	public class StringTable {
		private static global::System.Resources.ResourceManager resourceMan;

		internal StringTable() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					// Built on first use and cached in resourceMan; the base name must match the
					// embedded resource name, otherwise lookups throw
					// MissingManifestResourceException.
					resourceMan = new global::System.Resources.ResourceManager("WELVAVEX.Configuration.StringTable", typeof(StringTable).Assembly);
				}
				return resourceMan;
			}
		}

		public static string GetString(string sKey) {
			// Uses the current UI culture; a key that is not found gives null.
			return ResourceManager.GetString(sKey);
		}
	}
}
