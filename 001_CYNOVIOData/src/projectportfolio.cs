/*
 * Owns a portfolio's project list and project-group list and routes additions and removals through
 * methods that ignore null and duplicate entries. The matching event is raised only when a list
 * really changed. Deleting a project also asks the group list to drop that project's ID. One
 * project is treated as the reference project and is recognised solely by having the empty-GUID
 * string as its ID. HasChanged is only a flag for callers; none of the methods here update it.
 */
namespace CYNOVIO.Data
{
  using System;

  [Serializable]
  public class ProjectPortfolio
  {
    #region private_methods
    protected void _InitialiseLists()
    {
      m_aProjects = new ProjectList();
      m_aGroups = new ProjectGroupList();
    }
    #endregion private_methods

    #region public_methods
    public ProjectPortfolio()
    {
      _InitialiseLists();

      // The constructor overrides the field initializer, so a new portfolio reports HasChanged as
      // true.
      m_bHasChanged = true;
    }

    /// <summary>
    /// Adds project to portfolio
    /// </summary>
    public void AddProject(Project oPrj)
    {
      if (oPrj != null)
      {
        if (!m_aProjects.Contains(oPrj))
        {
          m_aProjects.Add(oPrj);

          if (ProjectAdded != null) { ProjectAdded(oPrj); }
        }
      }
    }

    /// <summary>
    /// Deletes project from portfolio
    /// </summary>
    public void DeleteProject(Project oPrj)
    {
      if (oPrj != null)
      {
        if (m_aProjects.Contains(oPrj))
        {
          m_aProjects.Remove(oPrj);
          if (m_aGroups != null)
          {
            m_aGroups.RemoveProject(oPrj.ID);
          }

          if (ProjectDeleted != null) { ProjectDeleted(oPrj); }
        }
      }
    }

    public ProjectGroup AddNewProjectGroup()
    {
      ProjectGroup oGrp = new ProjectGroup();

      // A fresh GUID gives the group a unique ID and the default name comes from the cs80
      // resource. Adding goes through AddProjectGroup, so ProjectGroupAdded fires.
      oGrp.ID = Guid.NewGuid().ToString();
      oGrp.Name = cs80.S80048;

      AddProjectGroup(oGrp);

      return oGrp;
    }

    /// <summary>
    /// Adds project group to portfolio
    /// </summary>
    public void AddProjectGroup(ProjectGroup oGrp)
    {
      if (oGrp != null)
      {
        if (!m_aGroups.Contains(oGrp))
        {
          m_aGroups.Add(oGrp);

          if (ProjectGroupAdded != null) { ProjectGroupAdded(oGrp); }
        }
      }
    }

    public void DeleteProjectGroup(string sGroupID)
    {
      // When no group has this ID, a null result makes the overload below a no-op.
      var oGrp = m_aGroups.FindByID(sGroupID);
      DeleteProjectGroup(oGrp);
    }

    /// <summary>
    /// Deletes project group from portfolio
    /// </summary>
    public void DeleteProjectGroup(ProjectGroup oGrp)
    {
      if (oGrp != null)
      {
        if (m_aGroups.Contains(oGrp))
        {
          m_aGroups.Remove(oGrp);

          if (ProjectGroupDeleted != null) { ProjectGroupDeleted(oGrp); }
        }
      }
    }
    #endregion public_methods

    #region properties
    protected ProjectList m_aProjects;

    protected ProjectGroupList m_aGroups;

    protected bool m_bHasChanged = false;

    [xe("selected-group")]
    protected string m_sSelectedGroup;

    public Project ReferenceProject
    {
      get
      {
        return m_aProjects.FindByID(Guid.Empty.ToString());
      }
      // Setting removes the current reference project. For a non-null value it then overwrites
      // value.ID with the empty-GUID string and appends the project to Projects without raising
      // ProjectAdded. Assigning the same project again removes and re-adds it, which moves it to
      // the end. RefProjectChanged fires with the new value, possibly null, whenever something was
      // removed or added.
      set
      {
        bool bChanged = false;

        //entfernen
        var oRef = m_aProjects.FindByID(Guid.Empty.ToString());
        if (oRef != null)
        {
          m_aProjects.Remove(oRef);
          bChanged = true;
        }

        //neu eintragen (muss vorhanden sein, es wird mit Referenzprojekt gerechnet)
        if (value != null)
        {
          value.ID = Guid.Empty.ToString();
          m_aProjects.Add(value);
          bChanged = true;
        }

        //aendered
        if (bChanged && RefProjectChanged != null)
        {
          RefProjectChanged(value);
        }
      }
    }

    public ProjectList Projects
    {
      get { return m_aProjects; }
    }

    public ProjectGroupList Groups
    {
      get { return m_aGroups; }
    }

    public string SelectedGroup
    {
      get { return m_sSelectedGroup; }
      set { m_sSelectedGroup = value; }
    }
    #endregion properties

    #region events
    public event ProjectEventHandler ProjectAdded;

    public event ProjectEventHandler ProjectDeleted;

    public event ProjectGroupEventHandler ProjectGroupAdded;

    public event ProjectGroupEventHandler ProjectGroupDeleted;

    public event ProjectEventHandler RefProjectChanged;

    public bool HasChanged
    {
      get { return m_bHasChanged; }
      set { m_bHasChanged = value; }
    }
    #endregion events
  }//class
}//ns
