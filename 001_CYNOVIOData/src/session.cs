/*
 * Records a meeting of people in a period: date, topic, location, time span and a participant
 * list. Participants are held as Person objects but persisted as a comma-joined ID string. That
 * string's setter resolves each ID against the persons of the reference period's parent project.
 * ReferencePeriod therefore has to be set, as the constructor does, before the setter runs.
 */
namespace CYNOVIO.Data
{
  using System;

  /// <summary>
  /// Session of participant people
  /// </summary>
  [Serializable]
  public class Session
  {
    [xa("date")]
    protected DateTime m_tDate = DH.INVALID_DATE;
    public DateTime Date
    {
      get { return m_tDate; }
      set { m_tDate = value; }
    }
    
    [xe("topic")]
    protected string m_sTopic;
    public string Topic
    {
      get { return m_sTopic; }
      set { m_sTopic = value; }
    }

    [xe("location")]
    protected string m_sLocation;
    public string Location
    {
      get { return m_sLocation; }
      set { m_sLocation = value; }
    }

    [xe("from-until")]
    protected string m_sFromUntil;
    public string FromUntil
    {
      get { return m_sFromUntil; }
      set { m_sFromUntil = value; }
    }

    protected Period m_oReferencePeriod;
    public Period ReferencePeriod
    {
      get { return m_oReferencePeriod; }
      set { m_oReferencePeriod = value; }
    }
    
    protected PersonList m_aParticipants = new PersonList();
    public PersonList Participants
    {
      get { return m_aParticipants; }
      set { m_aParticipants = value; }
    }

    [xe("participant-ids")]
    public string ParticipantIDs
    {
      get
      {
        // Null when there are no participants; otherwise the IDs joined by commas without spaces,
        // for example "a,b".
        string strRes = null;

        if (m_aParticipants != null && m_aParticipants.Count > 0)
        {
          for (int i = 0; i < m_aParticipants.Count; i++)
          {
            if (i > 0) { strRes += ","; }
            strRes += m_aParticipants[i].ID;
          }
        }

        return strRes;
      }
      set
      {
        // The list is cleared first, so it ends up empty when there is no reference period, parent
        // project or person. IDs not found in the project are dropped. No duplicate check is made
        // here, so an ID listed twice adds that person twice.
        m_aParticipants.Clear();

        if (m_oReferencePeriod != null)
        {
          var oPrj = m_oReferencePeriod.ParentProject;
          if (oPrj != null && oPrj.Persons != null && oPrj.Persons.Count > 0)
          {
            var aIDs = value.Split(new char[]{','});
            if (aIDs != null && aIDs.Length > 0)
            {
              Person oPers = null;
              foreach (var id in aIDs)
              {
                oPers = oPrj.Persons.FindByID(id);
                if (oPers != null)
                {
                  m_aParticipants.Add(oPers);
                }
              }
            }
          }
        }
      }
    }

    /* catch-up of serialisation */
    protected void _Initialise(Period oReferencePeriod)
    {
      m_oReferencePeriod = oReferencePeriod;
    }

    public Session(Period oReferencePeriod)
    {
      _Initialise(oReferencePeriod);
    }

    public void AddParticipant(Person oPerson)
    {
      if (oPerson != null && !m_aParticipants.Contains(oPerson))
      {
        m_aParticipants.Add(oPerson);
      }
    }

    /// <summary>
    /// Returns 0 when the person was removed and -1 when it was null or not a participant.
    /// </summary>
    public int RemoveParticipant(Person oPers)
    {
      var iRes = 0;

      if (oPers != null && m_aParticipants.Contains(oPers))
      {
        m_aParticipants.Remove(oPers);
      }
      else
      {
        iRes = -1;
      }

      return iRes;
    }
  }//class
}//ns
