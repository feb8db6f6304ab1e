/*
 * Fills WordML templates with project data and writes the result as output files. Export takes a
 * project and a host, then picks a template, asking with a dialog when none is given. It either
 * runs one transformation or reads a job file that lists many template and output pairs. Each
 * transformation builds a WordMLTemplate over this object, which calls back through
 * FindReplacementForTag, FindTableData2, FindPictureData and ConvertRtf2WordML to resolve tags,
 * tables, pictures and rich text. Those callbacks read m_oPrj and m_oHost, which Export sets
 * first, and they share m_aVariables and the debug and formatting flags. Variable tags change that
 * shared state while a template is processed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using CYNOVIO.Data;
using CYNOVIO.PluginDefs;

namespace CYNOVIO.IMEX.Word
{
  /// <summary>
  /// One instance serves one export at a time. Export stores the project and the host in fields
  /// that every template callback dereferences without a null check, so the callbacks may only run
  /// after Export has set both fields.
  /// </summary>
  public class ExporterWord : IfcExport4, IfcExportEx, IfcExport, IfcTemplateHost
  {
    #region Constants
    /// <summary>
    /// Joined with csConfigTemplateDir to form the config key "ImexWord.TemplateDir", under which
    /// _SelectTemplate stores the folder of the chosen template.
    /// </summary>
    private string csConfigPrefix = "ImexWord.";
    private string csConfigTemplateDir = "TemplateDir";
    private string csConfigOutputDir = "OutputDir";
    /// <summary>
    /// The same filter text is used for both the open dialog and the save dialog.
    /// </summary>
    private string csFileDialogFilter = $"{cs70.S70004}";
    private string csColumnEmpty = $"{cs70.S70005}";
    #endregion

    #region Variables
    /// <summary>
    /// Template variables that variable-set tags add and delete tags remove. They are merged into
    /// the parameters of project, period, table and diagram requests, so a template can set a value
    /// once and later tags pick it up. _ResetVars clears them at the start of every transformation.
    /// </summary>
    private ParamCollection m_aVariables = new ParamCollection();
    /// <summary>
    /// Set by Export before any transformation runs. Used for progress reports, config values,
    /// diagram generation and rich-text conversion.
    /// </summary>
    private IfcImexHostEx m_oHost;
    /// <summary>
    /// The project whose data fills the tags. Export rejects a project without a current period, so
    /// every callback can assume at least that period is present.
    /// </summary>
    private Project m_oPrj = null;
    /// <summary>
    /// When true, FindReplacementForTag logs each tag and prefixes its replacement with the tag
    /// text. SetVariables switches it from the debug variable, and _ResetVars clears it for each
    /// transformation.
    /// </summary>
    private bool m_bVarDebug = false;
    /// <summary>
    /// Exposed as FormattingMode and switched by the formatted variable in SetVariables. _ResetVars
    /// does not touch it, so its value carries from one transformation to the next within the same
    /// instance.
    /// </summary>
    private bool m_bVarFormatting = false;
    #endregion

    #region IfcImex
    public string MenuEntryName()
    {
      return $"{cs70.S70007}";
    }
    /// <summary>
    /// The Guid is a fixed literal, so every read returns the same identity for this exporter.
    /// </summary>
    public Guid ID
    {
      get { return new Guid("263F023B-1F13-47d8-95AC-29AFABFC6FEA"); }
    }
    #endregion

    #region IfcFormatted
    /// <summary>
    /// Read-only views of the two flags that SetVariables and ResetVariables change while a
    /// template is processed.
    /// </summary>
    public bool DebugMode => m_bVarDebug;
    public bool FormattingMode => m_bVarFormatting;
    #endregion

    #region Export
    /// <summary>
    /// Clears only the debug flag and the variables. The formatting flag is left as it is.
    /// </summary>
    private void _ResetVars()
    {
      m_bVarDebug = false;
      m_aVariables.Clear();
    }
    /// <summary>
    /// Return codes: the transformation's result (0 on success), the job file's result (0 or -5),
    /// -1 when the project or host is missing or the project has no current period, -2 when a
    /// transformation throws past its own handler, 1 when template selection is cancelled, and 2
    /// when output selection is cancelled.
    /// </summary>
    public int Export(Project oPrj, string sTemplate, IfcImexHostEx oHost)
    {
      int iReturn = 0;

      // Each export starts with a new ModuleLog. Its messages are handed to oHost.Finished before
      // Export returns.
      gb.Log = new ModuleLog();
      if ((oPrj != null) && (oHost != null))
      {
        m_oPrj = oPrj;
        m_oHost = oHost;
        // A project without a current period is rejected before any dialog opens, and the host is
        // still told that the export finished.
        if (oPrj.CurrentPeriod == null)
        {
          gb.Log.Add("project without periods");
          oHost.Finished(gb.Log.LogMessages);
          return -1;
        }

        // if the template is given, then we do not have to ask for it
        string sTemplateFileName = ((sTemplate == null) || (!File.Exists(sTemplate)))
          ? _SelectTemplate()
          : sTemplate;
        if (sTemplateFileName != null)
        {
          // it is a job file
          if (Path.GetExtension(sTemplateFileName).ToLower() == $"{cs70.S70010}")
          {
            iReturn = _HandleJobFile(sTemplateFileName);
          }
          // it is a transformation
          else
          {
            string sOutputFileName = _SelectOutputFileName();
            if (sOutputFileName != null)
            {
              try
              {
                // A single transformation passes bLog false, so no start entry is logged for it.
                iReturn = _HandleTransformation(sTemplateFileName, sOutputFileName, false);
              }
              catch (Exception xcp)
              {
                gb.Log.Add(xcp.Message);
                iReturn = -2;
              }
            }
            // user has cancelled file selection
            else
            { iReturn = 2; }
          }
        }
        // user has cancelled template file selection
        else
        { iReturn = 1; }
      }
      else
      {
        iReturn = -1;
        gb.Log.Add($"{cs70.S70011}");
      }
      oHost.Finished(gb.Log.LogMessages);
      return iReturn;
    }
    /// <summary>
    /// Each job line names a template and an output, separated by '|' or a tab. If the template is
    /// a folder, every *.xml file directly inside it is transformed into the output folder, which
    /// is created when missing. If it is a file, one transformation runs. Failures of single
    /// transformations are only logged. The result stays 0 unless reading the job file throws,
    /// which gives -5. A missing file name gives 0 with no log entry.
    /// </summary>
    private int _HandleJobFile(string sJobFileName)
    {
      int iReturn = 0;
      if ((!string.IsNullOrEmpty(sJobFileName)) && (File.Exists(sJobFileName)))
      {
        try
        {
          StreamReader oReader = File.OpenText(sJobFileName);
          if (oReader != null)
          {
            string sLine = null;
            string sWFile = null;
            string sOFile = null;
            while ((sLine = oReader.ReadLine()) != null)
            {
              // Lines that fail the split leave both paths null and are skipped. These are empty
              // lines, lines with fewer than two fields, and lines whose non-relative parent
              // folders do not exist.
              if (_SplitJobLine(sLine, ref sWFile, ref sOFile) >= 0)
              {
                // Relative entries are completed against the folder of the job file, not against
                // the process's current directory.
                if (_IsRelative(sWFile))
                {
                  _CompletePath(ref sWFile, Path.GetDirectoryName(sJobFileName));
                }
                if (_IsRelative(sOFile))
                {
                  _CompletePath(ref sOFile, Path.GetDirectoryName(sJobFileName));
                }
                // Whether the template entry is an existing folder decides between batch mode and
                // a single file.
                if (_IsDirectoryAndExists(sWFile))
                {
                  // try to create output directory if it does not exit
                  if (!_IsDirectoryAndExists(sOFile))
                  { // try to create directory
                    // A creation error is swallowed here; the existence check right after it logs
                    // the problem instead.
                    try { Directory.CreateDirectory(sOFile); }
                    catch (Exception) { }
                  }

                  if (_IsDirectoryAndExists(sOFile))
                  {
                    // Only the top level of the folder is searched, and only files matching
                    // "*.xml".
                    string[] aWFiles = Directory.GetFiles(sWFile, "*.xml", SearchOption.TopDirectoryOnly);
                    if ((aWFiles != null) && (aWFiles.Length != 0))
                    {
                      string sOutFileName = null;
                      foreach (string sWFileName in aWFiles)
                      {
                        // Each output name derives from the input name, for example "a.xml"
                        // becomes "a_Output.xml" inside the output folder.
                        sOutFileName = _CreateOutputFileName(sWFileName, sOFile);
                        // Results are not collected. Each transformation logs its own failures,
                        // and bLog true adds a start entry per file.
                        _HandleTransformation(sWFileName, sOutFileName, true);
                      }
                    }
                  }
                  else
                  {
                    gb.Log.Add($"{cs70.S70013}{sWFile}: {string.Format(cs70.S70549, sOFile)}");
                  }
                }
                else if (File.Exists(sWFile))
                {
                  // For a file pair the output entry is used directly as the output file name.
                  _HandleTransformation(sWFile, sOFile, true);
                }
                else
                {
                  // Reached when the template entry is neither an existing folder nor an existing
                  // file.
                  gb.Log.Add($"{cs70.S70013}{sWFile} > {sOFile}");
                }
              }
            }
          }
        }
        catch (Exception xcp)
        {
          iReturn = -5;
          gb.Log.AddEx($"{cs70.S70014}", xcp);
        }
      }
      return iReturn;
    }
    /// <summary>
    /// Null or empty input yields false without touching the file system.
    /// </summary>
    private bool _IsDirectoryAndExists(string sPathAndFileName)
    {
      bool bReturn = false;
      if (!string.IsNullOrEmpty(sPathAndFileName))
      {
        bReturn = Directory.Exists(sPathAndFileName);
      }
      return bReturn;
    }
    /// <summary>
    /// Only a leading '.' marks a path as relative, for example ".\in\a.xml". Rooted paths and bare
    /// names such as "in\a.xml" count as not relative.
    /// </summary>
    private bool _IsRelative(string sPathAndFilename)
    {
      return sPathAndFilename.StartsWith(".");
    }
    /// <summary>
    /// The first two characters are dropped before combining. For example, ".\in\a.xml" with
    /// "D:\jobs" gives "D:\jobs\in\a.xml".
    /// </summary>
    private void _CompletePath(ref string rsRelative, string sPath)
    {
      rsRelative = Path.Combine(sPath, rsRelative.Substring(2));
    }
    /// <summary>
    /// For example, "D:\in\report.xml" with "D:\out" gives "D:\out\report_Output.xml". If the Path
    /// calls throw, the input and output are logged and null is returned.
    /// </summary>
    private string _CreateOutputFileName(string sInputFile, string sOutputPath)
    {
      string sReturn = null;
      try
      {
        string sPath = Path.GetDirectoryName(sInputFile);
        string sWFileName = Path.GetFileNameWithoutExtension(sInputFile);
        string sExt = Path.GetExtension(sInputFile);
        string sOFileName = $"{sWFileName}_Output{sExt}";
        sReturn = Path.Combine(sOutputPath, sOFileName);
      }
      catch (Exception)
      {
        gb.Log.Add($"{cs70.S70016}{sInputFile} > {sOutputPath}");
      }
      return sReturn;
    }
    /// <summary>
    /// Returns 0 on success, -1 for an empty line, -2 for fewer than two fields, and -3 when a
    /// non-relative parent folder is missing. Both outputs are reset to null first, so any failure
    /// leaves them null. Fields after the second are ignored.
    /// </summary>
    private int _SplitJobLine(string sLine, ref string rsTemplate, ref string rsOutput)
    {
      int iReturn = 0;
      rsTemplate = null;
      rsOutput = null;

      if (!string.IsNullOrEmpty(sLine))
      {
        // Empty entries are removed, so "a||b" or "a\t\tb" still yields exactly the two fields "a"
        // and "b".
        string[] aItems = sLine.Split(new char[] { '|', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if ((aItems != null) && (aItems.Length >= 2))
        {
          // GetDirectoryName of a folder entry such as "C:\in\sub" is "C:\in", so for folder
          // entries only the parent needs to exist at this point.
          string sInPath = Path.GetDirectoryName(aItems[0]);
          string sOutPath = Path.GetDirectoryName(aItems[1]);

          // Parent folders of non-relative paths must already exist here. Relative paths are
          // checked after they are completed against the job file folder.
          if ((_IsRelative(aItems[0]) || Directory.Exists(sInPath)) &&
            (_IsRelative(aItems[1]) || Directory.Exists(sOutPath)))
          {
            rsTemplate = aItems[0];
            rsOutput = aItems[1];
          }
          else
          {
            iReturn = -3;
          }
        }
        else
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
    /// <summary>
    /// Returns -4 when the template is unreadable, -5 when the output cannot be written, -6 when
    /// loading, processing or saving throws, and 0 on success. The two checks run before
    /// _ResetVars, so an early return leaves the variables of the previous run untouched.
    /// </summary>
    private int _HandleTransformation(string sTemplateFileName, string sOutputFileName, bool bLog)
    {
      int iReturn = 0;
      if (!_IsReadable(sTemplateFileName))
      {
        gb.Log.Add($"{string.Format(cs70.S70019, sTemplateFileName)}");
        return -4;
      }
      if (!_IsWritable(sOutputFileName))
      {
        gb.Log.Add($"{string.Format(cs70.S70021, sOutputFileName)}");
        return -5;
      }

      WordMLTemplate oTemplate = null;
      // Variables and the debug flag are cleared per transformation, so values set in one template
      // of a job file do not reach the next one.
      _ResetVars();
      if (bLog)
      {
        gb.Log.Add($"{string.Format(cs70.S70023, sTemplateFileName, sOutputFileName)}");
      }

      // Every transformation starts with the German command set. Tags with an explicit language
      // prefix can switch it later, as shown in FindReplacementForTag.
      gb.Cmds = new CommandSet_de();
      string sTemplateNameOnly = Path.GetFileName(sTemplateFileName);
      // Progress 0 is reported once here, while the callbacks report -1 together with their own
      // text.
      m_oHost.ReportProgress(0, $"{string.Format(cs70.S70024, sTemplateNameOnly)}");
      try
      {
        // loading a template that isn't well-formed fails here, like processing it
        oTemplate = new WordMLTemplate(sTemplateFileName, this);
        oTemplate.ProcessTemplate();
        oTemplate.Save(sOutputFileName);
      }
      catch (Exception xcp)
      {
        // A failure while loading, processing or saving returns -6. The exception goes to the log
        // rather than to the caller.
        iReturn = -6;
        gb.Log.AddEx($"{cs70.S70025}", xcp);
      }
      return iReturn;
    }
    /// <summary>
    /// Reads the template line by line with the default encoding and lowercases each line. On the
    /// first line that holds a German term, it installs CommandSet_de. Otherwise, on the first line
    /// that holds an English term, it installs CommandSet_en. German terms are tested first on each
    /// line. If no line matches, gb.Cmds stays as it was, and CommandSet_en is created only when
    /// gb.Cmds is null.
    /// </summary>
    private void _SetAppropriateCommandLanguage(string sTemplateFileName)
    {
      StreamReader oReader = new StreamReader(sTemplateFileName, System.Text.Encoding.Default);
      string sLine = null;

      // this function tries to find out the language of the template
      // for german templates
      while (!oReader.EndOfStream)
      {
        sLine = oReader.ReadLine();
        if (!string.IsNullOrEmpty(sLine))
        {
          sLine = sLine.ToLower();
          // reaches in both languages at least the following terms: 
          if ((sLine.Contains("projekt")) || (sLine.Contains("periode")) ||
            (sLine.Contains("tabelle")) || (sLine.Contains("grafik")))
          {
            // An existing set of the matching language is kept as the same instance rather than
            // being replaced.
            if ((gb.Cmds != null) && (gb.Cmds is CommandSet_de)) break;
            gb.Cmds = new CommandSet_de();
            break;
          }
          // ... and english templates
          else if ((sLine.Contains("project")) || (sLine.Contains("period.")) ||
            (sLine.Contains("table")) || (sLine.Contains("graphic")))
          {
            if ((gb.Cmds != null) && (gb.Cmds is CommandSet_en)) break;
            gb.Cmds = new CommandSet_en();
            break;
          }
        }
      }
      oReader.Close();
      oReader = null;
      // one of the terms above must always occur in every template
      // fallback to english settings is not a save bet!
      if (gb.Cmds == null) gb.Cmds = new CommandSet_en();
    }
    /// <summary>
    /// Probes the file by opening it for reading and closing it at once. A missing file, or any
    /// exception while opening, yields false.
    /// </summary>
    private bool _IsReadable(string sTemplateFileName)
    {
      bool bReturn = true;

      if (!File.Exists(sTemplateFileName)) return false;

      try
      {
        FileStream oReader = File.OpenRead(sTemplateFileName);
        if (oReader != null)
        {
          oReader.Close();
          oReader.Dispose();
        }
        else bReturn = false;
      }
      catch (Exception)
      {
        bReturn = false;
      }
      // Return the value of bReturn
      return (bReturn);
    }
    /// <summary>
    /// A file that does not exist yet counts as writable without any check of its folder. An
    /// existing file is opened for writing and closed at once, without being truncated; a locked or
    /// read-only file makes the open throw, which yields false.
    /// </summary>
    private bool _IsWritable(string sOutputFileName)
    {
      bool bReturn = true;

      if (File.Exists(sOutputFileName))
      {
        try
        {
          FileStream oWriter = File.OpenWrite(sOutputFileName);
          if (oWriter != null)
          {
            oWriter.Close();
            oWriter.Dispose();
          }
          else bReturn = false;
        }
        catch (Exception)
        {
          bReturn = false;
        }
      }
      // Return the value of bReturn
      return (bReturn);
    }
    /// <summary>
    /// The initial folder comes from the host's "[templatedircomplete]" value, but only if that
    /// folder exists. On OK the chosen folder is stored in the host config and the full path is
    /// returned. Cancel returns null, which Export reports as 1.
    /// </summary>
    private string _SelectTemplate()
    {
      string sReturn = null;

      string sLastDir = m_oHost.GetConfigValue("[templatedircomplete]", null);

      // select template to export
      OpenFileDialog oDlg = new OpenFileDialog();
      if ((sLastDir != null) && (Directory.Exists(sLastDir)))
      {
        oDlg.InitialDirectory = sLastDir;
      }

      oDlg.Filter = csFileDialogFilter;
      // RestoreDirectory makes the dialog restore the process's current directory when it closes,
      // so relative paths elsewhere are not affected by browsing.
      oDlg.RestoreDirectory = true;
      oDlg.Title = $"{cs70.S70027}";
      if (oDlg.ShowDialog() == DialogResult.OK)
      {
        m_oHost.SetConfigValue(csConfigPrefix + csConfigTemplateDir, Path.GetDirectoryName(oDlg.FileName));
        sReturn = oDlg.FileName;
      }

      return sReturn;
    }
    /// <summary>
    /// Works like _SelectTemplate but with a save dialog. It reads and writes the same
    /// "[outputdircomplete]" key, so the next export starts in the last output folder. Cancel
    /// returns null, which Export reports as 2.
    /// </summary>
    private string _SelectOutputFileName()
    {
      string sReturn = null;

      string sLastDir = m_oHost.GetConfigValue("[outputdircomplete]", null);

      // select output file
      SaveFileDialog oDlg = new SaveFileDialog();
      if ((sLastDir != null) && (Directory.Exists(sLastDir)))
      {
        oDlg.InitialDirectory = sLastDir;
      }

      oDlg.Filter = csFileDialogFilter;
      oDlg.RestoreDirectory = true;
      oDlg.Title = $"{cs70.S70028}";
      if (oDlg.ShowDialog() == DialogResult.OK)
      {
        m_oHost.SetConfigValue("[outputdircomplete]", Path.GetDirectoryName(oDlg.FileName));
        sReturn = oDlg.FileName;
      }

      return sReturn;
    }
    /// <summary>
    /// The tag text must be exactly prefix.suffix. It is split on '.', both parts must be
    /// non-empty, and each is lowercased and trimmed. For example, "Projekt.Name" gives the prefix
    /// "projekt" and the suffix "name" and goes to _HandlePrefixProject. Other shapes, such as
    /// "Projekt" or "a.b.c", return null with no log entry. An unknown prefix returns the S70037
    /// text and logs it. Empty tag text returns null.
    /// </summary>
    public FString FindReplacementForTag(ListEntry oTag)
    {
      FString sReturn = null;
      if (!string.IsNullOrEmpty(oTag.Text))
      {
        // inform about what is happening now
        m_oHost.ReportProgress(-1, $"{string.Format(cs70.S70029, oTag.Text)}");
        if (m_bVarDebug)
        {
          gb.Log.Add($">>> {oTag.ToString()}");
        }
        string[] aStrings = oTag.Text.Split(new char[] { '.' });
        if (aStrings != null && (aStrings.Length == 2) && (!string.IsNullOrEmpty(aStrings[0]) && (!string.IsNullOrEmpty(aStrings[1]))))
        {
          string sPrefix = aStrings[0].ToLower().Trim();
          string sSuffix = aStrings[1].ToLower().Trim();

          // variable
          if (gb.Cmds.EqualsOneOf(sPrefix, id.Variable))
          {
            // make sure that the correct command set is used afterwards
            if (sPrefix == "variablen")
            { gb.Cmds = new CommandSet_de(); }
            else if (sPrefix == "variables")
            { gb.Cmds = new CommandSet_en(); }

            // Variable tags get the tag's own parameters, not merged with m_aVariables, so set and
            // delete act only on what the tag names.
            sReturn = _HandlePrefixVariable(sSuffix, oTag.Params);
          }
          // system
          else if (gb.Cmds.EqualsOneOf(sPrefix, id.System))
          {
            // make sure that the correct command set is used afterwards
            if (sPrefix == "system")
            { gb.Cmds = new CommandSet_de(); }
            else if (sPrefix == "sys")
            { gb.Cmds = new CommandSet_en(); }

            sReturn = _HandlePrefixSystem(sSuffix);
          }
          // project
          else if (gb.Cmds.EqualsOneOf(sPrefix, id.Project))
          {
            // make sure that the correct command set is used afterwards
            if (sPrefix == "projekt")
            { gb.Cmds = new CommandSet_de(); }
            else if (sPrefix == "project")
            { gb.Cmds = new CommandSet_en(); }

            // Params is created when missing so that the variables can be merged into it. The
            // tag's own parameter object is changed by this merge.
            if (oTag.Params == null) oTag.Params = new ParamCollection();
            oTag.Params.MergeWith(m_aVariables, false);
            sReturn = _HandlePrefixProject(sSuffix, oTag.Params);
          }
          // period
          else if (gb.Cmds.EqualsOneOf(sPrefix, id.Period))
          {
            // make sure that the correct command set is used afterwards
            if (sPrefix == "periode")
            { gb.Cmds = new CommandSet_de(); }
            else if (sPrefix == "period")
            { gb.Cmds = new CommandSet_en(); }

            if (oTag.Params == null) oTag.Params = new ParamCollection();
            oTag.Params.MergeWith(m_aVariables, false);
            sReturn = _HandlePrefixPeriod(sSuffix, oTag.Params);
          }
          // diagram
          else if (gb.Cmds.EqualsOneOf(sPrefix, id.Graphics))
          {
            // make sure that the correct command set is used afterwards
            if (sPrefix == "grafik")
            { gb.Cmds = new CommandSet_de(); }
            else if (sPrefix == "graphic")
            { gb.Cmds = new CommandSet_en(); }
            sReturn = _HandlePrefixDiagram(sSuffix);
          }
          // table
          else if (gb.Cmds.EqualsOneOf(sPrefix, id.Table))
          {
            // make sure that the correct command set is used afterwards
            if (sPrefix == "tabelle")
            { gb.Cmds = new CommandSet_de(); }
            else if (sPrefix == "table")
            { gb.Cmds = new CommandSet_en(); }
            sReturn = _HandlePrefixTable(sSuffix);
          }
          else
          {
            sReturn = string.Format(cs70.S70037, oTag.Text);
            gb.Log.Add(sReturn);
          }
        }
        // In debug mode, a tag "Projekt.Name" with the result "X" becomes "Projekt.Name: X", and a
        // null result becomes just "Projekt.Name". The tag text keeps its original case.
        if (m_bVarDebug)
        {
          sReturn = sReturn != null ? oTag.Text + ": " + sReturn : oTag.Text;
        }
      }
      if (sReturn != null)
      {
        // The Formatted property is evaluated here and its value discarded.
        _ = sReturn.Formatted;
      }
      return sReturn;
    }

    /// <summary>
    /// For the value suffix with parameters, each parameter key names a variable, and the non-empty
    /// values are joined with ", ". For example, variables A=1, B empty, C=3 with keys A, B, C give
    /// "1, 3". Without parameters, all variables are listed as "name: value". Set and delete return
    /// null, so their tag contributes no text. An unknown suffix returns and logs the S70041 text.
    /// </summary>
    private FString _HandlePrefixVariable(string sSuffix, ParamCollection aParams)
    {
      FString sReturn = null;
      if (gb.Cmds.EqualsOneOf(sSuffix, id.Value))
      {
        // just output all variables if no params are given
        if (aParams != null && aParams.Count > 0)
        {
          sReturn = "";
          string sKey = null;
          string sValue = null;
          bool bFirst = true;
          for (int i = 0; i < aParams.Count; i++)
          {
            sKey = aParams.AllKeys[i];
            // Only the parameter keys are used; the values given in the tag are ignored here.
            sValue = m_aVariables[sKey];
            if (!string.IsNullOrEmpty(sValue))
            {
              if (!bFirst)
                sReturn += ", ";
              sReturn += sValue;
              bFirst = false;
            }
          }
        }
        else
        {
          sReturn = "";
          string sName = null;
          string sValue = null;
          bool bFirst = true;
          foreach (string s in m_aVariables.AllKeys)
          {
            sName = s;
            sValue = m_aVariables[sName];
            if (!bFirst)
              sReturn += ", ";
            sReturn += sName + ": " + sValue;
            bFirst = false;
          }
        }
      }
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Set))
      {
        SetVariables(aParams);
        sReturn = null;
      }
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Delete))
      {
        ResetVariables(aParams);
        sReturn = null;
      }
      else
      {
        sReturn = string.Format(cs70.S70041, sSuffix);
        gb.Log.Add(sReturn);
      }

      return sReturn;
    }
    /// <summary>
    /// The date goes through IWH._ToString(DateTime.Today). The time uses the "t" short-time
    /// pattern of the current thread's culture, for example "14:05" under de-DE and "2:05 PM" under
    /// en-US.
    /// </summary>
    private FString _HandlePrefixSystem(string sSuffix)
    {
      FString sReturn = null;
      sSuffix = sSuffix.ToLower();

      // current date
      if (gb.Cmds.EqualsOneOf(sSuffix, id.Date))
      {
        sReturn = IWH._ToString(DateTime.Today);
      }
      // current time
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Time))
      {
        sReturn = DateTime.Now.ToString("t", Thread.CurrentThread.CurrentCulture);
      }
      else
      {
        sReturn = string.Format(cs70.S70041, sSuffix);
        gb.Log.Add(sReturn);
      }
      return sReturn;
    }
    /// <summary>
    /// The suffix is matched in the order shown, and the first match wins. Text properties are
    /// returned as they are, so a null property yields a null replacement. Durations and delays get
    /// the S70053 text appended to the number. An unknown suffix returns and logs the S70061 text.
    /// </summary>
    private FString _HandlePrefixProject(string sSuffix, ParamCollection aParams)
    {
      FString sReturn = null;

      sSuffix = sSuffix.ToLower();
      // name
      if (gb.Cmds.EqualsOneOf(sSuffix, id.ProjectName))
      { sReturn = m_oPrj.Name; }
      // company
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.CompanyName))
      { sReturn = m_oPrj.CompanyName; }
      // creation date
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.CreationDate))
      { sReturn = IWH._ToString(m_oPrj.CreationDate); }
      // author
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Author))
      { sReturn = m_oPrj.Author; }
      // consultant
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Consultant))
      { sReturn = m_oPrj.Consultant; }
      // system boundaries
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.SystemBoundaries))
      { sReturn = m_oPrj.SystemBoundaries; }
      // vision
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Vision))
      { sReturn = m_oPrj.Vision; }
      // strategy
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Strategy))
      { sReturn = m_oPrj.CommercialStrategy; }
      // commercial environment
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.CommercialEnvmt))
      { sReturn = m_oPrj.CommercialEnvmt; }
      // period definition
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.PeriodDefinition))
      { sReturn = m_oPrj.PeriodDefinition; }
      // typical duration of a period
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.PeriodDuration))
      { sReturn = (m_oPrj.PeriodDuration.ToString() + $"{cs70.S70053}"); }
      // expected start of first period
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.StartFirstPeriod))
      { sReturn = IWH._ToString(m_oPrj.StartFirstPeriod); }
      // maximum for short term delay
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.MaxDelayShortterm))
      { sReturn = (m_oPrj.MaxDelayShortterm.ToString() + $"{cs70.S70053}"); }
      // maximum for middle term delay
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.MaxDelayMidterm))
      { sReturn = (m_oPrj.MaxDelayMidterm.ToString() + $"{cs70.S70053}"); }
      // priority
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Priority))
      { sReturn = m_oPrj.Priority.ToString(); }
      // comment
      else if (gb.Cmds.EqualsOneOf(sSuffix, id.Comment))
      { sReturn = m_oPrj.Comment; }
      else
      {
        sReturn = string.Format(cs70.S70061, sSuffix);
        gb.Log.Add(sReturn);
      }

      return sReturn;
    }
    /// <summary>
    /// The period comes from the period parameter when it can be interpreted. A missing, flexible
    /// or out-of-range value falls back to m_oPrj.LastPeriod. If no period results, S70095 is
    /// logged and null is returned. The suffix is then matched in order, and the first match wins.
    /// </summary>
    private FString _HandlePrefixPeriod(string sSuffix, ParamCollection aParams)
    {
      FString sReturn = null;
      Period oPeriod = null;

      // if parameters were specified, evaluate these
      if (aParams != null)
      {
        // check if a period that differs from the current one specified
        oPeriod = _InterpretPeriod(aParams[gb.Cmds[id.Period]]);
      }
      // otherwise use last period
      if (oPeriod == null)
      { oPeriod = m_oPrj.LastPeriod; }

      if (oPeriod != null)
      {
        sSuffix = sSuffix.ToLower();
        // period name
        if (gb.Cmds.EqualsOneOf(sSuffix, id.PeriodName))
        { sReturn = oPeriod.Name; }
        // creation date
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.CreationDate))
        { sReturn = IWH._ToString(oPeriod.CreationDate); }
        // period starting date
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.StartDate))
        { sReturn = IWH._ToString(oPeriod.StartDate); }
        // period duration
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Duration))
        { sReturn = (oPeriod.Duration.ToString() + $"{cs70.S70053}"); }
        // period intro
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Intro))
        { sReturn = oPeriod.Intro; }
        // report title
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Title))
        { sReturn = oPeriod.Title; }
        // report imprint
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Imprint))
        { sReturn = oPeriod.Imprint; }
        // summary for all
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.SummaryAll))
        { sReturn = oPeriod.SummaryAll; }
        // perspective
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Perspective))
        { sReturn = oPeriod.Perspective; }
        // report sections
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationQQSPortfolio))
        { sReturn = oPeriod.InterpretationQQSPortfolio; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationImpactNet))
        { sReturn = oPeriod.InterpretationImpactNet; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationPotentialChart))
        { sReturn = oPeriod.InterpretationPotentialChart; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationPotentialPortfolio))
        { sReturn = oPeriod.InterpretationPotentialPortfolio; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationProfileChartQn))
        { sReturn = oPeriod.InterpretationProfileChartQn; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationProfileChartQl))
        { sReturn = oPeriod.InterpretationProfileChartQl; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationProfileChartSy))
        { sReturn = oPeriod.InterpretationProfileChartSy; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationQQSBarChartHK))
        { sReturn = oPeriod.InterpretationQQSBarChartHK; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationQQSBarChartSK))
        { sReturn = oPeriod.InterpretationQQSBarChartSK; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationQQSBarChartBK))
        { sReturn = oPeriod.InterpretationQQSBarChartBK; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationQQSBarChartGP))
        { sReturn = oPeriod.InterpretationQQSBarChartGP; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationQQSBarChartGE))
        { sReturn = oPeriod.InterpretationQQSBarChartGE; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationSensitivityChart))
        { sReturn = oPeriod.InterpretationSensitivityChart; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.IntroductionHK))
        { sReturn = oPeriod.IntroductionHK; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.IntroductionSK))
        { sReturn = oPeriod.IntroductionSK; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.IntroductionBK))
        { sReturn = oPeriod.IntroductionBK; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.IntroductionGP))
        { sReturn = oPeriod.IntroductionGP; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.IntroductionGE))
        { sReturn = oPeriod.IntroductionGE; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.SystemBoundaries))
        { sReturn = oPeriod.SystemBoundaries; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Vision))
        { sReturn = oPeriod.Vision; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Strategy))
        { sReturn = oPeriod.CommercialStrategy; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.CommercialEnvmt))
        { sReturn = oPeriod.CommercialEnvmt; }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Deviation))
        {
          // The Number parameter is 1-based. For example, Number=2 returns
          // AnswersRuleDeviations[1]. With three entries, 0 or 4 yield the S70100 message, which
          // is both logged and returned. An entry that is itself an empty string also produces
          // that message, because the test is for "".
          sReturn = "";
          if (aParams != null)
          {
            string sNumber = aParams.FirstValueOf(gb.Cmds.EquivalentsOf(id.Number));
            if (!string.IsNullOrEmpty(sNumber))
            {
              int iIndex = -1;
              if ((Int32.TryParse(sNumber, out iIndex)) && (oPeriod.AnswersRuleDeviations != null) &&
                  (iIndex > 0) && (iIndex <= oPeriod.AnswersRuleDeviations.Count))
              {
                sReturn = oPeriod.AnswersRuleDeviations[iIndex - 1];
              }
            }
          }
          if (sReturn == "")
          {
            sReturn = string.Format(cs70.S70100, gb.Cmds[id.Period], sSuffix, gb.Cmds[id.Number]);
            gb.Log.Add(sReturn);
          }
        }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationTimelineFactor))
        {
          // Only the first factor named in the parameter is used. A missing parameter, an unknown
          // factor or no extension for the period all return "" silently.
          sReturn = "";
          if (aParams != null)
          {
            string sFactors = aParams[gb.Cmds[id.Factor]];
            if (!string.IsNullOrEmpty(sFactors))
            {
              FactorList aFactors = _InterpretFactors(sFactors);
              if ((aFactors != null) && (aFactors.Count > 0))
              {
                Factor oFactor = aFactors[0] as Factor;
                if (oFactor != null)
                {
                  FactorExtension oF = oFactor.ExtensionForPeriod(oPeriod, true);
                  if (oF != null)
                  {
                    sReturn = oF.InterpretationTimeline;
                  }
                }
              }
            }
          }
        }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationTimelineFactorType))
        {
          // Only the first type counts, in the fixed order HK, SK, BK, GP, GE. For example,
          // "GE+SK" selects SK. A type that is not recognised returns "".
          sReturn = "";
          if (aParams != null)
          {
            string sTypes = aParams[gb.Cmds[id.FactorType]];
            if (!string.IsNullOrEmpty(sTypes))
            {
              List<FactorType> aTypes = _InterpretFactorTypesA(sTypes);
              if ((aTypes != null) && (aTypes.Count > 0))
              {
                switch (aTypes[0])
                {
                  case FactorType.HK: sReturn = oPeriod.InterpretationTimelineHK; break;
                  case FactorType.SK: sReturn = oPeriod.InterpretationTimelineSK; break;
                  case FactorType.BK: sReturn = oPeriod.InterpretationTimelineBK; break;
                  case FactorType.GP: sReturn = oPeriod.InterpretationTimelineGP; break;
                  case FactorType.GE: sReturn = oPeriod.InterpretationTimelineGE; break;
                }
              }
            }
          }
        }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.InterpretationTimelineFactorTypes))
        {
          sReturn = oPeriod.InterpretationTimelineAllFactorTypes;
        }
        else if (gb.Cmds.EqualsOneOf(sSuffix, id.Average))
        {
          // Needs both factor types and a dimension. A group-types parameter equal to yes switches
          // on grouping. The chosen average is formatted with one decimal in the current culture,
          // for example 3.46 becomes "3.5", or "" when it equals DH.INVALID_DOUBLE. A missing
          // parameter makes the handler log and return S70100 with that parameter's keyword.
          sReturn = "";
          if (aParams != null)
          {
            List<FactorType> aTypes = _InterpretFactorTypesA(aParams.FirstValueOf(gb.Cmds.EquivalentsOf(id.FactorType)));
            string sDim = aParams.FirstValueOf(gb.Cmds.EquivalentsOf(id.QQSDimension));
            string sUseGroups = aParams.FirstValueOf(gb.Cmds.EquivalentsOf(id.GroupTypes));
            bool bUseGroups = false;
            if (gb.Cmds.EqualsOneOf(sUseGroups, id.Yes))
              bUseGroups = true;
            if ((aTypes != null) && (aTypes.Count > 0))
            {
              if (!string.IsNullOrEmpty(sDim))
              {
                QQSAverageValues oQQS = m_oPrj.CalcQQSAverage(oPeriod, bUseGroups, aTypes.ToArray());
                if (oQQS != null)
                {
                  if (gb.Cmds.EqualsOneOf(sDim, id.Quantity))
                  { sReturn = (oQQS.QnAverage != DH.INVALID_DOUBLE) ? string.Format("{0:F1}", oQQS.QnAverage) : ""; }
                  else if (gb.Cmds.EqualsOneOf(sDim, id.Quality))
                  { sReturn = (oQQS.QlAverage != DH.INVALID_DOUBLE) ? string.Format("{0:F1}", oQQS.QlAverage) : ""; }
                  else if (gb.Cmds.EqualsOneOf(sDim, id.Systematics))
                  { sReturn = (oQQS.SyAverage != DH.INVALID_DOUBLE) ? string.Format("{0:F1}", oQQS.SyAverage) : ""; }
                  else if (gb.Cmds.EqualsOneOf(sDim, id.QQSMean))
                  { sReturn = (oQQS.QQSAverage != DH.INVALID_DOUBLE) ? string.Format("{0:F1}", oQQS.QQSAverage) : ""; }
                  else if (gb.Cmds.EqualsOneOf(sDim, id.QQMean))
                  { sReturn = (oQQS.QQAverage != DH.INVALID_DOUBLE) ? string.Format("{0:F1}", oQQS.QQAverage) : ""; }
                  else
                  {
                    sReturn = string.Format(cs70.S70100, gb.Cmds[id.Period], sSuffix, gb.Cmds[id.QQSDimension]);
                    gb.Log.Add(sReturn);
                  }
                }
              }
              else
              {
                sReturn = string.Format(cs70.S70100, gb.Cmds[id.Period], sSuffix, gb.Cmds[id.QQSDimension]);
                gb.Log.Add(sReturn);
              }
            }
            else
            {
              sReturn = string.Format(cs70.S70100, gb.Cmds[id.Period], sSuffix, gb.Cmds[id.FactorType]);
              gb.Log.Add(sReturn);
            }
          }
          else
          {
            sReturn = string.Format(cs70.S70100, gb.Cmds[id.Period], sSuffix, "");
            gb.Log.Add(sReturn);
          }
        }
        else
        {
          sReturn = string.Format(cs70.S70094, sSuffix);
          gb.Log.Add(sReturn);
        }
      }
      else
      {
        gb.Log.Add(cs70.S70095);
      }
      return sReturn;
    }
    private FString _HandlePrefixDiagram(string sSuffix)
    {
      FString sReturn = null;
      return sReturn;
    }
    private FString _HandlePrefixTable(string sSuffix)
    {
      FString sReturn = null;
      return sReturn;
    }
    /// <summary>
    /// Variables are merged into the parameters before parsing, so table options can come from
    /// earlier variable tags. Both out values are set before the dispatch, so they are valid even
    /// for an unknown table. A MaximumLines value of 0 or less becomes 1. An unknown table ID logs
    /// S70113 and returns null.
    /// </summary>
    public List<TableRecord> FindTableData2(string sTableID, ParamCollection aParams,
                             out int riMaxTemplateLines, out bool rbFormatted)
    {
      List<TableRecord> aReturn = null;

      if (aParams == null) aParams = new ParamCollection();
      aParams.MergeWith(m_aVariables, false);
      TableParameters oTblParams = _ParseTableParams(aParams);

      rbFormatted = oTblParams.Formatted;
      riMaxTemplateLines = oTblParams.MaximumLines > 0 ? oTblParams.MaximumLines : 1;

      m_oHost.ReportProgress(-1, $"{string.Format(cs70.S70096, sTableID)}");
      sTableID = sTableID.ToLower();
      if (gb.Cmds.EqualsOneOf(sTableID, id.FactorList))
      {
        aReturn = _HandleTableFactorList(oTblParams);
      }
      else if (gb.Cmds.EqualsOneOf(sTableID, id.IndicatorList))
      {
        aReturn = _HandleTableIndicatorList(oTblParams);
      }
      else if (gb.Cmds.EqualsOneOf(sTableID, id.ActionList))
      {
        aReturn = _HandleTableActionList(oTblParams);
      }
      else if (gb.Cmds.EqualsOneOf(sTableID, id.InfluenceStrengthTable))
      {
        aReturn = _HandleTableInfluenceStrength(oTblParams);
      }
      else if (gb.Cmds.EqualsOneOf(sTableID, id.InfluenceDelayTable))
      {
        aReturn = _HandleTableInfluenceDelay(oTblParams);
      }
      else if (gb.Cmds.EqualsOneOf(sTableID, id.ProcessDocuTable))
      {
        aReturn = _HandleTableProcessDocu(oTblParams);
      }
      else
      {
        gb.Log.Add($"{string.Format(cs70.S70113, sTableID)}");
      }

      return aReturn;
    }
    /// <summary>
    /// Factors from Sorted2 are filtered by FactorValidator using the requested types and factors.
    /// The period range starts at oParams.Period and spans at least one period. A factor counts as
    /// active when any period in the range has an extension for it. Returns null when there are no
    /// periods or no column lines, and an empty list when no factor passes.
    /// </summary>
    private List<TableRecord> _HandleTableFactorList(TableParameters oParams)
    {
      List<TableRecord> aReturn = null;

      IEnumerable<Factor> aAllFactors = m_oPrj.Factors.Sorted2();
      if (aAllFactors != null)
      {
        int iPeriodCount = oParams.PeriodCount > 0 ? oParams.PeriodCount : 1;
        PeriodList aPeriods = m_oPrj.PeriodRange(oParams.Period, iPeriodCount, true);
        if ((aPeriods != null) && (aPeriods.Count > 0))
        {
          FactorValidator oValidator = new FactorValidator(oParams.FactorTypes, oParams.Factors, FactorType.UNKNOWN, null);
          TableSpecialistFactors oSp1 = new TableSpecialistFactors();
          TableSpecialistIndicators oSp2 = new TableSpecialistIndicators();

          // prepare column assignments
          List<Dictionary<int, string>> aCols1 = null;
          List<Dictionary<int, string>> aColsT1 = null;
          List<Dictionary<int, string>> aCols2 = null;
          List<Dictionary<int, string>> aColsT2 = null;
          oSp1.GenerateColumnAssignment(oParams, 0, out aCols1, out aColsT1);
          oSp2.GenerateColumnAssignment(oParams, 1, out aCols2, out aColsT2);

          // calculate usefull counters
          int iCount1 = Math.Min(aCols1.Count, aColsT1.Count);
          int iCount2 = Math.Min(aCols2.Count, aColsT2.Count);
          if (iCount1 > 0)
          {
            // create actual return value
            aReturn = new List<TableRecord>();
            foreach (Factor oF in aAllFactors)
            {
              if (oValidator.Validate(oF))
              {
                bool bActive = false;
                foreach (Period oP in aPeriods)
                {
                  if (oF.ExtensionForPeriod(oP, true) != null)
                  {
                    bActive = true;
                    break;
                  }
                }
                // ALL keeps every factor, ACTIVES only active ones, INACTIVES only inactive ones.
                // An UNKNOWN selection keeps no factor at all.
                if ((oParams.ActivesSelection == ActiveStateSelectionType.ALL) ||
                  ((bActive) && (oParams.ActivesSelection == ActiveStateSelectionType.ACTIVES)) ||
                  ((!bActive) && (oParams.ActivesSelection == ActiveStateSelectionType.INACTIVES)))
                {
                  TableRecord oRecord = new TableRecord();
                  // create regular rows for factors
                  for (int i = 0; i < iCount1; i++)
                  {
                    List<FString> aValues = oSp1.GetValues(aCols1[i], aColsT1[i], oF, aPeriods);
                    oRecord.AddRegularRow(aValues);
                  }
                  // if indicators to be listes too, do it
                  if (((oParams.ColumnsColls[1] != null) && (oParams.ColumnsColls[1].Count > 0)) && (iCount2 > 0))
                  {
                    oRecord.AdditionalRecordSize = iCount2;
                    IndicatorList aInds = oF.ConnectedIndicators();
                    if ((aInds != null) && (aInds.Count > 0))
                    {
                      foreach (Indicator oInd in aInds)
                      {
                        // create regular rows for indicators
                        for (int i = 0; i < iCount2; i++)
                        {
                          List<FString> aValues = oSp2.GetValues(aCols2[i], aColsT2[i], oInd, aPeriods);
                          oRecord.AddAdditionalRow(aValues);
                        }
                      }
                    }
                  }
                  aReturn.Add(oRecord);
                }
              }
            }
          }
        }
      }

      return aReturn;
    }
    /// <summary>
    /// Uses the same period range and active filter as the factor list but no type or factor
    /// filter. Each indicator gives one record with one regular row per column line.
    /// </summary>
    private List<TableRecord> _HandleTableIndicatorList(TableParameters oParams)
    {
      List<TableRecord> aReturn = null;

      IndicatorList aAllInds = m_oPrj.Indicators;
      if ((aAllInds != null) && (aAllInds.Count > 0))
      {
        int iPeriodCount = oParams.PeriodCount > 0 ? oParams.PeriodCount : 1;
        PeriodList aPeriods = m_oPrj.PeriodRange(oParams.Period, iPeriodCount, true);
        if ((aPeriods != null) && (aPeriods.Count > 0))
        {
          TableSpecialistIndicators oSp = new TableSpecialistIndicators();

          // prepare column assignments
          List<Dictionary<int, string>> aCols = null;
          List<Dictionary<int, string>> aColsT = null;
          oSp.GenerateColumnAssignment(oParams, 0, out aCols, out aColsT);

          // calculate usefull counters
          int iCount1 = Math.Min(aCols.Count, aColsT.Count);
          if (iCount1 > 0)
          {
            // create actual return value
            aReturn = new List<TableRecord>();
            for (int j = 0; j < aAllInds.Count; j++)
            {
              Indicator oI = aAllInds[j] as Indicator;
              bool bActive = false;
              foreach (Period oP in aPeriods)
              {
                if (oI.ExtensionForPeriod(oP, true) != null)
                {
                  bActive = true;
                  break;
                }
              }
              if ((oParams.ActivesSelection == ActiveStateSelectionType.ALL) ||
                ((bActive) && (oParams.ActivesSelection == ActiveStateSelectionType.ACTIVES)) ||
                ((!bActive) && (oParams.ActivesSelection == ActiveStateSelectionType.INACTIVES)))
              {
                TableRecord oRecord = new TableRecord();
                // create regular rows for indicators
                for (int i = 0; i < iCount1; i++)
                {
                  List<FString> aValues = oSp.GetValues(aCols[i], aColsT[i], oI, aPeriods);
                  oRecord.AddRegularRow(aValues);
                }
                aReturn.Add(oRecord);
              }
            }
          }
        }
      }
      return aReturn;
    }
    /// <summary>
    /// Archived actions are skipped. Actions have no active filter, but the period range is still
    /// built and passed to GetValues. No periods or no column lines yields null.
    /// </summary>
    private List<TableRecord> _HandleTableActionList(TableParameters oParams)
    {
      List<TableRecord> aReturn = null;

      ActionList aAllActions = m_oPrj.Actions;
      if ((aAllActions != null) && (aAllActions.Count > 0))
      {
        int iPeriodCount = oParams.PeriodCount > 0 ? oParams.PeriodCount : 1;
        PeriodList aPeriods = m_oPrj.PeriodRange(oParams.Period, iPeriodCount, true);
        if ((aPeriods != null) && (aPeriods.Count > 0))
        {
          TableSpecialistActions oSp = new TableSpecialistActions();

          // prepare column assignments
          List<Dictionary<int, string>> aCols = null;
          List<Dictionary<int, string>> aColsT = null;
          oSp.GenerateColumnAssignment(oParams, 0, out aCols, out aColsT);

          // calculate usefull counters
          int iCount1 = Math.Min(aCols.Count, aColsT.Count);
          if (iCount1 > 0)
          {
            // create actual return value
            aReturn = new List<TableRecord>();
            for (int j = 0; j < aAllActions.Count; j++)
            {
              CYNOVIO.Data.Action oA = aAllActions[j] as CYNOVIO.Data.Action;
              if (oA.Archived)
              {
                continue;
              }
              TableRecord oRecord = new TableRecord();
              // create regular rows for actions
              for (int i = 0; i < iCount1; i++)
              {
                List<FString> aValues = oSp.GetValues(aCols[i], aColsT[i], oA, aPeriods);
                oRecord.AddRegularRow(aValues);
              }
              aReturn.Add(oRecord);
            }
          }
        }
      }

      return aReturn;
    }
    /// <summary>
    /// Builds a square table with one row per record. The header row holds an empty cell, S70114,
    /// the logical IDs and S70115. Each factor row holds its ID, its name, one cell per factor and
    /// its active sum. The last row holds passive sums. With n factors the result has n+2 records.
    /// A cell is added only on the diagonal, which shows S70116, or where an influence exists.
    /// </summary>
    private List<TableRecord> _HandleTableInfluenceStrength(TableParameters oParams)
    {
      List<TableRecord> aReturn = null;
      Period oPeriod = oParams.Period;
      // Without a period parameter the last period of the project is used.
      if (oPeriod == null) oPeriod = m_oPrj.LastPeriod;
      InfluenceMatrix oMatrix = m_oPrj.InfluencesForPeriod(oPeriod);
      FactorList aFactors = m_oPrj.ValidFactorsForPeriod(oPeriod, true);

      if ((aFactors != null) && (aFactors.Count > 0) && (oMatrix != null) && (oMatrix.Influences() != null) && (oMatrix.Influences().Count > 0))
      {
        aReturn = new List<TableRecord>();
        // first row
        TableRecord oRec = new TableRecord();
        List<FString> aItems = new List<FString>();
        aItems.Add("");
        aItems.Add($"{cs70.S70114}");
        foreach (Factor oF in aFactors)
        {
          aItems.Add(oF.LogicalID);
        }
        aItems.Add($"{cs70.S70115}");
        oRec.AddRegularRow(aItems);
        aReturn.Add(oRec);
        // all other rows
        foreach (Factor oF1 in aFactors)
        {
          oRec = new TableRecord();
          aItems = new List<FString>();
          aItems.Add(oF1.LogicalID);
          aItems.Add(oF1.Name);
          foreach (Factor oF2 in aFactors)
          {
            Influence oI = oMatrix.GetInfluence(oF1, oF2);
            if (oF1 == oF2)
            {
              aItems.Add($"{cs70.S70116}");
            }
            else if (oI != null)
            {
              aItems.Add(IWH._ToString(oI.Strength));
            }
          }
          aItems.Add(oMatrix.ActiveSum(oF1).ToString());
          oRec.AddRegularRow(aItems);
          aReturn.Add(oRec);
        }
        // last row with passive sums
        oRec = new TableRecord();
        aItems = new List<FString>();
        aItems.Add("");
        aItems.Add($"{cs70.S70117}");
        foreach (Factor oF1 in aFactors)
        {
          aItems.Add(oMatrix.PassiveSum(oF1).ToString());
        }
        oRec.AddRegularRow(aItems);
        aReturn.Add(oRec);
      }

      return aReturn;
    }
    /// <summary>
    /// Has the same layout as the strength table but without the sum column and the passive-sum
    /// row. Delays 1 to 4 show S70120 to S70123, and any other delay shows "-".
    /// </summary>
    private List<TableRecord> _HandleTableInfluenceDelay(TableParameters oParams)
    {
      List<TableRecord> aReturn = null;
      Period oPeriod = oParams.Period;
      if (oPeriod == null) oPeriod = m_oPrj.LastPeriod;
      InfluenceMatrix oMatrix = m_oPrj.InfluencesForPeriod(oPeriod);
      FactorList aFactors = m_oPrj.ValidFactorsForPeriod(oPeriod, true);

      if ((aFactors != null) && (aFactors.Count > 0) && (oMatrix != null) && (oMatrix.Influences() != null) && (oMatrix.Influences().Count > 0))
      {
        aReturn = new List<TableRecord>();
        // first row
        TableRecord oRec = new TableRecord();
        List<FString> aItems = new List<FString>();
        aItems.Add("");
        aItems.Add($"{cs70.S70114}");
        foreach (Factor oF in aFactors)
        {
          aItems.Add(oF.LogicalID);
        }
        oRec.AddRegularRow(aItems);
        aReturn.Add(oRec);
        // all other rows
        foreach (Factor oF1 in aFactors)
        {
          oRec = new TableRecord();
          aItems = new List<FString>();
          aItems.Add(oF1.LogicalID);
          aItems.Add(oF1.Name);
          foreach (Factor oF2 in aFactors)
          {
            Influence oI = oMatrix.GetInfluence(oF1, oF2);
            if (oF1 == oF2)
            {
              aItems.Add($"{cs70.S70116}");
            }
            else if (oI != null)
            {
              string sDelay = null;
              switch (oI.Delay)
              {
                case 1: sDelay = $"{cs70.S70120}"; break;
                case 2: sDelay = $"{cs70.S70121}"; break;
                case 3: sDelay = $"{cs70.S70122}"; break;
                case 4: sDelay = $"{cs70.S70123}"; break;
                default: sDelay = $"-"; break;
              }
              aItems.Add(sDelay);
            }
          }
          oRec.AddRegularRow(aItems);
          aReturn.Add(oRec);
        }
      }

      return aReturn;
    }
    /// <summary>
    /// Needs an explicit period parameter and does not fall back to the last period, so without one
    /// the result is null. Each session of the period gives one record. When a second column set is
    /// given, participants are added as additional rows, iCountP per person.
    /// </summary>
    private List<TableRecord> _HandleTableProcessDocu(TableParameters oParams)
    {
      List<TableRecord> aReturn = null;

      Period oPeriod = oParams.Period;
      if (oPeriod != null)
      {
        PeriodList aPeriods = m_oPrj.PeriodRange(oPeriod, 1, true);
        List<Session> aSessions = oPeriod.Sessions;
        if ((aSessions != null) && (aSessions.Count > 0))
        {
          TableSpecialistProcessDocu oSpSessions = new TableSpecialistProcessDocu();
          TableSpecialistPersons oSpPersons = new TableSpecialistPersons();

          // prepare column assignments
          List<Dictionary<int, string>> aColsS = null;
          List<Dictionary<int, string>> aColsTS = null;
          List<Dictionary<int, string>> aColsP = null;
          List<Dictionary<int, string>> aColsTP = null;
          oSpSessions.GenerateColumnAssignment(oParams, 0, out aColsS, out aColsTS);
          oSpPersons.GenerateColumnAssignment(oParams, 1, out aColsP, out aColsTP);

          // calculate usefull counters
          int iCountS = Math.Min(aColsS.Count, aColsTS.Count);
          int iCountP = Math.Min(aColsP.Count, aColsTP.Count);
          if (iCountS > 0)
          {
            // create actual return value
            aReturn = new List<TableRecord>();
            for (int j = 0; j < aSessions.Count; j++)
            {
              Session oSe = aSessions[j];
              TableRecord oRecord = new TableRecord();
              // create regular rows for sessions
              for (int i = 0; i < iCountS; i++)
              {
                List<FString> aValues = oSpSessions.GetValues(aColsS[i], aColsTS[i], oSe, aPeriods);
                oRecord.AddRegularRow(aValues);
              }
              // if persons to be listed too, do it
              if (((oParams.ColumnsColls[1] != null) && (oParams.ColumnsColls[1].Count > 0)) && (iCountP > 0))
              {
                oRecord.AdditionalRecordSize = iCountP;
                PersonList aParticipants = oSe.Participants;
                if ((aParticipants != null) && (aParticipants.Count > 0))
                {
                  foreach (Person oP in aParticipants)
                  {
                    // create regular rows for persons
                    for (int i = 0; i < iCountP; i++)
                    {
                      List<FString> aValues = oSpPersons.GetValues(aColsP[i], aColsTP[i], oP, aPeriods);
                      oRecord.AddAdditionalRow(aValues);
                    }
                  }
                }
              }
              aReturn.Add(oRecord);
            }
          }
        }
      }

      return aReturn;
    }
    /// <summary>
    /// Each option is looked up under the keyword that gb.Cmds gives for it in the current
    /// language. Period counts accept the all alias, which means every period, or a number from 1
    /// to Periods.Count. Any other value, such as "0" or "9" with five periods, logs S70127 and
    /// leaves the default. Inactives maps no to ACTIVES, yes to ALL, only to INACTIVES, and
    /// anything else to UNKNOWN.
    /// </summary>
    private TableParameters _ParseTableParams(ParamCollection aParams)
    {
      TableParameters oReturn = new TableParameters();

      if (aParams != null)
      {
        oReturn.Period = _InterpretPeriod(aParams[gb.Cmds[id.Period]]);

        string sPeriodCount = aParams[gb.Cmds[id.PeriodCount]];
        if (!string.IsNullOrEmpty(sPeriodCount))
        {
          if (gb.Cmds.EqualsOneOf(sPeriodCount.ToLower(), id.All))
          { oReturn.PeriodCount = m_oPrj.Periods.Count; }
          else
          {
            // a given number must be in range!
            int iCount = 0;
            if (!Int32.TryParse(sPeriodCount, out iCount)) { iCount = 0; }
            if ((iCount > 0) && (iCount <= m_oPrj.Periods.Count)) { oReturn.PeriodCount = iCount; }
            else
            {
              gb.Log.Add($"{cs70.S70127}{sPeriodCount}");
            }
          }
        }

        oReturn.FactorTypes = _InterpretFactorTypes(aParams[gb.Cmds[id.FactorType]]);
        oReturn.Factors = _InterpretFactors(aParams[gb.Cmds[id.Factor]]);

        string sInactives = aParams[gb.Cmds[id.Inactives]];
        if (!string.IsNullOrEmpty(sInactives))
        {
          string sLower = sInactives.ToLower();
          if (gb.Cmds.EqualsOneOf(sLower, id.No))
          { oReturn.ActivesSelection = ActiveStateSelectionType.ACTIVES; }
          else if (gb.Cmds.EqualsOneOf(sLower, id.Yes))
          { oReturn.ActivesSelection = ActiveStateSelectionType.ALL; }
          else if (gb.Cmds.EqualsOneOf(sLower, id.Only))
          { oReturn.ActivesSelection = ActiveStateSelectionType.INACTIVES; }
          else { oReturn.ActivesSelection = ActiveStateSelectionType.UNKNOWN; }
        }

        string sFormatted = aParams[gb.Cmds[id.Formatted]];
        if (!string.IsNullOrEmpty(sFormatted))
        {
          oReturn.Formatted = IWH._IsTrue(sFormatted);
        }

        string sCols = aParams[gb.Cmds[id.Columns]];
        if (!string.IsNullOrEmpty(sCols))
        {
          // Up to three column sets are read into ColumnsColls[0] to [2]. The table handlers use
          // [0] for main rows and [1] for additional rows.
          _ReadColumns(sCols, ref oReturn.ColumnsColls[0]);
        }
        string sCols2 = aParams[gb.Cmds[id.Columns2]];
        if (!string.IsNullOrEmpty(sCols2))
        {
          _ReadColumns(sCols2, ref oReturn.ColumnsColls[1]);
        }
        string sCols3 = aParams[gb.Cmds[id.Columns3]];
        if (!string.IsNullOrEmpty(sCols3))
        {
          _ReadColumns(sCols3, ref oReturn.ColumnsColls[2]);
        }
      }
      return oReturn;
    }
    /// <summary>
    /// Commas separate column lines and '+' joins terms within a line, all lowercased. For example,
    /// "Name+ID,Status" gives [["name","id"],["status"]]. Parts are not trimmed, so "Name, ID"
    /// keeps " id" with its leading space. An empty input leaves the slot null.
    /// </summary>
    private void _ReadColumns(string sColumns, ref List<List<string>> raColumnsColl)
    {
      if (!string.IsNullOrEmpty(sColumns))
      {
        raColumnsColl = new List<List<string>>();
        string[] aDefinitions = sColumns.Split(new char[] { ',' });
        List<string> aTerms = null;
        for (int i = 0; i < aDefinitions.Length; i++)
        {
          string[] aParts = aDefinitions[i].Split(new char[] { '+' });
          aTerms = new List<string>();
          for (int j = 0; j < aParts.Length; j++)
          {
            aTerms.Add(aParts[j].ToLower());
          }
          raColumnsColl.Add(aTerms);
        }
      }
      else raColumnsColl = null;
    }

    /// <summary>
    /// Variables are merged first, then the ID and parameters are mapped to the host's names. The
    /// host renders the diagram, and its stream bytes are returned as Base64. A null stream from
    /// the host returns null.
    /// </summary>
    public string FindPictureData(string sDiagramID, ParamCollection aParams)
    {
      string sReturn = null;

      m_oHost.ReportProgress(-1, $"{string.Format(cs70.S70136, sDiagramID)}");
      // first equip the parameters with variables
      if (aParams == null) aParams = new ParamCollection();
      aParams.MergeWith(m_aVariables, false);
      // then map command and parameters
      _PrepareDiagramRequest(ref sDiagramID, ref aParams);

      MemoryStream oStream = m_oHost.GenerateDiagram(sDiagramID, aParams);
      if (oStream != null)
      {
        sReturn = Convert.ToBase64String(oStream.ToArray());
        oStream.Close();
      }
      return sReturn;
    }
    /// <summary>
    /// The new ID is computed before the parameters are mapped. The original ID is kept, because
    /// all three time-series variants map to "TimeLineChart" and only the added TimeLineFilter
    /// value tells them apart.
    /// </summary>
    private void _PrepareDiagramRequest(ref string rsDiagramID, ref ParamCollection raParams)
    {
      string sOldDiagramID = rsDiagramID;
      rsDiagramID = _MapDiagramID(sOldDiagramID);
      // An unmapped ID is logged but still passed on to the host as null.
      if (rsDiagramID == null) gb.Log.Add($"{string.Format(cs70.S70545, sOldDiagramID)}");
      raParams = _MapDiagramParameters(raParams);

      // add special timeseries parameters if needed
      if (gb.Cmds.EqualsOneOf(sOldDiagramID, id.TimeSeriesFactor))
      {
        raParams.Add("TimeLineFilter", "Factor");
      }
      else if (gb.Cmds.EqualsOneOf(sOldDiagramID, id.TimeSeriesFactorType))
      {
        raParams.Add("TimeLineFilter", "FactorType");
      }
      else if (gb.Cmds.EqualsOneOf(sOldDiagramID, id.TimeSeriesFactorTypes))
      {
        raParams.Add("TimeLineFilter", "FactorTypes");
      }
    }
    /// <summary>
    /// Maps each template diagram keyword to the chart name the host expects. An unknown ID returns
    /// null.
    /// </summary>
    private string _MapDiagramID(string sDiagramID)
    {
      string sReturn = null;

      // QQSPortfolioChart
      if (gb.Cmds.EqualsOneOf(sDiagramID, id.QQSPortfolioChart))
      { sReturn = "QQSPortfolioChart"; }
      // QQSBarChart
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.QQSBarChart))
      { sReturn = "QQSBarChart"; }
      // QQSProfileChart
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.QQSProfileChart))
      { sReturn = "QQSProfileChart"; }
      // PotentialChart
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.PotentialChart))
      { sReturn = "PotentialChart"; }
      // PotentialPortfolioChart
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.PotentialPortfolioChart))
      { sReturn = "PotentialPortfolioChart"; }
      // ImpactNet
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.ImpactNet))
      { sReturn = "ImpactNet"; }
      // TimeSeriesChartFactor/-Type/-Types
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.TimeSeriesFactor))
      { sReturn = "TimeLineChart"; }
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.TimeSeriesFactorType))
      { sReturn = "TimeLineChart"; }
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.TimeSeriesFactorTypes))
      { sReturn = "TimeLineChart"; }
      // SensitivityChart
      else if (gb.Cmds.EqualsOneOf(sDiagramID, id.SensitivityChart))
      { sReturn = "SensitivityChart"; }
      else              { sReturn = null; }

      return sReturn;
    }
    /// <summary>
    /// Keys are lowercased and matched. A recognised key is renamed to the host's name and its
    /// value converted. Unrecognised keys, including any merged variables, pass through with their
    /// original name and value. An entry whose converted value is null, such as a non-numeric zoom,
    /// is dropped.
    /// </summary>
    private ParamCollection _MapDiagramParameters(ParamCollection aParams)
    {
      ParamCollection aReturn = new ParamCollection();

      string sLoCaseName = null;
      string sValue = null;
      string sName = null;
      string sPVName = null;
      foreach (string s in aParams.AllKeys)
      {
        sValue = aParams[s];
        sLoCaseName = s.ToLower();
        if (gb.Cmds.EqualsOneOf(sLoCaseName, id.LabelMode))
        {
          sName = "ChartLabelMode";
          sPVName = _HandleParamChartLabelMode(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.LegendMode))
        {
          sName = "ChartLegendMode";
          sPVName = _HandleParamChartLegendMode(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.QQSDimension) || gb.Cmds.EqualsOneOf(sLoCaseName, id.DiameterDimension))
        {
          sName = "Dimension";
          sPVName = _HandleParamDimension(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Alignment))
        {
          sName = "ChartLabelAlignment";
          sPVName = _HandleParamLabelAlignment(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.LegendBoxPosition))
        {
          sName = "LegendBoxOrientation";
          sPVName = _HandleParamLegendBoxOrientation(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.FactorType))
        {
          sName = "FactorType";
          sPVName = _HandleParamFactorType(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Factor))
        {
          sName = "Factor";
          sPVName = _HandleParamFactor(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.ValueRange))
        {
          sName = "AxisRange";
          sPVName = _HandleParamValueRange(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.ShowValueRanges))
        {
          sName = "ShowAxisRange";
          sPVName = _HandleParamShowValueRange(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Period))
        {
          sName = "PeriodIdx";
          sPVName = _HandleParamPeriod(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.PeriodFrom))
        {
          sName = "FromPeriodIdx";
          sPVName = _HandleParamPeriod(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.PeriodTo))
        {
          sName = "ToPeriodIdx";
          sPVName = _HandleParamPeriod(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.PreviousPeriod))
        {
          sName = "PreviousPeriodIdx";
          sPVName = _HandleParamPeriod(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.InfluenceStrength))
        {
          sName = "InfluenceStrength";
          sPVName = _HandleParamInfluenceStrength(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Delay))
        {
          sName = "ShowDelays";
          sPVName = _HandleParamDelays(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Dpi))
        {
          sName = "Dpi";
          sPVName = _HandleParamDpi(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Zoom))
        {
          sName = "ZoomFactor";
          sPVName = _HandleParamZoom(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Hatching))
        {
          sName = "Hatching";
          sPVName = _HandleParamHatching(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.BGColours))
        {
          sName = "AxisMarkers";
          sPVName = _HandleParamBGColours(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.MPoints))
        {
          sName = "ElementMarker";
          sPVName = _HandleParamMPoints(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.XMin))
        {
          sName = "XAxisMinValue";
          sPVName = _HandleParamMinMax(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.XMax))
        {
          sName = "XAxisMaxValue";
          sPVName = _HandleParamMinMax(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.YMin))
        {
          sName = "YAxisMinValue";
          sPVName = _HandleParamMinMax(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.YMax))
        {
          sName = "YAxisMaxValue";
          sPVName = _HandleParamMinMax(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Quantity))
        {
          sName = "WeightingQn";
          sPVName = _HandleParamWeighting(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Quality))
        {
          sName = "WeightingQl";
          sPVName = _HandleParamWeighting(sValue);
        }
        else if (gb.Cmds.EqualsOneOf(sLoCaseName, id.Systematics))
        {
          sName = "WeightingSy";
          sPVName = _HandleParamWeighting(sValue);
        }
        else
        {
          sName = s;
          sPVName = sValue;
        }

        if ((sPVName != null) && (sName != null))
        {
          aReturn.Add(sName, sPVName);
        }
      }

      // only used to select a default period
      if ((aReturn["PeriodIdx"] == null) && (m_oPrj.Periods != null) && (m_oPrj.Periods.Count > 0))
      {
        int iIdx = m_oPrj.Periods.Count - 1;
        aReturn.Add("PeriodIdx", iIdx.ToString());
      }

      return aReturn;
    }
    /// <summary>
    /// Converts a 1-based or keyword period into the 0-based index the host expects. For example,
    /// "2" selects Periods[1] and returns "1", and "last" with four periods returns "3". Flexible
    /// or invalid values return null, so the parameter is dropped.
    /// </summary>
    private string _HandleParamPeriod(string sPeriod)
    {
      string sReturn = null;
      Period oP = _InterpretPeriod(sPeriod);
      if (oP != null)
      {
        sReturn = m_oPrj.Periods.IndexOf(oP).ToString();
      }
      return sReturn;
    }
    /// <summary>
    /// A combination that resolves to UNKNOWN returns null, and the parameter is dropped.
    /// </summary>
    private string _HandleParamFactorType(string sValue)
    {
      string sReturn = null;

      FactorType oT = _InterpretFactorTypes(sValue);
      if (oT != FactorType.UNKNOWN)
      {
        sReturn = oT.ToString();
      }

      return sReturn;
    }
    /// <summary>
    /// Unknown factor IDs are logged and left out. For example, "HK01+XX" gives "HK-01" when only
    /// HK-01 exists.
    /// </summary>
    private string _HandleParamFactor(string sValue)
    {
      return _FactorList2IDString(_InterpretFactors(sValue));
    }
    /// <summary>
    /// Values are lowercased before matching. An unrecognised value falls back to "Full" and logs
    /// S70193.
    /// </summary>
    private string _HandleParamChartLabelMode(string sValue)
    {
      string sReturn = null;

      sValue = sValue.ToLower();
      if (gb.Cmds.EqualsOneOf(sValue, id.Short))
      { sReturn = "Short"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Full))
      { sReturn = "Full"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.ShortWithValue))
      { sReturn = "ShortWithValue"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.FullWithValue))
      { sReturn = "FullWithValue"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.No))
      { sReturn = "None"; }
      else
      {
        sReturn = "Full";
        gb.Log.Add(string.Format(cs70.S70193, sValue));
      }
      return sReturn;
    }
    /// <summary>
    /// An unrecognised alignment falls back to "Automatic" and logs S70206.
    /// </summary>
    private string _HandleParamLabelAlignment(string sValue)
    {
      string sReturn = null;

      sValue = sValue.ToLower();
      if (gb.Cmds.EqualsOneOf(sValue, id.Automatic))
      { sReturn = "Automatic"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Center))
      { sReturn = "Center"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Bottom))
      { sReturn = "Bottom"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Top))
      { sReturn = "Top"; }
      else
      {
        sReturn = "Automatic";
        gb.Log.Add(string.Format(cs70.S70206, sValue));
      }
      return sReturn;
    }
    /// <summary>
    /// An unrecognised dimension falls back to "Systematics" and logs S70222.
    /// </summary>
    private string _HandleParamDimension(string sValue)
    {
      string sReturn = null;

      sValue = sValue.ToLower();
      if (gb.Cmds.EqualsOneOf(sValue, id.Quantity))
      { sReturn = "Quantity"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Quality))
      { sReturn = "Quality"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Systematics))
      { sReturn = "Systematics"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.QQSMean))
      { sReturn = "QQSAverage"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.None))
      { sReturn = "None"; }
      else
      {
        sReturn = "Systematics";
        gb.Log.Add(string.Format(cs70.S70222, sValue));
      }
      return sReturn;
    }
    /// <summary>
    /// Two keywords each share a host value: normal and normalized both give "Complete", and
    /// automatic and normalized zoom both give "Automatic". Anything else falls back to "Automatic"
    /// with a log entry.
    /// </summary>
    private string _HandleParamValueRange(string sValue)
    {
      string sReturn = null;

      sValue = sValue.ToLower();
      if (gb.Cmds.EqualsOneOf(sValue, id.Normal) || gb.Cmds.EqualsOneOf(sValue, id.Normalized))
      { sReturn = "Complete"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Automatic) || gb.Cmds.EqualsOneOf(sValue, id.NormalizedZoom))
      { sReturn = "Automatic"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.UserDefined))
      { sReturn = "User"; }
      else
      {
        sReturn = "Automatic";
        gb.Log.Add(string.Format(cs70.S70229, sValue));
      }
      return sReturn;
    }
    /// <summary>
    /// Short and short-with-value both give "ShortWithValue". An unrecognised mode falls back to
    /// "None" with a log entry.
    /// </summary>
    private string _HandleParamChartLegendMode(string sValue)
    {
      string sReturn = null;

      sValue = sValue.ToLower();
      if (gb.Cmds.EqualsOneOf(sValue, id.None))
      { sReturn = "None"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Short) || gb.Cmds.EqualsOneOf(sValue, id.ShortWithValue))
      { sReturn = "ShortWithValue"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Full))
      { sReturn = "Full"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.FullWithValue))
      { sReturn = "FullWithValue"; }
      else
      {
        sReturn = "None";
        gb.Log.Add(string.Format(cs70.S70241, sValue));
      }

      return sReturn;
    }
    /// <summary>
    /// An unrecognised position falls back to "Bottom" and logs S70262.
    /// </summary>
    private string _HandleParamLegendBoxOrientation(string sValue)
    {
      string sReturn = null;

      sValue = sValue.ToLower();
      if (gb.Cmds.EqualsOneOf(sValue, id.TopLeft))
      { sReturn = "TopLeft"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Top))
      { sReturn = "Top"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.TopRight))
      { sReturn = "TopRight"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Left))
      { sReturn = "Left"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Right))
      { sReturn = "Right"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.BottomLeft))
      { sReturn = "BottomLeft"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.Bottom))
      { sReturn = "Bottom"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.BottomRight))
      { sReturn = "BottomRight"; }
      else if (gb.Cmds.EqualsOneOf(sValue, id.None))
      { sReturn = "None"; }
      else
      {
        sReturn = "Bottom";
        gb.Log.Add(string.Format(cs70.S70262, sValue));
      }

      return sReturn;
    }
    /// <summary>
    /// The result is clamped to the range 1 to 3. For example, "0" gives "1" and "7" gives "3",
    /// both with a log entry. "abc" gives "1" with a log entry. An empty value gives "1" silently.
    /// </summary>
    private string _HandleParamInfluenceStrength(string sValue)
    {
      string sReturn = "1";

      if (!string.IsNullOrEmpty(sValue))
      {
        int iValue = 1;
        if (!Int32.TryParse(sValue, out iValue))
        {
          iValue = 1;
          gb.Log.Add(string.Format(cs70.S70264, sValue));
        }
        if ((iValue > 0) && (iValue < 4))
        {
          sReturn = iValue.ToString();
        }
        else if (iValue <= 0)
        {
          sReturn = "1";
          gb.Log.Add(string.Format(cs70.S70264, sValue));
        }
        else
        {
          sReturn = "3";
          gb.Log.Add(string.Format(cs70.S70268, sValue));
        }
      }
      return sReturn;
    }
    /// <summary>
    /// Delays, hatching, background colours, markers and range display all become "True" or "False"
    /// through _InterpretBool.
    /// </summary>
    private string _HandleParamDelays(string sValue)
    {
      return _InterpretBool(sValue);
    }
    private string _HandleParamDpi(string sValue)
    {
      return _InterpretDpi(sValue);
    }
    /// <summary>
    /// Zoom and the four axis limits use _InterpretInt, so non-numeric values become null and are
    /// dropped.
    /// </summary>
    private string _HandleParamZoom(string sValue)
    {
      return _InterpretInt(sValue);
    }
    private string _HandleParamHatching(string sValue)
    {
      return _InterpretBool(sValue);
    }
    private string _HandleParamBGColours(string sValue)
    {
      return _InterpretBool(sValue);
    }
    private string _HandleParamMPoints(string sValue)
    {
      return _InterpretBool(sValue);
    }
    private string _HandleParamShowValueRange(string sValue)
    {
      return _InterpretBool(sValue);
    }
    private string _HandleParamMinMax(string sValue)
    {
      return _InterpretInt(sValue);
    }
    /// <summary>
    /// Weightings go through _InterpretDouble, which accepts a comma as the decimal separator.
    /// </summary>
    private string _HandleParamWeighting(string sValue)
    {
      return _InterpretDouble(sValue);
    }
    #endregion

    #region IfcFilter
    /// <summary>
    /// The host converts the RTF. Its output then passes through _CorrectWordML before it goes back
    /// to the template.
    /// </summary>
    public string ConvertRtf2WordML(string sRtf)
    {
      m_oHost.ReportProgress(-1, $"{cs70.S70546}");
      string sD = m_oHost.ConvertRtf2WordML(sRtf);
      sD = _CorrectWordML(sD);
      return sD;
    }
    private string _CorrectWordML(string sWordML)
    {
      return sWordML;
    }
    #endregion

    #region Variables / Settings
    /// <summary>
    /// Null or empty input changes nothing. The parameters are merged into m_aVariables, and the
    /// debug and formatted keys of the current language also switch their flags. Values are
    /// lowercased and tested with IWH._IsTrue, so any non-empty value that it rejects turns the
    /// flag off.
    /// </summary>
    public void SetVariables(ParamCollection aParams)
    {
      if (aParams != null && aParams.Count > 0)
      {
        m_aVariables.MergeWith(aParams, true);
        string sActual = aParams[gb.Cmds[id.Debug]];
        if (!string.IsNullOrEmpty(sActual))
        {
          sActual = sActual.ToLower();
          if (IWH._IsTrue(sActual))
          {
            m_bVarDebug = true;
          }
          else
          {
            m_bVarDebug = false;
          }
        }
        string sFormatModeVar = aParams[gb.Cmds[id.Formatted]];
        if (!string.IsNullOrEmpty(sFormatModeVar))
        {
          sFormatModeVar = sFormatModeVar.ToLower();
          if (IWH._IsTrue(sFormatModeVar))
          {
            m_bVarFormatting = true;
          }
          else
          {
            m_bVarFormatting = false;
          }
        }
      }
    }
    /// <summary>
    /// Null or empty input clears every variable but leaves both flags unchanged. Otherwise only
    /// the named keys are removed, and a non-empty debug key also turns debug mode off. The
    /// formatting flag is never changed here.
    /// </summary>
    public void ResetVariables(ParamCollection aParams)
    {
      if (aParams != null && aParams.Count > 0)
      {
        m_aVariables.Remove(aParams);
        if (!string.IsNullOrEmpty(aParams[gb.Cmds[id.Debug]]))
        {
          m_bVarDebug = false;
        }
      }
      else
      {
        m_aVariables.Clear();
      }
    }
    /// <summary>
    /// The last and current keywords pick those periods. A number from 1 to Periods.Count is
    /// 1-based, so "2" returns Periods[1]. The flexible keyword returns null without a log entry.
    /// Any other value, such as "0" or "abc", logs S70287 and returns null.
    /// </summary>
    private Period _InterpretPeriod(string sPeriod)
    {
      Period oReturn = null;

      if (!string.IsNullOrEmpty(sPeriod))
      {
        sPeriod = sPeriod.ToLower();
        // last period in project
        if (gb.Cmds.EqualsOneOf(sPeriod, id.Last))
        { oReturn = m_oPrj.Periods[m_oPrj.Periods.Count - 1] as Period; }
        // current period in project
        else if (gb.Cmds.EqualsOneOf(sPeriod, id.Current))
        { oReturn = m_oPrj.CurrentPeriod; }
        // even nothing specified
        else if (gb.Cmds.EqualsOneOf(sPeriod, id.Flexible))
        { }
        else
        {
          // a given number must be in range
          int iIndex = 0;
          if (!Int32.TryParse(sPeriod, out iIndex)) { iIndex = 0; }
          if ((iIndex > 0) && (iIndex <= m_oPrj.Periods.Count)) { oReturn = m_oPrj.Periods[iIndex - 1] as Period; }
          else
          {
            gb.Log.Add(string.Format(cs70.S70287, sPeriod));
          }
        }
      }

      return oReturn;
    }
    /// <summary>
    /// Callers use element [0], so the fixed order HK, SK, BK, GP, GE decides which type wins when
    /// several are given. UNKNOWN gives null rather than an empty list.
    /// </summary>
    private List<FactorType> _InterpretFactorTypesA(string sTypes)
    {
      List<FactorType> aTypes = null;
      FactorType iTypes = _InterpretFactorTypes(sTypes);
      if (iTypes != FactorType.UNKNOWN)
      {
        aTypes = new List<FactorType>();
        // note: order is important!
        if ((iTypes & FactorType.HK) != 0) { aTypes.Add(FactorType.HK); }
        if ((iTypes & FactorType.SK) != 0) { aTypes.Add(FactorType.SK); }
        if ((iTypes & FactorType.BK) != 0) { aTypes.Add(FactorType.BK); }
        if ((iTypes & FactorType.GP) != 0) { aTypes.Add(FactorType.GP); }
        if ((iTypes & FactorType.GE) != 0) { aTypes.Add(FactorType.GE); }
      }

      return aTypes;
    }
    /// <summary>
    /// Terms are separated by '+' and their flags combined. For example, "HK+SK" gives HK|SK, "IK"
    /// gives HK|SK|BK and "GX" gives GP|GE.
    /// </summary>
    private FactorType _InterpretFactorTypes(string sTypes)
    {
      FactorType iReturn = FactorType.UNKNOWN;

      if (!string.IsNullOrEmpty(sTypes))
      {
        string[] aTypes = sTypes.Split(new char[] { '+' });
        string sTerm = null;
        foreach (string sItem in aTypes)
        {
          FactorType iType = FactorType.UNKNOWN;
          sTerm = sItem.ToLower();
          if (gb.Cmds.EqualsOneOf(sTerm, id.All))
          { iType = FactorType.ALL; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.IK))
          { iType = FactorType.HK | FactorType.SK | FactorType.BK; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.GX))
          { iType = FactorType.GP | FactorType.GE; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.HK))
          { iType = FactorType.HK; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.SK))
          { iType = FactorType.SK; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.BK))
          { iType = FactorType.BK; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.GP))
          { iType = FactorType.GP; }
          else if (gb.Cmds.EqualsOneOf(sTerm, id.GE))
          { iType = FactorType.GE; }
          else
          {
            gb.Log.Add(string.Format(cs70.S70288, sItem));
          }
          if (iType != FactorType.UNKNOWN)
          {
            // Flags are OR-ed, so "HK+SK" combines both bits and repeated terms are harmless. An
            // unknown term only logs a message and adds nothing. If no term is recognised, UNKNOWN
            // is returned after one summary log entry.
            iReturn |= iType;
          }
        }
        // One summary message follows the per-term messages when nothing was recognised.
        if (iReturn == FactorType.UNKNOWN)
        { gb.Log.Add(cs70.S70289); }
      }

      return iReturn;
    }
    /// <summary>
    /// Factor IDs are separated by '+' and looked up by logical ID. A null or empty input, or the
    /// flexible keyword, gives null. If no ID is found, S70292 is logged and null is returned, so
    /// callers never receive an empty list.
    /// </summary>
    private FactorList _InterpretFactors(string sFactors)
    {
      FactorList aReturn = null;

      // if non is given then we do not initialize the list
      if (!string.IsNullOrEmpty(sFactors) && (!gb.Cmds.EqualsOneOf(sFactors.ToLower(), id.Flexible)))
      {
        string[] aFactors = sFactors.Split(new char[] { '+' });

        if (aFactors != null && aFactors.Length > 0 && m_oPrj.Factors != null)
        {
          aReturn = new FactorList();
          Factor oF = null;
          foreach (string sFactor in aFactors)
          {
            // safeguard for wrong user manipulation
            string sID = sFactor;
            // Inserts a dash when the third character is not one, for example "HK01" becomes
            // "HK-01". Values of two characters or fewer are left as they are.
            if ((sID.Length > 2) && (sID[2] != '-')) { sID = sID.Insert(2, "-"); }
            oF = m_oPrj.Factors.FindByLogicalID(sID);
            if (oF != null)
            {
              aReturn.Add(oF);
            }
            else
            {
              gb.Log.Add(string.Format(cs70.S70291, sFactor));
            }
          }
          if (aReturn.Count == 0)
          {
            aReturn = null;
            gb.Log.Add(cs70.S70292);
          }
        }
      }
      return aReturn;
    }
    /// <summary>
    /// Parsed values are clamped to the range 96 to 600, for example "72" gives "96" and "1200"
    /// gives "600". Empty input returns null.
    /// </summary>
    private string _InterpretDpi(string sDpi)
    {
      string sReturn = null;

      if (!string.IsNullOrEmpty(sDpi))
      {
        int iDPI = 96;
        // check if we can convert them to useful values
        if (Int32.TryParse(sDpi, out iDPI))
        {
          if (iDPI < 96) { iDPI = 96; }
          if (iDPI > 600) { iDPI = 600; }
        }
        sReturn = iDPI.ToString();
      }
      return sReturn;
    }
    /// <summary>
    /// Returns "True" only when IWH._IsTrue accepts the value, and "False" for everything else.
    /// </summary>
    private string _InterpretBool(string sValue)
    {
      string sReturn = null;

      if (!IWH._IsTrue(sValue)) { sReturn = "False"; }
      else { sReturn = "True"; }

      return sReturn;
    }
    /// <summary>
    /// Re-emits a parsed integer as text. Empty or non-numeric input gives null, which drops the
    /// parameter.
    /// </summary>
    private string _InterpretInt(string sValue)
    {
      string sReturn = null;

      if (!string.IsNullOrEmpty(sValue))
      {
        int iValue = 0;
        if (Int32.TryParse(sValue, out iValue))
        {
          sReturn = iValue.ToString();
        }
      }

      return sReturn;
    }
    /// <summary>
    /// Commas become dots before parsing with DH.StringToDouble_EN, so "0,75" is read as 0.75. A
    /// negative result returns the text of DH.INVALID_DOUBLE instead. Empty input returns null.
    /// </summary>
    private string _InterpretDouble(string sValue)
    {
      string sReturn = null;

      if (!string.IsNullOrEmpty(sValue))
      {
        sValue = sValue.Replace(",", ".");
        double dValue = DH.StringToDouble_EN(sValue);
        if (dValue >= 0.0)
        {
          return dValue.ToString();
        }
        return DH.INVALID_DOUBLE.ToString();
      }

      return sReturn;
    }
    /// <summary>
    /// Joins the logical IDs with '+', for example [HK-01, SK-02] gives "HK-01+SK-02". A null or
    /// empty list gives null.
    /// </summary>
    private string _FactorList2IDString(FactorList aFactors)
    {
      string sReturn = null;

      if ((aFactors != null) && (aFactors.Count > 0))
      {
        sReturn = (aFactors[0] as Factor).LogicalID;
        if (aFactors.Count > 1)
        {
          for (int i = 1; i < aFactors.Count; i++)
          {
            sReturn = sReturn + "+" + (aFactors[i] as Factor).LogicalID;
          }
        }
      }
      return sReturn;
    }
    #endregion

    #region Not Implemented

    #region IfcExportXml
    public int AddProjectGroups(ProjectGroupList aGrps, string sExportTarget,
      bool bDeleteOtherGroupsInTarget)
    {
      return -1;
    }
    public int Export(Project oPrj, string sExportTarget, bool bDeleteOtherProjectsInTarget)
    {
      return -1;
    }
    public int ExportPortfolio(ProjectPortfolio oPtf, string sExportTarget)
    {
      return -1;
    }
    public int Export(Project oPrj, string sExportTarget)
    {
      return -1;
    }
    #endregion
    #endregion
  }
}
