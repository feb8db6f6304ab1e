/*
 * Describes a named group of projects and keeps a per-group comment for each member project in a
 * Hashtable keyed by project ID. The three comment methods tolerate a null or empty ID and a null
 * table, so callers may replace ProjectIDsAndComments through its setter, even with null.
 */
namespace CYNOVIO.Data
{
  using System;
  using System.Collections;

  [Serializable]
  public class ProjectGroup
  {
    /// <summary>
    /// Called from the constructor so that the comment table exists before any comment method runs.
    /// </summary>
    protected void _InitialiseLists()
    {
      m_aProjectIDsAndComments = new Hashtable();
    }

    #region properties
    [xa("id")]
    protected string m_sID;
    public string ID
    {
      get { return m_sID; }
      set { m_sID = value; }
    }

    [xe("name")]
    protected string m_sName;
    public string Name
    {
      get { return m_sName; }
      set { m_sName = value; }
    }

    [xe("comment")]
    protected FString m_sComment;
    public FString Comment
    {
      get { return m_sComment; }
      set { m_sComment = value; }
    }

    protected Hashtable m_aProjectIDsAndComments;
    public Hashtable ProjectIDsAndComments
    {
      get { return m_aProjectIDsAndComments; }
      set { m_aProjectIDsAndComments = value; }
    }

    protected Project m_oGroupProject;
    public Project GroupProject
    {
      get { return m_oGroupProject; }
      set { m_oGroupProject = value; }
    }
    #endregion properties

    public ProjectGroup()
    {
      _InitialiseLists();
    }

    /// <summary>
    /// Return group comment for project
    /// </summary>
    public string GetProjectComment(string sProjectID)
    {
      // Returns null when the ID is null or empty, when the table is missing or empty, or when the
      // project has no entry.
      string sComment = null;

      if (!string.IsNullOrEmpty(sProjectID)
        && (m_aProjectIDsAndComments != null)
        && (m_aProjectIDsAndComments.Count > 0)
        && m_aProjectIDsAndComments.ContainsKey(sProjectID)
        )
      {
        sComment = (string)m_aProjectIDsAndComments[sProjectID];
      }

      return sComment;
    }

    public bool SetProjectComment(string sProjectID, string sComment)
    {
      bool bRes = false;

      if (!string.IsNullOrEmpty(sProjectID)
        && (m_aProjectIDsAndComments != null)
        )
      {
        // A null comment is stored as an empty string, so after a successful call
        // GetProjectComment returns non-null for this ID. The result is true whenever the ID and
        // table are present.
        if (sComment == null) { sComment = ""; }

        if (m_aProjectIDsAndComments.ContainsKey(sProjectID))
        {
          m_aProjectIDsAndComments[sProjectID] = sComment;
        }
        else
        {
          m_aProjectIDsAndComments.Add(sProjectID, sComment);
        }

        bRes = true;
      }

      return bRes;
    }

    public bool RemoveProjectComment(string sProjectID)
    {
      bool bRes = false;

      if (!string.IsNullOrEmpty(sProjectID)
        && (m_aProjectIDsAndComments != null)
        )
      {
        if (m_aProjectIDsAndComments.ContainsKey(sProjectID))
        {
          m_aProjectIDsAndComments.Remove(sProjectID);
        }

        // True also when the ID had no entry, so the result only tells whether the ID and table
        // were usable.
        bRes = true;
      }

      return bRes;
    }
  }//class
}//ns
