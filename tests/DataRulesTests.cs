/*
 * Checks the data model's rules. Periods sort by numeric id and keep tab flags, factors are
 * ordered by type, and possible improvement is computed. New periods follow on and copy data,
 * extensions follow their active state, influences add into sums, indicators get ratings and
 * goals, and incomplete factors are named.
 */
using System;
using CYNOVIO.Data;
using Xunit;

namespace CYNOVIO.Tests
{
	public class DataRulesTests
	{
		[Fact]
		public void PeriodsSortByNumericIdAndKeepTabFlags()
		{
			Project oPrj = new Project();
			PeriodList aPeriods = new PeriodList();
			foreach (string sID in new[] { "10", "9", "2" })
			{
				aPeriods.Add(new Period(oPrj) { ID = sID });
			}
			// "10", "9", "2" sort to 2, 9, 10 as numbers, where a string sort would give 10, 2, 9.
			aPeriods.SortByID();
			Assert.Equal("2,9,10", string.Join(",", new[] { aPeriods.FindByIndex(0).ID, aPeriods.FindByIndex(1).ID, aPeriods.FindByIndex(2).ID }));

			Period oPeriod = aPeriods.FindByIndex(0);
			// The flags act as bits: clearing 4 leaves 16 set. Asking 16 | 8 = 24 is false because
			// 8 was never set, so every asked bit must be set.
			oPeriod.SetTabFinished(4, true);
			oPeriod.SetTabFinished(16, true);
			oPeriod.SetTabFinished(4, false);
			Assert.False(oPeriod.IsTabFinished(4));
			Assert.True(oPeriod.IsTabFinished(16));
			Assert.False(oPeriod.IsTabFinished(16 | 8));
		}

		[Fact]
		public void ASingleFactorIsListedByTypeAndAnUntypedOneLast()
		{
			Project oPrj = new Project();
			Factor oFactor = oPrj.AddNewFactor();
			oFactor.Type = FactorType.GP;
			Assert.Same(oFactor, Assert.Single(oPrj.Factors.Sorted2()));
			Factor oUntyped = oPrj.AddNewFactor();
			// Removing and re-adding moves the GP factor behind the untyped one in the list, yet
			// Sorted2 still lists it first and the untyped one last.
			oPrj.Factors.Remove(oFactor);
			oPrj.Factors.Add(oFactor);
			Assert.Equal(new[] { oFactor, oUntyped }, oPrj.Factors.Sorted2());
		}

		[Fact]
		public void PossibleImprovementLeavesOutTheSystematicsOnlyWhenAsked()
		{
			Project oPrj = SampleProject.Create();
			QQSRecord oQQS = oPrj.Factors.FindByLogicalID("GP1").QQSForPeriod(oPrj.Periods.FindByIndex(0));
			// Passing true drops the systematics, which takes GP1's value in period 0 from 85.0 to
			// 82.5.
			Assert.Equal(85.0, oQQS.PossibleImprovement());
			Assert.Equal(82.5, oQQS.PossibleImprovement(true));
		}

		[Fact]
		public void NewPeriodsFollowEachOtherAndCopyTheLastOnesData()
		{
			Project oPrj = SampleProject.Create();
			Period oP1 = oPrj.Periods.FindByIndex(0), oP2 = oPrj.Periods.FindByIndex(1);
			// The second period starts on 2025-01-01 and is named by its months.
			Assert.Equal(new DateTime(2025, 1, 1), oP2.StartDate);
			Assert.Equal("01/2025 - 12/2025", oP2.Name);

			Factor oHK = oPrj.Factors.FindByLogicalID("HK1");
			FactorExtension oExt2 = oHK.ExtensionForPeriod(oP2, true);
			Assert.NotSame(oHK.ExtensionForPeriod(oP1, true), oExt2);
			Assert.Equal(2, oHK.AllExtensions.Count);
			// The definition is copied with a "[copied from <previous period name>]" prefix, and
			// the importance 3 is kept.
			Assert.Equal("[copied from 01/2024 - 12/2024] definition HK", (string)oExt2.Definition);
			Assert.Equal(3, oExt2.Importance);
			// the as-is value is rated anew in the next period
			Assert.Equal(DH.INVALID_INT, oExt2.QQS.QualityAsIs);
			// The to-be value 90 carries over into the new period.
			Assert.Equal(90, oExt2.QQS.QualityToBe);
			Indicator oInd = oPrj.Indicators[0] as Indicator;
			Assert.Equal(2, oInd.Extensions.Count);
			// The indicator's as-is value 42.25 carries over into the second period.
			Assert.Equal(42.25, oInd.ExtensionForPeriod(oP2, true).ValueAsIs);
			// after the first period is gone, a new one still starts where the last one ends
			oPrj.DeletePeriod(oP1);
			// With only the 2025 period left, the new one starts 2026-01-01, after the last
			// period's end.
			Assert.Equal(new DateTime(2026, 1, 1), oPrj.AddNewPeriod().StartDate);
		}

		[Fact]
		public void FactorExtensionsFollowTheirPeriodAndState()
		{
			Project oPrj = new Project();
			Period oP1 = oPrj.AddNewPeriod();
			Factor oGP = oPrj.AddNewFactor();
			oGP.Type = FactorType.GP;
			Factor oHK = oPrj.AddNewFactor();
			oHK.Type = FactorType.HK;
			// AddNewFactor2 gives the copy of HK1 the next number of its type, HK2.
			Factor oHK2 = oPrj.AddNewFactor2(oHK);
			Assert.Equal(new[] { "GP1", "HK1", "HK2" }, new[] { oGP.LogicalID, oHK.LogicalID, oHK2.LogicalID });
			Assert.False(oGP.IsICFactor());
			Assert.True(oHK.IsICFactor());

			// A factor counts as active in the current period only once it has an extension there.
			Assert.False(oHK.IsActiveInCurrentPeriod());
			FactorExtension oExt = oHK.NewExtension(oP1);
			Assert.Same(oExt, oHK.ExtensionForPeriod(oP1, true));
			Assert.Same(oExt.QQS, oHK.QQSForPeriod(oP1));
			Assert.True(oHK.IsActiveInCurrentPeriod());
			Assert.NotEqual(oHK2.ID, oExt.ID);

			oExt.IsActive = false;
			// With true only an active extension is returned and with false the inactive one too,
			// while QQSForPeriod gives null.
			Assert.Null(oHK.ExtensionForPeriod(oP1, true));
			Assert.Same(oExt, oHK.ExtensionForPeriod(oP1, false));
			Assert.Null(oHK.QQSForPeriod(oP1));
			Assert.False(oHK.IsActiveInCurrentPeriod());
		}

		[Fact]
		public void InfluenceStrengthReachesTheAnalysisSums()
		{
			Project oPrj = SampleProject.Create();
			Factor oHK = oPrj.Factors.FindByLogicalID("HK1"), oSK = oPrj.Factors.FindByLogicalID("SK1");
			InfluenceMatrix oMatrix = oPrj.InfluencesForPeriod(oPrj.CurrentPeriod);
			Influence oInfl = oMatrix.GetInfluence(oHK, oSK);
			oInfl.Strength = -2;
			oInfl.Delay = 4;
			Assert.Equal(-2.0, oInfl.StrengthDbl);
			Assert.Equal(4.0, oInfl.DelayDbl);
			// A strength of -2 gives a sum of 2.0, and an invalid strength gives 0.0. So the sum
			// adds magnitudes and skips invalid strengths.
			Assert.Equal(2.0, oMatrix.ActiveSumDbl(oHK));
			oInfl.Strength = DH.INVALID_INT;
			Assert.Equal(DH.INVALID_DOUBLE, oInfl.StrengthDbl);
			Assert.Equal(0.0, oMatrix.ActiveSumDbl(oHK));
		}

		[Fact]
		public void IndicatorGoalAndRatingFollowValuesAndRanges()
		{
			Project oPrj = new Project();
			Period oP1 = oPrj.AddNewPeriod();
			IndicatorExtension oExt = oPrj.AddNewIndicator().NewExtension(oP1);
			Assert.Equal(IndicatorRating.UNKNOWN, oExt.Rating);
			oExt.DevelopmentGoal = DevGoalType.HOLD;
			Assert.Equal(DevGoalType.HOLD, oExt.DevelopmentGoal);

			oExt.ValueAsIs = 50;
			oExt.ValueToBe = 80;
			// As-is 50 below to-be 80 turns the goal that was set, HOLD, into INCREASE.
			Assert.Equal(DevGoalType.INCREASE, oExt.DevelopmentGoal);
			oExt.RangeGoodFrom = 100;
			oExt.RangeGoodTo = 70;
			// 50 lies outside the good range 100 to 70, which is given high end first, so the
			// rating is BAD. It is MEDIUM inside 40 to 70. At 70, which lies in both ranges, good
			// wins.
			Assert.Equal(IndicatorRating.BAD, oExt.Rating);
			oExt.RangeMediumFrom = 40;
			oExt.RangeMediumTo = 70;
			Assert.Equal(IndicatorRating.MEDIUM, oExt.Rating);
			oExt.ValueAsIs = 70;
			Assert.Equal(IndicatorRating.GOOD, oExt.Rating);
		}

		[Fact]
		public void IncompleteFactorsAreNamedInTheMessage()
		{
			Project oPrj = SampleProject.Create();
			Factor oHK = oPrj.Factors.FindByLogicalID("HK1");
			// After the justification is cleared, the message must name HK1 both for the missing
			// as-is value and for the missing justification, under a fixed heading.
			oHK.QQSForPeriod(oPrj.CurrentPeriod).QualityJustification = null;
			string sMessage = null;
			Assert.False(oPrj.FactorsCompleteInPeriod(oPrj.CurrentPeriod, ref sMessage, FactorType.HK));
			Assert.Contains("HK1: no quality as-is value", sMessage);
			Assert.Contains("HK1: no quality justification", sMessage);
			Assert.StartsWith("The following entries are incomplete:", sMessage);
		}
	}
}
