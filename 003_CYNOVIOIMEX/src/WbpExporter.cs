/*
 * Serializes a Project into an XML file and merges it into whatever valid XML the target file
 * already holds, rather than overwriting it blindly. Export loads the file or starts a new
 * document, then finds or creates the project's container element under the document root. It then
 * runs a fixed chain of section writers, which all append to that container through the shared
 * fields m_oPrj, m_oDoc and m_oPrjRoot. The file is written only when the whole chain succeeds.
 * AddProjectGroups follows the same load-modify-save path for a groups section and reuses the
 * project chain for each group's project, and ExportPortfolio drives both against one file in
 * turn.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using CYNOVIO.PluginDefs;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX
{
	public class WbpExporter : IfcExport5, IfcExportEx, IfcExport
	{
		/// <summary>
		/// Project being serialized; set by Export and replaced by _ExportGroups for each group's
		/// project, so every section writer reads whichever project was set last.
		/// </summary>
		private Project m_oPrj = null;
		/// <summary>
		/// Recreated on every Export and AddProjectGroups call, so no content carries over between
		/// calls except through the target file on disk.
		/// </summary>
		private XmlDocument m_oDoc = null;
		/// <summary>
		/// Set by _CreateEmptyProjectRoot or _ExportGroups; when it is null, _ExportToProjectRoot
		/// reports failure without writing anything.
		/// </summary>
		private XmlElement m_oPrjRoot = null; // root element of current project XML

		#region Plugin Interface Implementations: IfcExport
		public string MenuEntryName()
		{
			return "nach WBP-Datei";
		}
		// sExportTarget: filepath of target file
		// returns 0 for success
		public int Export(Project oPrj, string sExportTarget)
		{
			// IfcExport callers get the replacing behavior: the document root is emptied first, so
			// the target ends up holding only this project.
			return Export(oPrj, sExportTarget, true);
		}
		#endregion
		#region Plugin Interface Implementations: IfcExportEx
		public int Export(Project oPrj, string sExportTarget, bool bDeleteOtherProjectsInTarget) 
		{
			// Keeps formatting elements; only the four-argument overload can ask for them to be
			// stripped.
			return Export(oPrj, sExportTarget, bDeleteOtherProjectsInTarget, false);
		}
		#endregion
		#region Plugin Interface Implementations: IfcExport5
		public int Export(Project oPrj, string sExportTarget,
			bool bDeleteOtherProjectsInTarget, bool bStripFormattings)
		{
			// Result codes: 0 on success, -2 when a section writer fails (the file is not
			// touched), and -3 when writing the file fails.
			int iRet = 0;

			m_oPrj = oPrj;
			m_oDoc = new XmlDocument();

			// first try to load XML from exisitng file
			try {
				// load content from exisitng file
				m_oDoc.Load(sExportTarget);
			}
			catch {
				// no (valid) file/XML => reset XML doc
				m_oDoc.RemoveAll();
				// A missing, unreadable or malformed file all end up here; the document is cleared
				// of anything partly loaded and given an XML declaration, so the export starts a
				// fresh file.
				m_oDoc.AppendChild(m_oDoc.CreateProcessingInstruction(
					"xml", "version='1.0' encoding='UTF-8'"));
			}

			// create or reset (empty) project root inside the export document
			m_oPrjRoot = _CreateEmptyProjectRoot(m_oPrj, bDeleteOtherProjectsInTarget);

			// export project data
			bool bRet = _ExportToProjectRoot(bStripFormattings);

			// Nothing is written unless every section succeeded, so a failed export leaves the
			// existing file as it was.
			if(bRet == true) {
				// export successfull => save file
				try {
					// Opening the writer overwrites the target; the UTF-8 encoding matches the
					// declaration added for new documents.
					XmlWriter writer = new XmlTextWriter(
						sExportTarget, Encoding.UTF8);
					m_oDoc.WriteTo(writer);
					writer.Flush();
					writer.Close();
				}
				catch {
					bRet = false;
				}

				if(bRet == false)
					iRet = -3; // -3: "saving file error"
			}
			else
				iRet = -2; // -2: "export error"

			return iRet;
		}
		#endregion

		/// <summary>
		/// Runs the section writers in a fixed order, each only while all earlier ones have
		/// succeeded, so the first failure stops the chain and leaves later sections out. The
		/// default of false lets _ExportGroups call it without stripping.
		/// </summary>
		private bool _ExportToProjectRoot(bool bStripFormattings = false)
		{
			bool bRet = true;

			if(m_oPrjRoot != null) {
				if(bRet == true)
					bRet &= _ExportProject();
				if(bRet == true)
					bRet &= _ExportPeriods();	
				if(bRet == true)
					bRet &= _ExportFactors();
				if(bRet == true)
					bRet &= _ExportIndicators();
				if(bRet == true)
					bRet &= _ExportActions();
				if(bRet == true)
					bRet &= _ExportPersons();
				if(bRet == true)
					bRet &= _ExportMatrices();
				if(bRet == true)
					bRet &= _ExportParams();
				if(bRet == true)
					bRet &= _ConvertToOldStructures();
				// Stripping is not gated on earlier success, but it returns true, so the &= cannot
				// change the result; it runs last so that it sees every section already written.
				if (bStripFormattings)
					bRet &= _StripFormattings();
			}
			else
				bRet = false;

			return bRet;
		}

		private bool _ExportProject()
		{
			bool bRet = true;
			// The project's own fields become one project element; a null result is the only way
			// this step fails.
			XmlElement oProject = DataHelper.ObjectToXml(m_oPrj, m_oDoc, XmlTags.ElemProject);

			if(oProject != null)
				m_oPrjRoot.AppendChild(oProject);
			else
				bRet = false;

			return bRet;
		}

		private bool _ExportPeriods()
		{
			bool bRet = true;

			// No periods means no periods element is written, and the step still succeeds.
			if(m_oPrj.Periods != null && m_oPrj.Periods.Count > 0) {
				XmlElement oPeriods = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemPeriods);
				XmlElement oPeriod = null;

				foreach(Period oP in m_oPrj.Periods) {
					oPeriod = DataHelper.ObjectToXml(oP, m_oDoc, XmlTags.ElemPeriod);
					if(oPeriod != null) {
						// save multi assoc string collections additionally
						StringCollection oSc = null;
						XmlElement oScElem = null;

						// Each answer collection becomes an extra child of the period element, but
						// only when it is non-empty; a null conversion result is skipped rather
						// than treated as a failure.
						oSc = oP.AnswersStep1Part1;
						if(oSc != null && oSc.Count > 0) {
							oScElem = DataHelper.StringCollectionToXml(oSc, m_oDoc, XmlTags.ElemAnswers1Step1);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}
						oSc = oP.AnswersStep1Part2;
						if(oSc != null && oSc.Count > 0) {
							oScElem = DataHelper.StringCollectionToXml(oSc, m_oDoc, XmlTags.ElemAnswers2Step1);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}

						oSc = oP.AnswersStep2Part1;
						if(oSc != null && oSc.Count > 0) {
							oScElem = DataHelper.StringCollectionToXml(oSc, m_oDoc, XmlTags.ElemAnswers1Step2);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}
						oSc = oP.AnswersStep2Part2;
						if(oSc != null && oSc.Count > 0) {
							oScElem = DataHelper.StringCollectionToXml(oSc, m_oDoc, XmlTags.ElemAnswers2Step2);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}

						oSc = oP.AnswersStep3Part1;
						if(oSc != null && oSc.Count > 0) {
							oScElem = DataHelper.StringCollectionToXml(oSc, m_oDoc, XmlTags.ElemAnswers1Step3);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}
						oSc = oP.AnswersStep3Part2;
						if(oSc != null && oSc.Count > 0) {
							oScElem = DataHelper.StringCollectionToXml(oSc, m_oDoc, XmlTags.ElemAnswers2Step3);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}

						// Uses FStringCollectionToXml for this collection type but follows the
						// same skip-if-empty rule.
						FStringCollection fSc = oP.AnswersRuleDeviations;
						if(fSc != null && fSc.Count > 0) {
							oScElem = DataHelper.FStringCollectionToXml(fSc, m_oDoc, XmlTags.ElemAnswersRuleDeviations);
							if(oScElem != null)
								oPeriod.AppendChild(oScElem);
						}

						// sessions (process based data view)
						if(oP.Sessions != null && oP.Sessions.Count > 0) {
							// Sessions nest inside their period; a session whose conversion
							// returns null is dropped without failing the export.
							XmlElement oSessions = _GetOrCreateChild(oPeriod, XmlTags.ElemSessions);
							if(oSessions != null) {
								foreach(Session oS in oP.Sessions) {
									XmlElement oSession = DataHelper.ObjectToXml(oS, m_oDoc, XmlTags.ElemSession);
									if(oSession != null)
										oSessions.AppendChild(oSession);
								}
							}
						}

						// The period is attached only after all its children are added; a failed
						// period breaks the loop, keeping the earlier periods and leaving the
						// later ones unwritten.
						oPeriods.AppendChild(oPeriod);
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		private bool _ExportFactors()
		{
			bool bRet = true;

			if(m_oPrj.Factors != null && m_oPrj.Factors.Count > 0) {
				XmlElement oFactorsNode = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemFactors);
				XmlElement oFactor = null, oFactExt = null;
				XmlElement oFacExtsNode = null;
				XmlElement oQQSRecord = null;
				
				foreach(Factor oF in m_oPrj.Factors) {
					oFactor = DataHelper.ObjectToXml(oF, m_oDoc, XmlTags.ElemFactor);
					if(oFactor != null) {
						// MappedTo becomes a mapped-to child only when it holds entries.
						if(oF.MappedTo != null && oF.MappedTo.Count > 0) {
							// save mapping associations
							XmlElement oMap = DataHelper.StringCollectionToXml(oF.MappedTo, m_oDoc, XmlTags.ElemMappedTo);
							if(oMap != null)
								oFactor.AppendChild(oMap);
						}

						// The factor is attached before its extensions are built; they are
						// appended to the same element object, so they still appear in the output.
						oFactorsNode.AppendChild(oFactor);
						// Extensions, their QQS records and their assessments are all optional:
						// any null conversion is skipped, and only a failed factor ends the loop
						// with failure.
						if(oF.AllExtensions != null && oF.AllExtensions.Count > 0) {
							oFacExtsNode = _GetOrCreateChild(oFactor, XmlTags.ElemExtensions);
							foreach(FactorExtension oFE in oF.AllExtensions) {
								oFactExt = DataHelper.ObjectToXml(oFE, m_oDoc, XmlTags.ElemFactorExt);
								if(oFactExt != null) {
									// save QQSRecords additionally
									if(oFE.QQS != null) {
										oQQSRecord = DataHelper.ObjectToXml(oFE.QQS, m_oDoc, XmlTags.ElemQQSRecord);

										if(oQQSRecord != null) {
											oFactExt.AppendChild(oQQSRecord);
		
											// Each non-null list gets its container element even
											// when the list has no entries, so an empty
											// assessments element can still appear.
											if(oFE.QQS.QualityAssessments != null) {
												XmlElement oAssmtsQl = m_oDoc.CreateElement(XmlTags.ElemAssmtsQl);
												oQQSRecord.AppendChild(oAssmtsQl);
												this._AssessmentsToXml(oFE.QQS.QualityAssessments, oAssmtsQl);
											}
											if(oFE.QQS.QuantityAssessments != null) {
												XmlElement oAssmtsQn = m_oDoc.CreateElement(XmlTags.ElemAssmtsQn);
												oQQSRecord.AppendChild(oAssmtsQn);
												this._AssessmentsToXml(oFE.QQS.QuantityAssessments, oAssmtsQn);
											}
											if(oFE.QQS.SystematicsAssessments != null) {
												XmlElement oAssmtsSy = m_oDoc.CreateElement(XmlTags.ElemAssmtsSy);
												oQQSRecord.AppendChild(oAssmtsSy);
												this._AssessmentsToXml(oFE.QQS.SystematicsAssessments, oAssmtsSy);
											}
										}
									}

									oFacExtsNode.AppendChild(oFactExt);
								}
							}
						}
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// Writes one assessment element per non-null entry, carrying its created timestamp and one
		/// add child per key. Example: keys 25 and 75 holding 2 and 5 votes give add percent=25
		/// votes=2 and add percent=75 votes=5 under one assessment.
		/// </summary>
		private void _AssessmentsToXml(QQSAssessmentList oAssmts, XmlElement oAssmtsElement)
		{
			foreach(QQSAssessment oAss in oAssmts) {
				if(oAss != null) {
					// An unset creation time is replaced by the current time on the assessment
					// object itself, so exporting changes the in-memory data and later exports
					// keep that time.
					if(oAss.Created == DataHelper.INVALID_DATE)
						oAss.Created = DateTime.Now;

					XmlElement oAssmtElement = m_oDoc.CreateElement(XmlTags.ElemAssmt);
					XmlAttribute oCreated = m_oDoc.CreateAttribute(XmlTags.AttrCreated);
					// The sortable pattern "s" gives yyyy-MM-ddTHH:mm:ss with no time zone offset.
					oCreated.Value = oAss.Created.ToString("s");
					oAssmtElement.Attributes.Append(oCreated);

					foreach(int iPerc in oAss.Keys) {
						XmlElement oAssmtAddEleme = m_oDoc.CreateElement(XmlTags.ElemAdd);
						XmlAttribute oPercAttr = m_oDoc.CreateAttribute(XmlTags.AttrPercent);
						oPercAttr.Value = iPerc.ToString();
						oAssmtAddEleme.Attributes.Append(oPercAttr);
						XmlAttribute oVotesAttr = m_oDoc.CreateAttribute(XmlTags.AttrVotes);
						oVotesAttr.Value = oAss[iPerc].ToString();
						oAssmtAddEleme.Attributes.Append(oVotesAttr);

						oAssmtElement.AppendChild(oAssmtAddEleme);
					}

					oAssmtsElement.AppendChild(oAssmtElement);
				}
			}
		}

		private bool _ExportIndicators()
		{
			bool bRet = true;

			if(m_oPrj.Indicators != null && m_oPrj.Indicators.Count > 0) {
				XmlElement oIndicatorsNode = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemIndicators);
				XmlElement oIndicator = null, oIndExt = null;
				XmlElement oIndExtsNode = null;
				
				// Follows the same pattern as factors: each indicator is attached, then its
				// optional extensions; null extensions are skipped, and a null indicator stops the
				// loop with failure.
				foreach(Indicator oI in m_oPrj.Indicators) {
					oIndicator = DataHelper.ObjectToXml(oI, m_oDoc, XmlTags.ElemIndicator);
					if(oIndicator != null) {
						oIndicatorsNode.AppendChild(oIndicator);
						if(oI.Extensions != null && oI.Extensions.Count > 0) {
							oIndExtsNode = _GetOrCreateChild(oIndicator, XmlTags.ElemExtensions);
							foreach(IndicatorExtension oIE in oI.Extensions) {
								oIndExt = DataHelper.ObjectToXml(oIE, m_oDoc, XmlTags.ElemIndicatorExt);
								if(oIndExt != null)
									oIndExtsNode.AppendChild(oIndExt);
							}
						}
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		private bool _ExportActions()
		{
			bool bRet = true;

			if(m_oPrj.Actions != null && m_oPrj.Actions.Count > 0) {
				XmlElement oActionsNode = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemActions);
				XmlElement oAction = null;
				
				// Action is qualified with its namespace because the using System directive also
				// brings in System.Action, which would make the bare name ambiguous.
				foreach(CYNOVIO.Data.Action oA in m_oPrj.Actions) {
					oAction = DataHelper.ObjectToXml(oA, m_oDoc, XmlTags.ElemAction);
					if(oAction != null) {
						oActionsNode.AppendChild(oAction);
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		private bool _ExportPersons()
		{
			bool bRet = true;

			if(m_oPrj.Persons != null && m_oPrj.Persons.Count > 0) {
				XmlElement oPersonsNode = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemPersons);
				XmlElement oPerson = null;
				
				// Persons and actions are written flat, one element each with no added children; a
				// null conversion fails the step.
				foreach(Person oP in m_oPrj.Persons) {
					oPerson = DataHelper.ObjectToXml(oP, m_oDoc, XmlTags.ElemPerson);
					if(oPerson != null) {
						oPersonsNode.AppendChild(oPerson);
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		private bool _ExportMatrices()
		{
			bool bRet = true;

			if(m_oPrj.InfluenceMatrices != null && m_oPrj.InfluenceMatrices.Count > 0) {
				XmlElement oMatricesRoot = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemMatrices);
				XmlElement oMatrix = null, oInfl = null;
				
				foreach(InfluenceMatrix oM in m_oPrj.InfluenceMatrices) {
					oMatrix = DataHelper.ObjectToXml(oM, m_oDoc, XmlTags.ElemMatrix);
					if(oMatrix != null) {
						oMatricesRoot.AppendChild(oMatrix);

						// Influences come from a method call, not a property; each influence is
						// appended to its matrix element, and a null influence is skipped without
						// failing.
						ArrayList oInfls = oM.Influences();
						if(oInfls != null && oInfls.Count > 0) {
							foreach(Influence oI in oInfls) {
								oInfl = DataHelper.ObjectToXml(oI, m_oDoc, XmlTags.ElemInfluence);
								if(oInfl != null) {
									oMatrix.AppendChild(oInfl);

									// Network parameters go into a vparams child only when the
									// table has entries.
									Hashtable oHt = oI.NetParams;
									if(oHt != null && oHt.Count > 0) {
										XmlElement oNP = DataHelper.HashtableToXml(oHt, m_oDoc, XmlTags.ElemVisualParams);
										if(oNP != null)
											oInfl.AppendChild(oNP);
									}
								}
							}
						}
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// Always succeeds; a non-null Params creates the params element even when all three
		/// name-value collections are empty and nothing is added to it.
		/// </summary>
		private bool _ExportParams()
		{
			bool bRet = true;

			if(m_oPrj.Params != null) {
				XmlElement oParamsRoot = _GetOrCreateChild(m_oPrjRoot, XmlTags.ElemParams);

				XmlElement oAppStateElem = null;
				XmlElement oChtDislElem = null;
				XmlElement oCalcStateElem = null;

				if(m_oPrj.Params.ApplicationState != null && 
					m_oPrj.Params.ApplicationState.Count > 0) {
					oAppStateElem = DataHelper.NVCToXml(
						m_oPrj.Params.ApplicationState, m_oDoc, XmlTags.ElemParamsAppState);
					if(oAppStateElem != null)
						oParamsRoot.AppendChild(oAppStateElem);
				}

				if(m_oPrj.Params.ChartDisplayOptions != null && 
					m_oPrj.Params.ChartDisplayOptions.Count > 0) {
					oChtDislElem = DataHelper.NVCToXml(
						m_oPrj.Params.ChartDisplayOptions, m_oDoc, XmlTags.ElemParamsChartDisplay);
					if(oChtDislElem != null)
						oParamsRoot.AppendChild(oChtDislElem);
				}

				if(m_oPrj.Params.CalculationState != null && 
					m_oPrj.Params.CalculationState.Count > 0) {
					oCalcStateElem = DataHelper.NVCToXml(
						m_oPrj.Params.CalculationState, m_oDoc, XmlTags.ElemParamsCalculationState);
					if(oCalcStateElem != null)
						oParamsRoot.AppendChild(oCalcStateElem);
				}
			}

			return bRet;
		}

		/// <summary>
		/// Returns this project's emptied container under the document root, or null when oPrj is
		/// null, which makes Export return -2. With bRemoveOtherProjects, the root loses all its
		/// children, including any groups element, and all its attributes.
		/// </summary>
		private XmlElement _CreateEmptyProjectRoot(Project oPrj, bool bRemoveOtherProjects)
		{
			XmlElement oRet = null;

			if(oPrj != null) {
				XmlElement oDocRoot = m_oDoc.SelectSingleNode("/" + XmlTags.ElemDocRoot) as XmlElement;
				if(oDocRoot == null) {
					oDocRoot = m_oDoc.CreateElement(XmlTags.ElemDocRoot);
					m_oDoc.AppendChild(oDocRoot);
				}
				else if(bRemoveOtherProjects) {
					oDocRoot.RemoveAll();
				}

				// set current file version
				XmlAttribute oVerAttr = m_oDoc.CreateAttribute("file-version");
				oVerAttr.Value = "1.5.0";
				oDocRoot.Attributes.Append(oVerAttr);

				// Example: ID abc gives wb-project[@guid='abc'], which matches the container
				// written by an earlier export of the same project.
				string sSelection = XmlTags.ElemPrjRoot + "[@" + XmlTags.AttrGuid + "='" + oPrj.ID + "']";
				XmlElement oPrjRoot = oDocRoot.SelectSingleNode(sSelection) as XmlElement;

				if(oPrjRoot != null) {
					// reset project
					oPrjRoot.RemoveAll();
				}
				else {
					// create
					oPrjRoot = m_oDoc.CreateElement(XmlTags.ElemPrjRoot);
					oDocRoot.AppendChild(oPrjRoot);
				}

				// RemoveAll also stripped the guid, so it is set again on both found and new
				// containers; this lets the next export of this project find the element.
				XmlAttribute oGuidAttr = m_oDoc.CreateAttribute(XmlTags.AttrGuid);
				oGuidAttr.Value = oPrj.ID;
				oPrjRoot.Attributes.Append(oGuidAttr);

				oRet = oPrjRoot;
			}

			return oRet;
		}

		/// <summary>
		/// Returns the first existing direct child with that name, or a newly appended one, so
		/// repeated calls share one container; returns null for a null parent or an empty name.
		/// </summary>
		private XmlElement _GetOrCreateChild(XmlElement oParent, string sChildName)
		{
			XmlElement oRet = null;

			if((oParent != null) && (sChildName != null) && sChildName.Length > 0) {
				oRet = oParent.SelectSingleNode(sChildName) as XmlElement;
				if(oRet == null) {
					// node doesn't exist yet => create as child of parent
					oRet = m_oDoc.CreateElement(sChildName);
					oParent.AppendChild(oRet);
				}
			}

			return oRet;
		}

		/// <summary>
		/// converts the period based (new) structures of a project to 
		/// the old (project-fixed structures; needed for the plugins to work)
		/// </summary>
		/// <returns>true: success, false: error</returns>
		private bool _ConvertToOldStructures()
		{
			bool bRet = true;

			// convert appraisal matrices by last period
			Period oP = m_oPrj.LastPeriod;
			// Copies four values from the last period onto the project object itself; a project
			// without a last period keeps its own values. Always returns true.
			if(oP != null) {
				m_oPrj.SystemBoundaries = oP.SystemBoundaries;
				m_oPrj.CommercialEnvmt = oP.CommercialEnvmt;
				m_oPrj.Vision = oP.Vision;
				m_oPrj.CommercialStrategy = oP.CommercialStrategy;
			}

			return bRet;
		}

		private bool _StripFormattings()
		{
			bool bRet = true;
			// Selects every descendant element whose name ends in -fmt: for title-fmt, which is 9
			// characters long, the substring from position 6 is -fmt. A name shorter than four
			// characters yields the whole name and cannot match.
			XmlNodeList oFormattingNodes = m_oPrjRoot.SelectNodes(".//*['-fmt' = substring(name(), string-length(name()) - 3)]");
			if(oFormattingNodes.Count > 0) {
				XmlElement oElement;
				// Each node is removed from its own parent, so this also works for a -fmt element
				// nested inside another one that was already removed.
				foreach(XmlNode oNode in oFormattingNodes) {
					oElement = oNode as XmlElement;
					if(oElement != null)
						oElement.ParentNode.RemoveChild(oNode);
				}
			}
			return bRet;
		}

		/// <summary>
		/// writes groups to output file
		/// </summary>
		/// <param name="aGrps">ProjectGroupList</param>
		/// <param name="sExportTarget">sExportTarget: filepath of target file</param>
		/// <param name="bDeleteOtherGroupsInTarget">TRUE: other groups in the file get deleted while export</param>
		/// <returns>0: success, else error code</returns>
		public int AddProjectGroups(ProjectGroupList aGrps, string sExportTarget, bool bDeleteOtherGroupsInTarget) {
			// These codes differ from Export's: -1 for null or empty groups or an empty path, -2
			// for no groups element, -3 for an export failure, -4 for a save failure. The file is
			// written only on success.
			int iRet = 0;
			if(aGrps != null && aGrps.Count > 0 && string.IsNullOrEmpty(sExportTarget) == false) {
				m_oDoc = new XmlDocument();

				// first try to load XML from exisitng file
				try {
					// load content from exisitng file
					m_oDoc.Load(sExportTarget);
				}
				catch {
					// no (valid) file/XML => reset XML doc
					m_oDoc.RemoveAll();
					m_oDoc.AppendChild(m_oDoc.CreateProcessingInstruction(
						"xml", "version='1.0' encoding='UTF-8'"));
				}

				XmlElement oDocRoot = m_oDoc.SelectSingleNode("/" + XmlTags.ElemDocRoot) as XmlElement;
				XmlElement oGroupsRoot = null;

				// The groups element sits directly under the document root, next to the project
				// containers; bDeleteOtherGroupsInTarget empties only that element, so the
				// projects stay intact.
				if(oDocRoot == null) {
					oDocRoot = m_oDoc.CreateElement(XmlTags.ElemDocRoot);
					m_oDoc.AppendChild(oDocRoot);
					oGroupsRoot = m_oDoc.CreateElement(XmlTags.ElemGroupsRoot);
					oDocRoot.AppendChild(oGroupsRoot);
				}
				else {
					oGroupsRoot = oDocRoot.SelectSingleNode(XmlTags.ElemGroupsRoot) as XmlElement;
					if(oGroupsRoot == null) {
						oGroupsRoot = m_oDoc.CreateElement(XmlTags.ElemGroupsRoot);
						oDocRoot.AppendChild(oGroupsRoot);
					}
					else if(bDeleteOtherGroupsInTarget) {
						oGroupsRoot.RemoveAll();
					}
				}

				if(oGroupsRoot != null) {
					// export groups
					bool bRet = _ExportGroups(aGrps, oGroupsRoot);

					if(bRet == true) {
						// export successfull => save file
						try {
							XmlWriter writer = new XmlTextWriter(sExportTarget, Encoding.UTF8);
							m_oDoc.WriteTo(writer);
							writer.Flush();
							writer.Close();
						}
						catch {
							bRet = false;
						}

						if(bRet == false)
							iRet = -4; // -4: "saving file error"
					}
					else
						iRet = -3; // -3: "export error"
				}
				else
					iRet = -2; // -2: groups root node missing
			}
			else
				iRet = -1; // -1: parameter error

			return iRet;
		}

		/// <summary>
		/// Each group's element gets its idc-s table and, when the group has a project, a new
		/// wb-project child filled by the same section chain that Export uses. Both shared fields
		/// are redirected for that run, so afterward they point at the last group's project.
		/// </summary>
		private bool _ExportGroups(ProjectGroupList aGroups, XmlElement oGroupsRoot)
		{
			bool bRet = true;

			if(aGroups != null && aGroups.Count > 0) {
				XmlElement oGrp = null;

				foreach(ProjectGroup oG in aGroups) {	
					oGrp = DataHelper.ObjectToXml(oG, m_oDoc, XmlTags.ElemGroup);
					if(oGrp != null) {
						// save ProjectIDsAndComments to 'idc-s'
						if (oG.ProjectIDsAndComments != null && oG.ProjectIDsAndComments.Count > 0) {
							XmlElement oIDC = DataHelper.HashtableToXml(oG.ProjectIDsAndComments, m_oDoc, XmlTags.ElemIDsAndComments, true);
							if(oIDC != null)
								oGrp.AppendChild(oIDC);
						}

						// save project additionally
						if(oG.GroupProject != null) {
							m_oPrjRoot = m_oDoc.CreateElement(XmlTags.ElemPrjRoot);
							oGrp.AppendChild(m_oPrjRoot);
							m_oPrj = oG.GroupProject;
							bRet = this._ExportToProjectRoot();
						}

						oGroupsRoot.AppendChild(oGrp);
					}
					else {
						bRet = false;
						break;
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// Writes all projects and then all groups of a portfolio into one file. The first project
		/// is exported with other projects deleted, which resets the root; each later one reloads
		/// the file and adds itself; the groups then replace any groups element. Groups are written
		/// only when there is at least one project. Codes: -1 for a null portfolio, -2 if any
		/// project failed (the loop continues), and -3 if the groups failed, which overrides -2.
		/// </summary>
		public int ExportPortfolio(ProjectPortfolio oPtf, string sExportTarget) {
			int iRet = 0;

			if(oPtf != null) {
				// save projects
				if(oPtf.Projects != null && oPtf.Projects.Count > 0) {
					for(int i = 0; i < oPtf.Projects.Count; i++) {
						if(Export(oPtf.Projects.FindByIndex(i), sExportTarget, (i == 0)) != 0) {
							iRet = -2; // export project error
						}
					}

					// save groups
					if(oPtf.Groups != null && oPtf.Groups.Count > 0) {
						if(AddProjectGroups(oPtf.Groups, sExportTarget, true) < 0) {
							iRet = -3; // export groups error
						}
					}
				}
			}
			else
				iRet = -1; // parameter error

			return iRet;
		}
	}
}
