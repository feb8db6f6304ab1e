/*
 * Builds the project every test starts from. It has header texts and a first period with texts,
 * answers and a session attended by one person. It also has five factors, one per type, with QQS
 * ratings and votes, plus an indicator, an action, an influence matrix, and a second period that
 * inherits the first. The values follow simple rules so tests can assert them, and TempFile gives
 * a unique project file path. The assembly attribute runs all tests one at a time, since they
 * share the static AppState and open WinForms windows.
 */
using System;
using System.Collections;
using System.IO;
using CYNOVIO.Data;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CYNOVIO.Tests
{
	/// <summary>
	/// A small project with every kind of data the project file holds.
	/// </summary>
	internal static class SampleProject
	{
		public static Project Create()
		{
			Project oPrj = new Project();
			oPrj.Name = "Sample";
			oPrj.Author = "Author A";
			oPrj.CompanyName = "Company C";
			oPrj.Consultant = "Consultant K";
			oPrj.StartFirstPeriod = new DateTime(2024, 1, 1);
			oPrj.Comment = new FString("comment", @"{\rtf1 comment}");
			Period oP1 = oPrj.AddNewPeriod();
			oP1.Intro = new FString("intro 1", @"{\rtf1 {\b intro} 1}");
			oP1.Vision = "vision 1";
			oP1.AnswersStep1Part1.Add("answer 1");
			oP1.AnswersRuleDeviations.Add(new FString("deviation", @"{\rtf1 deviation}"));
			oP1.SetTabFinished(4, true);
			oP1.ContentsInternal = 12345UL;

			Person oPerson = oPrj.AddNewPerson();
			oPerson.Name = "Person P";
			oPerson.Role = "Moderator";
			oPrj.AddNewPerson().Name = "Person Q";
			Session oSession = new Session(oP1) { Date = new DateTime(2024, 3, 5, 10, 0, 0), Topic = "Kick-off" };
			oSession.AddParticipant(oPerson);
			oP1.Sessions.Add(oSession);

			// i grows per factor, from 1 for GP to 5 for BK. Quality is 20·i (20 to 100), quantity
			// 15·i (15 to 75) and systematics 10·i (10 to 50), and every to-be value is 90.
			int i = 0;
			foreach (FactorType eType in new[] { FactorType.GP, FactorType.GE, FactorType.HK, FactorType.SK, FactorType.BK })
			{
				Factor oFactor = oPrj.AddNewFactor();
				oFactor.Type = eType;
				oFactor.Name = "Factor " + eType;
				FactorExtension oExt = oFactor.NewExtension(oP1);
				oExt.Definition = "definition " + eType;
				oExt.Importance = ++i;
				QQSRecord oQQS = oExt.QQS;
				oQQS.QualityUsed = oQQS.QuantityUsed = oQQS.SystematicsUsed = true;
				oQQS.QualityQuestion = oQQS.QuantityQuestion = oQQS.SystematicsQuestion = "question?";
				oQQS.QualityAsIs = 20 * i;
				oQQS.QuantityAsIs = 15 * i;
				oQQS.SystematicsAsIs = 10 * i;
				oQQS.QualityToBe = oQQS.QuantityToBe = oQQS.SystematicsToBe = 90;
				oQQS.QualityJustification = "ql because " + eType;
				oQQS.QuantityJustification = "qn because " + eType;
				oQQS.SystematicsJustification = "sy because " + eType;
				QQSAssessment oVotes = new QQSAssessment { Created = new DateTime(2024, 2, 1, 9, 30, 0) };
				oVotes.AddVotes(50, 3);
				oVotes.AddVotes(70, 1);
				oQQS.QualityAssessments = new QQSAssessmentList { oVotes };
			}
			// Each type has one factor, whose logical ID is its type followed by 1.
			Factor oHK = oPrj.Factors.FindByLogicalID("HK1");
			Factor oSK = oPrj.Factors.FindByLogicalID("SK1");
			oHK.MappedTo.Add(oSK.ID);

			Indicator oInd = oPrj.AddNewIndicator();
			oInd.Name = "Indicator I";
			oInd.Units = "%";
			oInd.ReferenceFactor = oHK;
			IndicatorExtension oIX = oInd.NewExtension(oP1);
			oIX.RangeGoodFrom = 80.5;
			oIX.RangeGoodTo = 100;
			oIX.ValueAsIs = 42.25;
			oIX.ValueToBe = 85;

			CYNOVIO.Data.Action oAction = oPrj.AddNewAction();
			oAction.Name = "Action M";
			oAction.State = ActionState.INPROGRESS;
			oAction.StartDate = new DateTime(2024, 4, 1);
			oAction.Duration = 6;
			oAction.Impact = "impact";
			oAction.ReferenceFactors.Add(oHK);
			oAction.ReferenceFactors.Add(oSK);

			InfluenceMatrix oMatrix = oPrj.AddNewMatrix(oP1);
			// HK1 influences SK1 with strength 3 and SK1 influences HK1 with -1. The table, grid
			// and report tests derive their sums and texts from these two entries.
			Influence oInfl = new Influence(oMatrix, oHK, oSK) { Strength = 3, Delay = 2, CommentStrength = "strong" };
			oInfl.NetParams = new Hashtable { { "x", 5 } };
			oMatrix.SetInfluence(oInfl);
			oMatrix.SetInfluence(new Influence(oMatrix, oSK, oHK) { Strength = -1, Delay = 1 });

			// the second period inherits the first one's data
			oPrj.AddNewPeriod(true);
			oPrj.Params.ChartDisplayOptions["BarChart.Filter"] = "HK";
			return oPrj;
		}

		public static string TempFile()
		{
			// A fresh GUID in "N" form keeps the test files apart.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wbp");
		}
	}
}
