// Names of the report elements, from Strings.resx.
namespace CYNOVIO.Reports {
	/// <summary>
	/// Gives typed access to the report element names in the Strings resources. Each property reads
	/// the key of its own name.
	/// </summary>
	public class Strings {
		/// <summary>
		/// Built on first use and shared by all lookups, with no locking around creation.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Internal constructor, because only the static members are used.
		/// </summary>
		internal Strings() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					// The base name includes the Resources folder. If it does not match the
					// embedded resource name, lookups throw MissingManifestResourceException.
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Reports.Resources.Strings", typeof(Strings).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		/// Lookups follow the current UI culture, and a key missing from the resources returns
		/// null.
		/// </summary>
		public static string BarChart { get { return ResourceManager.GetString("BarChart"); } }

		public static string ProfileChart { get { return ResourceManager.GetString("ProfileChart"); } }

		public static string PortfolioChart { get { return ResourceManager.GetString("PortfolioChart"); } }

		public static string PotentialChart { get { return ResourceManager.GetString("PotentialChart"); } }

		public static string PotentialPortfolioChart { get { return ResourceManager.GetString("PotentialPortfolioChart"); } }

		public static string TimeLineChartFactor { get { return ResourceManager.GetString("TimeLineChartFactor"); } }

		public static string TimeLineChartFactorType { get { return ResourceManager.GetString("TimeLineChartFactorType"); } }

		public static string TimeLineChartFactorTypes { get { return ResourceManager.GetString("TimeLineChartFactorTypes"); } }

		public static string SensitivityChart { get { return ResourceManager.GetString("SensitivityChart"); } }

		public static string ImpactNet { get { return ResourceManager.GetString("ImpactNet"); } }

		/// <summary>
		/// QQSListSubReport uses this text as its heading.
		/// </summary>
		public static string QQSList { get { return ResourceManager.GetString("QQSList"); } }

		/// <summary>
		/// ImpactListSubReport uses this text as its heading.
		/// </summary>
		public static string ImpactList { get { return ResourceManager.GetString("ImpactList"); } }

		public static string Goal { get { return ResourceManager.GetString("Goal"); } }

		public static string Target { get { return ResourceManager.GetString("Target"); } }

		public static string Task { get { return ResourceManager.GetString("Task"); } }

		public static string CopingAction { get { return ResourceManager.GetString("CopingAction"); } }

		public static string Misc { get { return ResourceManager.GetString("Misc"); } }

		/// <summary>
		/// RuleDeviationsSubReport uses this text as its heading.
		/// </summary>
		public static string RuleDeviations { get { return ResourceManager.GetString("RuleDeviations"); } }

		public static string NoData { get { return ResourceManager.GetString("NoData"); } }
	}
}
