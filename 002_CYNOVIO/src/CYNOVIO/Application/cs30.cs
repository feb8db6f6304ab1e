// The texts of LocalizedStrings under the name the controllers use (same manifest, CYNOVIO.Resources.cs30).
namespace CYNOVIO.Application {
	/// <summary>
	/// Holds only static members; the internal constructor keeps other assemblies from creating
	/// instances.
	/// </summary>
	public class cs30 {
		internal cs30() {
		}

		/// <summary>
		/// Hands out the manager of LocalizedStrings itself, so both classes read one resource set
		/// through one shared manager.
		/// </summary>
		public static global::System.Resources.ResourceManager ResourceManager {
			get { return LocalizedStrings.ResourceManager; }
		}

		/// <summary>
		/// Each read looks the key up again under the current UI culture and returns null if the
		/// key is missing.
		/// </summary>
		public static string S30241 { get { return ResourceManager.GetString("S30241"); } }

		public static string S30242 { get { return ResourceManager.GetString("S30242"); } }

		public static string S30243 { get { return ResourceManager.GetString("S30243"); } }

		public static string S30244 { get { return ResourceManager.GetString("S30244"); } }

		public static string S30245 { get { return ResourceManager.GetString("S30245"); } }

		public static string S30246 { get { return ResourceManager.GetString("S30246"); } }

		public static string S30247 { get { return ResourceManager.GetString("S30247"); } }

		public static string S30248 { get { return ResourceManager.GetString("S30248"); } }

		public static string S30270 { get { return ResourceManager.GetString("S30270"); } }

		public static string S30273 { get { return ResourceManager.GetString("S30273"); } }

		public static string S30274 { get { return ResourceManager.GetString("S30274"); } }

		public static string S30283 { get { return ResourceManager.GetString("S30283"); } }

		public static string S30285 { get { return ResourceManager.GetString("S30285"); } }
	}
}
