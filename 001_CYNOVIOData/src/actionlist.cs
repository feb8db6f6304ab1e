/*
 * Holds Action objects in an ArrayList and adds list-level operations on them. It can move one
 * action past its neighbours of the same state, enumerate actions lazily by their Archived flag,
 * enumerate them grouped by state, and sort in place. Sort picks one comparer class per criterion,
 * wraps it in ReverseComparer for descending order and hands it to ArrayList.Sort. The state-based
 * moves and enumerations cast every element to Action, so the list is expected to contain only
 * Action instances.
 */
namespace CYNOVIO.Data
{
  using System;
  using System.Collections;

  [Serializable]
  public class ActionList : ArrayList
  {
    public ActionList()
    {
    }

    #region access
    public Action FindByIndex(int iIndex)
    {
      // Because this uses 'as', an element that is not an Action comes back as null; an index
      // outside 0..Count-1 throws from the ArrayList indexer.
      return this[iIndex] as Action;
    }
    #endregion access

    /// <summary>
    /// Sort criteric flags
    /// </summary>
    [Flags]
    public enum SortCriteriaType
    {
      UNKNOWN = 0x00,
      NAME = 0x01,
      START = 0x02,
      DURATION = 0x04,
      STATUS = 0x08,
      PL = 0x10,
      ARCHIVED = 0X20,
    }

    /// <summary>
    /// Swaps the action with the nearest earlier element that has the same State, skipping elements
    /// in other states. For [A(INPROGRESS), B(FINISHED), C(INPROGRESS)], shifting C gives [C, B,
    /// A]. Nothing happens when the action is null, is not in the list, is already first or has no
    /// earlier match.
    /// </summary>
    public void ShiftActionUp(Action oAction)
    {
      if (oAction != null)
      {
        int idx = this.IndexOf(oAction);

        if (idx > 0)
        {
          for (int i = (idx - 1); i >= 0; i--)
          {
            if (((this[i] as Action).State == oAction.State))
            {
              object oTmp = this[idx];
              this[idx] = this[i];
              this[i] = oTmp;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Mirror of ShiftActionUp: swaps with the nearest later element in the same State, so only the
    /// relative order within one state changes; the upper bound keeps the last element and a
    /// missing action (index -1) out of the loop.
    /// </summary>
    public void ShiftActionDown(Action oAction)
    {
      if (oAction != null)
      {
        int idx = this.IndexOf(oAction);

        if (idx >= 0 && idx < (this.Count - 1))
        {
          for (int i = (idx + 1); i < this.Count; i++)
          {
            if ((this[i] as Action).State == oAction.State)
            {
              object oTmp = this[idx];
              this[idx] = this[i];
              this[i] = oTmp;
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Lazily yields actions in list order: non-archived ones when bActives is set and archived
    /// ones when bArchiveds is set. With the defaults only non-archived actions appear, and with
    /// both false nothing is yielded. Changing the list while enumerating makes the ArrayList
    /// enumerator throw.
    /// </summary>
    public System.Collections.Generic.IEnumerable<Action> Filtered(
      bool bActives = true, bool bArchiveds = false
      )
    {
      foreach (Action acn in this)
      {
        if (((acn.Archived == false) && bActives) ||
            ((acn.Archived == true) && bArchiveds))
        {
          yield return acn;
        }
      }
    }

    /// <summary>
    /// Applies the same archive filter as Filtered but makes three passes over the list, yielding
    /// INPROGRESS actions, then UNKNOWN, then FINISHED, each group in list order; an action in any
    /// other state is never yielded.
    /// </summary>
    public System.Collections.Generic.IEnumerable<Action> SortedByState(
      bool bActives = true, bool bArchiveds = false
      )
    {
      //active first
      foreach (Action acn in this)
      {
        if (((acn.Archived == false) && bActives) ||
            ((acn.Archived == true) && bArchiveds))
        {
          if (acn.State == ActionState.INPROGRESS)
          {
            yield return acn;
          }
        }
      }

      //undefined in centre
      foreach (Action acn in this)
      {
        if (((acn.Archived == false) && bActives) ||
            ((acn.Archived == true) && bArchiveds))
        {
          if (acn.State == ActionState.UNKNOWN)
          {
            yield return acn;
          }
        }
      }

      //finished on bottom
      foreach (Action acn in this)
      {
        if (((acn.Archived == false) && bActives) ||
            ((acn.Archived == true) && bArchiveds))
        {
          if (acn.State == ActionState.FINISHED)
          {
            yield return acn;
          }
        }
      }
    }

    #region sort
    /// <summary>
    /// Lists with fewer than two elements are left alone. The switch matches single flag values
    /// only, so UNKNOWN or a combination such as NAME | START changes nothing.
    /// </summary>
    public void Sort(SortCriteriaType eCriterion, bool bAscending = true)
    {
      if (this.Count > 1)
      {
        switch (eCriterion)
        {
          case SortCriteriaType.NAME:
            this._SortByName(bAscending);
            break;
          case SortCriteriaType.START:
            this._SortByStartDate(bAscending);
            break;
          case SortCriteriaType.DURATION:
            this._SortByDuration(bAscending);
            break;
          case SortCriteriaType.STATUS:
            this._SortByStatus(bAscending);
            break;
          case SortCriteriaType.PL:
            this._SortByLeader(bAscending);
            break;
          case SortCriteriaType.ARCHIVED:
            this._SortByArchived(bAscending);
            break;
        }
      }
    }

    protected void _SortByName(bool bAscending = true)
    {
      if (bAscending)
      {
        this.Sort(new ActionNameComparer());
      }
      else
      {
        // Descending order comes from wrapping the ascending comparer; every _SortBy method
        // repeats this pattern.
        this.Sort(new ReverseComparer<Action>(new ActionNameComparer()));
      }
    }

    protected void _SortByStartDate(bool bAscending = true)
    {
      if (bAscending)
      {
        this.Sort(new ActionStartDateComparer());
      }
      else
      {
        this.Sort(new ReverseComparer<Action>(new ActionStartDateComparer()));
      }
    }

    protected void _SortByDuration(bool bAscending = true)
    {
      if (bAscending)
      {
        this.Sort(new ActionDurationComparer());
      }
      else
      {
        this.Sort(new ReverseComparer<Action>(new ActionDurationComparer()));
      }
    }

    protected void _SortByStatus(bool bAscending = true)
    {
      if (bAscending)
      {
        this.Sort(new ActionStatusComparer());
      }
      else
      {
        this.Sort(new ReverseComparer<Action>(new ActionStatusComparer()));
      }
    }

    protected void _SortByLeader(bool bAscending = true)
    {
      if (bAscending)
      {
        this.Sort(new ActionLeaderComparer());
      }
      else
      {
        this.Sort(new ReverseComparer<Action>(new ActionLeaderComparer()));
      }
    }

    protected void _SortByArchived(bool bAscending = true)
    {
      if (bAscending)
      {
        this.Sort(new ActionArchivedComparer());
      }
      else
      {
        this.Sort(new ReverseComparer<Action>(new ActionArchivedComparer()));
      }
    }
    #endregion
  }//wc
}//ns
