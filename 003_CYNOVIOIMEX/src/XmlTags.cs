/*
 * Element and attribute names of the exported XML, shared so every section writer uses the same
 * spelling. The document root holds one container per project, keyed by the guid attribute, plus
 * one groups element. Each project container holds a project element followed by plural section
 * elements that wrap their singular items.
 */
namespace CYNOVIO.IMEX
{
    internal class XmlTags
    {
        /// <summary>
        /// Also forms the path /wb-projects used to find an existing root, so renaming it stops
        /// earlier files from being merged.
        /// </summary>
        public const string ElemDocRoot = "wb-projects";
        public const string ElemPrjRoot = "wb-project";
        public const string ElemGroupsRoot = "groups";
        public const string ElemGroup = "group";
        /// <summary>
        /// Child of each group that holds its table of project IDs and comments.
        /// </summary>
        public const string ElemIDsAndComments = "idc-s";
        public const string ElemProject = "project";
        public const string ElemPeriod = "period";
        public const string ElemPeriods = "periods";
        public const string ElemFactor = "factor";
        public const string ElemFactors = "factors";
        public const string ElemIndicator = "indicator";
        public const string ElemIndicators = "indicators";
        public const string ElemAction = "action";
        public const string ElemActions = "actions";
        public const string ElemPerson = "person";
        public const string ElemPersons = "persons";
        public const string ElemExtensions = "extensions";
        public const string ElemFactorExt = "factor-extension";
        public const string ElemIndicatorExt = "indicator-extension";
        public const string ElemMatrix = "matrix";
        public const string ElemMatrices = "matrices";
        public const string ElemQQSRecord = "qqs-record";
        public const string ElemAssmtsQl = "ql-assessments";
        public const string ElemAssmtsQn = "qn-assessments";
        public const string ElemAssmtsSy = "sy-assessments";
        public const string ElemAssmt = "assessment";
        /// <summary>
        /// Written once per percent key inside an assessment, with percent and votes attributes.
        /// </summary>
        public const string ElemAdd = "add";
        public const string ElemInfluence = "influence";
        public const string ElemVisualParams = "vparams";
        public const string ElemParams = "params";
        public const string ElemParamsAppState = "appstate";
        public const string ElemParamsChartDisplay = "chartdisplay";
        public const string ElemParamsCalculationState = "calculation-state";
        public const string ElemAnswers1Step1 = "answers1-step1";
        public const string ElemAnswers2Step1 = "answers2-step1";
        public const string ElemAnswers1Step2 = "answers1-step2";
        public const string ElemAnswers2Step2 = "answers2-step2";
        public const string ElemAnswers1Step3 = "answers1-step3";
        public const string ElemAnswers2Step3 = "answers2-step3";
        public const string ElemAnswersRuleDeviations = "answers-rule-deviations";
        public const string ElemMappedTo = "mapped-to";
        public const string ElemSession = "session";
        public const string ElemSessions = "sessions";

        /// <summary>
        /// Matched in an XPath predicate to find a project's container again across exports.
        /// </summary>
        public const string AttrGuid = "guid";
        public const string AttrName = "name";
        public const string AttrCreated = "created";
        public const string AttrPercent = "percent";
        public const string AttrVotes = "votes";
    }
}
