/*
 * Inserts plain text at the start of an RTF string using a DevExpress RichEditDocumentServer,
 * which is created once and reused for every call, then returns the document serialised back to
 * RTF.
 */
using System;
using CYNOVIO.Data;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using System.Runtime.InteropServices;

namespace CYNOVIO.Application
{
	[ComVisible(true)]
	public class RtfPrepender : IfcStringPrepender
	{
		private RichEditDocumentServer m_oRtfServer;

		public RtfPrepender()
		{
			m_oRtfServer = new RichEditDocumentServer();
		}

		public string Prepend(string sBasicRtf, string sToBePrepended)
		{
			string sResult = sBasicRtf;

            // If either input is null or empty, sBasicRtf is returned unchanged.
            if (!string.IsNullOrEmpty(sBasicRtf) && !string.IsNullOrEmpty(sToBePrepended))
            {
				m_oRtfServer.RtfText = sBasicRtf;
				SubDocument oContent = m_oRtfServer.Document;
				DocumentPosition oStart = oContent.Range.Start;
				oContent.InsertText(oStart, sToBePrepended);
				sResult = m_oRtfServer.RtfText;
            }
			return sResult;
		}
	}
}
