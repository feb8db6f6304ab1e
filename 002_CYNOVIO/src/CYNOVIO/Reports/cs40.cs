// Strings of the reports, from cs40.resx.
namespace CYNOVIO.Reports {
	/// <summary>
	/// Each property looks up the resource of the same name in the set
	/// "CYNOVIO.Reports.Resources.cs40" of this class's assembly, in the current UI culture. A name
	/// the set lacks yields null, and SummaryReport.Section then adds no heading label for that
	/// section.
	/// </summary>
	public class cs40 {
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// The constructor is internal and the members are all static, so code outside the assembly
		/// never creates an instance.
		/// </summary>
		internal cs40() {
		}

		/// <summary>
		/// Every string property goes through this getter, so the first string read also creates
		/// the manager.
		/// </summary>
		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				// The manager is created on first use and then reused. There is no lock, so two
				// first calls at the same time may each create one, and the last one assigned is
				// kept.
				if (resourceMan == null) {
					// The base name is the namespace, the resource folder and the resx file name
					// without its extension. typeof(cs40).Assembly picks the assembly compiled
					// with this class, whichever assembly is the caller.
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Reports.Resources.cs40", typeof(cs40).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// No property caches its string; each read asks the manager again. SummaryReport reads
		/// them once, while it builds its bands.
		/// </summary>
		public static string S40001 { get { return ResourceManager.GetString("S40001"); } }

		public static string S40030 { get { return ResourceManager.GetString("S40030"); } }

		public static string S40034 { get { return ResourceManager.GetString("S40034"); } }

		public static string S40036 { get { return ResourceManager.GetString("S40036"); } }

		public static string S40038 { get { return ResourceManager.GetString("S40038"); } }

		public static string S40048 { get { return ResourceManager.GetString("S40048"); } }

		public static string S40049 { get { return ResourceManager.GetString("S40049"); } }

		public static string S40050 { get { return ResourceManager.GetString("S40050"); } }

		public static string S40051 { get { return ResourceManager.GetString("S40051"); } }

		public static string S40052 { get { return ResourceManager.GetString("S40052"); } }

		public static string S40056 { get { return ResourceManager.GetString("S40056"); } }

		public static string S40077 { get { return ResourceManager.GetString("S40077"); } }

		public static string S40079 { get { return ResourceManager.GetString("S40079"); } }

		public static string S40080 { get { return ResourceManager.GetString("S40080"); } }

		public static string S40081 { get { return ResourceManager.GetString("S40081"); } }

		public static string S40085 { get { return ResourceManager.GetString("S40085"); } }

		public static string S40086 { get { return ResourceManager.GetString("S40086"); } }

		public static string S40087 { get { return ResourceManager.GetString("S40087"); } }

		public static string S40088 { get { return ResourceManager.GetString("S40088"); } }

		public static string S40089 { get { return ResourceManager.GetString("S40089"); } }

		public static string S40911 { get { return ResourceManager.GetString("S40911"); } }

		public static string S40916 { get { return ResourceManager.GetString("S40916"); } }

		public static string S40917 { get { return ResourceManager.GetString("S40917"); } }

		public static string S40919 { get { return ResourceManager.GetString("S40919"); } }

		public static string S40920 { get { return ResourceManager.GetString("S40920"); } }

		/// <summary>
		/// Score puts S40921 before the type names of GP and GE and S40927 before HK, SK and BK, as
		/// in "group: type".
		/// </summary>
		public static string S40921 { get { return ResourceManager.GetString("S40921"); } }

		/// <summary>
		/// S40922 to S40926 are the headings of the five parts that Score builds for every factor
		/// type.
		/// </summary>
		public static string S40922 { get { return ResourceManager.GetString("S40922"); } }

		public static string S40923 { get { return ResourceManager.GetString("S40923"); } }

		public static string S40924 { get { return ResourceManager.GetString("S40924"); } }

		public static string S40925 { get { return ResourceManager.GetString("S40925"); } }

		public static string S40926 { get { return ResourceManager.GetString("S40926"); } }

		public static string S40927 { get { return ResourceManager.GetString("S40927"); } }

		public static string S40928 { get { return ResourceManager.GetString("S40928"); } }

		public static string S40930 { get { return ResourceManager.GetString("S40930"); } }

		public static string S40931 { get { return ResourceManager.GetString("S40931"); } }

		public static string S40932 { get { return ResourceManager.GetString("S40932"); } }

		public static string S40933 { get { return ResourceManager.GetString("S40933"); } }

		public static string S40934 { get { return ResourceManager.GetString("S40934"); } }

		public static string S40935 { get { return ResourceManager.GetString("S40935"); } }

		public static string S40936 { get { return ResourceManager.GetString("S40936"); } }

		public static string S40937 { get { return ResourceManager.GetString("S40937"); } }

		public static string S40938 { get { return ResourceManager.GetString("S40938"); } }

		public static string S40939 { get { return ResourceManager.GetString("S40939"); } }

		public static string S40940 { get { return ResourceManager.GetString("S40940"); } }

		public static string S40941 { get { return ResourceManager.GetString("S40941"); } }

		public static string S40942 { get { return ResourceManager.GetString("S40942"); } }

		public static string S40943 { get { return ResourceManager.GetString("S40943"); } }

		public static string S40944 { get { return ResourceManager.GetString("S40944"); } }

		public static string S40945 { get { return ResourceManager.GetString("S40945"); } }
	}
}
