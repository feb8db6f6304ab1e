using System.Windows.Forms;
using System.Runtime.InteropServices;

using CYNOVIO.Data;
using CYNOVIO.GUI;

using WELVAVEX.Configuration;
using LD.Runtime;

namespace CYNOVIO.Application
{
    /// <summary>
    /// Class containing all global objects
    /// </summary>
    [ComVisible(true)]
    public class AppState
    {
        /// <summary>
        /// Global detail view controller
        /// </summary>
        public static DetailViewController   DetailController  = null;

        /// <summary>
        /// Global navigation controller
        /// </summary>
        public static NavigationController   Navigator = null;

        /// <summary>
        /// Global help controller
        /// </summary>
        public static HelpController         Help  = null;

        /// <summary>
        /// Global status display controller
        /// </summary>
        public static StatusDisplayController StatusDisplay = null;

        /// <summary>
        /// Global project
        /// </summary>
        public static Project MainProject       = null;	

        /// <summary>
        /// Application type
        /// </summary>
        public static ApplicationType AppType;

    }
}
