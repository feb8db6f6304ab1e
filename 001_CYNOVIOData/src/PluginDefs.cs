/*
 * Declares the contracts between the program and its import and export plug-ins. The interfaces
 * only declare members and carry no behaviour. The base interfaces cover the menu entry, listing
 * and reading projects, and exporting one project. The Ex, 4 and 5 variants add calls: portfolios
 * and project groups, deleting other content in the target, stripping formattings, and exporting
 * through a template and a host. The host interfaces are what a plug-in calls back into: problem
 * messages, RTF conversion, configuration values, progress and diagram images.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using CYNOVIO.Data;

namespace CYNOVIO.PluginDefs
{
	/// <summary>
	/// Contracts between the program and its import/export plug-ins.
	/// </summary>
	public interface IfcImport
	{
		string MenuEntryName();
		AvailableProjectEntry[] AvailableProjects(string sImportSource);
		Project Import(string sImportSource, string sProjectGuid);
	}

	public interface IfcImportEx
	{
		ProjectGroupList ReadProjectGroups(string sImportSource);
		ProjectPortfolio ImportPortfolio(string sImportSource);
	}

	public interface IfcExport
	{
		string MenuEntryName();
		int Export(Project oPrj, string sExportTarget);
	}

	public interface IfcExportEx
	{
		int Export(Project oPrj, string sExportTarget, bool bDeleteOtherProjectsInTarget);
		int AddProjectGroups(ProjectGroupList aGrps, string sExportTarget, bool bDeleteOtherGroupsInTarget);
		int ExportPortfolio(ProjectPortfolio oPtf, string sExportTarget);
	}

	public interface IfcExport5
	{
		int Export(Project oPrj, string sExportTarget, bool bDeleteOtherProjectsInTarget, bool bStripFormattings);
	}

	public interface IfcExport4
	{
		/// <summary>
		/// Unlike the other export calls, this one gets a template and a host, so the plug-in can
		/// reach configuration, progress reporting and diagrams during the export.
		/// </summary>
		int Export(Project oPrj, string sTemplate, IfcImexHostEx oHost);
	}

	public interface IfcImportHost
	{
		string ProblemMessages { get; }
	}

	public interface IfcExportHost
	{
		string ConvertRtf2WordML(string sRtf);
		void Finished(string sProblemMessages);
		string GetConfigValue(string sKey, string sDefaultValue);
		void SetConfigValue(string sKey, string sValue);
		void ReportProgress(int iPercentage, string sMessage);
	}

	/// <summary>
	/// One object serves both directions, and it adds diagram rendering into a memory stream,
	/// chosen by an id and named parameters.
	/// </summary>
	public interface IfcImexHostEx : IfcImportHost, IfcExportHost
	{
		MemoryStream GenerateDiagram(string sDiagramID, NameValueCollection aParams);
	}

	/// <summary>
	/// A project found in an import source, as listed before the import.
	/// </summary>
	public class AvailableProjectEntry
	{
		/// <summary>
		/// A value the import source reports for the project, listed before the import.
		/// </summary>
		public string ID;
		public string ProjectName;
		public string Author;
		public string CompanyName;
		public DateTime CreationDate;
	}
}
