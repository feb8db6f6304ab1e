/*
 * Turns a project's actions, factors, indicators, QQS records, influence matrix and a session's
 * participants into flat lists of report row objects that a report can bind to. Each public method
 * reads the domain objects, converts sentinel "invalid" values into empty strings or "-", formats
 * long text through ReportHelper, and assigns group indexes that group the rows in the report. All
 * the list builders share one failure rule. Any exception is caught and logged, and the rows added
 * before it are still returned, so callers get a possibly partial but never null ArrayList. The
 * time-series builder works from a caller-supplied period list. The other factor and indicator
 * builders read the project's current period.
 */
using System;
using System.Collections;
using WELVAVEX.Configuration;
using CYNOVIO.Data;
using Action = CYNOVIO.Data.Action;
namespace CYNOVIO.Reports {
	/// <summary>
	/// Holds no state of its own, so one instance can serve any number of calls in any order; each
	/// method builds a fresh ArrayList per call.
	/// </summary>
	public class ReportDataSourceHelper {
		/// <summary>
		/// Creates report data source for actions table.
		/// </summary>
		/// <param name="oProject">project</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportActionList(Project oProject){
			// Starts empty and is returned even when the project is null or an exception occurs,
			// so the caller always receives a list.
			ArrayList oList = new ArrayList();
			ReportActionItem oItem = null;
			// Incremented once per action, so every action row gets its own group: the first row
			// is 0, the second 1, and so on.
			int iGroupIndex = 0;
			try{
				if(null != oProject){
					ActionList oActionList = oProject.Actions;					
					if(null != oActionList){
						// The rows follow the order returned by SortedByState; no further sorting
						// happens here.
						foreach(Action oAction in oActionList.SortedByState(true, false)){							
							oItem = new ReportActionItem();
							oItem.ID = oAction.ID;
							oItem.GroupIndex = iGroupIndex;
							oItem.ActionName = oAction.Name;
							oItem.Impact = ReportHelper.GetFormattedText(oAction.Impact, 8);
							oItem.Procedure = ReportHelper.GetFormattedText(oAction.Procedure, 8);
							oItem.Resources = ReportHelper.GetFormattedText(oAction.Resources, 8);
							oItem.Result = ReportHelper.GetFormattedText(oAction.Result, 8);
							// The DH sentinels mark unset values; they are shown as an empty cell
							// rather than as a formatted sentinel date or number.
							oItem.StartDate = oAction.StartDate == DH.INVALID_DATE ? "" : oAction.StartDate.ToShortDateString();						
							// Only UNKNOWN, FINISHED and INPROGRESS produce text; any other state
							// yields an empty cell, as GetActionStateString shows.
							oItem.State = GetActionStateString(oAction.State);
							oItem.Duration = oAction.Duration == DH.INVALID_INT ? "" : oAction.Duration.ToString();
							oItem.CommissionedBy = oAction.CommissionedBy;
							oItem.ProjectLeader = oAction.ProjectLeader;
							oItem.Challenge = ReportHelper.GetFormattedText(oAction.Challenge, 8);
							oItem.Effort = ReportHelper.GetFormattedText(oAction.Effort, 8);
							oItem.ResourcesExt = ReportHelper.GetFormattedText(oAction.ResourcesExt, 8);
							oItem.DueDates = ReportHelper.GetFormattedText(oAction.DueDates, 8);
							oItem.ReviewPos = ReportHelper.GetFormattedText(oAction.ReviewPos, 8);
							oItem.ReviewNeg = ReportHelper.GetFormattedText(oAction.ReviewNeg, 8);
							oItem.LessonsLearned = ReportHelper.GetFormattedText(oAction.LessonsLearned, 8);
							oItem.Rework = ReportHelper.GetFormattedText(oAction.Rework, 8);
							oItem.Remarks = ReportHelper.GetFormattedText(oAction.Remarks, 8);
							iGroupIndex++;
							oList.Add(oItem);
						}
					}
				}
			}
			catch(Exception ex){
				// An exception stops the loop, but the rows already added remain in the returned
				// list.
				Log.LogException(ex);
			}
			return oList;
		}

		/// <summary>
		/// Creates report data source for factors table.
		/// </summary>
		/// <param name="oProject">project</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportFactorList(Project oProject, FactorType eFactorType){
			// Reset per project below; false when the project has no current period, in which case
			// Definition is never filled.
			bool bUsePeriodData = true;
			ArrayList oList = new ArrayList();
			ReportFactorItem oItem = null;
			FactorList oFactorList = new FactorList();
			try{
				if(null != oProject){
					bUsePeriodData = true;
					if(null == oProject.CurrentPeriod){
						bUsePeriodData = false;
					}
					// UNKNOWN acts as "no filter": every factor valid for the current period is
					// listed; any other value restricts the rows to that single type.
					if(FactorType.UNKNOWN == eFactorType){
						oFactorList = oProject.ValidFactorsForCurrentPeriod(true);
					}
					else{
						oFactorList = oProject.FactorsByType(true, new FactorType[]{eFactorType});
					}
					if(null != oFactorList){
						foreach(Factor oFactor in oFactorList){
							oItem = new ReportFactorItem();
							oItem.Type = ReportHelper.GetFactorTypeAsString(oFactor.Type);
							// The group index comes from the factor type, not a running counter,
							// so factors of the same type share a group.
							oItem.GroupIndex = ReportHelper.GetFactorTypeGroupIndex(oFactor.Type);
							oItem.FactorTypeString = ReportHelper.GetFactorTypeString(oFactor.Type);
							oItem.ID = oFactor.LogicalID;
							oItem.FactorName = oFactor.Name;
							if(bUsePeriodData){
								// The definition lives on the per-period extension, so a factor
								// without an extension for the current period keeps Definition
								// unset but still gets a row.
								FactorExtension oFactorExt = oFactor.ExtensionForPeriod(oProject.CurrentPeriod, true);
								if(null != oFactorExt){
									oItem.Definition = ReportHelper.GetFormattedText(oFactorExt.Definition, 8);
								}
							}
							oList.Add(oItem);
						}
					}
				}					
			}
			catch(Exception ex){
				Log.LogException(ex);
			}
			return oList;
		}
		/// <summary>
		/// Creates report data source for factor time series table.
		/// </summary>
		/// <param name="oProject">project</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportTimeSeriesList(Project oProject, PeriodList aTimeLinePeriodList, bool bShowQQSData, bool bShowIndicatorData, Action oAction, FactorType eFactorType){
			// Produces, per factor, up to three QQS rows (quantity, quality, systematics) and one
			// row per connected indicator. Each row has up to five historical as-is slots followed
			// by one plan slot taken from the last period in aTimeLinePeriodList.
			ArrayList oList = new ArrayList();
			ReportTimeSeriesItem oQQSQuantityItem = null;
			ReportTimeSeriesItem oQQSQualityItem = null;
			ReportTimeSeriesItem oQQSSystematicsItem = null;
			ReportTimeSeriesItem oIndicatorItem = null;
			QQSRecord oQQSRecord = null;
			Period oPeriod = null;
			Period oLastPeriod = null;
			IndicatorExtension oIndicatorExt = null;
			FactorList oFactorList = new FactorList();
			// These locals are overwritten for each factor and shared by all rows that factor
			// produces.
			string sFactorTypeString = "";
			int iFactorGroupIndex = 0;
			// Counts factors from 1 upward; every QQS and indicator row of the same factor carries
			// the same value, which keeps them together in the report.
			int iFactorIndex = 0;
			int iPeriodCount = 0;
			int iPeriodIndexStart = 0;
			int iPeriodIndexEnd = 0;
			// Reset to "-" before each indicator's plan value is read, so a value from the
			// previous indicator cannot leak into the next row.
			string sValue = "-";
			string sPercent = "%";
			try{
				if(null != oProject){
					// A null period list throws here; the catch below logs it and an empty list is
					// returned.
					iPeriodCount = aTimeLinePeriodList.Count;
					iPeriodIndexEnd = aTimeLinePeriodList.Count - 1; // time line shows only the n periods before the current period, in future periods us can be planned for which no indicator values exist.
					// Limits the report to the last six periods. For example, with 10 periods
					// start is 4 and end is 9. With 3 periods start is clamped to 0.
					iPeriodIndexStart = iPeriodCount - 6;
					if(iPeriodIndexStart < 0){
						iPeriodIndexStart = 0;
					}
					// The number of column slots used, which is also the index of the plan slot.
					// With 10 periods it is 9 - 4 + 1 = 6: slots 1 to 5 hold periods 4 to 8, and
					// slot 6 holds plan values from period 9. With 3 periods it is 3.
					int iPeriodCountForReport = iPeriodIndexEnd - iPeriodIndexStart + 1;
						
					PeriodList aTimeLinePeriodListShortened = new PeriodList();
					// Copies every period except the last one. Factors are then selected only by
					// the periods that have actual values, not by the final period, which supplies
					// only plan values.
					for(int iIndex = 0; iIndex < iPeriodIndexEnd; iIndex++){
						aTimeLinePeriodListShortened.Add(aTimeLinePeriodList[iIndex]);
					}

					if(FactorType.UNKNOWN == eFactorType){
						if(null != oAction){
							// When an action is given and no type filter is set, the rows cover
							// the action's reference factors instead of the project's.
							oFactorList = oAction.ReferenceFactors;
							// Sorted by type so these rows come out in the same type order as the
							// project-wide queries.
							oFactorList.SortByType2();
						}
						else{
							oFactorList = oProject.FactorsByPeriod(aTimeLinePeriodListShortened);
						}
					}
					else{
						oFactorList = oProject.FactorsByPeriod(aTimeLinePeriodListShortened, new FactorType[]{eFactorType});
					}
					if(null != oFactorList){
						foreach(Factor oFactor in oFactorList){
							sFactorTypeString = ReportHelper.GetFactorTypeString(oFactor.Type);
							iFactorGroupIndex = ReportHelper.GetFactorTypeGroupIndex(oFactor.Type);
							iFactorIndex++;
							// The three QQS rows are created together and appended in the fixed
							// order quantity, quality, systematics.
							if(bShowQQSData){
								oQQSQuantityItem = new ReportTimeSeriesItem();
								oQQSQuantityItem.FactorType = sFactorTypeString;
								oQQSQuantityItem.GroupIndex = iFactorGroupIndex;
								oQQSQuantityItem.FactorID = oFactor.LogicalID;
								oQQSQuantityItem.FactorGroupIndex = iFactorIndex;
								oQQSQuantityItem.FactorIDName = oFactor.LogicalID + ": " + oFactor.Name;
								oQQSQuantityItem.Caption = StringTable.GetString("CAPTION_Quantity");
								
								oQQSQualityItem = new ReportTimeSeriesItem();
								oQQSQualityItem.FactorType = sFactorTypeString;
								oQQSQualityItem.GroupIndex = iFactorGroupIndex;
								oQQSQualityItem.FactorID = oFactor.LogicalID;
								oQQSQualityItem.FactorGroupIndex = iFactorIndex;
								oQQSQualityItem.FactorIDName = oFactor.LogicalID + ": " + oFactor.Name;
								oQQSQualityItem.Caption = StringTable.GetString("CAPTION_Quality");
								
								oQQSSystematicsItem = new ReportTimeSeriesItem();
								oQQSSystematicsItem.FactorType = sFactorTypeString;
								oQQSSystematicsItem.GroupIndex = iFactorGroupIndex;
								oQQSSystematicsItem.FactorID = oFactor.LogicalID;
								oQQSSystematicsItem.FactorGroupIndex = iFactorIndex;
								oQQSSystematicsItem.FactorIDName = oFactor.LogicalID + ": " + oFactor.Name;
								oQQSSystematicsItem.Caption = StringTable.GetString("CAPTION_Systematics");
								
								// The upper bound n - start - 2 excludes the final period. With 10
								// periods, j runs 0 to 4 and reads periods 4 to 8. Slots are j + 1
								// because slot numbering starts at 1.
								for(int j = 0; j <= (iPeriodCount - iPeriodIndexStart - 2); j++){
									oPeriod = (Period) aTimeLinePeriodList[j + iPeriodIndexStart];
									oQQSRecord = oFactor.QQSForPeriod(oPeriod);
									// A value is shown only if the record exists, the dimension is
									// marked as used and the as-is value is set; otherwise the
									// slot keeps no value and gets only the "no rating" image.
									if(null != oQQSRecord && oQQSRecord.QualityUsed && oQQSRecord.QualityAsIs != DH.INVALID_INT){
										oQQSQualityItem.SetValue(j + 1, oQQSRecord.QualityAsIs.ToString() + sPercent);
										oQQSQualityItem.SetRatingImage(j + 1, ReportHelper.GetQQSRatingImage(oQQSRecord.QualityRating));
									}
									else{
										oQQSQualityItem.SetRatingImage(j + 1, ReportHelper.GetNoRatingImage());
									}
									if(null != oQQSRecord && oQQSRecord.QuantityUsed && oQQSRecord.QuantityAsIs != DH.INVALID_INT){
										oQQSQuantityItem.SetValue(j + 1, oQQSRecord.QuantityAsIs.ToString() + sPercent);
										oQQSQuantityItem.SetRatingImage(j + 1, ReportHelper.GetQQSRatingImage(oQQSRecord.QuantityRating));
									}
									else{
										oQQSQuantityItem.SetRatingImage(j + 1, ReportHelper.GetNoRatingImage());
									}
									if(null != oQQSRecord && oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsAsIs != DH.INVALID_INT){
										oQQSSystematicsItem.SetValue(j + 1, oQQSRecord.SystematicsAsIs.ToString() + sPercent);
										oQQSSystematicsItem.SetRatingImage(j + 1, ReportHelper.GetQQSRatingImage(oQQSRecord.SystematicsRating));
									}
									else{
										oQQSSystematicsItem.SetRatingImage(j + 1, ReportHelper.GetNoRatingImage());
									}
								}

								//QQS plan values
								oLastPeriod = (Period) aTimeLinePeriodList[iPeriodIndexEnd];
								// Plan values come from the final period's to-be fields. That
								// column shows development-goal images rather than rating images.
								oQQSRecord = oFactor.QQSForPeriod(oLastPeriod);
								if(null != oQQSRecord && oQQSRecord.QualityUsed && oQQSRecord.QualityToBe != DH.INVALID_INT){
									oQQSQualityItem.SetValue(iPeriodCountForReport, oQQSRecord.QualityToBe.ToString() + sPercent);
									oQQSQualityItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetDevGoalImage(oQQSRecord.QualityDevelopmentGoal));
								}
								else{
									// Unlike the historical slots, a missing plan value is written
									// explicitly as "-" with a transparent image.
									oQQSQualityItem.SetValue(iPeriodCountForReport, "-");
									oQQSQualityItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetTransparentImage());
								}
								if(null != oQQSRecord && oQQSRecord.QuantityUsed && oQQSRecord.QuantityToBe != DH.INVALID_INT){
									oQQSQuantityItem.SetValue(iPeriodCountForReport, oQQSRecord.QuantityToBe.ToString() + sPercent);
									oQQSQuantityItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetDevGoalImage(oQQSRecord.QuantityDevelopmentGoal));
								}
								else{
									oQQSQuantityItem.SetValue(iPeriodCountForReport, "-");
									oQQSQuantityItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetTransparentImage());
								}
								if(null != oQQSRecord && oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsToBe != DH.INVALID_INT){
									oQQSSystematicsItem.SetValue(iPeriodCountForReport, oQQSRecord.SystematicsToBe.ToString() + sPercent);
									oQQSSystematicsItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetDevGoalImage(oQQSRecord.SystematicsDevelopmentGoal));
								}
								else{
									oQQSSystematicsItem.SetValue(iPeriodCountForReport, "-");
									oQQSSystematicsItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetTransparentImage());
								}
								// The rows are appended only after all slots are filled, so a
								// failure mid-factor leaves no partial QQS rows for that factor.
								oList.Add(oQQSQuantityItem);
								oList.Add(oQQSQualityItem);
								oList.Add(oQQSSystematicsItem);
							}

							if(bShowIndicatorData){
								//get data associated with indicators of factor
								IndicatorList aIndicators = oFactor.ConnectedIndicators();
								if(null != aIndicators){
									foreach(Indicator oIndicator in aIndicators){
										//Indicator item list
										oIndicatorItem = new ReportTimeSeriesItem();
										oIndicatorItem.FactorType = sFactorTypeString;
										oIndicatorItem.GroupIndex = iFactorGroupIndex;
										oIndicatorItem.FactorID = oFactor.LogicalID;
										oIndicatorItem.FactorGroupIndex = iFactorIndex;
										oIndicatorItem.FactorIDName = oFactor.LogicalID + ": " + oFactor.Name;
										// The indicator rows are labelled by indicator name and
										// units, for example "Name (units)". The Ind field carries
										// the shared indicator caption.
										oIndicatorItem.Caption = oIndicator.Name + " (" + oIndicator.Units + ")";
										oIndicatorItem.Ind = StringTable.GetString("CAPTION_Indicator");
										
										for(int j = 0; j <= (iPeriodCount - iPeriodIndexStart - 2); j++){
											oPeriod = (Period) aTimeLinePeriodList[j + iPeriodIndexStart];
											oIndicatorExt = oIndicator.ExtensionForPeriod(oPeriod, true);
											// As in the QQS rows, a missing extension or an unset
											// as-is value leaves the slot empty and shows the "no
											// rating" image.
											if(null != oIndicatorExt && oIndicatorExt.ValueAsIs != DH.INVALID_DOUBLE){
												oIndicatorItem.SetValue(j + 1, oIndicatorExt.ValueAsIs.ToString());
												oIndicatorItem.SetRatingImage(j + 1, ReportHelper.GetIndRatingImage(oIndicatorExt.Rating));
											}
											else{
												oIndicatorItem.SetRatingImage(j + 1, ReportHelper.GetNoRatingImage());
											}
										}
										//get indicator plan values
										oLastPeriod = (Period) aTimeLinePeriodList[iPeriodIndexEnd];
										oIndicatorExt = oIndicator.ExtensionForPeriod(oLastPeriod, true);
										sValue = "-";
										// An extension without a to-be value still shows its
										// development-goal image next to "-". Only a missing
										// extension gets the transparent image.
										if(null != oIndicatorExt){
											if(oIndicatorExt.ValueToBe != DH.INVALID_DOUBLE){
												sValue = oIndicatorExt.ValueToBe.ToString();
											}
											oIndicatorItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetDevGoalImage(oIndicatorExt.DevelopmentGoal));
										}
										else{
											oIndicatorItem.SetRatingImage(iPeriodCountForReport, ReportHelper.GetTransparentImage());
										}
										// The plan value is written after the image in every
										// branch, so the plan slot always holds either a number or
										// "-".
										oIndicatorItem.SetValue(iPeriodCountForReport, sValue);

										oList.Add(oIndicatorItem);
									}
								}
							}
						}
					}
				}
			}
			catch(Exception ex){
				// Rows already appended, including earlier factors, stay in the returned list.
				Log.LogException(ex);
			}
			return oList;
		}
		/// <summary>
		/// Creates report data source for QQS analysis table.
		/// </summary>
		/// <param name="oProject">project</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportQQSList(Project oProject, FactorType eFactorType){
			// False when there is no current period. In that case only type, ID and name are
			// filled for each factor.
			bool bUsePeriodData = true;
			ArrayList oList = new ArrayList();
			ReportFactorItem oItem = null;
			QQSRecord oQQSRecord = null;
			FactorList oFactorList = new FactorList();
			try{
				if(null != oProject){
					bUsePeriodData = true;
					if(null == oProject.CurrentPeriod){
						bUsePeriodData = false;
					}
					// Same factor selection as GetReportFactorList, so both tables list the same
					// factors for the same type argument.
					if(FactorType.UNKNOWN == eFactorType){
						oFactorList = oProject.ValidFactorsForCurrentPeriod(true);
					}
					else{
						oFactorList = oProject.FactorsByType(true, new FactorType[]{eFactorType});
					}
					if(null != oFactorList){
						foreach(Factor oFactor in oFactorList){
							oItem = new ReportFactorItem();
							oItem.Type = ReportHelper.GetFactorTypeAsString(oFactor.Type);
							oItem.GroupIndex = ReportHelper.GetFactorTypeGroupIndex(oFactor.Type);
							oItem.FactorTypeString = ReportHelper.GetFactorTypeString(oFactor.Type);
							oItem.ID = oFactor.LogicalID;
							oItem.FactorName = oFactor.Name;
							if(bUsePeriodData){
								oQQSRecord = oFactor.QQSForPeriod(oProject.CurrentPeriod);
								// A factor with no record for the current period keeps its QQS
								// fields unset, but its definition is still filled.
								if(null != oQQSRecord){
								// The as-is percentage is written only when the dimension is used
								// and set. Otherwise the text stays unset, but the "no rating"
								// image is still assigned so the image cell is never blank.
								if(oQQSRecord.QualityUsed && oQQSRecord.QualityAsIs != DH.INVALID_INT){
									oItem.QlAsIs = oQQSRecord.QualityAsIs.ToString() + "%";
									oItem.QlRatingImage = ReportHelper.GetQQSRatingImage(oQQSRecord.QualityRating);
								}
								else{
									oItem.QlRatingImage = ReportHelper.GetNoRatingImage();
								}
								// Questions and justifications are copied whatever the used flag
								// says, so an unused dimension can still show its text.
								oItem.QlQuestion = ReportHelper.GetFormattedText(oQQSRecord.QualityQuestion, 8);
								oItem.QlJustification = ReportHelper.GetFormattedText(oQQSRecord.QualityJustification, 8);
								if(oQQSRecord.QuantityUsed && oQQSRecord.QuantityAsIs != DH.INVALID_INT){
									oItem.QnAsIs = oQQSRecord.QuantityAsIs.ToString() + "%";
									oItem.QnRatingImage = ReportHelper.GetQQSRatingImage(oQQSRecord.QuantityRating);
								}
								else{
									oItem.QnRatingImage = ReportHelper.GetNoRatingImage();
								}
								oItem.QnQuestion = ReportHelper.GetFormattedText(oQQSRecord.QuantityQuestion, 8);
								oItem.QnJustification = ReportHelper.GetFormattedText(oQQSRecord.QuantityJustification, 8);
								if(oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsAsIs != DH.INVALID_INT){
									oItem.SyAsIs = oQQSRecord.SystematicsAsIs.ToString() + "%";
									oItem.SyRatingImage = ReportHelper.GetQQSRatingImage(oQQSRecord.SystematicsRating);
								}
								else{
									oItem.SyRatingImage = ReportHelper.GetNoRatingImage();
								}
								oItem.SyQuestion = ReportHelper.GetFormattedText(oQQSRecord.SystematicsQuestion, 8);
								oItem.SyJustification = ReportHelper.GetFormattedText(oQQSRecord.SystematicsJustification, 8);
								// The overall interpretation is one text per record, not per
								// dimension.
								oItem.OverallInterpretation = ReportHelper.GetFormattedText(oQQSRecord.OverallInterpretation, 8);
								}

								FactorExtension oFactorExt = oFactor.ExtensionForPeriod(oProject.CurrentPeriod, true);
								if(null != oFactorExt){
									oItem.Definition = ReportHelper.GetFormattedText(oFactorExt.Definition, 8);
								}
							}
							oList.Add(oItem);
						}
					}
				}					
			}
			catch(Exception ex){
				Log.LogException(ex);
			}
			return oList;
		}
		/// <summary>
		/// Creates report data source for indicators table.
		/// </summary>
		/// <param name="oProject">project</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportIndicatorList(Project oProject){
			// Rows are added only for indicators that have an extension for the current period.
			// With no current period, the result is empty.
			ArrayList oList = new ArrayList();
			ReportIndicatorItem oItem = null;
			bool bUsePeriodData = true;
			// Counts only rows that are actually added, so group indexes stay consecutive even
			// when indicators without an extension are skipped.
			int iGroupIndex = 0;
			try{
				if(null != oProject){
					bUsePeriodData = true;
					if(null == oProject.CurrentPeriod){
						bUsePeriodData = false;
					}
					// Iterates the project's full indicator collection; a null collection throws
					// and ends up as an empty, logged result.
					foreach(Indicator oIndicator in oProject.Indicators){						
						oItem = new ReportIndicatorItem();
						oItem.GroupIndex = iGroupIndex;
						oItem.ID = oIndicator.ID;
						oItem.IndicatorName = oIndicator.Name;
						oItem.Definition = ReportHelper.GetFormattedText(oIndicator.Definition, 8);
						oItem.Source = oIndicator.Source;
						oItem.Units = oIndicator.Units;
						oItem.Interpretation = ReportHelper.GetFormattedText(oIndicator.Interpretation, 8);
						if(bUsePeriodData){
							IndicatorExtension oIndicatorExt = oIndicator.ExtensionForPeriod(oProject.CurrentPeriod, true);
							if(null != oIndicatorExt){
								// Each range bound is converted separately. A partly defined range
								// shows only its set bounds, and the rest stay empty.
								oItem.RangeGoodFrom = oIndicatorExt.RangeGoodFrom == DH.INVALID_DOUBLE ? "" : oIndicatorExt.RangeGoodFrom.ToString();
								oItem.RangeGoodTo = oIndicatorExt.RangeGoodTo == DH.INVALID_DOUBLE ? "" : oIndicatorExt.RangeGoodTo.ToString();
								oItem.RangeMediumFrom = oIndicatorExt.RangeMediumFrom == DH.INVALID_DOUBLE ? "" : oIndicatorExt.RangeMediumFrom.ToString();
								oItem.RangeMediumTo = oIndicatorExt.RangeMediumTo == DH.INVALID_DOUBLE ? "" : oIndicatorExt.RangeMediumTo.ToString();
								oItem.DevelopmentGoalImage = ReportHelper.GetDevGoalImage(oIndicatorExt.DevelopmentGoal);
								oItem.RatingImage = ReportHelper.GetIndRatingImage(oIndicatorExt.Rating);
								oItem.ValueAsIs = oIndicatorExt.ValueAsIs == DH.INVALID_DOUBLE ? "" : oIndicatorExt.ValueAsIs.ToString();
								oItem.ValueToBe = oIndicatorExt.ValueToBe == DH.INVALID_DOUBLE ? "" : oIndicatorExt.ValueToBe.ToString();

								oList.Add(oItem);
								iGroupIndex++;
							}
						}
					}					
				}
			}
			catch(Exception ex){
				Log.LogException(ex);
			}
			return oList;
		}
		/// <summary>
		/// Creates report data source for Table.
		/// </summary>
		/// <param name="oProject">project</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportTableItemList(Project oProject, FactorType eFactorType){
			ArrayList oList = new ArrayList();
			ReportTableItem oItem = null;
			FactorList oFactorList = null;			
			try{
				if(null != oProject){
					// The influence matrix is looked up by the current period. If none exists, no
					// rows are produced at all, even if factors exist.
					InfluenceMatrix oInfluenceMatrix = oProject.InfluenceMatrices.FindByPeriod(oProject.CurrentPeriod);
					if(null != oInfluenceMatrix){
						if(FactorType.UNKNOWN == eFactorType){
							oFactorList = oProject.ValidFactorsForCurrentPeriod(true);
						}
						else{
							oFactorList = oProject.FactorsByType(true, new FactorType[]{eFactorType});
						}
						if(null != oFactorList){
							// The list is sorted by type before iteration, so the table groups
							// factors by type regardless of the order the query returned.
							oFactorList.SortByType2();
							foreach(Factor oFactor in oFactorList){
								if(null != oFactor){									
									oItem = new ReportTableItem();
									oItem.Id = oFactor.LogicalID;
									oItem.Name = oFactor.Name;
									// ActiveSum, PassiveSum, ActiveSumRelative and Controllability
									// are each evaluated twice, once for the sentinel check and
									// once for formatting. The sums are shown without decimals.
									if(oInfluenceMatrix.ActiveSum(oFactor, false) != DH.INVALID_INT){
										oItem.AktiveSum = oInfluenceMatrix.ActiveSum(oFactor, false).ToString("0");
									}
									else{
										oItem.AktiveSum = "-";
									}

									if(oInfluenceMatrix.PassiveSum(oFactor) != DH.INVALID_INT){
										oItem.PassivSum = oInfluenceMatrix.PassiveSum(oFactor).ToString("0");
									}
									else{
										oItem.PassivSum = "-";
									}

									if(oInfluenceMatrix.ActiveSumRelative(oFactor) != DH.INVALID_DOUBLE){
										// The relative active sum is a fraction scaled to a
										// percentage with two decimals; for example 0.1234 becomes
										// "12.34%".
										oItem.FactorWeight = (oInfluenceMatrix.ActiveSumRelative(oFactor) * 100).ToString("0.00") + "%";
									}
									else{
										oItem.FactorWeight = "-";
									}

									if(oInfluenceMatrix.Controllability(oFactor) != DH.INVALID_DOUBLE){
										oItem.ControlAbility = oInfluenceMatrix.Controllability(oFactor).ToString("0.00");
									}
									else{
										oItem.ControlAbility = "-";
									}
									QQSRecord oQQSData = oFactor.QQSForPeriod(oProject.CurrentPeriod);
									// Without a QQS record for the current period, the quantity,
									// quality, systematics and average cells stay unset rather
									// than "-".
									if(null != oQQSData){
										if(oQQSData.QuantityUsed && oQQSData.QuantityAsIs != DH.INVALID_INT){
											// Unlike the QQS analysis table, these values carry no
											// "%" suffix.
											oItem.Quantity = oQQSData.QuantityAsIs.ToString("0");
										}
										else{
											oItem.Quantity = "-";
										}

										if(oQQSData.QualityUsed && oQQSData.QualityAsIs != DH.INVALID_INT){
											oItem.Quality = oQQSData.QualityAsIs.ToString("0");
										}
										else{
											oItem.Quality = "-";
										}

										if(oQQSData.SystematicsUsed && oQQSData.SystematicsAsIs != DH.INVALID_INT){
											oItem.Systematic = oQQSData.SystematicsAsIs.ToString("0");
										}
										else{
											oItem.Systematic = "-";
										}

										// AverageAsIs(false) feeds QQSAverage and
										// AverageAsIs(true) feeds QQAverage; each is shown with
										// one decimal or as "-" when unset.
										if(oQQSData.AverageAsIs(false) != DH.INVALID_DOUBLE){
											oItem.QQSAverage = oQQSData.AverageAsIs(false).ToString("0.0");
										}
										else{
											oItem.QQSAverage = "-";
										}

										if(oQQSData.AverageAsIs(true) != DH.INVALID_DOUBLE){
											oItem.QQAverage = oQQSData.AverageAsIs(true).ToString("0.0");
										}
										else{
											oItem.QQAverage = "-";
										}

									}
									oList.Add(oItem);
								}
							}
						}
					}
				}
			}
			catch(Exception ex){
				Log.LogException(ex);
			}
			return oList;
		}
		/// <summary>
		/// Creates report data source for participants table.
		/// </summary>
		/// <param name="oSession">session</param>
		/// <returns>report data source</returns>
		public ArrayList GetReportParticipantsList(Session oSession){
			// A null session or a null participant list yields an empty list.
			ArrayList oList = new ArrayList();
			ReportPersonItem oItem = null;
			try{
				if(null != oSession){
					PersonList aParticipants = oSession.Participants;
					if(null != aParticipants){
						foreach(Person oPerson in aParticipants){
							// Null entries in the participant list are skipped instead of
							// producing empty rows.
							if(null != oPerson){
								oItem = new ReportPersonItem();
								oItem.Name = oPerson.Name;
								oItem.Role = oPerson.Role;
								oItem.OU = oPerson.OU;
								oItem.Function = oPerson.Function;
								oItem.DelegateFor = oPerson.DelegateFor;
								oList.Add(oItem);
							}
						}
					}
				}
			}
			catch(Exception ex){
				Log.LogException(ex);
			}
			return oList;
		}

		/// <summary>
		/// Gets string for given action state.
		/// </summary>
		/// <param name="eActionState">action state</param>
		/// <returns>string for given action state</returns>
		public static string GetActionStateString(ActionState eActionState){
			string sActionStateString = "";
			switch(eActionState){
				// The UNKNOWN state is deliberately shown with the "open" caption, not left blank.
				case ActionState.UNKNOWN:{
					sActionStateString = StringTable.GetString("STATE_ACTION_OPEN");
				}
					break;
				case ActionState.FINISHED:{
					sActionStateString = StringTable.GetString("STATE_ACTION_FINISHED");
				}
					break;
				case ActionState.INPROGRESS:{
					sActionStateString = StringTable.GetString("STATE_ACTION_RUNNING");
				}
					break;
				// Any state not listed above maps to an empty string, never null, so report cells
				// stay bindable.
				default:{
					sActionStateString = "";
				}
					break;
			}
			return sActionStateString;
		}
	}
}
