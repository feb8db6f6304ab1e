/*
 * Shows short status bar messages and a wait form during long operations. ShowStatusMessage writes
 * the bar caption and starts a one-second timer whose tick clears the caption and stops itself.
 * The progress methods share one SplashScreenManager: Start creates and shows it on first use,
 * Update falls back to Start when none exists, and Finish closes and discards it and restores the
 * default cursor, so a later Start builds a fresh one.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraSplashScreen;
using System.Runtime.InteropServices;
using CYNOVIO.ComponentDefs;
using CYNOVIO.Controls;

namespace CYNOVIO.Application
{
	[ComVisible(true)]
	public class StatusDisplayController 
		: 
		IDisposable,
		IfcDetailViewHost
	{
		protected Form      m_oParentForm;
		protected BarStaticItem m_oStaticItem;
		protected Timer m_oAutoResetTimer;
		protected SplashScreenManager m_oSplashScreenManager;

		public StatusDisplayController(Form oParentForm, BarStaticItem oStaticItem)
		{
			m_oParentForm = oParentForm;
			m_oStaticItem = oStaticItem;
			m_oAutoResetTimer = new Timer();
			m_oAutoResetTimer.Interval = 1000;   // 1 second
			m_oAutoResetTimer.Tick += _OnAutoResetTimerTick;
			// Because the timer is enabled at once, the first tick after about one second clears
			// whatever caption the bar item holds and stops the timer.
			m_oAutoResetTimer.Enabled = true;
		}

		void IDisposable.Dispose()
		{
			// Disabling before disposal stops further ticks from reaching _OnAutoResetTimerTick.
			m_oAutoResetTimer.Enabled = false;
			m_oAutoResetTimer.Dispose();
			m_oAutoResetTimer = null;
		}

		private void _OnAutoResetTimerTick(object sender, EventArgs e)
		{
			m_oStaticItem.Caption = "";
			m_oAutoResetTimer.Stop();
		}

		public void ShowStatusMessage(string sMessage)
		{
			m_oStaticItem.Caption = sMessage;
			m_oAutoResetTimer.Start();
			m_oStaticItem.Refresh();
		}

		public void StartProgressDisplay(string sMessage, string sDetails = null)
		{
			Cursor.Current = Cursors.WaitCursor;
			string sM = "";
			string sD = "";
			if (sMessage != null)
			{
				sM += sMessage;
			}
			if (sDetails != null)
			{
				sD += sDetails;
			}
			// The wait form is created and shown only once per Start/Finish cycle, and repeated
			// Start calls just replace its caption and description.
			if (m_oSplashScreenManager == null)
			{
				m_oSplashScreenManager = new SplashScreenManager(m_oParentForm, typeof(CYNOVIO_WaitForm), false, false);
				m_oSplashScreenManager.ShowWaitForm();
			}
			m_oSplashScreenManager.SetWaitFormCaption(sM);
			m_oSplashScreenManager.SetWaitFormDescription(sD);
		}

		public void UpdateProgressDisplay(string sMessage, string sDetails = null, int iPercent = -1)
		{
            // A null message makes the whole update do nothing, including the percent.
            if (sMessage != null)
            {
                if (m_oSplashScreenManager == null)
                {
                    StartProgressDisplay(sMessage, sDetails);
                }
                m_oSplashScreenManager.SetWaitFormCaption(sMessage);
                string sD = "";
                if (sDetails != null)
                {
                    sD += sDetails;
                }
                // A percent is appended only within 0 to 100, so details "Saving" with 40 become
                // "Saving (40%)", while the default -1 adds nothing.
                if (iPercent >= 0 && iPercent <= 100)
                {
                    sD += string.Format(" ({0}%)", iPercent);
                }
                m_oSplashScreenManager.SetWaitFormDescription(sD);
            }
		}

		public void FinishProgressDisplay(string sFinalMessage = null)
		{
			if (m_oSplashScreenManager != null)
			{
				m_oSplashScreenManager.CloseWaitForm();
				m_oSplashScreenManager.Dispose();
				m_oSplashScreenManager = null;
			}
            if (!string.IsNullOrEmpty(sFinalMessage))
            {
                MBH.Information(sFinalMessage);
            }
			Cursor.Current = Cursors.Default;
		}
	}
}
