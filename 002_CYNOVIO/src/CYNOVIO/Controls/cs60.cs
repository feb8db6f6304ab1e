// Strings of the controls, from cs60.resx.
namespace CYNOVIO.Controls {
	/// <summary>
	/// Gives typed access to the strings of the cs60 resources. Each property reads the entry whose
	/// key equals the property name.
	/// </summary>
	public class cs60 {
		/// <summary>
		/// Created on the first ResourceManager call and reused for every later lookup.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Internal constructor, because callers use only the static members.
		/// </summary>
		internal cs60() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				// The manager is created lazily with no lock. Concurrent first calls may each
				// build one, and the last assignment is the one kept.
				if (resourceMan == null) {
					// The base name must match the embedded resource name, namespace and Resources
					// folder included. Otherwise every lookup throws
					// MissingManifestResourceException.
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Controls.Resources.cs60", typeof(cs60).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Lookups use the current UI culture and fall back to the neutral resources. A key absent
		/// from them yields null. The keys are not contiguous, so adding a string needs both a
		/// resource entry and a matching property.
		/// </summary>
		public static string S60040 { get { return ResourceManager.GetString("S60040"); } }

		public static string S60346 { get { return ResourceManager.GetString("S60346"); } }

		public static string S60347 { get { return ResourceManager.GetString("S60347"); } }

		public static string S60348 { get { return ResourceManager.GetString("S60348"); } }

		public static string S60349 { get { return ResourceManager.GetString("S60349"); } }

		public static string S60350 { get { return ResourceManager.GetString("S60350"); } }

		public static string S60351 { get { return ResourceManager.GetString("S60351"); } }

		public static string S60352 { get { return ResourceManager.GetString("S60352"); } }

		public static string S60353 { get { return ResourceManager.GetString("S60353"); } }

		public static string S60354 { get { return ResourceManager.GetString("S60354"); } }

		public static string S60355 { get { return ResourceManager.GetString("S60355"); } }

		public static string S60356 { get { return ResourceManager.GetString("S60356"); } }

		public static string S60357 { get { return ResourceManager.GetString("S60357"); } }

		public static string S60358 { get { return ResourceManager.GetString("S60358"); } }

		public static string S60359 { get { return ResourceManager.GetString("S60359"); } }

		public static string S60360 { get { return ResourceManager.GetString("S60360"); } }

		public static string S60362 { get { return ResourceManager.GetString("S60362"); } }

		public static string S60363 { get { return ResourceManager.GetString("S60363"); } }

		public static string S60364 { get { return ResourceManager.GetString("S60364"); } }

		public static string S60365 { get { return ResourceManager.GetString("S60365"); } }

		public static string S60481 { get { return ResourceManager.GetString("S60481"); } }

		public static string S60482 { get { return ResourceManager.GetString("S60482"); } }

		public static string S60483 { get { return ResourceManager.GetString("S60483"); } }

		public static string S60484 { get { return ResourceManager.GetString("S60484"); } }

		public static string S60485 { get { return ResourceManager.GetString("S60485"); } }

		public static string S60498 { get { return ResourceManager.GetString("S60498"); } }

		public static string S60499 { get { return ResourceManager.GetString("S60499"); } }

		public static string S60500 { get { return ResourceManager.GetString("S60500"); } }

		public static string S60501 { get { return ResourceManager.GetString("S60501"); } }

		public static string S60502 { get { return ResourceManager.GetString("S60502"); } }

		public static string S60503 { get { return ResourceManager.GetString("S60503"); } }

		public static string S60504 { get { return ResourceManager.GetString("S60504"); } }

		public static string S60505 { get { return ResourceManager.GetString("S60505"); } }

		public static string S60506 { get { return ResourceManager.GetString("S60506"); } }

		public static string S60507 { get { return ResourceManager.GetString("S60507"); } }

		public static string S60508 { get { return ResourceManager.GetString("S60508"); } }

		public static string S60510 { get { return ResourceManager.GetString("S60510"); } }

		public static string S60522 { get { return ResourceManager.GetString("S60522"); } }
	}
}
