// Replacement for the missing command ids and German/English command sets of the Word export: written from this project's callers.
using System.Collections.Generic;

namespace CYNOVIO.IMEX.Word
{
	/// <summary>
	/// Command ids. Each value is the key of the id in the command sets; nnMonths is a unit text, not a command.
	/// </summary>
	internal static class id
	{
		/// <summary>
		/// This value is not an id key in either table below, so passing it to the indexer,
		/// EquivalentsOf or EqualsOneOf throws KeyNotFoundException; it can only serve as literal
		/// text.
		/// </summary>
		public const string nnMonths = "Monate";
		/// <summary>
		/// Each value is used as a dictionary key with the default ordinal, case sensitive
		/// comparer, so it must match the left side of an entry in both the German and the English
		/// table character for character. A constant added here without entries in both tables
		/// throws KeyNotFoundException the first time it is looked up in the language that lacks
		/// it. Only the six ids on this first line carry words of both languages in each table.
		/// </summary>
		public const string Variable = "Variable", System = "System", Project = "Project", Period = "Period", Graphics = "Graphics", Table = "Table",
			Value = "Value", Set = "Set", Delete = "Delete", Debug = "Debug", Formatted = "Formatted", Date = "Date", Time = "Time";
		/// <summary>
		/// Both tables give the word "name" to ProjectName, PeriodName and ColumnName, so
		/// EqualsOneOf("name", …) is true for all three. The context a tag word is tested in has to
		/// decide which id it means, because the word alone cannot.
		/// </summary>
		public const string ProjectName = "ProjectName", CompanyName = "CompanyName", CreationDate = "CreationDate", Author = "Author",
			Consultant = "Consultant", SystemBoundaries = "SystemBoundaries", Vision = "Vision", Strategy = "Strategy", CommercialEnvmt = "CommercialEnvmt",
			PeriodDefinition = "PeriodDefinition", PeriodDuration = "PeriodDuration", StartFirstPeriod = "StartFirstPeriod",
			MaxDelayShortterm = "MaxDelayShortterm", MaxDelayMidterm = "MaxDelayMidterm", Priority = "Priority", Comment = "Comment";
		/// <summary>
		/// In German, InterpretationTimelineFactor and TimeSeriesFactor both map to
		/// zeitreihefaktor, and their Type and Types variants likewise, while English separates
		/// them as timelinefactor and timeseriesfactor. A German word is therefore ambiguous
		/// between these ids where the English one is not.
		/// </summary>
		public const string PeriodName = "PeriodName", StartDate = "StartDate", Duration = "Duration", Intro = "Intro", Title = "Title",
			Imprint = "Imprint", SummaryAll = "SummaryAll", Perspective = "Perspective",
			InterpretationQQSPortfolio = "InterpretationQQSPortfolio", InterpretationImpactNet = "InterpretationImpactNet",
			InterpretationPotentialChart = "InterpretationPotentialChart", InterpretationPotentialPortfolio = "InterpretationPotentialPortfolio",
			InterpretationProfileChartQn = "InterpretationProfileChartQn", InterpretationProfileChartQl = "InterpretationProfileChartQl",
			InterpretationProfileChartSy = "InterpretationProfileChartSy", InterpretationQQSBarChartHK = "InterpretationQQSBarChartHK",
			InterpretationQQSBarChartSK = "InterpretationQQSBarChartSK", InterpretationQQSBarChartBK = "InterpretationQQSBarChartBK",
			InterpretationQQSBarChartGP = "InterpretationQQSBarChartGP", InterpretationQQSBarChartGE = "InterpretationQQSBarChartGE",
			InterpretationSensitivityChart = "InterpretationSensitivityChart", IntroductionHK = "IntroductionHK", IntroductionSK = "IntroductionSK",
			IntroductionBK = "IntroductionBK", IntroductionGP = "IntroductionGP", IntroductionGE = "IntroductionGE", Deviation = "Deviation",
			Number = "Number", InterpretationTimelineFactor = "InterpretationTimelineFactor",
			InterpretationTimelineFactorType = "InterpretationTimelineFactorType", InterpretationTimelineFactorTypes = "InterpretationTimelineFactorTypes",
			Average = "Average", GroupTypes = "GroupTypes";
		/// <summary>
		/// The group abbreviations hk, sk, bk, gp, ge, ik and gx are identical in both tables, so
		/// they match whichever language set is active. The other words in this group differ by
		/// language, e.g. ja matches Yes only in the German set and yes only in the English set.
		/// </summary>
		public const string Yes = "Yes", No = "No", Only = "Only", All = "All", Last = "Last", Current = "Current", Flexible = "Flexible",
			Quantity = "Quantity", Quality = "Quality", Systematics = "Systematics", QQSMean = "QQSMean", QQMean = "QQMean", None = "None",
			HK = "HK", SK = "SK", BK = "BK", GP = "GP", GE = "GE", IK = "IK", GX = "GX";
		/// <summary>
		/// For the German table names with an umlaut or ß, the ASCII form comes first and the
		/// special spelling second (massnahmenliste, maßnahmenliste; einflussstaerke,
		/// einflussstärke). The indexer therefore returns the ASCII form. einflussstaerke and
		/// influencestrength also belong to InfluenceStrength, so the same word names the table and
		/// the parameter.
		/// </summary>
		public const string FactorList = "FactorList", IndicatorList = "IndicatorList", ActionList = "ActionList",
			InfluenceStrengthTable = "InfluenceStrengthTable", InfluenceDelayTable = "InfluenceDelayTable", ProcessDocuTable = "ProcessDocuTable",
			PeriodCount = "PeriodCount", FactorType = "FactorType", Factor = "Factor", Inactives = "Inactives",
			Columns = "Columns", Columns2 = "Columns2", Columns3 = "Columns3";
		/// <summary>
		/// The quantity, quality and systematics columns start with qn, ql or sy in both languages,
		/// followed by a suffix such as ist or asis, giving qnist or qnasis. Some column words
		/// coincide with words of other ids: start with StartDate, dauer or duration with Duration,
		/// faktor or factor with Factor, and datum or date with Date.
		/// </summary>
		public const string ColumnID = "ColumnID", ColumnName = "ColumnName", ColumnDef = "ColumnDef", ColumnIntpn = "ColumnIntpn",
			ColumnIntpnTimeline = "ColumnIntpnTimeline", ColumnSource = "ColumnSource", ColumnUnit = "ColumnUnit", ColumnFactor = "ColumnFactor",
			ColumnActive = "ColumnActive", ColumnQnQsn = "ColumnQnQsn", ColumnQnAsIs = "ColumnQnAsIs", ColumnQnToBe = "ColumnQnToBe",
			ColumnQnJstfn = "ColumnQnJstfn", ColumnQnRating = "ColumnQnRating", ColumnQnGoal = "ColumnQnGoal", ColumnQnVotes = "ColumnQnVotes",
			ColumnQlQsn = "ColumnQlQsn", ColumnQlAsIs = "ColumnQlAsIs", ColumnQlToBe = "ColumnQlToBe", ColumnQlJstfn = "ColumnQlJstfn",
			ColumnQlRating = "ColumnQlRating", ColumnQlGoal = "ColumnQlGoal", ColumnQlVotes = "ColumnQlVotes", ColumnSyQsn = "ColumnSyQsn",
			ColumnSyAsIs = "ColumnSyAsIs", ColumnSyToBe = "ColumnSyToBe", ColumnSyJstfn = "ColumnSyJstfn", ColumnSyRating = "ColumnSyRating",
			ColumnSyGoal = "ColumnSyGoal", ColumnSyVotes = "ColumnSyVotes", ColumnQQSMeanValue = "ColumnQQSMeanValue",
			ColumnQQMeanValue = "ColumnQQMeanValue", ColumnGesIntpn = "ColumnGesIntpn", ColumnActiveSum = "ColumnActiveSum",
			ColumnPassiveSum = "ColumnPassiveSum", ColumnRelativeInfluence = "ColumnRelativeInfluence", ColumnControllability = "ColumnControllability",
			ColumnGoodFrom = "ColumnGoodFrom", ColumnGoodTo = "ColumnGoodTo", ColumnAverageFrom = "ColumnAverageFrom", ColumnAverageTo = "ColumnAverageTo",
			ColumnAsIs = "ColumnAsIs", ColumnToBe = "ColumnToBe", ColumnGoal = "ColumnGoal", ColumnRating = "ColumnRating",
			ColumnResult = "ColumnResult", ColumnApproach = "ColumnApproach", ColumnDuration = "ColumnDuration", ColumnStart = "ColumnStart",
			ColumnEffect = "ColumnEffect", ColumnResources = "ColumnResources", ColumnResourcesExt = "ColumnResourcesExt", ColumnStatus = "ColumnStatus",
			ColumnEffort = "ColumnEffort", ColumnBenefit = "ColumnBenefit", ColumnArchived = "ColumnArchived", ColumnChallenge = "ColumnChallenge",
			ColumnCommissionedBy = "ColumnCommissionedBy", ColumnProjectLeader = "ColumnProjectLeader", ColumnDueDates = "ColumnDueDates",
			ColumnReviewPos = "ColumnReviewPos", ColumnReviewNeg = "ColumnReviewNeg", ColumnLessonsLearned = "ColumnLessonsLearned",
			ColumnRework = "ColumnRework", ColumnRemarks = "ColumnRemarks", ColumnFactors = "ColumnFactors";
		// columns of the process documentation (sessions) and its participants
		public const string ColumnDate = "ColumnDate", ColumnTopic = "ColumnTopic", ColumnLocation = "ColumnLocation",
			ColumnFromUntil = "ColumnFromUntil", ColumnRole = "ColumnRole", ColumnOU = "ColumnOU", ColumnFunction = "ColumnFunction",
			ColumnDelegateFor = "ColumnDelegateFor";
		/// <summary>
		/// qqsportfolio is the same word in both tables, so a tag naming it matches in either
		/// language. The other chart words differ by language, e.g. qqsbalken against qqsbar and
		/// wirkungsnetz against impactnet.
		/// </summary>
		public const string QQSPortfolioChart = "QQSPortfolioChart", QQSBarChart = "QQSBarChart", QQSProfileChart = "QQSProfileChart",
			PotentialChart = "PotentialChart", PotentialPortfolioChart = "PotentialPortfolioChart", ImpactNet = "ImpactNet",
			TimeSeriesFactor = "TimeSeriesFactor", TimeSeriesFactorType = "TimeSeriesFactorType", TimeSeriesFactorTypes = "TimeSeriesFactorTypes",
			SensitivityChart = "SensitivityChart";
		/// <summary>
		/// Dpi, Zoom, QQSDimension and the four axis limits xmin, xmax, ymin and ymax use the same
		/// word in both languages. MPoints is messpunkte in German and markers in English, so its
		/// English word does not follow the id name.
		/// </summary>
		public const string LabelMode = "LabelMode", LegendMode = "LegendMode", QQSDimension = "QQSDimension", DiameterDimension = "DiameterDimension",
			Alignment = "Alignment", LegendBoxPosition = "LegendBoxPosition", ValueRange = "ValueRange", ShowValueRanges = "ShowValueRanges",
			PeriodFrom = "PeriodFrom", PeriodTo = "PeriodTo", PreviousPeriod = "PreviousPeriod", InfluenceStrength = "InfluenceStrength",
			Delay = "Delay", Dpi = "Dpi", Zoom = "Zoom", Hatching = "Hatching", BGColours = "BGColours", MPoints = "MPoints",
			XMin = "XMin", XMax = "XMax", YMin = "YMin", YMax = "YMax";
		/// <summary>
		/// Normal is normal in both tables. UserDefined is benutzer or user rather than its full id
		/// name, so only these short words match it.
		/// </summary>
		public const string Short = "Short", Full = "Full", ShortWithValue = "ShortWithValue", FullWithValue = "FullWithValue",
			Automatic = "Automatic", Center = "Center", Top = "Top", Bottom = "Bottom", Left = "Left", Right = "Right", TopLeft = "TopLeft",
			TopRight = "TopRight", BottomLeft = "BottomLeft", BottomRight = "BottomRight", Normal = "Normal", Normalized = "Normalized",
			NormalizedZoom = "NormalizedZoom", UserDefined = "UserDefined";
	}

	/// <summary>
	/// The words of one template language. Words are lower case without '-' and '_' (parameters are normalised
	/// that way); the first word of an id is its primary word, further ones (after ',') are accepted too.
	/// The six prefixes are accepted in both languages, so a tag can switch the language.
	/// </summary>
	internal abstract class CommandSet
	{
		/// <summary>
		/// Maps each id to its accepted words in table order, with the primary word at index 0.
		/// Only the constructor fills it. EquivalentsOf hands out the stored list itself, so a
		/// caller that adds or removes words changes this set for every later lookup.
		/// </summary>
		private readonly Dictionary<string, List<string>> m_aWords = new Dictionary<string, List<string>>();

		/// <summary>
		/// Parses a table of entries of the form Id=word1,word2. Example: Delete=loeschen,löschen
		/// becomes key Delete with the list [loeschen, löschen], whose primary word is loeschen. An
		/// entry without '=' makes a[1] throw IndexOutOfRangeException. A repeated id replaces the
		/// earlier list without error, because the indexer assignment overwrites instead of adding.
		/// </summary>
		protected CommandSet(string sTable)
		{
			// Splitting on spaces, tabs, CR and LF makes the line breaks and indentation of the
			// verbatim string irrelevant, whatever the file's line endings are. RemoveEmptyEntries
			// drops the empty pieces from the leading newline and from runs of separators. As a
			// result no word can contain whitespace.
			foreach (string sEntry in sTable.Split(new char[] { ' ', '\t', '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries))
			{
				// Only a[0] and a[1] are used, so any text after a second '=' is ignored.
				string[] a = sEntry.Split('=');
				// Words are neither trimmed nor lower-cased here, so the table itself must hold
				// them in the normalised form that EqualsOneOf compares against.
				m_aWords[a[0]] = new List<string>(a[1].Split(','));
			}
		}

		/// <summary>Primary word of an id.</summary>
		public string this[string sId] => m_aWords[sId][0];

		/// <summary>
		/// Returns every accepted word of the id, primary first. An unknown id throws
		/// KeyNotFoundException rather than returning an empty list.
		/// </summary>
		public List<string> EquivalentsOf(string sId) => m_aWords[sId];

		/// <summary>
		/// List.Contains compares ordinally and case sensitively. With the German set,
		/// EqualsOneOf("löschen", id.Delete) is true, but "Löschen" is false unless the caller has
		/// normalised it first. A null value short-circuits before the lookup, so even an unknown
		/// id then gives false instead of throwing.
		/// </summary>
		public bool EqualsOneOf(string sValue, string sId) => sValue != null && m_aWords[sId].Contains(sValue);
	}

	/// <summary>
	/// German words are primary here, and for the six prefix ids the English word follows as an
	/// alternative. Where a German word has an umlaut or ß, the ASCII spelling comes first and the
	/// special spelling second, so the indexer yields the ASCII spelling. Examples are prioritaet,
	/// priorität and sensitivitaet, sensitivität.
	/// </summary>
	internal class CommandSet_de : CommandSet
	{
		/// <summary>
		/// The whole table is one verbatim string that the base constructor parses, and the line
		/// grouping carries no meaning. Every id that callers look up in the German set needs an
		/// entry here, because a missing one throws at lookup instead of falling back to the
		/// English word.
		/// </summary>
		public CommandSet_de() : base(@"
Variable=variablen,variables System=system,sys Project=projekt,project Period=periode,period Graphics=grafik,graphic Table=tabelle,table
Value=wert Set=setzen Delete=loeschen,löschen Debug=debug Formatted=formatiert Date=datum Time=zeit
ProjectName=name CompanyName=firma CreationDate=erstellt Author=autor Consultant=berater SystemBoundaries=systemgrenzen Vision=vision
Strategy=strategie CommercialEnvmt=umfeld PeriodDefinition=periodendefinition PeriodDuration=periodendauer StartFirstPeriod=startersteperiode
MaxDelayShortterm=maxkurzfristig MaxDelayMidterm=maxmittelfristig Priority=prioritaet,priorität Comment=kommentar
PeriodName=name StartDate=start Duration=dauer Intro=einleitung Title=titel Imprint=impressum SummaryAll=zusammenfassung Perspective=ausblick
InterpretationQQSPortfolio=interpretationqqsportfolio InterpretationImpactNet=interpretationwirkungsnetz
InterpretationPotentialChart=interpretationpotenzial InterpretationPotentialPortfolio=interpretationpotenzialportfolio
InterpretationProfileChartQn=interpretationprofilqn InterpretationProfileChartQl=interpretationprofilql InterpretationProfileChartSy=interpretationprofilsy
InterpretationQQSBarChartHK=interpretationbalkenhk InterpretationQQSBarChartSK=interpretationbalkensk InterpretationQQSBarChartBK=interpretationbalkenbk
InterpretationQQSBarChartGP=interpretationbalkengp InterpretationQQSBarChartGE=interpretationbalkenge
InterpretationSensitivityChart=interpretationsensitivitaet,interpretationsensitivität
IntroductionHK=einleitunghk IntroductionSK=einleitungsk IntroductionBK=einleitungbk IntroductionGP=einleitunggp IntroductionGE=einleitungge
Deviation=abweichung Number=nummer InterpretationTimelineFactor=zeitreihefaktor InterpretationTimelineFactorType=zeitreihefaktortyp
InterpretationTimelineFactorTypes=zeitreihefaktortypen Average=mittelwert GroupTypes=gruppentypen
Yes=ja No=nein Only=nur All=alle Last=letzte Current=aktuelle Flexible=flexibel Quantity=quantitaet Quality=qualitaet Systematics=systematik
QQSMean=qqsmittel QQMean=qqmittel None=keine HK=hk SK=sk BK=bk GP=gp GE=ge IK=ik GX=gx
FactorList=faktorliste IndicatorList=indikatorliste ActionList=massnahmenliste,maßnahmenliste
InfluenceStrengthTable=einflussstaerke,einflussstärke InfluenceDelayTable=einflussverzoegerung,einflussverzögerung ProcessDocuTable=prozessdoku
PeriodCount=periodenanzahl FactorType=faktortyp Factor=faktor Inactives=inaktive Columns=spalten Columns2=spalten2 Columns3=spalten3
ColumnID=id ColumnName=name ColumnDef=definition ColumnIntpn=interpretation ColumnIntpnTimeline=zeitreiheinterpretation ColumnSource=quelle
ColumnUnit=einheit ColumnFactor=faktor ColumnActive=aktiv
ColumnQnQsn=qnfrage ColumnQnAsIs=qnist ColumnQnToBe=qnsoll ColumnQnJstfn=qnbegruendung ColumnQnRating=qnbewertung ColumnQnGoal=qnziel ColumnQnVotes=qnstimmen
ColumnQlQsn=qlfrage ColumnQlAsIs=qlist ColumnQlToBe=qlsoll ColumnQlJstfn=qlbegruendung ColumnQlRating=qlbewertung ColumnQlGoal=qlziel ColumnQlVotes=qlstimmen
ColumnSyQsn=syfrage ColumnSyAsIs=syist ColumnSyToBe=sysoll ColumnSyJstfn=sybegruendung ColumnSyRating=sybewertung ColumnSyGoal=syziel ColumnSyVotes=systimmen
ColumnQQSMeanValue=qqsmittelwert ColumnQQMeanValue=qqmittelwert ColumnGesIntpn=gesamtinterpretation ColumnActiveSum=aktivsumme
ColumnPassiveSum=passivsumme ColumnRelativeInfluence=relativereinfluss ColumnControllability=steuerbarkeit
ColumnGoodFrom=gutvon ColumnGoodTo=gutbis ColumnAverageFrom=mittelvon ColumnAverageTo=mittelbis ColumnAsIs=ist ColumnToBe=soll ColumnGoal=ziel
ColumnRating=bewertung ColumnResult=ergebnis ColumnApproach=vorgehen ColumnDuration=dauer ColumnStart=start ColumnEffect=wirkung
ColumnResources=ressourcen ColumnResourcesExt=externeressourcen ColumnStatus=status ColumnEffort=aufwand ColumnBenefit=nutzen
ColumnArchived=archiviert ColumnChallenge=herausforderung ColumnCommissionedBy=auftraggeber ColumnProjectLeader=projektleiter
ColumnDueDates=termine ColumnReviewPos=rueckblickpositiv ColumnReviewNeg=rueckblicknegativ ColumnLessonsLearned=erkenntnisse
ColumnRework=nacharbeit ColumnRemarks=bemerkungen ColumnFactors=faktoren
ColumnDate=datum ColumnTopic=thema ColumnLocation=ort ColumnFromUntil=vonbis ColumnRole=rolle ColumnOU=oe ColumnFunction=funktion
ColumnDelegateFor=vertretungfuer
QQSPortfolioChart=qqsportfolio QQSBarChart=qqsbalken QQSProfileChart=qqsprofil PotentialChart=potenzial PotentialPortfolioChart=potenzialportfolio
ImpactNet=wirkungsnetz TimeSeriesFactor=zeitreihefaktor TimeSeriesFactorType=zeitreihefaktortyp TimeSeriesFactorTypes=zeitreihefaktortypen
SensitivityChart=sensitivitaet,sensitivität
LabelMode=beschriftung LegendMode=legende QQSDimension=dimension DiameterDimension=durchmesser Alignment=ausrichtung
LegendBoxPosition=legendenposition ValueRange=wertebereich ShowValueRanges=wertebereicheanzeigen PeriodFrom=periodevon PeriodTo=periodebis
PreviousPeriod=vorperiode InfluenceStrength=einflussstaerke Delay=verzoegerung Dpi=dpi Zoom=zoom Hatching=schraffur
BGColours=hintergrundfarben MPoints=messpunkte XMin=xmin XMax=xmax YMin=ymin YMax=ymax
Short=kurz Full=voll ShortWithValue=kurzmitwert FullWithValue=vollmitwert Automatic=automatisch Center=mitte Top=oben Bottom=unten
Left=links Right=rechts TopLeft=obenlinks TopRight=obenrechts BottomLeft=untenlinks BottomRight=untenrechts Normal=normal
Normalized=normiert NormalizedZoom=normiertzoom UserDefined=benutzer")
		{
		}
	}

	/// <summary>
	/// English words are primary here and the German ones follow for the six prefixes, the reverse
	/// of CommandSet_de. A German prefix in an English template therefore still passes EqualsOneOf,
	/// while the indexer returns the English word. System's primary word is sys here but system in
	/// the German set.
	/// </summary>
	internal class CommandSet_en : CommandSet
	{
		/// <summary>
		/// Apart from the prefix line, each id here has exactly one word, with no spelling
		/// alternatives. Several words are the same as in German (name, id, status, start, vision,
		/// debug, definition, interpretation), so these read alike in either template language.
		/// </summary>
		public CommandSet_en() : base(@"
Variable=variables,variablen System=sys,system Project=project,projekt Period=period,periode Graphics=graphic,grafik Table=table,tabelle
Value=value Set=set Delete=delete Debug=debug Formatted=formatted Date=date Time=time
ProjectName=name CompanyName=company CreationDate=created Author=author Consultant=consultant SystemBoundaries=systemboundaries Vision=vision
Strategy=strategy CommercialEnvmt=environment PeriodDefinition=perioddefinition PeriodDuration=periodduration StartFirstPeriod=startfirstperiod
MaxDelayShortterm=maxshortterm MaxDelayMidterm=maxmidterm Priority=priority Comment=comment
PeriodName=name StartDate=start Duration=duration Intro=intro Title=title Imprint=imprint SummaryAll=summary Perspective=perspective
InterpretationQQSPortfolio=interpretationqqsportfolio InterpretationImpactNet=interpretationimpactnet
InterpretationPotentialChart=interpretationpotential InterpretationPotentialPortfolio=interpretationpotentialportfolio
InterpretationProfileChartQn=interpretationprofileqn InterpretationProfileChartQl=interpretationprofileql InterpretationProfileChartSy=interpretationprofilesy
InterpretationQQSBarChartHK=interpretationbarhk InterpretationQQSBarChartSK=interpretationbarsk InterpretationQQSBarChartBK=interpretationbarbk
InterpretationQQSBarChartGP=interpretationbargp InterpretationQQSBarChartGE=interpretationbarge InterpretationSensitivityChart=interpretationsensitivity
IntroductionHK=introductionhk IntroductionSK=introductionsk IntroductionBK=introductionbk IntroductionGP=introductiongp IntroductionGE=introductionge
Deviation=deviation Number=number InterpretationTimelineFactor=timelinefactor InterpretationTimelineFactorType=timelinefactortype
InterpretationTimelineFactorTypes=timelinefactortypes Average=average GroupTypes=grouptypes
Yes=yes No=no Only=only All=all Last=last Current=current Flexible=flexible Quantity=quantity Quality=quality Systematics=systematics
QQSMean=qqsmean QQMean=qqmean None=none HK=hk SK=sk BK=bk GP=gp GE=ge IK=ik GX=gx
FactorList=factorlist IndicatorList=indicatorlist ActionList=actionlist InfluenceStrengthTable=influencestrength
InfluenceDelayTable=influencedelay ProcessDocuTable=processdocu
PeriodCount=periodcount FactorType=factortype Factor=factor Inactives=inactives Columns=columns Columns2=columns2 Columns3=columns3
ColumnID=id ColumnName=name ColumnDef=definition ColumnIntpn=interpretation ColumnIntpnTimeline=timelineinterpretation ColumnSource=source
ColumnUnit=unit ColumnFactor=factor ColumnActive=active
ColumnQnQsn=qnquestion ColumnQnAsIs=qnasis ColumnQnToBe=qntobe ColumnQnJstfn=qnjustification ColumnQnRating=qnrating ColumnQnGoal=qngoal ColumnQnVotes=qnvotes
ColumnQlQsn=qlquestion ColumnQlAsIs=qlasis ColumnQlToBe=qltobe ColumnQlJstfn=qljustification ColumnQlRating=qlrating ColumnQlGoal=qlgoal ColumnQlVotes=qlvotes
ColumnSyQsn=syquestion ColumnSyAsIs=syasis ColumnSyToBe=sytobe ColumnSyJstfn=syjustification ColumnSyRating=syrating ColumnSyGoal=sygoal ColumnSyVotes=syvotes
ColumnQQSMeanValue=qqsmeanvalue ColumnQQMeanValue=qqmeanvalue ColumnGesIntpn=overallinterpretation ColumnActiveSum=activesum
ColumnPassiveSum=passivesum ColumnRelativeInfluence=relativeinfluence ColumnControllability=controllability
ColumnGoodFrom=goodfrom ColumnGoodTo=goodto ColumnAverageFrom=averagefrom ColumnAverageTo=averageto ColumnAsIs=asis ColumnToBe=tobe ColumnGoal=goal
ColumnRating=rating ColumnResult=result ColumnApproach=approach ColumnDuration=duration ColumnStart=start ColumnEffect=effect
ColumnResources=resources ColumnResourcesExt=externalresources ColumnStatus=status ColumnEffort=effort ColumnBenefit=benefit
ColumnArchived=archived ColumnChallenge=challenge ColumnCommissionedBy=commissionedby ColumnProjectLeader=projectleader
ColumnDueDates=duedates ColumnReviewPos=reviewpositive ColumnReviewNeg=reviewnegative ColumnLessonsLearned=lessonslearned
ColumnRework=rework ColumnRemarks=remarks ColumnFactors=factors
ColumnDate=date ColumnTopic=topic ColumnLocation=location ColumnFromUntil=fromuntil ColumnRole=role ColumnOU=ou ColumnFunction=function
ColumnDelegateFor=delegatefor
QQSPortfolioChart=qqsportfolio QQSBarChart=qqsbar QQSProfileChart=qqsprofile PotentialChart=potential PotentialPortfolioChart=potentialportfolio
ImpactNet=impactnet TimeSeriesFactor=timeseriesfactor TimeSeriesFactorType=timeseriesfactortype TimeSeriesFactorTypes=timeseriesfactortypes
SensitivityChart=sensitivity
LabelMode=labelmode LegendMode=legendmode QQSDimension=dimension DiameterDimension=diameter Alignment=alignment
LegendBoxPosition=legendposition ValueRange=valuerange ShowValueRanges=showvalueranges PeriodFrom=periodfrom PeriodTo=periodto
PreviousPeriod=previousperiod InfluenceStrength=influencestrength Delay=delay Dpi=dpi Zoom=zoom Hatching=hatching
BGColours=backgroundcolours MPoints=markers XMin=xmin XMax=xmax YMin=ymin YMax=ymax
Short=short Full=full ShortWithValue=shortwithvalue FullWithValue=fullwithvalue Automatic=automatic Center=center Top=top Bottom=bottom
Left=left Right=right TopLeft=topleft TopRight=topright BottomLeft=bottomleft BottomRight=bottomright Normal=normal
Normalized=normalized NormalizedZoom=normalizedzoom UserDefined=user")
		{
		}
	}
}
