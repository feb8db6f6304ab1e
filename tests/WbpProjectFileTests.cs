/*
 * Round-trips projects through WbpExporter and WbpImporter and checks what survives. One test
 * writes the sample project, reads it back and writes it again, comparing both files through
 * _ProjectXml before spot-checking periods, factors, indicators, actions, influences and id
 * allocation on the read project. Another does the same for a portfolio with a group, then appends
 * a second project to that file. The last feeds the importer files that are not project files.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using CYNOVIO.Data;
using CYNOVIO.IMEX;
using CYNOVIO.PluginDefs;
using Xunit;

namespace CYNOVIO.Tests
{
	public class WbpProjectFileTests
	{
		/// <summary>The project's XML, with the influences of each matrix in a fixed order
		/// (the matrix keeps them in a hash table).</summary>
		private static string _ProjectXml(string sFile)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.Load(sFile);
			foreach (XmlElement ndMatrix in oDoc.SelectNodes("//matrix"))
			{
				// AppendChild moves a node already in the document, so appending the influences in
				// OuterXml order leaves them sorted at the end of the matrix; ToList takes the
				// snapshot first so the moves don't disturb the enumeration.
				foreach (XmlElement ndInfl in ndMatrix.SelectNodes("influence").Cast<XmlElement>().OrderBy(n => n.OuterXml).ToList())
				{
					ndMatrix.AppendChild(ndInfl);
				}
			}
			return oDoc.SelectSingleNode("/wb-projects/wb-project").OuterXml;
		}

		[Fact]
		public void SavedProjectReadsBackWithEveryValueReferenceAndId()
		{
			Project oOrig = SampleProject.Create();
			// The second file receives the re-export of the project read from the first.
			string sFile = SampleProject.TempFile(), sFile2 = SampleProject.TempFile();
			Assert.Equal(0, new WbpExporter().Export(oOrig, sFile));

			// Single also asserts that the file lists exactly one project.
			AvailableProjectEntry oEntry = new WbpImporter().AvailableProjects(sFile).Single();
			Assert.Equal(oOrig.ID, oEntry.ID);
			Assert.Equal("Sample", oEntry.ProjectName);
			Assert.Equal("Author A", oEntry.Author);
			Assert.Equal("Company C", oEntry.CompanyName);

			WbpImporter oImporter = new WbpImporter();
			Project oPrj = oImporter.Import(sFile, oEntry.ID);
			Assert.NotNull(oPrj);
			// an id the file doesn't hold reads no project, also after one was read
			Assert.Null(oImporter.Import(sFile, Guid.NewGuid().ToString()));
			// written again, the read project gives the same file: nothing saved was lost
			Assert.Equal(0, new WbpExporter().Export(oPrj, sFile2));
			Assert.Equal(_ProjectXml(sFile), _ProjectXml(sFile2));

			Assert.Equal(oOrig.MaxID, oPrj.MaxID);
			Assert.Equal(2, oPrj.Periods.Count);
			Period oP1 = oPrj.Periods.FindByIndex(0), oP2 = oPrj.Periods.FindByIndex(1);
			Assert.Same(oP2, oPrj.CurrentPeriod);
			Assert.Equal(@"{\rtf1 {\b intro} 1}", oP1.Intro.Formatted);
			Assert.Equal("[copied from 01/2024 - 12/2024] answer 1", oP2.AnswersStep1Part1[0]);
			Assert.True(oP1.IsTabFinished(4));
			Assert.Equal(12345UL, oP2.ContentsInternal);
			// Participants come back as references to the project's own Person objects, not
			// copies.
			Assert.Same(oPrj.Persons.FindByName("Person P"), oP1.Sessions[0].Participants.Single());

			Factor oHK = oPrj.Factors.FindByLogicalID("HK1"), oSK = oPrj.Factors.FindByLogicalID("SK1");
			Assert.Equal(5, oPrj.Factors.Count);
			Assert.Equal(FactorType.HK, oHK.Type);
			Assert.Equal(oSK.ID, oHK.MappedTo[0]);
			QQSRecord oQQS = oHK.QQSForPeriod(oP1);
			Assert.Equal(60, oQQS.QualityAsIs);
			Assert.Equal("ql because HK", (string)oQQS.QualityJustification);
			Assert.Equal(3, oQQS.QualityAssessments[0][50]);
			Assert.Equal(new DateTime(2024, 2, 1, 9, 30, 0), oQQS.QualityAssessments[0].Created);
			Assert.Equal("[copied from 01/2024 - 12/2024] question?", (string)oHK.QQSForPeriod(oP2).QualityQuestion);
			string sMessage = null;
			// HK and SK factors together have to count as complete in the first period.
			Assert.True(oPrj.FactorsCompleteInPeriod(oP1, ref sMessage, FactorType.HK, FactorType.SK));

			Indicator oInd = oPrj.Indicators[0] as Indicator;
			Assert.Same(oHK, oInd.ReferenceFactor);
			Assert.Equal(42.25, oInd.ExtensionForPeriod(oP2, true).ValueAsIs);
			CYNOVIO.Data.Action oAction = oPrj.Actions[0] as CYNOVIO.Data.Action;
			Assert.Equal(new[] { oHK, oSK }, oAction.ReferenceFactors.Cast<Factor>());
			Assert.Equal(ActionState.INPROGRESS, oAction.State);

			// Influences are kept per period: the HK-to-SK influence is looked up in the first
			// period's matrix, the reverse one in the second's.
			InfluenceMatrix oMatrix = oPrj.InfluencesForPeriod(oP1);
			Influence oInfl = oMatrix.GetInfluence(oHK, oSK);
			Assert.Equal(3, oInfl.Strength);
			Assert.Equal(3.0, oInfl.StrengthDbl);
			Assert.Equal(5, oInfl.NetParams["x"]);
			Assert.NotNull(oPrj.InfluencesForPeriod(oP2).GetInfluence(oSK, oHK));

			// ids handed out after reading don't repeat the saved ones
			long lMax = long.Parse(oOrig.MaxID);
			// NewID continues from the saved MaxID, so with a MaxID of 57 the next id is 58.
			Assert.Equal((lMax + 1).ToString(), oPrj.NewID());
			File.Delete(sFile);
			File.Delete(sFile2);
		}

		[Fact]
		public void GroupsAndPortfolioReadBack()
		{
			Project oPrj = SampleProject.Create();
			ProjectPortfolio oPtf = new ProjectPortfolio();
			oPtf.AddProject(oPrj);
			ProjectGroup oGroup = oPtf.AddNewProjectGroup();
			oGroup.Comment = "group comment";
			oGroup.SetProjectComment(oPrj.ID, "member");
			oGroup.GroupProject = SampleProject.Create();
			string sFile = SampleProject.TempFile();
			Assert.Equal(0, new WbpExporter().ExportPortfolio(oPtf, sFile));

			ProjectGroup oRead = new WbpImporter().ReadProjectGroups(sFile).FindByIndex(0);
			Assert.Equal(oGroup.ID, oRead.ID);
			// The name was never set, so this is the one the group got from AddNewProjectGroup.
			Assert.Equal("New project group", oRead.Name);
			Assert.Equal("member", oRead.GetProjectComment(oPrj.ID));
			Assert.Equal(oGroup.GroupProject.ID, oRead.GroupProject.ID);
			Assert.Equal(5, oRead.GroupProject.Factors.Count);

			ProjectPortfolio oReadPtf = new WbpImporter().ImportPortfolio(sFile);
			Assert.Equal(oPrj.ID, oReadPtf.Projects.FindByIndex(0).ID);
			Assert.Equal("group comment", (string)oReadPtf.Groups.FindByID(oGroup.ID).Comment);

			// a second project added to the file keeps the first
			Project oOther = new Project { Name = "Other" };
			// With false the exporter adds the project to the existing file instead of replacing
			// its contents.
			Assert.Equal(0, new WbpExporter().Export(oOther, sFile, false));
			Assert.Equal(new[] { "Sample", "Other" }, new WbpImporter().AvailableProjects(sFile).Select(e => e.ProjectName));
			// stripping the formatting of the project written leaves the others' formatting alone
			Assert.Equal(0, new WbpExporter().Export(oOther, sFile, false, true));
			Assert.Equal(@"{\rtf1 {\b intro} 1}", new WbpImporter().Import(sFile, oPrj.ID).Periods.FindByIndex(0).Intro.Formatted);
			File.Delete(sFile);
		}

		[Fact]
		public void FileThatIsNotAProjectFileIsRefused()
		{
			string sText = SampleProject.TempFile(), sXml = SampleProject.TempFile();
			File.WriteAllText(sText, "not a project");
			// Well-formed XML with a wb-project element but a different root, so parsing alone
			// doesn't get it refused.
			File.WriteAllText(sXml, "<catalog><wb-project guid=\"1\"/></catalog>");
			foreach (string sFile in new[] { sText, sXml })
			{
				WbpImporter oImporter = new WbpImporter();
				// Each entry point returns null for a refused file rather than throwing.
				Assert.Null(oImporter.AvailableProjects(sFile));
				Assert.Null(oImporter.Import(sFile, ""));
				Assert.Null(oImporter.ReadProjectGroups(sFile));
				Assert.Null(oImporter.ImportPortfolio(sFile));
			}
			File.Delete(sText);
			File.Delete(sXml);
		}
	}
}
