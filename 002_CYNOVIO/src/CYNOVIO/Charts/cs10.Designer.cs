namespace CYNOVIO.Charts {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.Runtime.InteropServices.ComVisibleAttribute(true)]
    public class cs10 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal cs10() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CYNOVIO.Charts.Resources.cs10", typeof(cs10).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string S10001 { get { return ResourceManager.GetString("S10001", resourceCulture); } }
        
        public static string S10002 { get { return ResourceManager.GetString("S10002", resourceCulture); } }
        
        public static string S10003 { get { return ResourceManager.GetString("S10003", resourceCulture); } }
        
        public static string S10006 { get { return ResourceManager.GetString("S10006", resourceCulture); } }
        
        public static string S10007 { get { return ResourceManager.GetString("S10007", resourceCulture); } }
        
        public static string S10010 { get { return ResourceManager.GetString("S10010", resourceCulture); } }
        
        public static string S10012 { get { return ResourceManager.GetString("S10012", resourceCulture); } }
        
        public static string S10015 { get { return ResourceManager.GetString("S10015", resourceCulture); } }
        
        public static string S10016 { get { return ResourceManager.GetString("S10016", resourceCulture); } }
        
        public static string S10017 { get { return ResourceManager.GetString("S10017", resourceCulture); } }
        
        public static string S10018 { get { return ResourceManager.GetString("S10018", resourceCulture); } }
        
        public static string S10022 { get { return ResourceManager.GetString("S10022", resourceCulture); } }
        
        public static string S10023 { get { return ResourceManager.GetString("S10023", resourceCulture); } }
        
        public static string S10024 { get { return ResourceManager.GetString("S10024", resourceCulture); } }
        
        public static string S10025 { get { return ResourceManager.GetString("S10025", resourceCulture); } }
        
        public static string S10026 { get { return ResourceManager.GetString("S10026", resourceCulture); } }
        
        public static string S10063 { get { return ResourceManager.GetString("S10063", resourceCulture); } }
        
        public static string S10064 { get { return ResourceManager.GetString("S10064", resourceCulture); } }
        
        public static string S10094 { get { return ResourceManager.GetString("S10094", resourceCulture); } }
        
        public static string S10096 { get { return ResourceManager.GetString("S10096", resourceCulture); } }
        
        public static string S10098 { get { return ResourceManager.GetString("S10098", resourceCulture); } }
        
        public static string S10099 { get { return ResourceManager.GetString("S10099", resourceCulture); } }
        
        public static string S10139 { get { return ResourceManager.GetString("S10139", resourceCulture); } }
        
        public static string S10140 { get { return ResourceManager.GetString("S10140", resourceCulture); } }
        
        public static string S10141 { get { return ResourceManager.GetString("S10141", resourceCulture); } }
        
        public static string S10142 { get { return ResourceManager.GetString("S10142", resourceCulture); } }
        
        public static string S10143 { get { return ResourceManager.GetString("S10143", resourceCulture); } }
        
        public static string S10144 { get { return ResourceManager.GetString("S10144", resourceCulture); } }
        
        public static string S10145 { get { return ResourceManager.GetString("S10145", resourceCulture); } }
        
        public static string S10147 { get { return ResourceManager.GetString("S10147", resourceCulture); } }
        
        public static string S10166 { get { return ResourceManager.GetString("S10166", resourceCulture); } }
        
        public static string S10167 { get { return ResourceManager.GetString("S10167", resourceCulture); } }
        
        public static string S10168 { get { return ResourceManager.GetString("S10168", resourceCulture); } }
        
        public static string S10169 { get { return ResourceManager.GetString("S10169", resourceCulture); } }
        
        public static string S10170 { get { return ResourceManager.GetString("S10170", resourceCulture); } }
        
        public static string S10171 { get { return ResourceManager.GetString("S10171", resourceCulture); } }
        
        public static string S10172 { get { return ResourceManager.GetString("S10172", resourceCulture); } }
        
        public static string S10173 { get { return ResourceManager.GetString("S10173", resourceCulture); } }
        
        public static string S10183 { get { return ResourceManager.GetString("S10183", resourceCulture); } }
        
        public static string S10184 { get { return ResourceManager.GetString("S10184", resourceCulture); } }
        
        public static string S10185 { get { return ResourceManager.GetString("S10185", resourceCulture); } }
        
        public static string S10186 { get { return ResourceManager.GetString("S10186", resourceCulture); } }
        
        public static string S10201 { get { return ResourceManager.GetString("S10201", resourceCulture); } }
        
        public static string S10207 { get { return ResourceManager.GetString("S10207", resourceCulture); } }
        
        public static string S10208 { get { return ResourceManager.GetString("S10208", resourceCulture); } }
        
        public static string S10209 { get { return ResourceManager.GetString("S10209", resourceCulture); } }
        
        public static string S10210 { get { return ResourceManager.GetString("S10210", resourceCulture); } }
        
        public static string S10211 { get { return ResourceManager.GetString("S10211", resourceCulture); } }
        
        public static string S10212 { get { return ResourceManager.GetString("S10212", resourceCulture); } }
        
        public static string S10213 { get { return ResourceManager.GetString("S10213", resourceCulture); } }
        
        public static string S10226 { get { return ResourceManager.GetString("S10226", resourceCulture); } }
        
        public static string S10229 { get { return ResourceManager.GetString("S10229", resourceCulture); } }
        
        public static string S10266 { get { return ResourceManager.GetString("S10266", resourceCulture); } }
        
        public static string S10267 { get { return ResourceManager.GetString("S10267", resourceCulture); } }
        
        public static string S10268 { get { return ResourceManager.GetString("S10268", resourceCulture); } }
        
        public static string S10269 { get { return ResourceManager.GetString("S10269", resourceCulture); } }
        
        public static string S10270 { get { return ResourceManager.GetString("S10270", resourceCulture); } }
        
        public static string S10271 { get { return ResourceManager.GetString("S10271", resourceCulture); } }
        
        public static string S10280 { get { return ResourceManager.GetString("S10280", resourceCulture); } }
        
        public static string S10281 { get { return ResourceManager.GetString("S10281", resourceCulture); } }
        
        public static string S10282 { get { return ResourceManager.GetString("S10282", resourceCulture); } }
        
        public static string S10362 { get { return ResourceManager.GetString("S10362", resourceCulture); } }
        
        public static string S10363 { get { return ResourceManager.GetString("S10363", resourceCulture); } }
        
        public static string S10364 { get { return ResourceManager.GetString("S10364", resourceCulture); } }
        
        public static string S10380 { get { return ResourceManager.GetString("S10380", resourceCulture); } }
        
        public static string S10420 { get { return ResourceManager.GetString("S10420", resourceCulture); } }
        
        public static string S10421 { get { return ResourceManager.GetString("S10421", resourceCulture); } }
        
        public static string S10422 { get { return ResourceManager.GetString("S10422", resourceCulture); } }
        
        public static string S10423 { get { return ResourceManager.GetString("S10423", resourceCulture); } }
        
        public static string S10424 { get { return ResourceManager.GetString("S10424", resourceCulture); } }
        
        public static string S10425 { get { return ResourceManager.GetString("S10425", resourceCulture); } }
        
        public static string S10426 { get { return ResourceManager.GetString("S10426", resourceCulture); } }
        
        public static string S10427 { get { return ResourceManager.GetString("S10427", resourceCulture); } }
        
        public static string S10428 { get { return ResourceManager.GetString("S10428", resourceCulture); } }
        
        public static string S10429 { get { return ResourceManager.GetString("S10429", resourceCulture); } }
        
        public static string S10431 { get { return ResourceManager.GetString("S10431", resourceCulture); } }
        
        public static string S10432 { get { return ResourceManager.GetString("S10432", resourceCulture); } }
        
        public static string S10433 { get { return ResourceManager.GetString("S10433", resourceCulture); } }
        
        public static string S10434 { get { return ResourceManager.GetString("S10434", resourceCulture); } }
        
        public static string S10435 { get { return ResourceManager.GetString("S10435", resourceCulture); } }
        
        public static string S10436 { get { return ResourceManager.GetString("S10436", resourceCulture); } }
        
        public static string S10437 { get { return ResourceManager.GetString("S10437", resourceCulture); } }
        
        public static string S10438 { get { return ResourceManager.GetString("S10438", resourceCulture); } }
        
        public static string S10439 { get { return ResourceManager.GetString("S10439", resourceCulture); } }
        
        public static string S10440 { get { return ResourceManager.GetString("S10440", resourceCulture); } }
        
        public static string S10441 { get { return ResourceManager.GetString("S10441", resourceCulture); } }
        
        public static string S10442 { get { return ResourceManager.GetString("S10442", resourceCulture); } }
        
        public static string S10443 { get { return ResourceManager.GetString("S10443", resourceCulture); } }
        
        public static string S10444 { get { return ResourceManager.GetString("S10444", resourceCulture); } }
        
        public static string S10445 { get { return ResourceManager.GetString("S10445", resourceCulture); } }
        
        public static string S10446 { get { return ResourceManager.GetString("S10446", resourceCulture); } }
        
        public static string S10447 { get { return ResourceManager.GetString("S10447", resourceCulture); } }
        
        public static string S10448 { get { return ResourceManager.GetString("S10448", resourceCulture); } }
        
        public static string S10449 { get { return ResourceManager.GetString("S10449", resourceCulture); } }
    }
}
