/*
 * Holds one planning project as an object graph. The graph has header fields, an ordered chain of
 * planning periods, lists of factors, indicators, actions, persons and influence matrices, and a
 * parameter container. Period-dependent content lives in per-period extensions on factors and
 * indicators and in matrices tied to a period, so most queries walk a list and call
 * ExtensionForPeriod for the period in question. Every entity created here draws its ID from
 * NewID, which increments the shared counter m_lMaxID. AddNewPeriod appends a period and copies
 * the previous last period's data into it, while DeletePeriod removes a period with its extensions
 * and matrix and moves the current-period reference. Four PeriodEventHandler events report period
 * additions, deletions, changes of the current period and bulk changes.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;

namespace CYNOVIO.Data
{
	[Serializable]
    public class Project
    {
        #region Interne Klassenfelder für Eigenschaften
		/// <summary>
		/// Set to a new GUID string by the parameterless constructor, or to the given text by the
		/// other one; the ID setter later accepts any string unchecked.
		/// </summary>
		[XmlAttribute("guid")]
        protected string m_sID;
		[XmlAttribute("name")]
		protected string m_sName;
		[XmlElement("file-name")]
		protected string m_sFileName;
		[XmlElement("company-name")]
		protected string m_sCompanyName;
		[XmlElement("creation-date")]
		protected DateTime m_tCreationDate = DateTime.Now;
		[XmlElement("author")]
		protected string m_sAuthor;
		[XmlElement("consultant")]
		protected string m_sConsultant;
		/// <summary>
		/// The four obsolete FString memos are still carried and exposed; DeleteProjectMemos sets
		/// all four to empty text during shrinking.
		/// </summary>
		[Obsolete]
		[XmlElement("system-boundaries")]
		protected FString m_sSystemBoundaries;
		[Obsolete]
		[XmlElement("commercial-envmt")]
		protected FString m_sCommercialEnvmt;
		[Obsolete]
		[XmlElement("vision")]
		protected FString m_sVision;
		[Obsolete]
		[XmlElement("commercial-strategy")]
		protected FString m_sCommercialStrategy;
		[XmlElement("period-def", typeof(string))]
        protected string m_sPeriodDefinition;
		/// <summary>
		/// Length of each period in months: the StartFirstPeriod setter advances each period's
		/// start by AddMonths with this value; the default is 12.
		/// </summary>
		[XmlElement("period-duration", typeof(int))]
        protected int m_iPeriodDuration = 12;
		/// <summary>
		/// Defaults to January 1 of the current year at construction time.
		/// </summary>
		[XmlElement("start-first-period", typeof(DateTime))]
        protected DateTime m_tStartFirstPeriod = new DateTime(DateTime.Today.Year, 1, 1);
		/// <summary>
		/// This field and m_iMaxDelayMidterm (default 24) are only stored and returned through
		/// their properties; no other code in this class reads them.
		/// </summary>
		[XmlElement("max-delay-shortterm", typeof(int))]
        protected int m_iMaxDelayShortterm = 12;
		[XmlElement("max-delay-midterm")]
		protected int m_iMaxDelayMidterm = 24;
		[XmlElement("prio")]
		protected double m_dPriority;
		[XmlElement("comment")]
		protected FString m_sComment;
		/// <summary>
		/// -1 means no current period has been chosen; the CurrentPeriod getter treats -1 or any
		/// out-of-range index as "use the last period".
		/// </summary>
		[XmlElement("current-period-idx")]
		protected int m_iCurrentPeriodIdx = -1;

		/// <summary>
		/// Set to true by ShrinkProject once shrinking has run.
		/// </summary>
		[XmlElement("shrinked")]
		protected bool m_bShrinked;

		/// <summary>
		/// Cached reference to the current period, kept in step with m_iCurrentPeriodIdx by the
		/// CurrentPeriod and CurrentPeriodIdx setters; DeletePeriod reassigns this reference
		/// directly without touching the index.
		/// </summary>
		protected Period m_oCurrentPeriod;
		/// <summary>
		/// The collection fields carry no XML attributes; both constructors create them through
		/// _InitialiseLists.
		/// </summary>
		protected PeriodList m_aPeriods;
		protected FactorList m_aFactors;
		protected IndicatorList m_aIndicators;
		protected ActionList m_aActions;
		protected PersonList m_aPersons;
		protected MatrixList m_aMatrices;
		protected ParamsContainer m_aParams;

        /// <summary>
        /// Starts at -1 so that the first NewID call returns "0".
        /// </summary>
        [XmlElement("max-id")]
        protected long m_lMaxID = -1L;
		#endregion

		#region Konstruktion
		/// <summary> Konstruktor
		/// </summary>
		public Project()
			: base()
		{
			// Each parameterless construction gets a fresh GUID, so two new projects never share
			// the same ID text.
			m_sID = Guid.NewGuid().ToString();
			// The lists must exist before any other member is used, because many methods call into
			// them without a null check, e.g. AddNewPeriod calls m_aPeriods.Add directly.
			_InitialiseLists();
		}
		/// <summary> Konstruktor
		/// </summary>
		public Project(string sGuid)
		{
			// A null or empty argument falls back to a new GUID, so this constructor never leaves
			// the ID null or empty.
			if(sGuid != null && sGuid.Length > 0)
			{
				m_sID = sGuid;
			}
			else
			{
        		m_sID = Guid.NewGuid().ToString();
			}
	        _InitialiseLists();
		}
		/// <summary> Anlegen der diversen Listen
		/// </summary>
		protected void _InitialiseLists()
		{
	        // Each call replaces the lists with new empty ones, so calling this on a populated
	        // project discards every period, factor, indicator, action, person, matrix and
	        // parameter it held.
	        m_aPeriods = new PeriodList();
	        m_aFactors = new FactorList();
			m_aIndicators = new IndicatorList();
			m_aActions = new ActionList();
			m_aPersons = new PersonList();
			m_aMatrices = new MatrixList();
			m_aParams = new ParamsContainer();
      	}
		#endregion

        #region Eigenschaften
        [XmlIgnore]
        public string Name
        {
            get { return m_sName; }
            set { m_sName = value; }
        }

        [XmlIgnore]
        public string ID
        {
            get { return m_sID; }
            set { m_sID = value; }
        }

		[XmlIgnore]
		public string FileName
		{
			get
			{
				// When DH.SNE(m_sFileName) is false the getter returns Strings.S80018 in place of
				// the stored value; the field itself keeps whatever was set.
				if(!DH.SNE(m_sFileName)) return Strings.S80018;
				else return m_sFileName;
			}
			set { m_sFileName = value; }
		}

		[XmlIgnore]
		public string CompanyName
		{
			get { return m_sCompanyName; }
			set { m_sCompanyName = value; }
		}

		[XmlIgnore]
		public DateTime CreationDate
		{
			get { return m_tCreationDate; }
			set { m_tCreationDate = value; }
		}

		[XmlIgnore]
		public string Author
		{
			get { return m_sAuthor; }
			set { m_sAuthor = value; }
		}

		[XmlIgnore]
		public string Consultant
		{
			get { return m_sConsultant; }
			set { m_sConsultant = value; }
		}
	
		[Obsolete]
		[XmlIgnore]
		public FString SystemBoundaries
		{
			get { return m_sSystemBoundaries; }
			set { m_sSystemBoundaries = value; }
		}

		[Obsolete]
		[XmlIgnore]
		public FString CommercialEnvmt
		{
			get { return m_sCommercialEnvmt; }
			set { m_sCommercialEnvmt = value; }
		}

		[Obsolete]
		[XmlIgnore]
		public FString Vision
		{
			get { return m_sVision; }
			set { m_sVision = value; }
		}

		[Obsolete]
		[XmlIgnore]
		public FString CommercialStrategy
		{
			get { return m_sCommercialStrategy; }
			set { m_sCommercialStrategy = value; }
		}

		/// <summary>Zeitliche Definition der Planungsperioden (aktuell nicht im Einsatz)
		/// </summary>
		[XmlIgnore]
        public string PeriodDefinition
        {
            get { return m_sPeriodDefinition; }
            set { m_sPeriodDefinition = value; }
        }

        [XmlIgnore]
        public int PeriodDuration
        {
            get { return m_iPeriodDuration; }
			set
			{
				// The stored value changes even when no periods exist; only then is the
				// propagation and the event skipped.
				m_iPeriodDuration = value;
				if(m_aPeriods != null && m_aPeriods.Count > 0)
				{
					// Each existing period gets the new duration, but their start dates stay as
					// they are; only the StartFirstPeriod setter recomputes starts.
					foreach(Period poPeriod in m_aPeriods)
					{
						if(poPeriod != null)
						{
							poPeriod.Duration = m_iPeriodDuration;
						}
					}
					if(EvntPeriodsChanged != null)
					{
						// Raised with null as the argument, so handlers must not assume a specific
						// period; it fires only when at least one period exists.
						EvntPeriodsChanged(null);
					}
				}
			}
        }

        [XmlIgnore]
        public DateTime StartFirstPeriod
        {
            get { return m_tStartFirstPeriod; }
			set
			{
				m_tStartFirstPeriod = value;
				if(m_aPeriods != null && m_aPeriods.Count > 0)
				{
                    // Lays the periods end to end from the new start: with start S and duration 6,
                    // the periods begin at S, S plus 6 months, S plus 12 months, and so on.
                    DateTime tPStart = m_tStartFirstPeriod;
					foreach(Period poPeriod in m_aPeriods)
					{
						// Null entries are skipped and do not advance the running start date, so
						// the next real period takes the slot.
						if(poPeriod != null)
						{
                            poPeriod.StartDate = tPStart;
							poPeriod.Duration = m_iPeriodDuration;
                            tPStart = tPStart.AddMonths(m_iPeriodDuration);
						}
					}
					if(EvntPeriodsChanged != null)
					{
						EvntPeriodsChanged(null);
					}
				}
			}
        }

        [XmlIgnore]
        public int MaxDelayShortterm
        {
            get { return m_iMaxDelayShortterm; }
            set { m_iMaxDelayShortterm = value; }
        }

		[XmlIgnore]
		public int MaxDelayMidterm
		{
			get { return m_iMaxDelayMidterm; }
			set { m_iMaxDelayMidterm = value; }
		}

		[XmlIgnore]
		public double Priority
		{
			get { return m_dPriority; }
			set { m_dPriority = value; }
		}

		[XmlIgnore]
		public FString Comment
		{
			get { return m_sComment; }
			set { m_sComment = value; }
		}

		/// <summary>Diese Info wird beim Speichern verwendet!
		/// </summary>
		[XmlIgnore]
		public int CurrentPeriodIdx
		{
			get { return m_iCurrentPeriodIdx; }
			set
			{
				// Any negative value clears the selection to -1 and null rather than throwing.
				if(value < 0)
				{
					m_iCurrentPeriodIdx = -1;
					m_oCurrentPeriod = null;
				}
                else if (m_aPeriods != null && m_aPeriods.Count > value)
                {
                    m_iCurrentPeriodIdx = value;
                    m_oCurrentPeriod = m_aPeriods[value] as Period;
                }
                else
                {
                    throw new ArgumentException("Falscher Wert beim Setzen des aktuellen Perioden-Indexes");
                }
			}
		}

		[XmlIgnore]
		public bool Shrinked
		{
			get { return m_bShrinked; }
			set { m_bShrinked = value; }
		}

		/// <summary>Die aktuell bearbeitete Periode (Access by Reference); liefert
		/// null, wenn es noch keine Perioden gibt
		/// </summary>
		[XmlIgnore]
		public Period CurrentPeriod
		{
			get
			{
                // Resolves the current period lazily: with no cached reference and at least one
                // period, an index of -1 or one beyond the list becomes the last index, e.g. 4
                // periods and index -1 give index 3.
                if (m_oCurrentPeriod == null && m_aPeriods.Count > 0)
				{
                    if (m_iCurrentPeriodIdx < 0 || m_iCurrentPeriodIdx >= m_aPeriods.Count)
					{
                        m_iCurrentPeriodIdx = m_aPeriods.Count - 1;
					}
                    m_oCurrentPeriod = m_aPeriods[m_iCurrentPeriodIdx] as Period;
                    // EvntCurrentPeriodChanged can therefore fire from a plain read of this
                    // property, the first time it is read after the cache was cleared.
                    if (EvntCurrentPeriodChanged != null)
                    {
                        EvntCurrentPeriodChanged(m_oCurrentPeriod);
                    }
				}
				// With an empty period list the getter returns null and raises nothing.
				return m_oCurrentPeriod;
			}
			set
			{
				m_oCurrentPeriod = value;
				// The index is recomputed with IndexOf on every assignment; null resets it to -1.
				if(value != null)
				{
                    m_iCurrentPeriodIdx = m_aPeriods.IndexOf(m_oCurrentPeriod);
				}
				else
				{
					m_iCurrentPeriodIdx = -1;
				}
                // The event fires on every assignment, including null and re-assigning the same
                // period.
                if (EvntCurrentPeriodChanged != null)
                {
                    EvntCurrentPeriodChanged(m_oCurrentPeriod);
                }
			}
		}
		[XmlIgnore]
		public PeriodList Periods { get { return m_aPeriods; } }

		[XmlIgnore]
		public FactorList Factors { get { return m_aFactors; } }

		[XmlIgnore]
		public IndicatorList Indicators { get { return m_aIndicators; } }

		[XmlIgnore]
		public ActionList Actions { get { return m_aActions; } }

		[XmlIgnore]
		public PersonList Persons { get { return m_aPersons; } }

		[XmlIgnore]
		public MatrixList InfluenceMatrices { get { return m_aMatrices; } }

        [XmlIgnore]
        public ParamsContainer Params { get { return m_aParams; } }

        [XmlIgnore]
        public string MaxID
        {
            // Exposed as text; the getter formats the counter, so a fresh project reports "-1".
            get { return m_lMaxID.ToString(); }
            set 
            {
                // Parsing failures from Convert.ToInt64 are swallowed and leave the counter
                // unchanged: "42" sets it to 42 so the next NewID returns "43", while non-numeric
                // text keeps the previous value.
                try
                {
                    m_lMaxID = Convert.ToInt64(value);
                }
                catch { }
            }
        }
		#endregion

		#region Methoden

		#region Abfragemethoden für Factors etc

		/// <summary>Alle Faktoren einer bestimmten Periode liefern
		/// </summary>
		/// <returns></returns>
		public FactorList ValidFactorsForPeriod(Period oPeriod)
		{
			// The shorter overloads all end in the three-argument version with FactorType.ALL and
			// no grouping unless stated.
			return ValidFactorsForPeriod(oPeriod, false);
		}

		/// <summary>Alle Faktoren der aktuellen Periode liefern
		/// </summary>
		/// <returns></returns>
		public FactorList ValidFactorsForCurrentPeriod()
		{
			return ValidFactorsForCurrentPeriod(false);
		}

		/// <summary>Alle Faktoren der aktuellen Periode, ggf. gruppiert nach Typen
		/// </summary>
		/// <param name="bGroupByType"></param>
		/// <returns></returns>
		public FactorList ValidFactorsForCurrentPeriod(bool bGroupByType)
		{
			// Passes the cached m_oCurrentPeriod, not the CurrentPeriod property, so no lazy
			// resolution happens; when nothing is cached the period is null and the result is
			// null.
			return ValidFactorsForPeriod(m_oCurrentPeriod, bGroupByType);
		}

		/// <summary>Alle Faktoren einer bestimmten Periode liefern,
		/// ggf. gruppiert nach Typen
		/// </summary>
		/// <param name="oPeriod"></param>
		/// <param name="bGroupByType"></param>
		/// <returns></returns>
		public FactorList ValidFactorsForPeriod(Period oPeriod, bool bGroupByType)
		{
			return ValidFactorsForPeriod(oPeriod, FactorType.ALL, bGroupByType);
		}

		/// <summary>Alle Faktoren der angeforderten Typen einer bestimmten Periode liefern,
		/// ggf. gruppiert nach Typen
		/// </summary>
		/// <param name="oPeriod"></param>
		/// <param name="eTypes"></param>
		/// <param name="bGroupByType"></param>
		/// <returns></returns>
		public FactorList ValidFactorsForPeriod(Period oPeriod, FactorType eTypes, bool bGroupByType)
		{
            // Returns null rather than an empty list when there are no factors, the period is
            // null, or nothing matches.
            FactorList aReturn = null;
            if (m_aFactors != null && m_aFactors.Count > 0 && oPeriod != null)
            {
                aReturn = new FactorList();
                if (!bGroupByType)
                {
                    foreach(Factor poFactor in m_aFactors)
                    {
                        // Ungrouped, eTypes works as a bit mask: a factor counts when it has an
                        // extension for the period and its Type shares at least one bit with
                        // eTypes, e.g. eTypes GP|HK keeps GP and HK factors in project order.
                        if (poFactor.ExtensionForPeriod(oPeriod, true) != null &&
                            (poFactor.Type & eTypes) != FactorType.UNKNOWN)
                        {
                            aReturn.Add(poFactor);
                        }
                    }
                }
				else
				{
					// Grouped, the five single types are visited in the fixed order GP, GE, HK,
					// SK, BK, and FactorsByType matches Type exactly, so a factor whose Type is
					// none of these five single values is not returned by this branch even with
					// FactorType.ALL.
					FactorList aTypedFactors = null;
					if((eTypes & FactorType.GP) != FactorType.UNKNOWN)
					{
						aTypedFactors = FactorsByType(FactorType.GP);
						if(aTypedFactors != null && aTypedFactors.Count > 0)
						{
							foreach(Factor poFactor in aTypedFactors)
							{
								if(poFactor.ExtensionForPeriod(oPeriod, true) != null)
								{
									aReturn.Add(poFactor);
								}
							}
						}
					}
					if((eTypes & FactorType.GE) != FactorType.UNKNOWN)
					{
						aTypedFactors = FactorsByType(FactorType.GE);
						if(aTypedFactors != null && aTypedFactors.Count > 0)
						{
							foreach(Factor poFactor in aTypedFactors)
							{
								if(poFactor.ExtensionForPeriod(oPeriod, true) != null)
								{
									aReturn.Add(poFactor);
								}
							}
						}
					}
					if((eTypes & FactorType.HK) != FactorType.UNKNOWN)
					{
						aTypedFactors = FactorsByType(FactorType.HK);
						if(aTypedFactors != null && aTypedFactors.Count > 0)
						{
							foreach(Factor poFactor in aTypedFactors)
							{
								if(poFactor.ExtensionForPeriod(oPeriod, true) != null)
								{
									aReturn.Add(poFactor);
								}
							}
						}
					}
					if((eTypes & FactorType.SK) != FactorType.UNKNOWN)
					{
						aTypedFactors = FactorsByType(FactorType.SK);
						if(aTypedFactors != null && aTypedFactors.Count > 0)
						{
							foreach(Factor poFactor in aTypedFactors)
							{
								if(poFactor.ExtensionForPeriod(oPeriod, true) != null)
								{
									aReturn.Add(poFactor);
								}
							}
						}
					}
					if((eTypes & FactorType.BK) != FactorType.UNKNOWN)
					{
						aTypedFactors = FactorsByType(FactorType.BK);
						if(aTypedFactors != null && aTypedFactors.Count > 0)
						{
							foreach(Factor poFactor in aTypedFactors)
							{
								if(poFactor.ExtensionForPeriod(oPeriod, true) != null)
								{
									aReturn.Add(poFactor);
								}
							}
						}
					}
                }
                // An empty result becomes null so callers test a single condition.
                if (aReturn.Count == 0)
                {
                    aReturn = null;
                }
            }
            return aReturn;
		}

		/// <summary>Prüfen, ob der Faktor in mindestens einer der Perioden aktiv ist (zur Ermittlung von Löschkandidaten)
		/// </summary>
		/// <param name="oFactor"></param>
		/// <returns></returns>
		public bool IsFactorValidInAnyPeriod(Factor oFactor)
		{
			// Stops at the first period in which the factor has an extension; with no periods the
			// answer is false.
			bool bValid = false;
			if(Periods != null && Periods.Count > 0)
			{
				foreach(Period oPeriod in Periods)
				{
					if(oFactor.ExtensionForPeriod(oPeriod, true) != null)
					{
						bValid = true;
						break;
					}
				}
			}
			return bValid;
		}

		/// <summary>Alle Indikatoren, die zur aktuellen Periode beobachtet werden
		/// </summary>
		/// <returns></returns>
		public IndicatorList ValidIndicatorsForCurrentPeriod()
		{
            // Uses the cached m_oCurrentPeriod directly, like ValidFactorsForCurrentPeriod, so a
            // not yet resolved current period is passed on as null to ExtensionForPeriod.
            IndicatorList aReturn = null;
			if(m_aIndicators != null && m_aIndicators.Count > 0)
			{
				aReturn = new IndicatorList();
				foreach(Indicator poIndicator in m_aIndicators)
				{
					if(poIndicator.ExtensionForPeriod(m_oCurrentPeriod, true) != null)
					{
						aReturn.Add(poIndicator);
					}
				}
                // An empty result becomes null, matching the factor queries.
                if (aReturn.Count == 0)
                {
                    aReturn = null;
                }
			}
			return aReturn;
		}
		#endregion

		/// <summary> Neue, eindeutige ID für benötigte, Managed Entities
		/// </summary>
		/// <returns></returns>
		public string NewID()
		{
			// Pre-increments, so IDs run 0, 1, 2 from the initial -1; periods, factors,
			// indicators, actions, persons, matrices and copied extensions all draw from this one
			// counter.
			m_lMaxID++;
            return m_lMaxID.ToString();
		}


		#region Eventhandling für Bindung

        /// <summary>
        /// Raised by AddNewPeriod after the previous period's data has been copied into the new
        /// period.
        /// </summary>
        public event PeriodEventHandler EvntPeriodAdded;

        /// <summary>
        /// Raised by DeletePeriod after the period and its dependent data are removed, before any
        /// current-period change is announced.
        /// </summary>
        public event PeriodEventHandler EvntPeriodDeleted;

        /// <summary>
        /// Raised by the CurrentPeriod getter during lazy resolution, by its setter, and by
        /// DeletePeriod when the deleted period was current.
        /// </summary>
        public event PeriodEventHandler EvntCurrentPeriodChanged;

        /// <summary>
        /// Raised with null by the PeriodDuration and StartFirstPeriod setters when they update
        /// existing periods.
        /// </summary>
        public event PeriodEventHandler EvntPeriodsChanged;

		#endregion

		#region Add-Methoden
		/// <summary> Eine neue Planungsperiode erzeugen und ans Projekt anhängen;
		/// die Perioden-abhängigen Daten der letzten Periode werden übernommen.
		/// </summary>
        public Period AddNewPeriod(bool bInsertPeriodCopyMarker = false)
		{
			//die letzte vorhandene Periode holen;
			Period oLastPeriod = null;
			// The last period is fetched before the new one is added, because afterwards the last
			// entry would be the new period itself.
			if(m_aPeriods != null && m_aPeriods.Count > 0)
			{
				oLastPeriod = m_aPeriods[m_aPeriods.Count-1] as Period;
			}
			// The new period gets its own ID from NewID and a reference back to this project.
			Period oNewPeriod = new Period(this.NewID(), this);
            m_aPeriods.Add(oNewPeriod);
            // With no earlier period the new one starts empty; otherwise periods, factor and
            // indicator extensions and the matrix of the previous last period are copied, and a
            // true marker flag prefixes copied texts with Strings.S80013 formatted with the source
            // period's name.
            if (oLastPeriod != null)
            {
                _CopyPeriodDependentData(oLastPeriod, oNewPeriod, bInsertPeriodCopyMarker);
            }
			if(EvntPeriodAdded != null)
			{
				EvntPeriodAdded(oNewPeriod);
			}
			// The current period is not changed here; callers select the new period through
			// CurrentPeriod if needed.
			return oNewPeriod;
		}

		/// <summary> Neuen Faktor erzeugen und in die Faktorenliste des Projekts aufnehmen
		/// </summary>
		public Factor AddNewFactor()
		{
			return AddNewFactor2(null);
		}
		public Factor AddNewFactor2(Factor oToBeCopied)
		{
			// Only name and type are taken from the source; its period extensions, mappings and
			// indicator links are not copied, and without a source the factor keeps
			// FactorType.UNKNOWN.
			Factor oNewFactor = new Factor(NewID(), null, this, FactorType.UNKNOWN);
			if(oToBeCopied != null)
			{
				oNewFactor.Name = oToBeCopied.Name;
				oNewFactor.Type = oToBeCopied.Type;
			}
			m_aFactors.Add(oNewFactor);
			return oNewFactor;
		}

		/// <summary> Neuen Indikator erzeugen; soll es einen als Kopie geben, muss man die Namenszusätze
		/// deaktivieren
		/// </summary>
		public Indicator AddNewIndicator()
		{
			return AddNewIndicator(null);
		}
		public Indicator AddNewIndicator(Indicator oToBeCopied)
		{
			Indicator oNewIndicator = new Indicator(NewID(), null, this);
			if(oToBeCopied != null)
			{
				// Name and interpretation get the suffix " [Kopie]" only when DH.SNE is true for
				// the source value; otherwise the copy gets null rather than the source value.
				oNewIndicator.Name = DH.SNE(oToBeCopied.Name) ? oToBeCopied.Name + " [Kopie]" : null;
				oNewIndicator.Definition = oToBeCopied.Definition;
				oNewIndicator.Interpretation = DH.SNE(oToBeCopied.Interpretation) ? oToBeCopied.Interpretation + " [Kopie]" : null;
				oNewIndicator.Source = oToBeCopied.Source;
				oNewIndicator.Units = oToBeCopied.Units;
				// Only the source's extension for the current period is carried over, read through
				// CurrentPeriod, which may resolve the current period lazily and raise
				// EvntCurrentPeriodChanged.
				IndicatorExtension oExt = oToBeCopied.ExtensionForPeriod(CurrentPeriod, true);
				if(oExt != null)
				{
					IndicatorExtension oNewExt = oNewIndicator.NewExtension(CurrentPeriod);
					oNewExt.RangeGoodFrom = oExt.RangeGoodFrom;
					oNewExt.RangeGoodTo = oExt.RangeGoodTo;
					oNewExt.RangeMediumFrom = oExt.RangeMediumFrom;
					oNewExt.RangeMediumTo = oExt.RangeMediumTo;
					oNewExt.ValueAsIs = oExt.ValueAsIs;
					oNewExt.ValueToBe = oExt.ValueToBe;
					// DevelopmentGoal is copied only when the source's ValueAsIs equals
					// DH.INVALID_DOUBLE; with any other as-is value the new extension keeps its
					// own default goal.
					if(oExt.ValueAsIs == DH.INVALID_DOUBLE)
					{
						oNewExt.DevelopmentGoal = oExt.DevelopmentGoal;
					}
				}
			}
			m_aIndicators.Add(oNewIndicator);
			return oNewIndicator;
		}
		/// <summary>Neuen Indikator erzeugen bzw. kopieren ohne Namenszusätze
		/// </summary>
		/// <param name="oToBeCopied"></param>
		/// <returns></returns>
		public Indicator AddNewIndicator2(Indicator oToBeCopied)
		{
			// Copies the descriptive fields verbatim and creates no period extension, unlike
			// AddNewIndicator with a source.
			Indicator oNewIndicator = new Indicator(NewID(), null, this);
			if(oToBeCopied != null)
			{
				oNewIndicator.Name = oToBeCopied.Name;
				oNewIndicator.Definition = oToBeCopied.Definition;
				oNewIndicator.Interpretation = oToBeCopied.Interpretation;
				oNewIndicator.Source = oToBeCopied.Source;
				oNewIndicator.Units = oToBeCopied.Units;
			}
			m_aIndicators.Add(oNewIndicator);
			return oNewIndicator;
		}

		/// <summary>Neue Maßnahme erzeugen
		/// </summary>
		public Action AddNewAction()
		{
			Action oNewAction = new Action(NewID(), null, this);
			m_aActions.Add(oNewAction);
			return oNewAction;
		}

		/// <summary>Neue Person erzeugen; ggf. mit Instanz kopieren
		/// </summary>
		public Person AddNewPerson(Person oPersonToCopy = null)
		{
			// The copy takes name, function, OU, role and DelegateFor; DelegateFor is assigned as
			// it is, so both persons then point to the same value.
			Person oNewPerson = new Person(NewID(), null, this);
			if(oPersonToCopy != null)
			{
				oNewPerson.Name = oPersonToCopy.Name;
				oNewPerson.Function = oPersonToCopy.Function;
				oNewPerson.OU = oPersonToCopy.OU;
				oNewPerson.Role = oPersonToCopy.Role;
				oNewPerson.DelegateFor = oPersonToCopy.DelegateFor;
			}
			m_aPersons.Add(oNewPerson);
			return oNewPerson;
		}

		/// <summary>Neue Matrix für einen Periode (in der Regel die aktuelle) erzeugen
		/// </summary>
		public InfluenceMatrix AddNewMatrix(Period oPeriod)
		{
			InfluenceMatrix oNewMatrix = null;
			// A null period yields null and adds nothing; otherwise the matrix is tied to the
			// given period and appended to the matrix list.
			if(oPeriod != null)
			{
				InfluenceMatrix oMatrix = new InfluenceMatrix(this.NewID(), this, oPeriod);
				m_aMatrices.Add(oMatrix);
				oNewMatrix = oMatrix;
			}
			return oNewMatrix;
		}
		#endregion

		#region Shifting von Factors & Indicators in der aktuellen Periode
		/// <summary> Entsprechenden Faktor mit dem vorigen vertauschen
		/// </summary>
        public void ShiftFactorUp(Factor oFactor)
        {
			// The shift methods delegate to the lists; the resulting project order is the order in
			// which ungrouped queries such as ValidFactorsForPeriod and FactorsByPeriod return
			// factors.
			m_aFactors.ShiftFactorUp(oFactor);
        }

		/// <summary> Entsprechenden Faktor mit dem nachfolgenden vertauschen
		/// </summary>
        public void ShiftFactorDown(Factor oFactor)
        {
			m_aFactors.ShiftFactorDown(oFactor);
        }

		/// <summary> Entsprechenden Indikator mit dem vorigen vertauschen
		/// </summary>
        public void ShiftIndicatorUp(Indicator oIndicator)
        {
			m_aIndicators.ShiftIndicatorUp(oIndicator);
        }

		/// <summary> Entsprechenden Indikator mit dem nachfolgenden vertauschen
		/// </summary>
        public void ShiftIndicatorDown(Indicator oIndicator)
        {
			m_aIndicators.ShiftIndicatorDown(oIndicator);
        }
		#endregion

		#region Delete-Methoden
		/// <summary> Perioden löschen
        /// liefert Fehlercode
		/// </summary>
		public int DeletePeriod(Period oPeriod)
		{
            // Returns 0 on success and -1 for a null period. The steps run in a fixed order:
            // choose a new current period, remove the period's factor and indicator extensions,
            // remove its matrix, remove the period, then raise the events.
            int iReturn = 0;
            bool bCurrPeriodChanged = false;
            if (oPeriod != null)
            {
                if (oPeriod == m_oCurrentPeriod)
                {
                    // wenn wir die aktuelle Periode löschen, benötigen wir eine neue
                    if (m_aPeriods.Count > 1)
                    {
                        // The replacement is the second-to-last period, or the last one when the
                        // deleted period is itself second-to-last: with A, B, C and current C
                        // deleted, B becomes current; with current B deleted, C becomes current.
                        m_oCurrentPeriod = m_aPeriods[m_aPeriods.Count - 2] as Period;
                        if (m_oCurrentPeriod == oPeriod)
                        {
                            m_oCurrentPeriod = m_aPeriods[m_aPeriods.Count - 1] as Period;
                        }
                    }
                    else
                    {
                        // Deleting the only period leaves no current period; only the reference is
                        // reset here, m_iCurrentPeriodIdx keeps its previous value.
                        m_oCurrentPeriod = null;
                    }
                    bCurrPeriodChanged = true;
                }

                // Abhängige FactorsExtensions löschen
                FactorExtensionList aPeriodFactorExtensions = FactorExtensionsForPeriod(oPeriod);
                // The extensions are first gathered into a separate list by
                // FactorExtensionsForPeriod, so deleting them from their parent factors does not
                // alter the list being enumerated.
                if (aPeriodFactorExtensions != null && aPeriodFactorExtensions.Count > 0)
                {
                    foreach (FactorExtension poExt in aPeriodFactorExtensions)
                    {
                        poExt.ParentFactor.DeleteExtension(poExt);
                    }
                }

                // Abhängige Indicators löschen
                IndicatorExtensionList aPeriodIndicatorExtensions = IndicatorExtensionsForPeriod(oPeriod);
                if (aPeriodIndicatorExtensions != null && aPeriodIndicatorExtensions.Count > 0)
                {
                    foreach (IndicatorExtension poExt in aPeriodIndicatorExtensions)
                    {
                        poExt.ParentIndicator.DeleteExtension(poExt);
                    }
                }

                // Ggf. Matrix löschen
                this.DeleteMatrix(oPeriod);

                // Period löschen
                m_aPeriods.Remove(oPeriod);
                if (EvntPeriodDeleted != null)
                {
                    EvntPeriodDeleted(oPeriod);
                }
                // The current-period event fires only when the deleted period was current, and
                // carries the replacement, which may be null.
                if (bCurrPeriodChanged && EvntCurrentPeriodChanged != null)
                {
                    EvntCurrentPeriodChanged(m_oCurrentPeriod);
                }
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
		}

        /// <summary>Faktor löschen, damit alle Abhängigkeiten abbauen (QQS, Indikatoren)
        /// </summary>
        /// <param name="oFactor"></param>
        /// <returns></returns>
        public int DeleteFactor(Factor oFactor)
        {
            // Returns 0 on success and -1 for null. The cascade drops all extensions, clears
            // ReferenceFactor on indicators pointing to the factor, removes it from every action's
            // ReferenceFactors, and takes it out of every influence matrix before removing it from
            // the list.
            int iReturn = 0;
            if (oFactor != null)
            {
                oFactor.DeleteAllExtensions();

                // Indikatoren, die auf diesen Faktor verweisen, freimachen
                IndicatorList aIndicators = this.ConnectedIndicators(oFactor);
                if (aIndicators != null && aIndicators.Count > 0)
                {
                    foreach (Indicator poIndicator in aIndicators)
                    {
                        poIndicator.ReferenceFactor = null;
                    }
                }

                // Maßnahmen, die auf diesen Faktor verweisen, freimachen
                ActionList aActions = this.ConnectedActions(oFactor);
                if (aActions != null && aActions.Count > 0)
                {
                    foreach (Action poAction in aActions)
                    {
                        if(poAction.ReferenceFactors != null && poAction.ReferenceFactors.Count > 0 &&
                           poAction.ReferenceFactors.Contains(oFactor))
                        {
                            poAction.ReferenceFactors.Remove(oFactor);
                        }
                    }
                }

                // Faktor aus den Beeinflussungsmatrizen entfernen
                MatrixList aMatrices = this.InfluenceMatrices;
                if (aMatrices != null && aMatrices.Count > 0)
                {
                    foreach (InfluenceMatrix poMatrix in aMatrices)
                    {
                        poMatrix.RemoveFactor(oFactor);
                    }
                }

                // Faktor löschen
                m_aFactors.Remove(oFactor);
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
        }

        /// <summary>Indicator löschen, damit auch andere Objekte freimachen
        /// </summary>
        /// <param name="oIndicator"></param>
        /// <returns></returns>
        public int DeleteIndicator(Indicator oIndicator)
        {
            int iReturn = 0;
            if (oIndicator != null)
            {
                // Only the indicator's own extensions and its list entry are removed; factors and
                // actions are not scanned for references to it.
                oIndicator.DeleteAllExtensions();

                // Indicator löschen
                m_aIndicators.Remove(oIndicator);
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
        }

        /// <summary>Maßnahme löschen - ohne weitere Abhängigkeiten
        /// </summary>
        /// <param name="oAction"></param>
        /// <returns></returns>
        public int DeleteAction(Action oAction)
        {
            int iReturn = 0;
            if (oAction != null)
            {
                // Actions are only removed from the list; the factors they reference keep their
                // data.
                m_aActions.Remove(oAction);
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
        }

        /// <summary>Person löschen - ohne weitere Abhängigkeiten
        /// </summary>
        /// <param name="oPerson"></param>
        /// <returns></returns>
        public int DeletePerson(Person oPerson)
        {
            int iReturn = 0;
            if (oPerson != null)
            {
                // Sessions that list the person as a participant are not updated here.
                m_aPersons.Remove(oPerson);
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
        }

        /// <summary>Matrix löschen - ohne weitere Abhängigkeiten
        /// </summary>
        /// <param name="oMatrix"></param>
        /// <returns></returns>
        public int DeleteMatrix(InfluenceMatrix oMatrix)
        {
            int iReturn = 0;
            if (oMatrix != null)
            {
                // Returns 0, -1 for null, or -2 when Remove throws.
                try
                {
                    m_aMatrices.Remove(oMatrix);
                }
                catch
                {
                    iReturn = -2;
                }
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
        }
        /// <summary>Matrix zur gegebenen Periode löschen
        /// </summary>
        /// <param name="oPeriod"></param>
        /// <returns></returns>
        public int DeleteMatrix(Period oPeriod)
        {
            int iReturn = 0;
            if (oPeriod != null)
            {
                // -2 is preset so it also serves as the not-found result when no matrix references
                // the period.
                iReturn = -2;
                foreach (InfluenceMatrix poMatrix in m_aMatrices)
                {
                    if (poMatrix.ReferencePeriod == oPeriod)
                    {
                        iReturn = this.DeleteMatrix(poMatrix);
                        // Only the first matching matrix is removed, and the break ends
                        // enumeration right after the matrix list has been changed.
                        break;
                    }
                }
            }
            else
            {
                iReturn = -1;
            }
            return iReturn;
        }
		#endregion

		#region Mehrfachmethoden
		/// <summary>Alle Faktoren löschen
		/// </summary>
		public void DeleteAllFactors(params FactorType[] aTypes)
		{
			// FactorsByType builds a new list, so DeleteFactor can remove from m_aFactors during
			// this loop; calling with no types makes FactorsByType return null and nothing is
			// deleted.
			FactorList aFactors = FactorsByType(aTypes);
			if(aFactors != null && aFactors.Count > 0)
			{
				foreach(Factor oFactor in aFactors)
				{
					this.DeleteFactor(oFactor);
				}
			}
		}
		/// <summary>Alle Indicatoren löschen
		/// </summary>
		public void DeleteAllIndicators()
		{
			if(m_aIndicators != null && m_aIndicators.Count > 0)
			{
				foreach(Indicator poIndicator in m_aIndicators)
				{
					// All extensions are removed first and the list is cleared afterwards in one
					// call, so the enumeration never sees the list change; connected factors and
					// actions are not updated.
					poIndicator.DeleteAllExtensions();
				}
				m_aIndicators.Clear();
			}
		}
		/// <summary>Alle Maßnahmen löschen
		/// </summary>
		public void DeleteAllActions()
		{
			if(m_aActions != null && m_aActions.Count > 0)
			{
				m_aActions.Clear();
			}
		}
		/// <summary>Alle Matrizen löschen
		/// </summary>
		public void DeleteAllMatrices()
		{
			if(m_aMatrices != null && m_aMatrices.Count > 0)
			{
				m_aMatrices.Clear();
			}
		}
		/// <summary>Alle Planungsperioden bis auf eine löschen
		/// </summary>
		public void DeleteAllPeriodsButOne(Period oExceptPeriod)
		{
			if(oExceptPeriod != null && Periods != null && Periods.Count > 0)
			{
                // Kopie erzeugen, da beim Löschen das Original berührt wird
                PeriodList aCpyTodel = new PeriodList();
                // The copy is filled element by element so that DeletePeriod can remove entries
                // from Periods while the copy is enumerated.
                foreach (Period poPeriod in Periods)
                {
                    aCpyTodel.Add(poPeriod);
                }
				foreach(Period poPeriod in aCpyTodel)
				{
					if(poPeriod != oExceptPeriod)
					{
						// Each deletion runs the full DeletePeriod cascade and may move the
						// current period; if oExceptPeriod is not in the list, every period is
						// deleted.
						DeletePeriod(poPeriod);
					}
				}
			}
		}
        /// <summary>Projektmemos leermachen - für Shrinking zur Optimierung
        /// </summary>
        public void DeleteProjectMemos()
        {
            // The memos are set to empty text rather than null.
            this.m_sSystemBoundaries = "";
            this.m_sVision = "";
            this.m_sCommercialStrategy = "";
            this.m_sCommercialEnvmt = "";
        }
        /// <summary>Periodenmemos leermachen - für Shrinking zur Optimierung
        /// </summary>
        public void DeleteAllPeriodMemos()
        {
            if (this.Periods != null && this.Periods.Count > 0)
            {
                foreach (Period poPeriod in this.Periods)
                {
                    // Answers, bank comments, interpretations, introductions, perspective and
                    // summaries are set to null in every period; fields not listed here, such as
                    // SystemBoundaries and the Contents settings, keep their values.
                    poPeriod.AnswersStep1Part1 = null;
                    poPeriod.AnswersStep1Part2 = null;
                    poPeriod.AnswersStep2Part1 = null;
                    poPeriod.AnswersStep2Part2 = null;
                    poPeriod.AnswersStep3Part1 = null;
                    poPeriod.AnswersStep3Part2 = null;
                    poPeriod.AnswersRuleDeviations = null;
                    poPeriod.BankCommentStep1 = null;
                    poPeriod.BankCommentStep2 = null;
                    poPeriod.BankCommentStep3 = null;
                    poPeriod.BankCommentStep4 = null;
                    poPeriod.BankCommentStep5 = null;
                    poPeriod.BankCommentStep6 = null;
                    poPeriod.BankCommentStep7 = null;
                    poPeriod.BankCommentStep8 = null;
                    poPeriod.Imprint = null;
                    poPeriod.InterpretationImpactNet = null;
                    poPeriod.InterpretationImportanceChart = null;
                    poPeriod.InterpretationPotentialChart = null;
                    poPeriod.InterpretationPotentialPortfolio = null;
                    poPeriod.InterpretationPriorityPortfolio = null;
                    poPeriod.InterpretationProfileChartQl = null;
                    poPeriod.InterpretationProfileChartQn = null;
                    poPeriod.InterpretationProfileChartSy = null;
                    poPeriod.InterpretationQQSBarChartHK = null;
                    poPeriod.InterpretationQQSBarChartSK = null;
                    poPeriod.InterpretationQQSBarChartBK = null;
                    poPeriod.InterpretationQQSBarChartGE = null;
                    poPeriod.InterpretationQQSBarChartGP = null;
                    poPeriod.InterpretationQQSPortfolio = null;
                    poPeriod.InterpretationSensitivityChart = null;
                    poPeriod.Intro = null;
                    poPeriod.IntroductionHK = null;
                    poPeriod.IntroductionSK = null;
                    poPeriod.IntroductionBK = null;
                    poPeriod.IntroductionGP = null;
                    poPeriod.IntroductionGE = null;
                    poPeriod.Perspective = null;
                    poPeriod.SummaryAll = null;
                }
            }
        }
        /// <summary>Alle Kommentare bzw. Stärke- und Passfähigkeitsbewertungen der Beeinflussungsmatrizen entfernen
        /// </summary>
        public void DeleteAllMatrixComments()
        {
            MatrixList aMatrices = this.InfluenceMatrices;
            if (aMatrices != null && aMatrices.Count > 0)
            {
                foreach (InfluenceMatrix poMatrix in aMatrices)
                {
                    System.Collections.ArrayList aInfList = poMatrix.Influences();
                    if (aInfList != null && aInfList.Count > 0)
                    {
                        foreach (Influence poInfluence in aInfList)
                        {
                            // The influences themselves and their values stay; only the strength
                            // and delay comments are cleared.
                            poInfluence.CommentStrength = null;
                            poInfluence.CommentDelay = null;
                        }
                    }
                }
            }
        }
        /// <summary>Alle QQS-Memos leermachen - für Shrinking zur Optimierung
        /// </summary>
        public void DeleteAllQQSMemos()
        {
            if (this.Periods != null && this.Periods.Count > 0)
            {
                foreach (Period poPeriod in this.Periods)
                {
                    FactorExtensionList aFactorExtensions = this.FactorExtensionsForPeriod(poPeriod);
                    if (aFactorExtensions != null && aFactorExtensions.Count > 0)
                    {
                        QQSRecord oQQS = null;
                        foreach (FactorExtension oFactorExtension in aFactorExtensions)
                        {
                            oQQS = oFactorExtension.QQS;
                            if (oQQS != null)
                            {
                                // Question and justification texts are set to empty strings while
                                // the Used flags and as-is values stay, so CalcQQSAverage results
                                // are unchanged but FactorsCompleteInPeriod will report the
                                // missing texts for every dimension in use.
                                oQQS.QualityQuestion = "";
                                oQQS.QuantityQuestion = "";
                                oQQS.SystematicsQuestion = "";
                                oQQS.QualityJustification = "";
                                oQQS.QuantityJustification = "";
                                oQQS.SystematicsJustification = "";
                                oQQS.OverallInterpretation = "";
                            }
                        }
                    }
                }
            }
        }
        /// <summary>Alle Faktormappings bei Node-Faktoren leermachen - für Shrinking zur Optimierung
        /// </summary>
        public void DeleteAllFactorMappings()
        {
            if (m_aFactors != null && m_aFactors.Count > 0)
            {
                foreach (Factor oFactor in m_aFactors)
                {
                    if (oFactor.MappedTo != null)
                    {
                        // Clears each factor's MappedTo collection in place; factors with a null
                        // MappedTo are skipped.
                        oFactor.MappedTo.Clear();
                    }
                }
            }
        }

        /// <summary>Personen löschen, die nicht mehr referenziert werden
        /// </summary>
        public void DeleteUnreferencedPersons()
        {
            // A person counts as referenced only as a participant in some session of some period;
            // DelegateFor and other links are not considered.
            if (this.m_aPeriods != null && this.m_aPersons != null && this.m_aPersons.Count > 0)
            {
                PersonList aRef = new PersonList();
                foreach (Period poPeriod in this.m_aPeriods)
                {
                    if (poPeriod.Sessions != null)
                    {
                        foreach (Session poSession in poPeriod.Sessions)
                        {
                            if (poSession.Participants != null)
                            {
                                foreach (Person poPerson in poSession.Participants)
                                {
                                    // enthalten?
                                    if (!aRef.Contains(poPerson))
                                    {
                                        aRef.Add(poPerson);
                                    }
                                }
                            }
                        }
                    }
                }
                // nicht enthaltene löschen
                PersonList aDel = new PersonList();
                foreach (Person poPerson in this.m_aPersons)
                {
                    if (!aRef.Contains(poPerson))
                    {
                        aDel.Add(poPerson);
                    }
                }
                foreach (Person poPerson in aDel)
                {
                    this.DeletePerson(poPerson);
                }
            }
        }

        /// <summary>Projekt schrumpfen, d.h. alle nicht aktuellen Informationen löschen
        /// </summary>
        public bool ShrinkProject(bool bDeleteLastMatrix)
        {
            int iResult = 1;
            // Allgemein: ALLE Memos löschen (4 Zeichenketten; s.o.)
            this.DeleteProjectMemos();
            // Periodenmässig: alle außer der akuellen löschen; daher auch ALLE Memos löschen - auch der letzten; QQS-Memos ebenso
            this.DeleteAllPeriodsButOne(this.CurrentPeriod);
            // aktuelle Memos löschen (QQS-Interpretationen)
            this.DeleteAllPeriodMemos();
            // QQS-Memos
            this.DeleteAllQQSMemos();
            // Kommentare der Beeinflussungsmatrizen
            if (bDeleteLastMatrix)
            {
                // With bDeleteLastMatrix the surviving period loses its matrix; otherwise its
                // influences stay and only their comments are cleared.
                this.DeleteAllMatrices();
            }
            else
            {
                this.DeleteAllMatrixComments();
            }
            // Maßnahmen löschen und dadurch auch Indikatoren
            this.DeleteAllActions();
            this.DeleteAllIndicators();
            if (iResult != 0)
            {
                this.Shrinked = true;
            }
            return iResult != 0;
        }
        #endregion

        #region Weitere Funktionen
        /// <summary>Alle Faktorfarben auf Default setzen
        /// </summary>
        public void ResetFactorColors()
        {
            if (m_aFactors != null)
            {
                foreach (Factor oFactor in m_aFactors)
                {
                    // Resets both color and marker: Color.Empty for the color and -1 for the
                    // marker.
                    oFactor.GraphColor = Color.Empty;
                    oFactor.GraphMarker = -1;
                }
            }
        }

		  /// <summary> Alle Faktoren des projekts aller angeforderten Typen liefern, sonst null
		  /// </summary>
		  public FactorList FactorsByType(params FactorType[] aTypes)
		  {
			  return FactorsByType(false, aTypes);
		  }
		  /// <summary> Alle oder alle in der aktuellen Periode gültigen Faktoren des projekts aller angeforderten Typen liefern, sonst null
		  /// </summary>
		  public FactorList FactorsByType(bool bValidForCurrentPeriodOnly, params FactorType[] aTypes)
		  {
			  FactorList aReturn = null;
			  // Returns null when no types are passed or nothing matches.
			  if(aTypes != null && aTypes.Length > 0)
			  {
				  aReturn = new FactorList();
				  // Types are processed in the order given and compared with ==, so a combined
				  // mask such as GP|GE matches no factor, and passing one type twice lists its
				  // factors twice.
				  foreach(FactorType eType in aTypes)
				  {
					  foreach(Factor poFactor in m_aFactors)
					  {
						  if(poFactor.Type == eType)
						  {
							  // The current-period filter reads CurrentPeriod for every candidate
							  // factor, which may resolve the current period lazily on the first
							  // call.
							  if(!bValidForCurrentPeriodOnly ||
								  (poFactor.ExtensionForPeriod(this.CurrentPeriod, true) != null))
							  {
								  aReturn.Add(poFactor);
							  }
						  }
					  }
				  }
				  if (aReturn.Count == 0)
				  {
					  aReturn = null;
				  }
			  }
			  return aReturn;
		  }

		  /// <summary> Alle Faktoren des projekts aller Typen liefern, sonst null
		  /// </summary>
		  public FactorList FactorsByType()
		  {
			  return FactorsByType(false);
		  }
		  /// <summary> Alle oder alle in der aktuellen Periode gültigen Faktoren des projekts aller Typen liefern, sonst null
		  /// </summary>
		  public FactorList FactorsByType(bool bValidForCurrentPeriodOnly)
		  {
			  FactorList aReturn = new FactorList();
			  // FactorList.Add(FactorList) adds the factors of each type in the order GP, GE, HK,
			  // SK, BK and skips a type without factors, so no factor at all gives null.
			  aReturn.Add(FactorsByType(bValidForCurrentPeriodOnly, new FactorType[]{FactorType.GP}));
			  aReturn.Add(FactorsByType(bValidForCurrentPeriodOnly, new FactorType[]{FactorType.GE}));
			  aReturn.Add(FactorsByType(bValidForCurrentPeriodOnly, new FactorType[]{FactorType.HK}));
			  aReturn.Add(FactorsByType(bValidForCurrentPeriodOnly, new FactorType[]{FactorType.SK}));
			  aReturn.Add(FactorsByType(bValidForCurrentPeriodOnly, new FactorType[]{FactorType.BK}));
             if (aReturn.Count <= 0)
             {
                 aReturn = null;
             }
			  return aReturn;
		  }

          /// <summary>Alle Faktoren liefern, die nur in die fraglichen Perioden fallen
          /// </summary>
          /// <param name="aPeriods"></param>
          /// <returns></returns>
          public FactorList FactorsByPeriod(PeriodList aPeriods)
          {
			  // The default covers the five single types GP, GE, HK, SK and BK.
			  return FactorsByPeriod(aPeriods, new FactorType[]{FactorType.GP, FactorType.GE, FactorType.HK, FactorType.SK, FactorType.BK});
          }
          /// <summary>Nur bestimmte Faktortypen in bestimmten Perioden
          /// </summary>
          /// <param name="aPeriods"></param>
          /// <returns></returns>
          public FactorList FactorsByPeriod(PeriodList aPeriods, params FactorType[] aTypes)
          {
              // Returns null when no periods or no types are given, or nothing matches.
              FactorList aReturn = null;
              if (aPeriods != null && aPeriods.Count > 0 && 
                  aTypes != null && aTypes.Length > 0)
              {
                  aReturn = new FactorList();
                  foreach (Factor poFactor in m_aFactors)
                  {
					  foreach(FactorType eType in aTypes)
					  {
						  if(poFactor.Type == eType)
						  {
							  foreach(Period poPeriod in aPeriods)
							  {
								  // Unlike FactorsByType, the result keeps project order and lists
								  // each factor at most once: a factor with extensions in periods
								  // 1 and 3, queried with both, is added at period 1 and the inner
								  // break skips period 3.
								  if(poFactor.ExtensionForPeriod(poPeriod, true) != null)
								  {
									  aReturn.Add(poFactor);
									  // Wir durchlaufen die Perioden vorn nach hinten;
									  // wird irgendwann eine gefunden, geht es weiter beim nächsten Faktor
									  break;
								  }
							  }
							  // der Typ des Faktors ist gefunden; also weiter mit dem nächsten Faktor
							  break;
						  }
					  }
                  }
                  if (aReturn.Count == 0)
                  {
                      aReturn = null;
                  }
              }
              return aReturn;
          }

          /// <summary> Alle Faktoren einer bestimmten Periode als FactorExtensionList bzw. null
          /// </summary>
          /// <param name="oPeriod"></param>
          /// <returns></returns>
          public FactorExtensionList FactorExtensionsForPeriod(Period oPeriod)
          {
              return FactorExtensionsForPeriod(oPeriod, false);
          }
          public FactorExtensionList FactorExtensionsForPeriod(Period oPeriod, bool bNetVisibleFactorsOnly)
		  {
			  FactorExtensionList aReturn = null;
			  // Returns null only for a null period; a valid period without matching extensions
			  // gives an empty list.
			  if(oPeriod != null)
			  {
				  FactorExtension oExt = null;
				  aReturn = new FactorExtensionList();
				  foreach(Factor oFactor in m_aFactors)
				  {
					  oExt = oFactor.ExtensionForPeriod(oPeriod, true);
					  if(oExt != null)
					  {
						  // With bNetVisibleFactorsOnly, extensions whose NetVisible is false are
						  // left out; otherwise every extension of the period is returned in
						  // project order.
						  if (!bNetVisibleFactorsOnly || oExt.NetVisible)
						  {
							  aReturn.Add(oExt);
						  }
					  }
				  }
			  }
			  return aReturn;
		  }
		  /// <summary> Alle Indikatoren einer bestimmten Periode als IndicatorExtensionList bzw. null
		  /// </summary>
		  /// <param name="oPeriod"></param>
		  /// <returns></returns>
		  public IndicatorExtensionList IndicatorExtensionsForPeriod(Period oPeriod)
		  {
			  IndicatorExtensionList aReturn = null;
			  // As with factor extensions, a null period gives null and a period without indicator
			  // extensions gives an empty list.
			  if(oPeriod != null)
			  {
				  IndicatorExtension oExt = null;
				  aReturn = new IndicatorExtensionList();
				  foreach(Indicator oIndicator in m_aIndicators)
				  {
					  oExt = oIndicator.ExtensionForPeriod(oPeriod, true);
					  if(oExt != null)
					  {
						  aReturn.Add(oExt);
					  }
				  }
			  }
			  return aReturn;
		  }

		#region Beeinflussungen

		/// <summary> Beeinflussungsmatrix bzw. null für ein bestimmtes Periode
        /// uneindeutig, wenn mehrere Matrizen angehängt sind
		/// </summary>
		public InfluenceMatrix InfluencesForPeriod(Period oPeriod)
			{
				return m_aMatrices.FindByPeriod(oPeriod);
			}

        #endregion

		/// <summary>Alle Indikatoren, die den Faktor als Referenz besitzen, liefern
		/// </summary>
		/// <param name="oFactor"></param>
		/// <returns></returns>
		public IndicatorList ConnectedIndicators(Factor oFactor)
		{
			// Matches by the indicator's ReferenceFactor; an empty result becomes null.
			IndicatorList aList = new IndicatorList();
			if(Indicators != null && Indicators.Count > 0)
			{
				foreach(Indicator poIndicator in Indicators)
				{
					if(poIndicator.ReferenceFactor == oFactor)
					{
						aList.Add(poIndicator);
					}
				}
			}
			if(aList.Count == 0) aList = null;
			return aList;
		}

		/// <summary>Alle Maßnahmen, die den Faktor als Referenz besitzen, liefern
		/// </summary>
		public ActionList ConnectedActions(Factor oFactor)
		{
			ActionList aList = new ActionList();
			if(Actions != null && Actions.Count > 0)
			{
				// Actions without reference factors are skipped; an empty result becomes null.
				foreach(Action poAction in Actions)
				{
					if(poAction.ReferenceFactors != null && poAction.ReferenceFactors.Count > 0 &&
					   poAction.ReferenceFactors.Contains(oFactor))
					{
						aList.Add(poAction);
					}
				}
			}
			if(aList.Count == 0) aList = null;
			return aList;
		}

		/// <summary>Prüfung auf Vollständigkeit von Faktoren und ihren Bewertungen für eine
		/// bestimmte Funktion
		/// </summary>
		public bool FactorsCompleteInPeriod(Period oPeriod, ref string rsMessage, params FactorType[] aTypes)
		{
			// Uses ToolType.CYNOVIO, so the BTB-only importance justification check is skipped.
			return FactorsCompleteInPeriod(oPeriod, ToolType.CYNOVIO, ref rsMessage, aTypes);
		}

		/// <summary>Prüfung auf Vollständigkeit von Faktoren und ihren Bewertungen für eine
		/// bestimmte Funktion und ein bestimmtes Tool
		/// </summary>
		public bool FactorsCompleteInPeriod(Period oPeriod, ToolType eTool, ref string rsMessage, params FactorType[] aTypes)
		{
			bool bResult = true;
			// The message starts as Strings.S80019 and gains one fragment per gap, each prefixed
			// with the factor's LogicalID; on success it is reset to null, so a non-null message
			// always means at least one gap was found.
			rsMessage = Strings.S80019;
			if(oPeriod != null)
			{
				// Every factor of the given types is checked for a name even without an extension
				// in the period; the per-period checks run only when an extension exists.
				FactorList aFactors = FactorsByType(aTypes);
				if(aFactors != null && aFactors.Count > 0)
				{
					FactorExtension oExt = null;
					foreach(Factor poFactor in aFactors)
					{
						if(poFactor != null)
						{
							if(poFactor.Name == null || poFactor.Name.Length == 0)
							{
								bResult = false;
								rsMessage += poFactor.LogicalID + Strings.S80020;
							}
							oExt = poFactor.ExtensionForPeriod(oPeriod, true);
							if(oExt != null)
							{
								if(String.IsNullOrEmpty(oExt.Definition))
								{
									bResult = false;
									rsMessage += poFactor.LogicalID + Strings.S80021;
								}
								if(eTool == ToolType.BTB && String.IsNullOrEmpty(oExt.ImportanceJustification))
								{
									bResult = false;
									rsMessage += poFactor.LogicalID + Strings.S80022;
								}
								// For each dimension marked Used, the question, the as-is value
								// and the justification must be set; e.g. quantity in use with an
								// empty question and QuantityAsIs equal to DH.INVALID_INT adds two
								// fragments.
								if(oExt.QQS != null)
								{
									if(oExt.QQS.QuantityUsed)
									{
										if(String.IsNullOrEmpty(oExt.QQS.QuantityQuestion))
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80023;
										}
										if(oExt.QQS.QuantityAsIs == DH.INVALID_INT)
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80024;
										}
										if(String.IsNullOrEmpty(oExt.QQS.QuantityJustification))
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80025;
										}
									}
									if(oExt.QQS.QualityUsed)
									{
										if(String.IsNullOrEmpty(oExt.QQS.QualityQuestion))
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80026;
										}
										if(oExt.QQS.QualityAsIs == DH.INVALID_INT)
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80027;
										}
										if(String.IsNullOrEmpty(oExt.QQS.QualityJustification))
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80028;
										}
									}
									if(oExt.QQS.SystematicsUsed)
									{
										if(String.IsNullOrEmpty(oExt.QQS.SystematicsQuestion))
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80029;
										}
										if(oExt.QQS.SystematicsAsIs == DH.INVALID_INT)
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80030;
										}
										if(String.IsNullOrEmpty(oExt.QQS.SystematicsJustification))
										{
											bResult = false;
											rsMessage += poFactor.LogicalID + Strings.S80031;
										}
									}
								}
								else
								{
									// A factor with an extension but no QQS record fails with
									// Strings.S80032.
									bResult = false;
									rsMessage += poFactor.LogicalID + Strings.S80032;
								}
							}
						}
					}
				}
			}
			if(bResult)
			{
				rsMessage = null;
			}
			return bResult;
		}

        /// <summary>Prüfung auf Vollständigkeit von Indikatoren für eine bestimmte Periode
        /// </summary>
        public bool IndicatorsCompleteInPeriod(Period oPeriod, ref string rsMessage)
        {
            bool bResult = true;
            rsMessage = Strings.S80019;
            // A null period or no indicators returns true with a null message.
            if (oPeriod != null && Indicators != null && Indicators.Count > 0)
            {
                IndicatorExtension oExt = null;
                foreach (Indicator poIndicator in Indicators)
                {
                    if (poIndicator != null)
                    {
                        if (String.IsNullOrEmpty(poIndicator.Name))
                        {
                            bResult = false;
							// An indicator without a name is reported through Strings.S80034
							// formatted with its ID, since the name cannot identify it.
							rsMessage += string.Format(Strings.S80034, poIndicator.ID);
                        }
                        if (String.IsNullOrEmpty(poIndicator.Definition))
                        {
                            bResult = false;
                            rsMessage += poIndicator.Name + Strings.S80035;
                        }
                        if (String.IsNullOrEmpty(poIndicator.Units))
                        {
                            bResult = false;
                            rsMessage += poIndicator.Name + Strings.S80036;
                        }
                        // Definition and units are checked regardless of the period; the as-is
                        // value only when the indicator has an extension for that period.
                        oExt = poIndicator.ExtensionForPeriod(oPeriod, true);
                        if (oExt != null && oExt.ValueAsIs == DH.INVALID_DOUBLE)
                        {
                            bResult = false;
                            rsMessage += poIndicator.Name + Strings.S80037;
                        }
                    }
                }
            }
			if(bResult)
			{
				rsMessage = null;
			}
            return bResult;
        }

        /// <summary>Prüfung auf Vollständigkeit von Maßnahmen
        /// </summary>
        public bool ActionsComplete(ref string rsMessage)
        {
            return ActionsComplete(ref rsMessage, ToolType.CYNOVIO);
        }
        public bool ActionsComplete(ref string rsMessage, ToolType eTool)
        {
            bool bResult = true;
            // As with the other checks, the message starts with Strings.S80019, gains fragments
            // per gap and becomes null on success.
            rsMessage = Strings.S80019;
            if (Actions != null && Actions.Count > 0)
            {
                foreach (Action poAction in Actions)
                {
                    if (poAction != null)
                    {
                        if (String.IsNullOrEmpty(poAction.Name))
                        {
                            bResult = false;
							// An action without a name is reported with its ID formatted into
							// Strings.S80038.
							rsMessage += string.Format(Strings.S80038, poAction.ID);
                        }
                        if (String.IsNullOrEmpty(poAction.Result))
                        {
                            bResult = false;
                            rsMessage += poAction.Name + Strings.S80039;
                        }
                        if (String.IsNullOrEmpty(poAction.Procedure))
                        {
                            bResult = false;
                            rsMessage += poAction.Name + Strings.S80040;
                        }
                        // A duration equal to DH.INVALID_INT counts as missing for either tool.
                        if (poAction.Duration == DH.INVALID_INT)
                        {
                            bResult = false;
                            rsMessage += poAction.Name + Strings.S80041;
                        }
						// Impact and resources are required only for CYNOVIO, effort and benefit only
						// for BTB.
						if(eTool == ToolType.CYNOVIO && String.IsNullOrEmpty(poAction.Impact))
						{
							bResult = false;
							rsMessage += poAction.Name + Strings.S80042;
						}
						if(eTool == ToolType.CYNOVIO && String.IsNullOrEmpty(poAction.Resources))
						{
							bResult = false;
							rsMessage += poAction.Name + Strings.S80043;
						}
						if(eTool == ToolType.BTB && String.IsNullOrEmpty(poAction.Effort))
						{
							bResult = false;
							rsMessage += poAction.Name + Strings.S80044;
						}
						if(eTool == ToolType.BTB && String.IsNullOrEmpty(poAction.Benefit))
						{
							bResult = false;
							rsMessage += poAction.Name + Strings.S80045;
						}
                    }
                }
            }
			if(bResult)
			{
				rsMessage = null;
			}
			return bResult;
		}

        /// <summary>Schauen, ob alle Faktoren wenigstens einen Indikator haben; wenn ein Projekt nachträglich
		/// mit Schrumpfen etc. bearbeitet wurde, kann es hier Störungen der Art geben, dass viele Faktoren keine
		/// Indikatoren mehr haben
        /// </summary>
        /// <returns></returns>
        public bool EveryFactorHasGotAnIndicator()
        {
            // Stops at the first factor without connected indicators; a project without factors
            // yields true.
            bool bReturn = true;
            FactorList aFactors = this.Factors;
            if (aFactors != null && aFactors.Count > 0)
            {
                foreach (Factor poFactor in aFactors)
                {
                    IndicatorList aIndicators = poFactor.ConnectedIndicators();
                    if (aIndicators == null || aIndicators.Count == 0)
                    {
                        bReturn = false;
                        break;
                    }
                }
            }
			return bReturn;
        }

		/// <summary>Alle Faktoren des aktuellen Projektes holen, die auf den fraglichen Referenzfaktor gemappt werden
		/// Achtung: mehrere Node-Faktoren können auf den gleichen Referenzfaktor gemappt werden!
		/// </summary>
		public FactorList MappedFactors(string sReferenceFactorID)
		{
			FactorList aReturn = null;
			if(Factors != null && Factors.Count > 0)
			{
				aReturn = new FactorList();
				foreach(Factor poFactor in Factors)
				{
					// Matches the reference ID against each factor's MappedTo collection; no
					// factors or no match gives null.
					if(poFactor.MappedTo.Contains(sReferenceFactorID))
					{
						aReturn.Add(poFactor);
					}
				}
				if(aReturn.Count == 0)
				{
					aReturn = null;
				}
			}
			return aReturn;
		}
		#region Durchschnittswerte

		/// <summary>Analyse-Average-Berechnung für alle Faktortypen
		/// </summary>
		/// <param name="oPeriod"></param>
		/// <returns></returns>
		public QQSAverageValues CalcQQSAverage(Period oPeriod)
		{
			// Defaults to grouped averaging over the five single types in the order HK, SK, BK,
			// GP, GE.
			return CalcQQSAverage(oPeriod, true, new FactorType[]{FactorType.HK, FactorType.SK, FactorType.BK, FactorType.GP, FactorType.GE});
		}

		/// <summary>Analyse-Average-Berechnung für die übergebenen Typen
		/// </summary>
		/// <param name="oPeriod"></param>
		/// <param name="aTypes"></param>
		/// <returns></returns>
		public QQSAverageValues CalcQQSAverage(Period oPeriod,
											   FactorType[] aTypes)
		{
			return CalcQQSAverage(oPeriod, true, aTypes);
		}
		public QQSAverageValues CalcQQSAverage(Period oPeriod,
											   bool bGroupTypesFirst,
  											   FactorType[] aTypes)
		{
			// Grouped averages the per-type averages, so each type weighs the same; ungrouped
			// averages over all factors. Example: HK quantities 2 and 4, one SK quantity 6:
			// grouped gives (3 + 6) / 2 = 4.5, ungrouped gives 12 / 3 = 4.
			if(bGroupTypesFirst)
			{
				return _CalcQQSAverageGrouped(oPeriod, aTypes);
			}
			return _CalcQQSAverageUngrouped(oPeriod, aTypes);
		}

		protected QQSAverageValues _CalcQQSAverageGrouped(Period oPeriod,
														  FactorType[] aTypes)
		{
			QQSAverageValues oReturn = null;
			// Returns null for a null period or an empty type array.
			if(oPeriod != null && aTypes != null && aTypes.Length > 0)
			{
				int iQN = 0,
					iQL = 0,
					iSY = 0,
					iAVERAGE = 0,
					iQQ = 0;

				oReturn = new QQSAverageValues();
				QQSAverageValues oTypeVal = null;
				foreach(FactorType eType in aTypes)
				{
					// UNKNOWN entries in aTypes are skipped.
					if(eType != FactorType.UNKNOWN)
					{
						// Durchschnitt des Typs ermitteln
						oTypeVal = CalcQQSAverage(oPeriod, eType);
						if(oTypeVal != null)
						{
							// sollte nur auftreten, wenn es an der QQS-Definiton fehlt; es soll dann nicht
							// gezählt werden
							if(oTypeVal.QnAverage != DH.INVALID_DOUBLE)
							{
								oReturn.QnAverage += oTypeVal.QnAverage;
								iQN++;
							}

							if(oTypeVal.QlAverage != DH.INVALID_DOUBLE)
							{
								oReturn.QlAverage += oTypeVal.QlAverage;
								iQL++;
							}

							if(oTypeVal.SyAverage != DH.INVALID_DOUBLE)
							{
								oReturn.SyAverage += oTypeVal.SyAverage;
								iSY++;
							}

							if(oTypeVal.QQSAverage != DH.INVALID_DOUBLE)
							{
								oReturn.QQSAverage += oTypeVal.QQSAverage;
								iAVERAGE++;
							}

							if(oTypeVal.QQAverage != DH.INVALID_DOUBLE)
							{
								oReturn.QQAverage += oTypeVal.QQAverage;
								iQQ++;
							}
						}
					}
				}
				// über die Typen summieren: allgemein zuvor summiert bzw. ggf. nicht definierte Elemente
				// außer acht gelassen
				if(iQN > 0)
				{
					// Each component divides by its own count, so components can average over
					// different numbers of types.
					oReturn.QnAverage = oReturn.QnAverage / iQN;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QnAverage = DH.INVALID_DOUBLE;
				}

				if(iQL > 0)
				{
					oReturn.QlAverage = oReturn.QlAverage / iQL;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QlAverage = DH.INVALID_DOUBLE;
				}

				if(iSY > 0)
				{
					oReturn.SyAverage = oReturn.SyAverage / iSY;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.SyAverage = DH.INVALID_DOUBLE;
				}

				if(iAVERAGE > 0)
				{
					oReturn.QQSAverage = oReturn.QQSAverage / iAVERAGE;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QQSAverage = DH.INVALID_DOUBLE;
				}

				if(iQQ > 0)
				{
					oReturn.QQAverage = oReturn.QQAverage / iQQ;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QQAverage = DH.INVALID_DOUBLE;
				}
			}
			return oReturn;
		}

		protected QQSAverageValues _CalcQQSAverageUngrouped(Period oPeriod,
															FactorType[] aTypes)
		{
			QQSAverageValues oReturn = null;
			if(oPeriod != null && aTypes != null && aTypes.Length > 0)
			{
				int iQN = 0,
					iQL = 0,
					iSY = 0,
					iAVERAGE = 0,
					iQQ = 0;

				oReturn = new QQSAverageValues();
				// The period's extensions are filtered to the requested types with an exact Type
				// match, so each factor is counted at most once however often its type appears in
				// aTypes.
				FactorExtensionList aFactorExtensions = this.FactorExtensionsForPeriod(oPeriod);
				if(aFactorExtensions != null && aFactorExtensions.Count > 0)
				{
					QQSRecord oFactorQQS = null;
					bool bGoOn = false;
					foreach(FactorExtension oFactorExtension in aFactorExtensions)
					{
						bGoOn = false;
						// es wird nur für die angeforderten Types gemittelt;
						foreach(FactorType eType in aTypes)
						{
							if(oFactorExtension.ParentFactor.Type == eType)
							{
								bGoOn = true;
								break;
							}
						}
						if(bGoOn)
						{
							oFactorQQS = oFactorExtension.QQS;
							if(oFactorQQS != null)
							{
								// nur Belegtes für Belegung zählen
								if(oFactorQQS.QuantityUsed && oFactorQQS.QuantityAsIs != DH.INVALID_INT)
								{
									oReturn.QnAverage += oFactorQQS.QuantityAsIs;
									iQN++;
								}

								if(oFactorQQS.QualityUsed && oFactorQQS.QualityAsIs != DH.INVALID_INT)
								{
									oReturn.QlAverage += oFactorQQS.QualityAsIs;
									iQL++;
								}

								if(oFactorQQS.SystematicsUsed && oFactorQQS.SystematicsAsIs != DH.INVALID_INT)
								{
									oReturn.SyAverage += oFactorQQS.SystematicsAsIs;
									iSY++;
								}

								// Durchschnitt:
								double dAverage = oFactorQQS.AverageAsIs(false);
								if(dAverage != DH.INVALID_DOUBLE)
								{
									oReturn.QQSAverage += dAverage;
									iAVERAGE++;

									// The QQ value is only summed when the overall average exists,
									// so iQQ never exceeds iAVERAGE.
									double dQQ = oFactorQQS.AverageAsIs(true);
									if(dQQ != DH.INVALID_DOUBLE)
									{
										oReturn.QQAverage += dQQ;
										iQQ++;
									}
								}
							}
						}
					}
				}
				if(iQN > 0)
				{
					oReturn.QnAverage = oReturn.QnAverage / iQN;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QnAverage = DH.INVALID_DOUBLE;
				}

				if(iQL > 0)
				{
					oReturn.QlAverage = oReturn.QlAverage / iQL;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QlAverage = DH.INVALID_DOUBLE;
				}

				if(iSY > 0)
				{
					oReturn.SyAverage = oReturn.SyAverage / iSY;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.SyAverage = DH.INVALID_DOUBLE;
				}

				if(iAVERAGE > 0)
				{
					oReturn.QQSAverage = oReturn.QQSAverage / iAVERAGE;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QQSAverage = DH.INVALID_DOUBLE;
				}

				if(iQQ > 0)
				{
					oReturn.QQAverage = oReturn.QQAverage / iQQ;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QQAverage = DH.INVALID_DOUBLE;
				}
			}
			return oReturn;
		}

		/// <summary>Analyse-Average-Berechnung für den angeforderten Typ
		/// </summary>
		/// <param name="oPeriod"></param>
		/// <param name="eFactorType"></param>
		/// <returns></returns>
		public QQSAverageValues CalcQQSAverage(Period oPeriod,
											   FactorType eFactorType)
		{
			// Uses the same accumulation as the ungrouped version for one exact type; a type with
			// no rated values in the period yields an object whose five values are all
			// DH.INVALID_DOUBLE rather than null.
			QQSAverageValues oReturn = null;
			if(oPeriod != null)
			{
				int iQN = 0,
					iQL = 0,
					iSY = 0,
					iAVERAGE = 0,
					iQQ = 0;

				oReturn = new QQSAverageValues();
				FactorExtensionList aFactorExtensions = this.FactorExtensionsForPeriod(oPeriod);
				if(aFactorExtensions != null && aFactorExtensions.Count > 0)
				{
					QQSRecord oFactorQQS = null;
					foreach(FactorExtension oFactorExtension in aFactorExtensions)
					{
						if(oFactorExtension.ParentFactor.Type == eFactorType)
						{
							oFactorQQS = oFactorExtension.QQS;
							if(oFactorQQS != null)
							{
								// nur Belegtes für Belegung zählen
								if(oFactorQQS.QuantityUsed && oFactorQQS.QuantityAsIs != DH.INVALID_INT)
								{
									oReturn.QnAverage += oFactorQQS.QuantityAsIs;
									iQN++;
								}

								if(oFactorQQS.QualityUsed && oFactorQQS.QualityAsIs != DH.INVALID_INT)
								{
									oReturn.QlAverage += oFactorQQS.QualityAsIs;
									iQL++;
								}

								if(oFactorQQS.SystematicsUsed && oFactorQQS.SystematicsAsIs != DH.INVALID_INT)
								{
									oReturn.SyAverage += oFactorQQS.SystematicsAsIs;
									iSY++;
								}

								// Durchschnitt:
								double dAverage = oFactorQQS.AverageAsIs(false);
								if(dAverage != DH.INVALID_DOUBLE)
								{
									oReturn.QQSAverage += dAverage;
									iAVERAGE++;

									double dQQ = oFactorQQS.AverageAsIs(true);
									if(dQQ != DH.INVALID_DOUBLE)
									{
										oReturn.QQAverage += dQQ;
										iQQ++;
									}
								}
							}
						}
					}
				}
				if(iQN > 0)
				{
					oReturn.QnAverage = oReturn.QnAverage / iQN;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QnAverage = DH.INVALID_DOUBLE;
				}

				if(iQL > 0)
				{
					oReturn.QlAverage = oReturn.QlAverage / iQL;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QlAverage = DH.INVALID_DOUBLE;
				}

				if(iSY > 0)
				{
					oReturn.SyAverage = oReturn.SyAverage / iSY;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.SyAverage = DH.INVALID_DOUBLE;
				}

				if(iAVERAGE > 0)
				{
					oReturn.QQSAverage = oReturn.QQSAverage / iAVERAGE;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QQSAverage = DH.INVALID_DOUBLE;
				}

				if(iQQ > 0)
				{
					oReturn.QQAverage = oReturn.QQAverage / iQQ;
				}
				else
				{
					// ohne bewertete Elemente kann kein Durchschnittswert errechnet werden
					oReturn.QQAverage = DH.INVALID_DOUBLE;
				}
			}
			return oReturn;
		}

		#endregion
		#endregion

		#region Perioden-Status-Methoden
        
        /// <summary>Die letzte angelegte Periode liefern bzw. null
        /// </summary>
        public Period LastPeriod
        {
            get
            {
                Period oReturn = null;
                // Returns null when the project has no periods.
                if (this.m_aPeriods != null && this.m_aPeriods.Count > 0)
                {
                    oReturn = this.m_aPeriods[this.m_aPeriods.Count - 1] as Period;
                }
                return oReturn;
            }
        }

		/// <summary> Alle Planungsperioden in der anforderten Reihenfolge bzw. Maximalzahl vom übergebenen Punkt
		/// aus liefern; null, wenn nichts gefunden wurde bzw. zu holen ist.
		/// </summary>
		public PeriodList PeriodRange(Period oStartPeriod, int iMaxNumber = -1, bool bLaterPeriods = true)
		{
			PeriodList aReturn = null;
			if (this.Periods != null && this.Periods.Count > 0)
			{
				// Returns null when there are no periods, or when the start period is null and
				// iMaxNumber is not positive; a start period not in the list yields an empty list.
				if (oStartPeriod != null || iMaxNumber > 0)
				{
					int iStartIdx = -1;
					int iEndIdx = -1;
					aReturn = new PeriodList();
					if (oStartPeriod == null)
					{
						// alles holen
						if (bLaterPeriods)
						{
							// Without a start period, iStartIdx holds the count: later takes the
							// last iMaxNumber periods, earlier the first ones; e.g. 5 periods and
							// iMaxNumber 2 give indices 3 and 4, or 0 and 1.
							iStartIdx = Math.Min(iMaxNumber, this.Periods.Count);
							iEndIdx = this.Periods.Count - iStartIdx;
							for (int i = iEndIdx; i < this.Periods.Count; i++)
							{
								aReturn.Add(this.Periods[i]);
							}
						}
						else
						{
							iStartIdx = Math.Min(iMaxNumber, this.Periods.Count);
							iEndIdx = 0;
							for (int i = iEndIdx; i < iStartIdx; i++)
							{
								aReturn.Add(this.Periods[i]);
							}
						}
					}
					else
					{
						int iIdxRef = this.Periods.IndexOf(oStartPeriod);
						if (iIdxRef >= 0)
						{
							// With a start period, a non-positive iMaxNumber means no limit.
							if (iMaxNumber <= 0)
							{
								iMaxNumber = this.Periods.Count;
							}
							if (bLaterPeriods)
							{
								// Counts forward including the start and clamps to the last index,
								// e.g. start index 1, iMaxNumber 3, 5 periods give indices 1 to 3.
								int iMax = iIdxRef + iMaxNumber - 1;
								if (iMax > this.Periods.Count - 1)
								{
									iMax = this.Periods.Count - 1;
								}
								for (int i = iIdxRef; i <= iMax; i++)
								{
									aReturn.Add(this.Periods[i]);
								}
							}
							else
							{
								// Counts backwards including the start and clamps at 0, e.g. start
								// index 1 and iMaxNumber 3 give indices 0 and 1.
								iStartIdx = iIdxRef - iMaxNumber + 1;
								if (iStartIdx < 0)
								{
									iStartIdx = 0;
								}
								for (int i = iStartIdx; i <= iIdxRef; i++)
								{
									aReturn.Add(this.Periods[i]);
								}
							}
						}
					}
				}
			}
			return aReturn;
		}
        /// <summary> Alle Planungsperioden zwischen den übergebenen IDs
        /// (Beginn- und EndID) liefern
        /// </summary>
        public PeriodList PeriodRange(string sStartID, string sEndID = null)
        {
            PeriodList aReturn = null;
            if (this.Periods != null && this.Periods.Count > 0)
            {
                // Returns null when there are no periods or both IDs are empty.
                if (!String.IsNullOrEmpty(sStartID) || !String.IsNullOrEmpty(sEndID))
                {
                    aReturn = new PeriodList();
                    int iStartIdx = -1;
                    int iEndIdx = -1;
                    Period oStart = this.Periods.FindByID(sStartID);
                    Period oEnd = this.Periods.FindByID(sEndID);
                    if (oStart != null)
                    {
                        iStartIdx = this.Periods.IndexOf(oStart);
                    }
                    if (oEnd != null)
                    {
                        iEndIdx = this.Periods.IndexOf(oEnd);
                    }
                    // A start ID with no period found falls back to the first index, an end ID
                    // with none to the last; e.g. only the third period's ID as end gives the
                    // first three periods.
                    if (iStartIdx < 0)
                    {
                        iStartIdx = 0;
                    }
                    if (iEndIdx < 0)
                    {
                        iEndIdx = this.Periods.Count - 1;
                    }
                    
                    // falls vorwärts/rückwärts doch vertauscht
                    if (iStartIdx > iEndIdx)
                    {
                        // Reversed IDs are swapped, so the result always runs from the earlier to
                        // the later period.
                        int i = iStartIdx;
                        iStartIdx = iEndIdx;
                        iEndIdx = i;
                    }

                    // schauen, dass von StartIdx bis EndIdx neue PeriodenListe speziszieren
                    for (int i = iStartIdx; i <= iEndIdx; i++)
                    {
                        aReturn.Add(this.Periods[i]);
                    }
                }
            }
            return aReturn;
        }
		#endregion

		#region Kopierroutinen für Perioden-abhängige Daten in neue Periode

        /// <summary>Liefert die Periode vor der angegebenen Periode, die zum gegebenen Faktor KopierDaten, also mindestens
        /// einen QQS-Record oder Definition besitzt; wenn es schon vorhanden ist oder nichts gefunden wird, null
        /// </summary>
        /// <param name="oPeriod"></param>
        /// <param name="oFactor"></param>
        /// <returns></returns>
        public Period FindPeriodDependentDataToCopy(Factor oFactor, Period oPeriod)
        {
            Period oReturn = null;
            // Needs at least two periods and a target that is not the first; if the target already
            // has data for the factor the result is null.
            if (oFactor != null && Periods != null && Periods.Count > 1 && oPeriod != null)
            {
                int iIdx = this.Periods.IndexOf(oPeriod);
                if(iIdx > 0 && !_FactorHasPeriodDependentData(oFactor, oPeriod))
                {
                    // Searches backwards from the period just before the target and returns the
                    // nearest one with data: with data in P0 and P1 and target P3, the result is
                    // P1.
                    for (int i = iIdx - 1; i >= 0; i--)
                    {
                        if (_FactorHasPeriodDependentData(oFactor, (this.Periods[i] as Period)))
                        {
                            oReturn = this.Periods[i] as Period;
                            break;
                        }
                    }                            
                }
            }            
            return oReturn;
        }

        /// <summary>Perioden-abhängige Daten von einer Peridoe in die andere übertragen
        /// </summary>
        public bool CopyPeriodDependentDataToPeriod(Factor oFactor, Period oPeriodFrom, Period oPeriodTo, bool bPeriodCopyMarker = false)
        {
            bool bIsCopied = false;
            // Returns true when anything was copied, the factor's extension, influences or both;
            // identical source and target periods copy nothing.
            if (oFactor != null && oPeriodFrom != null && oPeriodTo != null && (oPeriodFrom != oPeriodTo))
            {
                // Faktorreferenz
                FactorExtension oFac =
                    oFactor.ExtensionForPeriod(oPeriodFrom, true);
                if (oFac != null)
                {
                    // The copied extension gets its own ID from NewID.
                    oFac.CreatePeriodCopy(this.NewID(), oPeriodTo, bPeriodCopyMarker);
                    bIsCopied = true;
                }

                // Beeinflussungen
                InfluenceMatrix oMatrixFrom = this.InfluencesForPeriod(oPeriodFrom);
                InfluenceMatrix oMatrixTo = this.InfluencesForPeriod(oPeriodTo);
                // Influences are copied only when both periods already have a matrix; none is
                // created here.
                if (oMatrixFrom != null && oMatrixTo != null)
                {
                    // Liste der Beziehungen zu oFactor holen
                    ArrayList aLst = oMatrixFrom.InfluencesOfFactor(oFactor, false, false, true);
                    if (aLst != null && aLst.Count > 0)
                    {
                        bool isExtensionPresent = false;

                        foreach (Influence poInfluence in aLst)
                        {

                            // Mind. eine der Faktoren der jeweiligen Beeinflussungen muss in der Folgeperiode vorhanden sein.
                            // also bei oFactor als From oder To, muss der andere vorhanden sein. Falls nicht wird
                            // auch nicht die Beeinflussung selbst mit kopiert, da sie nutzlos wäre.

                            if (oFactor == poInfluence.FactorFrom)
                                isExtensionPresent = (poInfluence.FactorTo.ExtensionForPeriod(oPeriodTo, true) != null);
                            else if (oFactor == poInfluence.FactorTo)
                                isExtensionPresent = (poInfluence.FactorFrom.ExtensionForPeriod(oPeriodTo, true) != null);
                            else
                                // Sollte nie passieren.
                                isExtensionPresent = false;

                            // An influence is copied only when the target matrix has none for the
                            // same factor pair and the other factor of the pair has an extension
                            // in the target period.
                            if (oMatrixTo.GetInfluence(poInfluence.FactorFrom, poInfluence.FactorTo) == null & isExtensionPresent)
                            {
                                Influence oInf = oMatrixFrom.CreateInfluenceCopyToMatrix(poInfluence, oMatrixTo, bPeriodCopyMarker);
                                oMatrixTo.SetInfluence(oInf);
                                bIsCopied = true;
                            }
                        }
                    }
                }
            }
            return bIsCopied;
        }

        /// <summary>Prüfen, ob der angegebene Factor Daten besitzt, die von einer Periode abhängen
        /// </summary>
        /// <param name="oFactor"></param>
        /// <param name="oPeriod"></param>
        /// <returns></returns>
        protected bool _FactorHasPeriodDependentData(Factor oFactor, Period oPeriod)
        {
            bool bHasData = false;
            if (oFactor != null && oPeriod != null)
            {
                // Faktorreferenz?
                FactorExtension oFac =
                    oFactor.ExtensionForPeriod(oPeriod, true);
                if (oFac != null)
                {
                    // Data means an extension with a non-empty definition or a QQS record with at
                    // least one dimension in use, or otherwise at least one influence of the
                    // factor in the period's matrix.
                    if(!String.IsNullOrEmpty(oFac.Definition) || 
                        (oFac.QQS != null && (oFac.QQS.QualityUsed || oFac.QQS.QuantityUsed || oFac.QQS.SystematicsUsed)))
                    {
                        bHasData = true;
                    }
                }
                if (!bHasData)
                {
                    // Beeinflussungen
                    InfluenceMatrix oMatrix = this.InfluencesForPeriod(oPeriod);
                    if (oMatrix != null)
                    {
                        ArrayList aLst = oMatrix.InfluencesOfFactor(oFactor);
                        if (aLst != null && aLst.Count > 0)
                        {
                            bHasData = true;
                        }
                    }
                }
            }
            return bHasData;
        }

		/// <summary> Perioden-abhängige Daten von einer Periode in die nachfolgende Periode kopieren, also
        /// Periodendaten, QQS-Bewertungen, Indikatoren, Beeinflussungen etc.
		/// </summary>
		protected void _CopyPeriodDependentData(Period oFromPeriod, Period oToPeriod, bool bCopyMarker)
		{
			if(oFromPeriod != null && oToPeriod != null)
			{
                // Copies the period texts first, then the factor extensions, the indicator
                // extensions and finally the matrix.
                _CopyPeriodData(oFromPeriod, oToPeriod, bCopyMarker);
				_CopyFactorExtensions(oFromPeriod, oToPeriod, bCopyMarker);
 				_CopyIndicatorExtensions(oFromPeriod, oToPeriod, bCopyMarker);
                _CopyMatrix(oFromPeriod, oToPeriod, bCopyMarker);
            }
		}

        protected void _CopyPeriodData(Period oFromPeriod, Period oToPeriod, bool bCopyMarker)
        {
            if (oFromPeriod != null && oToPeriod != null)
            {
                // With bCopyMarker the prefix is Strings.S80013 formatted with the source period's
                // name; otherwise it is empty and texts are copied unchanged.
                string sMarkerPrefix = bCopyMarker ?
								  string.Format(Strings.S80013, oFromPeriod.Name) :
								  "";

                // Texts for which DH.SNE is false become null in the target rather than being
                // copied.
                oToPeriod.Imprint = DH.SNE(oFromPeriod.Imprint) ?
                                   oFromPeriod.Imprint.Prepend(sMarkerPrefix) : null;
				oToPeriod.SystemBoundaries = DH.SNE(oFromPeriod.SystemBoundaries) ?
											 oFromPeriod.SystemBoundaries.Prepend(sMarkerPrefix) : null;
				oToPeriod.CommercialEnvmt = DH.SNE(oFromPeriod.CommercialEnvmt) ?
											oFromPeriod.CommercialEnvmt.Prepend(sMarkerPrefix) : null;
				oToPeriod.Vision = DH.SNE(oFromPeriod.Vision) ?
								   oFromPeriod.Vision.Prepend(sMarkerPrefix) : null;
				oToPeriod.CommercialStrategy = DH.SNE(oFromPeriod.CommercialStrategy) ?
											   oFromPeriod.CommercialStrategy.Prepend(sMarkerPrefix) : null;
				// Each collection is rebuilt line by line with the prefix on every line; a null or
				// empty source collection leaves the target's collection as it was.
				if(oFromPeriod.AnswersStep1Part1 != null && oFromPeriod.AnswersStep1Part1.Count > 0)
				{
					oToPeriod.AnswersStep1Part1 = new StringCollection();
					foreach(string sLine in oFromPeriod.AnswersStep1Part1)
					{
						oToPeriod.AnswersStep1Part1.Add(sMarkerPrefix + sLine);
					}
				}
				if(oFromPeriod.AnswersStep1Part2 != null && oFromPeriod.AnswersStep1Part2.Count > 0)
				{
					oToPeriod.AnswersStep1Part2 = new StringCollection();
					foreach(string sLine in oFromPeriod.AnswersStep1Part2)
					{
						oToPeriod.AnswersStep1Part2.Add(sMarkerPrefix + sLine);
					}
				}
				if(oFromPeriod.AnswersStep2Part1 != null && oFromPeriod.AnswersStep2Part1.Count > 0)
				{
					oToPeriod.AnswersStep2Part1 = new StringCollection();
					foreach(string sLine in oFromPeriod.AnswersStep2Part1)
					{
						oToPeriod.AnswersStep2Part1.Add(sMarkerPrefix + sLine);
					}
				}
				if(oFromPeriod.AnswersStep2Part2 != null && oFromPeriod.AnswersStep2Part2.Count > 0)
				{
					oToPeriod.AnswersStep2Part2 = new StringCollection();
					foreach(string sLine in oFromPeriod.AnswersStep2Part2)
					{
						oToPeriod.AnswersStep2Part2.Add(sMarkerPrefix + sLine);
					}
				}
				if(oFromPeriod.AnswersStep3Part1 != null && oFromPeriod.AnswersStep3Part1.Count > 0)
				{
					oToPeriod.AnswersStep3Part1 = new StringCollection();
					foreach(string sLine in oFromPeriod.AnswersStep3Part1)
					{
						oToPeriod.AnswersStep3Part1.Add(sMarkerPrefix + sLine);
					}
				}
				if(oFromPeriod.AnswersStep3Part2 != null && oFromPeriod.AnswersStep3Part2.Count > 0)
				{
					oToPeriod.AnswersStep3Part2 = new StringCollection();
					foreach(string sLine in oFromPeriod.AnswersStep3Part2)
					{
						oToPeriod.AnswersStep3Part2.Add(sMarkerPrefix + sLine);
					}
				}
				if(oFromPeriod.AnswersRuleDeviations != null && oFromPeriod.AnswersRuleDeviations.Count > 0)
				{
					oToPeriod.AnswersRuleDeviations = new FStringCollection();
					foreach(FString sLine in oFromPeriod.AnswersRuleDeviations)
					{
						// Rule deviation lines are FStrings and receive the prefix through
						// Prepend.
						oToPeriod.AnswersRuleDeviations.Add(sLine.Prepend(sMarkerPrefix));
					}
				}
				// BankComments aber nicht reinnehmen, da sonst diese Fragen sofort abgehakt werden
				// müssen!!!!

                oToPeriod.ContentsInternal = oFromPeriod.ContentsInternal;
                // The Contents settings are taken over as they are, without any marker.
                oToPeriod.ContentsExternal = oFromPeriod.ContentsExternal;
                oToPeriod.ContentsBTBKMU = oFromPeriod.ContentsBTBKMU;
                oToPeriod.ContentsBTBBank = oFromPeriod.ContentsBTBBank;
                oToPeriod.ContentsBTBAll = oFromPeriod.ContentsBTBAll;
            }
        }

		protected void _CopyFactorExtensions(Period oFromPeriod, Period oToPeriod, bool bCopyMarker)
		{
			// Every factor extension of the source period is copied, each with its own new ID.
			FactorExtensionList aFactorExtensions = this.FactorExtensionsForPeriod(oFromPeriod);
			if(aFactorExtensions != null && aFactorExtensions.Count > 0)
			{
				foreach(FactorExtension oExtension in aFactorExtensions)
				{
					oExtension.CreatePeriodCopy(this.NewID(), oToPeriod, bCopyMarker);
				}
			}
		}

		protected void _CopyIndicatorExtensions(Period oFromPeriod, Period oToPeriod, bool bCopyMarker)
		{
			// Every indicator extension of the source period is copied, each with its own new ID.
			IndicatorExtensionList aIndicatorExtensions = this.IndicatorExtensionsForPeriod(oFromPeriod);
			if(aIndicatorExtensions != null && aIndicatorExtensions.Count > 0)
			{
				foreach(IndicatorExtension oExtension in aIndicatorExtensions)
				{
					oExtension.CreatePeriodCopy(this.NewID(), oToPeriod, bCopyMarker);
				}
			}
		}

		protected void _CopyMatrix(Period oFromPeriod, Period oToPeriod, bool bCopyMarker)
        {
            // Only the matrix that InfluencesForPeriod finds is copied; a source period without a
            // matrix leaves the target without one.
            InfluenceMatrix oMatrix = this.InfluencesForPeriod(oFromPeriod);
            if (oMatrix != null)
            {
                oMatrix.CreatePeriodCopy(this.NewID(), oToPeriod, bCopyMarker);
            }
        }

		#endregion

		#endregion
    }
}
