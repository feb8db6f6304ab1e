namespace CYNOVIO.Controls
{
    /// <summary>
    /// This internal class describes the status of the PS.
    /// </summary>
    internal class PSStatus
    {
        /// <summary>
        /// All three flags start false, so a new instance reports a PS that is inactive, unfinished
        /// and disabled.
        /// </summary>
        public bool Active = false;
        public bool Finished = false;
        public bool Enabled = false;
    } // PSStatus

} // CYNOVIO.Controls
