/*
 * Reads a WBP XML file and turns its wb-project elements into Project objects, along with the
 * project groups stored under groups. Each public entry point loads the file into m_oDoc, points
 * m_oPrjRoot at one wb-project element and fills m_oPrj through _ImportFromProjectRoot, which runs
 * the section importers in a fixed order. Every private importer reads m_oPrjRoot and writes into
 * m_oPrj, so that pair must be set before any of them runs. Calls on one instance overwrite each
 * other's state. Import also copies project-wide initial-situation texts into the periods when no
 * period has texts of its own, and ImportPortfolio combines the three public readers through a
 * separate instance.
 */
using System;	// Attribute
using System.Collections;	// ArrayList
using System.Collections.Specialized;	// stringCollection
using System.IO;
using System.Xml;
using CYNOVIO.Data;

namespace CYNOVIO.IMEX
{
    /// <summary>
    /// An import plug-in that facilitates importing WB-Projects
    /// and -groups from *.wbp files
    /// </summary>
    public class WbpImporter : CYNOVIO.PluginDefs.IfcImportEx, CYNOVIO.PluginDefs.IfcImport
    {
        // the project imported
        private CYNOVIO.Data.Project   m_oPrj      = null;
        /// <summary>
        /// Parsed file of the current public call. Import and ReadProjectGroups leave it set
        /// afterwards, while AvailableProjects clears it before returning.
        /// </summary>
        private XmlDocument         m_oDoc      = null;
        /// <summary>
        /// The wb-project element that the private importers read from. Only _ImportFromProjectRoot
        /// checks it for null, so it has to point at an element before any other _Import helper is
        /// called.
        /// </summary>
        private XmlElement          m_oPrjRoot  = null;


        /// <summary>
        /// Returns a fixed text and reads no instance state.
        /// </summary>
        public string MenuEntryName()
        {
            return "aus WBP-Datei";
        }

        /// <summary>
        /// Ermittelt, welche Projekte in der Quelle enthalten sind
        /// </summary>
        /// <param name="sImportSource">Dateiname</param>
        /// <returns>Alle in der Quelle verfügbaren Projekte</returns>
        public CYNOVIO.PluginDefs.AvailableProjectEntry[] AvailableProjects(string sImportSource)
        {
            // Stays null when the source is null or empty, when the file can't be loaded or
            // parsed, when it has no wb-project elements, or when any exception occurs while
            // reading them.
            CYNOVIO.PluginDefs.AvailableProjectEntry[] oEntries = null;
            if (sImportSource != null && sImportSource.Length > 0)
            {
                m_oDoc = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities referenced by
                // the file.
                m_oDoc.XmlResolver = null;
                try
                {
                    m_oDoc.Load(sImportSource);
                    // Only direct wb-project children of the root wb-projects element are listed
                    // here. Projects embedded in groups are not included.
                    XmlNodeList ndlx = m_oDoc.SelectNodes("/wb-projects/wb-project");
                    if (ndlx != null && ndlx.Count > 0)
                    {
                        // There is one entry per wb-project, in document order. An entry whose
                        // project can't be read stays default-constructed rather than null, so the
                        // array length always equals the element count.
                        oEntries = new CYNOVIO.PluginDefs.AvailableProjectEntry[ndlx.Count];
                        for (int i = 0; i < ndlx.Count; i++)
                        {
                            oEntries[i] = new CYNOVIO.PluginDefs.AvailableProjectEntry();
                            // Each project's project element is read here only to fill the header
                            // fields of its entry. _ImportProject works on m_oPrjRoot, so that
                            // field has to be set to this element first.
                            m_oPrjRoot = ndlx[i] as XmlElement;
                            // A wb-project without a guid attribute makes this line throw. The
                            // catch below then discards the whole array, and the method returns
                            // null.
                            string sGuid = m_oPrjRoot.Attributes["guid"].Value;

                            if (_ImportProject(sGuid, sImportSource))
                            {
                                // m_oPrj is the project that _ImportProject just built. It is read
                                // only when that call returned true, so a value left over from the
                                // previous element is never copied into this entry.
                                if (m_oPrj != null)
                                {
                                    oEntries[i].ID = m_oPrj.ID;
                                    oEntries[i].ProjectName = m_oPrj.Name;
                                    oEntries[i].Author = m_oPrj.Author;
                                    oEntries[i].CompanyName = m_oPrj.CompanyName;
                                    oEntries[i].CreationDate = m_oPrj.CreationDate;
                                }
                            }
                        }
                    }   // if (ndlx != null && ndlx.Count > 0)
                }
                catch
                {
                    oEntries = null;
                }
            }

            // clean-up
            m_oDoc = null; m_oPrjRoot = null; m_oPrj = null;

            // The shared fields were cleared just above, so the next call starts empty. Only the
            // returned array, or null, carries the result.
            return oEntries;
        }

        /// <summary>
        /// Imports a project from the specified file.
        /// </summary>
        /// <param name="sImportSource">The file to import from</param>
        /// <param name="sProjectGuid">The GUID of the project to import.
        /// If an empty string is supplied, the first project in the file is imported</param>
        /// <returns>The imported project or null</returns>
        public CYNOVIO.Data.Project  Import(
                string  sImportSource,
                string  sProjectGuid)
        {
            // This reset makes every failure path below return null, because m_oPrj is assigned
            // only once _ImportProject finds a project element.
            m_oPrj = null;
            if (sImportSource != null && sImportSource.Length > 0)
            {
                try
                {
                    bool bProceed = true;
                    m_oDoc = new XmlDocument();
                    m_oDoc.XmlResolver = null;
                    try
                    {
                        m_oDoc.Load(sImportSource);
                        XmlNode nx = null;
                        // With a GUID given, the wb-project whose guid attribute matches it by
                        // ordinal, case-sensitive string comparison is chosen. If several elements
                        // share the GUID, the first match wins, and elements without a guid
                        // attribute are passed over.
                        if (sProjectGuid != null && sProjectGuid.Length > 0)
                        {
                            foreach (XmlNode ndCandidate in m_oDoc.SelectNodes("/wb-projects/wb-project"))
                            {
                                XmlAttribute oGuidAttr = ndCandidate.Attributes != null ? ndCandidate.Attributes["guid"] : null;
                                if (oGuidAttr != null && oGuidAttr.Value == sProjectGuid)
                                {
                                    nx = ndCandidate;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            nx = m_oDoc.SelectSingleNode("/wb-projects/wb-project[1]");
                        }
                        if (nx != null)
                        {
                            m_oPrjRoot = nx as XmlElement;
                        }
                        else
                        {
                            // No matching project was found, so all import steps are skipped;
                            // m_oPrj stays null and null is returned.
                            bProceed = false;
                        }
                    }
                    catch
                    {
                        // A failure during Load or the XPath queries is handled like a missing
                        // project rather than passed on to the caller.
                        bProceed = false;
                    }

                    if (bProceed)
                    {
                        // sProjectGuid is handed on to build the new project. When it is empty,
                        // _ImportProject also records the file name on the project.
                        bProceed = _ImportFromProjectRoot(sProjectGuid, sImportSource);
                    }

                    if (bProceed)
                    {
                        // This step must run after the periods are imported, because it inspects
                        // their initial-situation texts and may overwrite them. Its result is
                        // assigned but not used afterwards.
                        bProceed = _ConvertFromOldStructures();
                    }
                }
                catch
                {
                    // Any exception from the section importers or from the conversion discards the
                    // partly built project.
                    m_oPrj = null;
                }
            }
            return m_oPrj;
        }

        /// <summary>
        /// Imports the entire WB-Project below the current project root element.
        /// </summary>
        /// <param name="sProjectGuid">The GUID of the project to import</param>
        /// <returns>Success</returns>
        private bool    _ImportFromProjectRoot(
                string  sProjectGuid,
                string  sImportSource)
        {
            bool        bSuccess = true;
            if (m_oPrjRoot != null)
            {
                // Each section runs only when every earlier one succeeded. In this code only
                // _ImportProject can return false, when no project element exists. The other
                // importers always return true, so a missing section just leaves that collection
                // empty.
                if (bSuccess)
                {
                    // _ImportProject creates m_oPrj, and every later step adds to it, so it has to
                    // run first.
                    bSuccess &= _ImportProject(sProjectGuid, sImportSource);
                }
                
                if (bSuccess)
                {
                    bSuccess &= _ImportPersons();
                }   // import persons
                
                if (bSuccess)
                {
                    bSuccess &= _ImportPeriods();
                }   // import periods
                
                if (bSuccess)
                {
                    bSuccess &= _ImportFactors();
                } // import factors
                
                if (bSuccess)
                {
                    bSuccess &= _ImportIndicators();
                } // import indicators
                
                if (bSuccess)
                {
                    bSuccess &= _ImportActions();
                } // import actions
                
                if (bSuccess)
                {
                    // Matrices look up extensions on factors that were already imported, so this
                    // step has to stay after _ImportFactors.
                    bSuccess &= _ImportMatrices();
                } // import matrices
                    
                if (bSuccess)
                {
                    bSuccess &= _ImportParams();
                } // import params
            
            }   // if (m_oPrjRoot != null)
            else
            {
                // No project root is selected, so nothing is imported and m_oPrj is left as it
                // was.
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Imports a single project from the current project root element
        /// </summary>
        /// <param name="sGuid">The GUID of the project</param>
        /// <param name="sFileName">The file the project is read from</param>
        /// <returns>Success; the project is created without periods, factors or all that</returns>
        private bool    _ImportProject(
                string  sGuid,
                string  sFileName)
        {
            bool bSuccess = true;
            // Only the first project child of the root is read. Whether it exists is the only
            // condition this method checks for success.
            XmlElement oPrjElem = m_oPrjRoot.SelectSingleNode("project") as XmlElement;
            if (oPrjElem != null)
            {
                // A fresh Project built from sGuid replaces any earlier m_oPrj. XmlToObject then
                // fills it from the project element.
                m_oPrj = new Project(sGuid);
                DataHelper.XmlToObject(oPrjElem, m_oPrj);

                // The FileName is only set if no valid GUID is given
                if (sGuid != null && sGuid.Length > 0 && sGuid != System.Guid.Empty.ToString())
                {
                    // no action
                }
                else
                {
                    // This branch is reached when sGuid is null, empty or the text of Guid.Empty.
                    // ReadProjectGroups passes null for both arguments, so its group projects get
                    // a null FileName.
                    m_oPrj.FileName = sFileName;
                }
            }
            else
            {
                // There is no project element. m_oPrj keeps whatever it held before, so callers
                // must check the result before using it.
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Imports the Periods parallel to the Project. Options and comments are
        /// stored in the according objects.
        /// </summary>
        /// <returns>Success</returns>
        private bool    _ImportPeriods()
        {
            bool bSuccess = true;
            // A missing or empty periods section is not an error; the project just has no periods.
            XmlElement oPrdsElem = m_oPrjRoot.SelectSingleNode("periods") as XmlElement;
            if (oPrdsElem != null)
            {
                XmlNodeList oPrds = oPrdsElem.SelectNodes("period");
                if (oPrds != null && oPrds.Count > 0)
                {
                    XmlElement ndAnswers = null;
                    StringCollection colAnswers = null;
                    foreach (XmlElement oPrdElem in oPrds)
                    {
                        Period oPrd = null;
                        if (oPrdElem != null)
                        {
                            // The period is created against m_oPrj, so _ImportProject must have
                            // run first.
                            oPrd = new Period(m_oPrj);
                            DataHelper.XmlToObject(oPrdElem, oPrd);

                            // The six answer lists follow the same pattern. The named child is
                            // converted and assigned only if it yields at least one string, so a
                            // missing or empty list leaves the period's value as the constructor
                            // or XmlToObject set it.
                            ndAnswers = oPrdElem.SelectSingleNode("answers1-step1") as XmlElement;
                            if (ndAnswers != null)
                            {
                                colAnswers = DataHelper.XmlToStringCollection(ndAnswers);
                                if (colAnswers != null && colAnswers.Count > 0)
                                {
                                    oPrd.AnswersStep1Part1 = colAnswers;
                                }
                            }
                            ndAnswers = oPrdElem.SelectSingleNode("answers2-step1") as XmlElement;
                            if (ndAnswers != null)
                            {
                                colAnswers = DataHelper.XmlToStringCollection(ndAnswers);
                                if (colAnswers != null && colAnswers.Count > 0)
                                {
                                    oPrd.AnswersStep1Part2 = colAnswers;
                                }
                            }
                            ndAnswers = oPrdElem.SelectSingleNode("answers1-step2") as XmlElement;
                            if (ndAnswers != null)
                            {
                                colAnswers = DataHelper.XmlToStringCollection(ndAnswers);
                                if (colAnswers != null && colAnswers.Count > 0)
                                {
                                    oPrd.AnswersStep2Part1 = colAnswers;
                                }
                            }
                            ndAnswers = oPrdElem.SelectSingleNode("answers2-step2") as XmlElement;
                            if (ndAnswers != null)
                            {
                                colAnswers = DataHelper.XmlToStringCollection(ndAnswers);
                                if (colAnswers != null && colAnswers.Count > 0)
                                {
                                    oPrd.AnswersStep2Part2 = colAnswers;
                                }
                            }
                            ndAnswers = oPrdElem.SelectSingleNode("answers1-step3") as XmlElement;
                            if (ndAnswers != null)
                            {
                                colAnswers = DataHelper.XmlToStringCollection(ndAnswers);
                                if (colAnswers != null && colAnswers.Count > 0)
                                {
                                    oPrd.AnswersStep3Part1 = colAnswers;
                                }
                            }
                            ndAnswers = oPrdElem.SelectSingleNode("answers2-step3") as XmlElement;
                            if (ndAnswers != null)
                            {
                                colAnswers = DataHelper.XmlToStringCollection(ndAnswers);
                                if (colAnswers != null && colAnswers.Count > 0)
                                {
                                    oPrd.AnswersStep3Part2 = colAnswers;
                                }
                            }

                            // Deviations are converted with XmlToFStringCollection instead of the
                            // plain string collection, under the same rule: they are assigned only
                            // when non-empty.
                            ndAnswers = oPrdElem.SelectSingleNode("answers-rule-deviations") as XmlElement;
                            if (ndAnswers != null)
                            {
                                FStringCollection fscolDeviations = DataHelper.XmlToFStringCollection(ndAnswers);
                                if (fscolDeviations != null && fscolDeviations.Count > 0)
                                {
                                    oPrd.AnswersRuleDeviations = fscolDeviations;
                                }
                            }
                            // Sessions are attached to their period, not to the project, and are
                            // added in document order.
                            XmlElement oSessionsElem = oPrdElem.SelectSingleNode("sessions") as XmlElement;
                            if (oSessionsElem != null)
                            {
                                XmlNodeList oSessions = oSessionsElem.SelectNodes("session");
                                if (oSessions != null && oSessions.Count > 0)
                                {
                                    foreach (XmlElement oSessionElem in oSessions)
                                    {
                                        Session oSession = null;
                                        if (oSessionElem != null)
                                        {
                                            oSession = new Session(oPrd);
                                            DataHelper.XmlToObject(oSessionElem, oSession);
                                            oPrd.Sessions.Add(oSession);
                                        }
                                    }
                                }
                            }

                            // The period is added to the project only after all its answers and
                            // sessions are set.
                            m_oPrj.Periods.Add(oPrd);
                        }
                    }   // foreach
                    // Sorting happens once, after all periods are added, so the file order of the
                    // period elements doesn't matter. With no period elements the sort is skipped.
                    m_oPrj.Periods.SortByID();
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Reads every factor with its mapped-to list and its per-period extensions. A factor whose
        /// Type is still UNKNOWN after XmlToObject is dropped, together with its extensions. An
        /// extension is added only when ExtensionForPeriod with exact matching returns null for its
        /// reference period. The method always returns true; XML problems surface as exceptions
        /// that the public callers catch.
        /// </summary>
        private bool    _ImportFactors()
        {
            bool bSuccess = true;
            XmlElement oFactorsParent = m_oPrjRoot.SelectSingleNode("factors") as XmlElement;
            XmlElement ndFactorExs = null;
            
            if (oFactorsParent != null)
            {
                XmlNodeList oFactors = oFactorsParent.SelectNodes("factor");
                if (oFactors != null && oFactors.Count > 0)
                {
                    XmlElement ndFactor = null, ndAssessments = null, ndQQSRecord = null, ndMappedTos = null;
                    StringCollection colMappedTo = null;
                    foreach (XmlNode ndFactor2 in oFactors)
                    {
                        ndFactor = ndFactor2 as XmlElement;
                        if(ndFactor != null)
                        {
                            Factor oFactor = new Factor(m_oPrj);
                            DataHelper.XmlToObject(ndFactor, oFactor);

                            // mapped-to is assigned only when it holds at least one string.
                            ndMappedTos = ndFactor.SelectSingleNode("mapped-to") as XmlElement;
                            if(ndMappedTos != null)
                            {
                                colMappedTo = DataHelper.XmlToStringCollection(ndMappedTos);
                                if (colMappedTo != null && colMappedTo.Count > 0)
                                {
                                    oFactor.MappedTo = colMappedTo;
                                }
                            }
                            // An UNKNOWN type keeps the factor out of the project, and its
                            // extensions below are never read.
                            if (oFactor.Type != FactorType.UNKNOWN)
                            {
                            
                                m_oPrj.Factors.Add(oFactor);

                                ndFactorExs = ndFactor.SelectSingleNode("extensions") as XmlElement;
                                if (ndFactorExs != null)
                                {
                                    XmlNodeList ndFactorEx = ndFactorExs.SelectNodes("factor-extension");
                                    if (ndFactorEx != null && ndFactorEx.Count > 0)
                                    {
                                        XmlElement ndFE2 = null;
                                        foreach (XmlNode xndFE in ndFactorEx)
                                        {
                                            ndFE2 = xndFE as XmlElement;
                                            if (ndFE2 != null)
                                            {
                                                FactorExtension oFX = new FactorExtension(oFactor);
                                                DataHelper.XmlToObject(ndFE2, oFX);
                                                // Importance is capped at 10. For example, 14
                                                // becomes 10, while values of 10 or less, negatives
                                                // included, are kept as read.
                                                if (oFX.Importance > 10)
                                                {
                                                    oFX.Importance = 10;
                                                }
                                                // The extension, with its QQS record, is added only
                                                // if the factor has no exact extension for this
                                                // reference period yet. Otherwise it is discarded.
                                                if (oFactor.ExtensionForPeriod(oFX.ReferencePeriod, true) == null)
                                                {
                                                    // This is searched under the extension element. When
                                                    // qqs-record is missing, oFX.QQS stays as the
                                                    // FactorExtension constructor set it.
                                                    ndQQSRecord = xndFE.SelectSingleNode("qqs-record") as XmlElement;
                                                    if (ndQQSRecord != null)
                                                    {
                                                        QQSRecord oQQSRecord = new QQSRecord(oFX);
                                                        DataHelper.XmlToObject(ndQQSRecord, oQQSRecord);
                                                        oFX.QQS = oQQSRecord;

                                                        ndAssessments = ndQQSRecord.SelectSingleNode("ql-assessments") as XmlElement;
                                                        // Each of the three lists is null when its element
                                                        // is missing or has no assessment children.
                                                        oQQSRecord.QualityAssessments = _XmlToAssessments(ndAssessments);

                                                        ndAssessments = ndQQSRecord.SelectSingleNode("qn-assessments") as XmlElement;
                                                        oQQSRecord.QuantityAssessments = _XmlToAssessments(ndAssessments);

                                                        ndAssessments = ndQQSRecord.SelectSingleNode("sy-assessments") as XmlElement;
                                                        oQQSRecord.SystematicsAssessments = _XmlToAssessments(ndAssessments);
                                                    }   // if (ndQQSRecord != null)
                                                    oFactor.AllExtensions.Add(oFX);
                                                }
                                            }   // if (ndFE2 != null)
                                        }   // foreach (XmlNode xndFE in ndFactorEx)
                                    }   // if (ndFactorEx != null && ndFactorEx.Count > 0)
                                }   // if (ndFactorExs != null)
                            }   // if (oFactor.Type != FactorType.UNKNOWN)
                        }   // if(ndFactor != null)
                    }   // foreach (XmlNode ndFactor2 in oFactors)
                }   // if (oFactors != null && oFactors.Count > 0)
            }   // if (oFactorsParent != null)

            return bSuccess;
        }

        /// <summary>
        /// Turns an assessments element into a QQSAssessmentList, with one QQSAssessment per
        /// assessment child in document order. It returns null, not an empty list, when the element
        /// is null or has no assessment children, so callers store null in that case.
        /// </summary>
        private QQSAssessmentList _XmlToAssessments(
                XmlElement  oAssessmentsElement)
        {
            QQSAssessmentList erg = null;
            if (oAssessmentsElement != null)
            {
                XmlNodeList oAssessments = oAssessmentsElement.SelectNodes("assessment");
                if (oAssessments != null && oAssessments.Count > 0)
                {
                    erg = new QQSAssessmentList();
                    QQSAssessment oAssessment = null;
                    foreach (XmlElement oAssessElem in oAssessments)
                    {
                        oAssessment = new QQSAssessment();
                        if (oAssessElem.Attributes != null)
                        {
                            XmlAttribute oAttr1 = oAssessElem.Attributes["created"];
                            if (oAttr1 != null)
                            {
                                string sCreated = oAttr1.Value;
                                if (!string.IsNullOrEmpty(sCreated))
                                {
                                    DateTime dCreated = DateTime.MinValue;
                                    // TryParse uses the current culture. Text it can't read leaves
                                    // Created at whatever value the QQSAssessment constructor gave
                                    // it.
                                    if (DateTime.TryParse(sCreated, out dCreated))
                                    {
                                        oAssessment.Created = dCreated;
                                    }
                                }
                            }
                        }

                        if (oAssessment != null)
                        {
                            // Each add element contributes one percent/votes pair. For example,
                            // percent="40" votes="3" calls Add(40, 3).
                            XmlNodeList oAddendums = oAssessElem.SelectNodes("add");
                            if (oAddendums != null)
                            {
                                int iPercent = -1;
                                int iVotes = -1;
                                string sPercent = null;
                                string sVotes = null;
                                XmlAttribute oAttr2;
                                foreach (XmlElement oAdd in oAddendums)
                                {
                                    oAttr2 = oAdd.Attributes["percent"];
                                    if (oAttr2 != null)
                                    {
                                        sPercent = oAttr2.Value;
                                    }
                                    XmlAttribute oAttr3 = oAdd.Attributes["votes"];
                                    if (oAttr3 != null)
                                    {
                                        sVotes = oAttr3.Value;
                                    }

                                    // Both values must be present and parse as int. A value such
                                    // as 40.5 fails int.TryParse, and that pair is skipped without
                                    // error.
                                    if (!string.IsNullOrEmpty(sPercent)
                                        && !string.IsNullOrEmpty(sVotes)
                                        && (int.TryParse(sPercent, out iPercent))
                                        && (int.TryParse(sVotes, out iVotes)))
                                    {
                                        oAssessment.Add(iPercent, iVotes);
                                    }
                                }   // foreach (XmlElement oAdd in oAddendums)
                            }

                            // An assessment is kept even when it ends up with no pairs.
                            erg.Add(oAssessment);
                        }   // if (oAssessment != null)
                    }   // foreach (XmlElement oAssessElem in oAssessments)
                }   // if (oAssessments != null && oAssessments.Count > 0)
            }   // if (oAssessmentsElement != null)
            return erg;
        }   // _XmlToAssessments(XmlElement oAssessmentsElement)

        /// <summary>
        /// Imports the Indicators
        /// </summary>
        /// <returns>Success</returns>
        private bool    _ImportIndicators()
        {
            bool bSuccess = true;
            XmlElement oIndsParent = m_oPrjRoot.SelectSingleNode("indicators") as XmlElement;
            XmlElement ndIndyExs = null;
            if (oIndsParent != null)
            {
                XmlNodeList oInds = oIndsParent.SelectNodes("indicator");
                if (oInds != null && oInds.Count > 0)
                {
                    XmlElement ndInd = null;
                    foreach (XmlNode ndInd2 in oInds)
                    {
                        ndInd = ndInd2 as XmlElement;
                        if(ndInd != null)
                        {
                            // Unlike factors, indicators are added without a type check.
                            Indicator oInd = new Indicator(m_oPrj);
                            DataHelper.XmlToObject(ndInd, oInd);
                            // The indicator is added to the project before its extensions are
                            // read. Every indicator-extension is then appended in document order,
                            // with no check for repeated periods.
                            m_oPrj.Indicators.Add(oInd);

                            ndIndyExs = ndInd.SelectSingleNode("extensions") as XmlElement;
                            if (ndIndyExs != null)
                            {
                                XmlNodeList ndIndyEx = ndIndyExs.SelectNodes("indicator-extension");
                                if (ndIndyEx != null && ndIndyEx.Count > 0)
                                {
                                    XmlElement ndIndyEx2 = null;

                                    foreach (XmlNode xndIE in ndIndyEx)
                                    {
                                        ndIndyEx2 = xndIE as XmlElement;
                                        if (ndIndyEx2 != null)
                                        {
                                            IndicatorExtension oIX = new IndicatorExtension(oInd);
                                            DataHelper.XmlToObject(ndIndyEx2, oIX);
                                            oInd.Extensions.Add(oIX);
                                        }
                                    }
                                }
                            }
                        }
                    }   // foreach (XmlNode ndInd2 in oInds)
                }   // if (oInds != null && oInds.Count > 0)
            }   // if (oIndsParent != null)
            return bSuccess;
        }   // _ImportIndicators()


        /// <summary>
        /// Imports all options in the group <em>Actions</em>
        /// </summary>
        /// <returns>Success</returns>
        private bool    _ImportActions()
        {
            bool bSuccess = true;
            XmlElement oActionsParent = m_oPrjRoot.SelectSingleNode("actions") as XmlElement;
            if (oActionsParent != null)
            {
                XmlNodeList oActions = oActionsParent.SelectNodes("action");
                if (oActions != null && oActions.Count > 0)
                {
                    XmlElement ndAction = null;
                    foreach (XmlNode ndAction2 in oActions)
                    {
                        ndAction = ndAction2 as XmlElement;
                        if(ndAction != null)
                        {
                            // Fully qualified because System, which is imported, also declares an
                            // Action delegate. Each action element becomes one Action on m_oPrj,
                            // filled only by XmlToObject.
                            CYNOVIO.Data.Action oAct = new CYNOVIO.Data.Action(m_oPrj);
                            DataHelper.XmlToObject(ndAction, oAct);
                            m_oPrj.Actions.Add(oAct);
                        }
                    }   // foreach (XmlNode ndAction2 in oActions)
                }   // if (oActions != null && oActions.Count > 0)
            }   // if (oActionsParent != null)
            return bSuccess;
        }

        /// <summary>
        /// Imports all options in the group <em>Persons</em>
        /// </summary>
        /// <returns>Success</returns>
        private bool    _ImportPersons()
        {
            bool bSuccess = true;
            XmlElement oPersonsParent = m_oPrjRoot.SelectSingleNode("persons") as XmlElement;
            if (oPersonsParent != null)
            {
                XmlNodeList oPersons = oPersonsParent.SelectNodes("person");
                if (oPersons != null && oPersons.Count > 0)
                {
                    XmlElement ndPerson = null;
                    foreach (XmlNode ndPerson2 in oPersons)
                    {
                        ndPerson = ndPerson2 as XmlElement;
                        if (ndPerson != null)
                        {
                            // Each person element becomes one Person on m_oPrj. Persons are read
                            // before periods and factors in _ImportFromProjectRoot.
                            Person oPerson = new Person(m_oPrj);
                            DataHelper.XmlToObject(ndPerson, oPerson);
                            m_oPrj.Persons.Add(oPerson);
                        }
                    }   // foreach (XmlNode ndPerson2 in oPersons)
                }   // if (oPersons != null && oPersons.Count > 0)
            }   // if (oPersonsParent != null)
            return bSuccess;
        }

        /// <summary>
        /// Imports the matrices
        /// </summary>
        /// <returns>Success</returns>
        private bool    _ImportMatrices()
        {
            bool bSuccess = true;
            XmlElement ndMatricesParent = m_oPrjRoot.SelectSingleNode("matrices") as XmlElement;
            if (ndMatricesParent != null)
            {
                XmlNodeList oMtxs = ndMatricesParent.SelectNodes("matrix");
                if (oMtxs != null && oMtxs.Count > 0)
                {
                    XmlElement ndMtx = null;
                    foreach (XmlNode ndMtx2 in oMtxs)
                    {
                        ndMtx = ndMtx2 as XmlElement;
                        if(ndMtx != null)
                        {
                            // The matrix is added to the project before its influences are read,
                            // even if none of them is finally set.
                            InfluenceMatrix oMtx = new InfluenceMatrix(m_oPrj);
                            DataHelper.XmlToObject(ndMtx, oMtx);
                            m_oPrj.InfluenceMatrices.Add(oMtx);
                            XmlNodeList oInfls = ndMtx.SelectNodes("influence");
                            if (oInfls != null && oInfls.Count > 0)
                            {
                                XmlElement ndInfl = null;
                                foreach (XmlNode ndInfl2 in oInfls)
                                {
                                    ndInfl = ndInfl2 as XmlElement;
                                    if(ndInfl != null)
                                    {
                                        Influence oInfl = new Influence(oMtx);
                                        DataHelper.XmlToObject(ndInfl, oInfl);
                                        // When the double value is still INVALID_DOUBLE but the
                                        // int value is valid, the int is copied. For example,
                                        // Strength 3 with no StrengthDbl gives StrengthDbl 3.0.
                                        // Delay is handled the same way.
                                        if (oInfl.StrengthDbl == DataHelper.INVALID_DOUBLE && oInfl.Strength != DataHelper.INVALID_INT)
                                        {
                                            oInfl.StrengthDbl = oInfl.Strength;
                                        }
                                        if (oInfl.DelayDbl == DataHelper.INVALID_DOUBLE && oInfl.Delay != DataHelper.INVALID_INT)
                                        {
                                            oInfl.DelayDbl = oInfl.Delay;
                                        }
                                        // An influence whose from or to factor is null is dropped
                                        // without error.
                                        if (oInfl.FactorFrom != null && oInfl.FactorTo != null)
                                        {
                                            FactorExtension oFromEx = oInfl.FactorFrom.ExtensionForPeriod(oMtx.ReferencePeriod, true);
                                            if (oFromEx == null)
                                            {
                                                // If we can't find the exact extension, try the factor default.
                                                oFromEx = oInfl.FactorFrom.ExtensionForPeriod(oMtx.ReferencePeriod, false);
                                            }
                                            FactorExtension oToEx = oInfl.FactorTo.ExtensionForPeriod(oMtx.ReferencePeriod, true);
                                            if (oToEx == null)
                                            {
                                                // If we can't find the exact extension, try the factor default.
                                                oToEx = oInfl.FactorTo.ExtensionForPeriod(oMtx.ReferencePeriod, false);
                                            }
                                            
                                            // The influence is stored on the matrix only when both
                                            // ends have an extension. vparams, if present, is
                                            // attached first, so the object passed to SetInfluence
                                            // already carries it.
                                            if (oFromEx != null && oToEx != null)
                                            {
                                                XmlElement ndParams = ndInfl.SelectSingleNode("vparams") as XmlElement;
                                                if (ndParams != null)
                                                {
                                                    Hashtable htParams = DataHelper.XmlToHashtable(ndParams);
                                                    oInfl.NetParams = htParams;
                                                }

                                                oMtx.SetInfluence(oInfl);
                                            }
                                        }
                                    }
                                }   // foreach (XmlNode ndInfl2 in oInfls)
                            }   // if (oInfls != null && oInfls.Count > 0)
                        }   // if(ndMtx != null)
                    }   // foreach (XmlNode ndMtx2 in oMtxs)
                }   // if (oMtxs != null && oMtxs.Count > 0)
            }   // if (ndMatricesParent != null)
            return bSuccess;
        }

        /// <summary>
        /// Imports the <strong >entire</strong> Params section of the document
        /// </summary>
        /// <returns>Success</returns>
        private bool    _ImportParams()
        {
            bool bSuccess = true;
            XmlElement ndParamsParent = m_oPrjRoot.SelectSingleNode("params") as XmlElement;
            if (ndParamsParent != null)
            {
                // Each of the three sections is optional. A section replaces the matching Params
                // collection only when XmlToNVC returns non-null, so absent sections leave the
                // existing values in place.
                XmlElement ndAppState = ndParamsParent.SelectSingleNode("appstate") as XmlElement;
                if (ndAppState != null)
                {
                    NameValueCollection nvc = DataHelper.XmlToNVC(ndAppState);
                    if (nvc != null)
                    {
                        m_oPrj.Params.ApplicationState = nvc;
                    }
                }
                XmlElement ndChartDisplay = ndParamsParent.SelectSingleNode("chartdisplay") as XmlElement;
                if (ndChartDisplay != null)
                {
                    NameValueCollection nvc = DataHelper.XmlToNVC(ndChartDisplay);
                    if (nvc != null)
                    {
                        m_oPrj.Params.ChartDisplayOptions = nvc;
                    }
                }

                XmlElement ndCalcState = ndParamsParent.SelectSingleNode("calculation-state") as XmlElement;
                if (ndCalcState != null)
                {
                    NameValueCollection nvc = DataHelper.XmlToNVC(ndCalcState);
                    if (nvc != null)
                    {
                        m_oPrj.Params.CalculationState = nvc;
                    }
                }
            }   
            return bSuccess;
        }

        /// <summary>
        /// Concludes the initialization process after importing an version of the project
        /// up to 1.0.1. Up to this version, the initial situation was stored to the project
        /// globally, while in recent versions it is stored to each period
        /// </summary>
        /// <returns>Success</returns>
        private bool _ConvertFromOldStructures()
        {
            // Only Import calls this. Projects read by AvailableProjects, or embedded in groups by
            // ReadProjectGroups, are not converted.
            bool bSuccess = true;
            // The conversion happens only if no period has any initial-situation text of its own.
            // One non-empty text in one period is enough to leave all periods as imported.
            if (!_FindNewInitialSituation())
            {
                bSuccess = _CopyOldInitialSituationToAllPeriods();
            }

            return bSuccess;
        }   // _ConvertFromOldStructures()

        /// <summary>
        /// Determines if the project contains new initial situation documents within
        /// a period object
        /// </summary>
        /// <returns>True if any period holds an initial situation</returns>
        private bool _FindNewInitialSituation()
        {
            bool    bNewDocs = false;
            // Without a period collection the result is false, and the copy step that follows has
            // nothing to iterate.
            if (m_oPrj.Periods != null)
            {
                foreach(Period p in m_oPrj.Periods)
                {
                    // A null or empty value counts as absent for each of the four texts.
                    if(!string.IsNullOrEmpty((string)p.SystemBoundaries)
                           || !string.IsNullOrEmpty((string)p.CommercialEnvmt)
                           || !string.IsNullOrEmpty((string)p.Vision)
                           || !string.IsNullOrEmpty((string)p.CommercialStrategy))
                    {
                        bNewDocs = true;
                        break;
                    }
                }
            }
            return bNewDocs;
        }

        /// <summary>
        /// Copies the project-wide initial situation strings to all periods
        /// </summary>
        /// <returns>Success</returns>
        private bool _CopyOldInitialSituationToAllPeriods()
        {
            bool    bSuccess = true;
            if (m_oPrj.Periods != null)
            {
                foreach(Period p in m_oPrj.Periods)
                {
                    // All four texts are overwritten on every period, including with null or empty
                    // project values.
                    p.SystemBoundaries = m_oPrj.SystemBoundaries;
                    p.CommercialEnvmt = m_oPrj.CommercialEnvmt;
                    p.Vision = m_oPrj.Vision;
                    p.CommercialStrategy = m_oPrj.CommercialStrategy;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Reads all Groups of projects.
        /// </summary>
        /// <returns>A projectgroup list or null</returns>
        public CYNOVIO.Data.ProjectGroupList   ReadProjectGroups(string   sImportSource)
        {
            CYNOVIO.Data.ProjectGroupList  oGroups = null;
            if (sImportSource != null && sImportSource.Length > 0)
            {
                try
                {
                    bool bProceed = true;
                    m_oDoc = new XmlDocument();
                    m_oDoc.XmlResolver = null;
                    XmlNodeList oGroupNodes = null;
                    try
                    {
                        m_oDoc.Load(sImportSource);
                        // Groups live under /wb-projects/groups, apart from the top-level
                        // wb-project list. A file without groups returns null, not an empty list.
                        oGroupNodes = m_oDoc.SelectNodes("/wb-projects/groups/group");
                        if (oGroupNodes == null || oGroupNodes.Count == 0)
                        {
                            bProceed = false;
                        }
                    }
                    catch
                    {
                        bProceed = false;
                    }
                    if (bProceed)
                    {
                        oGroups = new CYNOVIO.Data.ProjectGroupList();
                        ProjectGroup oGroup;
                        XmlElement ndIDCS;
                        XmlElement ndProject;
                        Hashtable htIdc;

                        foreach (XmlElement ndg in oGroupNodes)
                        {
                            oGroup = new ProjectGroup();
                            DataHelper.XmlToObject(ndg, oGroup);

                            // A group with no ID, or with Guid.Empty as its ID, gets a fresh
                            // random GUID, so two reads of the same file give such groups
                            // different IDs.
                            if (string.IsNullOrEmpty(oGroup.ID)
                                || oGroup.ID == Guid.Empty.ToString())
                            {
                                oGroup.ID = Guid.NewGuid().ToString();
                            }

                            // idc-s is converted to a Hashtable and kept only when it has entries.
                            ndIDCS = ndg.SelectSingleNode("idc-s") as XmlElement;
                            if (ndIDCS != null)
                            {
                                htIdc = DataHelper.XmlToHashtable(ndIDCS);
                                if (htIdc != null && htIdc.Count > 0)
                                {
                                    oGroup.ProjectIDsAndComments = htIdc;
                                }
                            }
                            ndProject = ndg.SelectSingleNode("wb-project") as XmlElement;
                            if (ndProject != null)
                            {
                                // The embedded wb-project is read with the same importers by
                                // pointing m_oPrjRoot at it. m_oPrj is cleared first, so a group
                                // whose element lacks a project child gets null instead of the
                                // previous group's project.
                                m_oPrjRoot = ndProject;
                                m_oPrj = null;
                                // The success flag is not checked. Null is passed for the GUID and
                                // the file name.
                                _ImportFromProjectRoot(null, null);
                                oGroup.GroupProject = m_oPrj;
                            }
                            // A group is added even when it carries no embedded project.
                            oGroups.Add(oGroup);
                        }
                    }
                }
                catch
                {
                    // oGroups is not reset here, so an exception partway through the loop returns
                    // the groups added so far. A failed Load has already left oGroups null through
                    // bProceed.
                    m_oPrj = null;
                }
            }
            return oGroups;
        }

        /// <summary>
        /// Import all Projects and GUIDs in a specified WBP file.
        /// </summary>
        /// <param name="sImportSource">The source WPB file</param>
        /// <returns>A new <see cref="ProjectPortfolio"/>object including all
        /// projects and groups stored in the file</returns>
        public CYNOVIO.Data.ProjectPortfolio   ImportPortfolio(string  sImportSource)
        {
            CYNOVIO.Data.ProjectPortfolio  oErg = null;
            // File.Exists is checked first, so a missing file returns null before any XML is read.
            if(!string.IsNullOrEmpty(sImportSource) && File.Exists(sImportSource))
            {
                // A separate importer leaves this instance's fields untouched. The file is loaded
                // once for the list, once per project and once more for the groups.
                WbpImporter oWI = new WbpImporter();
                CYNOVIO.PluginDefs.AvailableProjectEntry[] aEntries = oWI.AvailableProjects(sImportSource);
                if (aEntries != null && aEntries.Length > 0)
                {
                    oErg = new ProjectPortfolio();
                    
                    foreach(CYNOVIO.PluginDefs.AvailableProjectEntry oEntry in aEntries)
                    {
                        // Each project is read again by the ID that the list reported. Projects
                        // that fail to import are skipped instead of failing the whole portfolio.
                        Project oPrj = oWI.Import(sImportSource, oEntry.ID);
                        if (oPrj != null)
                        {
                            oErg.AddProject(oPrj);
                        }
                    }   // foreach
					
                    // Groups are read only when at least one top-level project was listed, so a
                    // file that holds only groups yields null.
                    ProjectGroupList oGroups = oWI.ReadProjectGroups(sImportSource);
                    if (oGroups != null && oGroups.Count > 0)
                    {
                        foreach (ProjectGroup oPG in oGroups)
                        {
                            oErg.AddProjectGroup(oPG);
                        }
                    }   // if projectgroup exist
                }   // if there are projects
            }   // if valid filename
            
            return oErg;
        }   // ImportPortfolio()
    }
}
