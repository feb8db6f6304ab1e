// Strings of the views, from cs20.resx.
namespace CYNOVIO.Views {
	public class cs20 {
		private static global::System.Resources.ResourceManager resourceMan;

		internal cs20() {
		}

		public static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (resourceMan == null) {
					resourceMan = new global::System.Resources.ResourceManager("CYNOVIO.Resources.cs20", typeof(cs20).Assembly);
				}
				return resourceMan;
			}
		}

		public static string S20001 { get { return ResourceManager.GetString("S20001"); } }

		public static string S20003 { get { return ResourceManager.GetString("S20003"); } }

		public static string S20005 { get { return ResourceManager.GetString("S20005"); } }

		public static string S20007 { get { return ResourceManager.GetString("S20007"); } }

		public static string S20017 { get { return ResourceManager.GetString("S20017"); } }

		public static string S20027 { get { return ResourceManager.GetString("S20027"); } }

		public static string S20028 { get { return ResourceManager.GetString("S20028"); } }

		public static string S20029 { get { return ResourceManager.GetString("S20029"); } }

		public static string S20032 { get { return ResourceManager.GetString("S20032"); } }

		public static string S20036 { get { return ResourceManager.GetString("S20036"); } }

		public static string S20037 { get { return ResourceManager.GetString("S20037"); } }

		public static string S20057 { get { return ResourceManager.GetString("S20057"); } }

		public static string S20058 { get { return ResourceManager.GetString("S20058"); } }

		public static string S20060 { get { return ResourceManager.GetString("S20060"); } }

		public static string S20062 { get { return ResourceManager.GetString("S20062"); } }

		public static string S20075 { get { return ResourceManager.GetString("S20075"); } }

		public static string S20077 { get { return ResourceManager.GetString("S20077"); } }

		public static string S20079 { get { return ResourceManager.GetString("S20079"); } }

		public static string S20081 { get { return ResourceManager.GetString("S20081"); } }

		public static string S20084 { get { return ResourceManager.GetString("S20084"); } }

		public static string S20086 { get { return ResourceManager.GetString("S20086"); } }

		public static string S20089 { get { return ResourceManager.GetString("S20089"); } }

		public static string S20091 { get { return ResourceManager.GetString("S20091"); } }

		public static string S20094 { get { return ResourceManager.GetString("S20094"); } }

		public static string S20121 { get { return ResourceManager.GetString("S20121"); } }

		public static string S20241 { get { return ResourceManager.GetString("S20241"); } }

		public static string S20247 { get { return ResourceManager.GetString("S20247"); } }

		public static string S20276 { get { return ResourceManager.GetString("S20276"); } }

		public static string S20292 { get { return ResourceManager.GetString("S20292"); } }

		public static string S20306 { get { return ResourceManager.GetString("S20306"); } }

		public static string S20309 { get { return ResourceManager.GetString("S20309"); } }

		public static string S20337 { get { return ResourceManager.GetString("S20337"); } }

		public static string S20338 { get { return ResourceManager.GetString("S20338"); } }

		public static string S20339 { get { return ResourceManager.GetString("S20339"); } }

		public static string S20340 { get { return ResourceManager.GetString("S20340"); } }

		public static string S20341 { get { return ResourceManager.GetString("S20341"); } }

		public static string S20342 { get { return ResourceManager.GetString("S20342"); } }

		public static string S20343 { get { return ResourceManager.GetString("S20343"); } }

		public static string S20344 { get { return ResourceManager.GetString("S20344"); } }

		public static string S20345 { get { return ResourceManager.GetString("S20345"); } }

		public static string S20351 { get { return ResourceManager.GetString("S20351"); } }

		public static string S20352 { get { return ResourceManager.GetString("S20352"); } }

		public static string S20353 { get { return ResourceManager.GetString("S20353"); } }

		public static string S20354 { get { return ResourceManager.GetString("S20354"); } }

		public static string S20355 { get { return ResourceManager.GetString("S20355"); } }

		public static string S20619 { get { return ResourceManager.GetString("S20619"); } }

		public static string S20635 { get { return ResourceManager.GetString("S20635"); } }

		public static string S20649 { get { return ResourceManager.GetString("S20649"); } }

		public static string S20998 { get { return ResourceManager.GetString("S20998"); } }

		public static string S21029 { get { return ResourceManager.GetString("S21029"); } }

		public static string S21030 { get { return ResourceManager.GetString("S21030"); } }

		public static string S21031 { get { return ResourceManager.GetString("S21031"); } }

		public static string S21032 { get { return ResourceManager.GetString("S21032"); } }

		public static string S21033 { get { return ResourceManager.GetString("S21033"); } }

		public static string S21034 { get { return ResourceManager.GetString("S21034"); } }

		public static string S21035 { get { return ResourceManager.GetString("S21035"); } }

		public static string S21036 { get { return ResourceManager.GetString("S21036"); } }

		public static string S21037 { get { return ResourceManager.GetString("S21037"); } }

		public static string S21046 { get { return ResourceManager.GetString("S21046"); } }

		public static string S21048 { get { return ResourceManager.GetString("S21048"); } }

		public static string S21049 { get { return ResourceManager.GetString("S21049"); } }
	}
}
