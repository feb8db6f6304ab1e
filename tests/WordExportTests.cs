using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using CYNOVIO.Data;
using CYNOVIO.Views;
using Xunit;

namespace CYNOVIO.Tests
{
	// The Word export run through a job file ("template|output" lines), which needs no file dialogs.
	public class WordExportTests
	{
		const string csW = "http://schemas.microsoft.com/office/word/2003/wordml";

		// exports the project with each template into out<i>.xml of a new folder; returns the folder
		static string Run(Project oPrj, out string rsProblems, params string[] aTemplates)
		{
			string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(sDir);
			string sJob = Path.Combine(sDir, "export.job");
			File.WriteAllLines(sJob, aTemplates.Select((s, i) => s + "|" + Path.Combine(sDir, "out" + i + ".xml")));
			WordPluginWrapper oWord = new WordPluginWrapper(oPrj);
			Assert.Equal(0, oWord.Export(sJob));
			rsProblems = oWord.ProblemMessages;
			return sDir;
		}

		static XmlDocument Load(string sDir, int i)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(Path.Combine(sDir, "out" + i + ".xml"));
			return oDoc;
		}

		[Fact]
		public void ShippedTemplateGetsTheProjectAFactorTableAndAChart()
		{
			Project oPrj = SampleProject.Create();
			XmlDocument oDoc = Load(Run(oPrj, out _, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "plain-report.xml")), 0);
			XmlNamespaceManager oNs = new XmlNamespaceManager(oDoc.NameTable);
			oNs.AddNamespace("w", csW);
			oNs.AddNamespace("v", "urn:schemas-microsoft-com:vml");

			// every tag filled, none reported
			string sText = oDoc.DocumentElement.InnerText;
			Assert.DoesNotContain("<", sText);
			Assert.Contains("Project: Sample", sText);
			Assert.Contains("Period: " + oPrj.LastPeriod.Name, sText);
			Assert.Equal(oPrj.Factors.Cast<Factor>().Select(f => f.LogicalID + f.Name),
				oDoc.SelectNodes("//w:tbl/w:tr", oNs).Cast<XmlNode>().Skip(1).Select(r => r.InnerText));

			// the chart at the template's 360 x 270 pt, as the in-memory picture enlarges it, drawn for the export resolution
			XmlElement oBin = (XmlElement)oDoc.SelectSingleNode("//w:binData", oNs);
			Assert.Equal(oBin.GetAttribute("name", csW), ((XmlElement)oDoc.SelectSingleNode("//v:imagedata", oNs)).GetAttribute("src"));
			using (Bitmap oChart = new Bitmap(new MemoryStream(Convert.FromBase64String(oBin.InnerText))))
			{
				Assert.Equal(new Size(540 * 300 / 96, 405 * 300 / 96), oChart.Size);
			}
		}

		[Fact]
		public void JobWritesEachGoodTemplateAndReportsAnUnknownTagAndABadTemplate()
		{
			string sTemplate = Path.GetTempFileName(), sBad = Path.GetTempFileName();
			File.WriteAllText(sTemplate, "<w:wordDocument xmlns:w=\"" + csW + "\"><w:body><w:p><w:r><w:t>&lt;&lt;foo.bar&gt;&gt;</w:t></w:r></w:p></w:body></w:wordDocument>");
			File.WriteAllText(sBad, "<w:wordDocument>");
			// a tag whose markers Word split over three runs
			string sSplit = Path.GetTempFileName();
			File.WriteAllText(sSplit, "<w:wordDocument xmlns:w=\"" + csW + "\"><w:body><w:p><w:r><w:t>&lt;</w:t></w:r><w:r><w:t>&lt;project.name&gt;</w:t></w:r><w:r><w:t>&gt;</w:t></w:r></w:p></w:body></w:wordDocument>");
			string sDir = Run(SampleProject.Create(), out string sProblems, sTemplate, sBad, sTemplate, sSplit);
			Assert.Equal("Sample", Load(sDir, 3).DocumentElement.InnerText);
			Assert.Contains(sBad, sProblems);
			Assert.False(File.Exists(Path.Combine(sDir, "out1.xml")));
			foreach (int i in new[] { 0, 2 })
			{
				// the tag's place holds the message the protocol has
				string sMessage = Load(sDir, i).DocumentElement.InnerText;
				Assert.Contains("<foo.bar>", sMessage);
				Assert.Contains(sMessage, sProblems);
			}
		}
	}
}
