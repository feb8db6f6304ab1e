/*
 * Comparers that order Action objects by name, leader, archived flag, start date, duration or
 * state, plus untyped ArrayList-based lists of factor extensions and factors whose elements are
 * cast on access. FactorExtensionList finds the extension of a period, looking only at the last
 * one added for it. FactorList finds factors by ID or by trimmed, case-insensitive logical ID, and
 * groups them by type in the order GP, GE, HK, SK, BK, then any other value. It can group them
 * lazily (Sorted2) or in place (SortByType2), and it can swap a factor with its nearest neighbour
 * of the same type.
 */
namespace CYNOVIO.Data
{
  using System;
  using System.Collections;

  public class ActionNameComparer : System.Collections.Generic.Comparer<Action>
  {
    public override int Compare(Action oAcn1, Action oAcn2)
    {
      // String.Compare is culture-sensitive and sorts a null name before any non-null name.
      return String.Compare(oAcn1.Name, oAcn2.Name);
    }
  }

  public class ActionLeaderComparer : System.Collections.Generic.Comparer<Action>
  {
    public override int Compare(Action oAcn1, Action oAcn2)
    {
      return String.Compare(oAcn1.ProjectLeader, oAcn2.ProjectLeader);
    }
  }

  /// <summary>
  /// Non-archived actions sort before archived ones; for example, Archived false against true gives
  /// -1.
  /// </summary>
  public class ActionArchivedComparer : System.Collections.Generic.Comparer<Action>
  {
    public override int Compare(Action oAcn1, Action oAcn2)
    {
      var res = 0;

      if (oAcn1.Archived == oAcn2.Archived)
      {
        res = 0;
      }
      else
      {
        if (oAcn1.Archived)
        {
          res = 1;
        }
        else
        {
          res = -1;
        }
      }

      return res;
    }
  }

  public class ActionStartDateComparer : System.Collections.Generic.Comparer<Action>
  {
    public override int Compare(Action oAcn1, Action oAcn2)
    {
      return DateTime.Compare(oAcn1.StartDate, oAcn2.StartDate);
    }
  }

  public class ActionDurationComparer : System.Collections.Generic.Comparer<Action>
  {
    public override int Compare(Action oAcn1, Action oAcn2)
    {
      if (oAcn1.Duration < oAcn2.Duration) return -1;
      else if (oAcn1.Duration == oAcn2.Duration) return 0;
      else return 1;
    }
  }

  /// <summary>
  /// Orders INPROGRESS first, UNKNOWN in the middle and FINISHED last; for example, UNKNOWN against
  /// FINISHED gives -1. A first action with any other state value keeps the starting result of -1.
  /// </summary>
  public class ActionStatusComparer : System.Collections.Generic.Comparer<Action>
  {
    public override int Compare(Action oAcn1, Action oAcn2)
    {
      var res = -1;

      //Aktives on top
      if (oAcn1.State == ActionState.INPROGRESS)
      {
        if (oAcn2.State != ActionState.INPROGRESS)
        {
          res = -1;
        }
        else
        {
          res = 0;
        }
      }
      //unspecified at center
      else if (oAcn1.State == ActionState.UNKNOWN)
      {
        if (oAcn2.State == ActionState.INPROGRESS)
        {
          res = 1;
        }
        else if (oAcn2.State == ActionState.UNKNOWN)
        {
          res = 0;
        }
        else
        {
          res = -1;
        }
      }
      //Finished at buttom
      else if (oAcn1.State == ActionState.FINISHED)
      {
        if (oAcn2.State != ActionState.FINISHED)
        {
          res = 1;
        }
        else
        {
          res = 0;
        }
      }

      return res;
    }
  }

  [Serializable]
  public class FactorExtensionList : ArrayList
  {
    public FactorExtensionList()
    {
    }

    /// <summary>
    /// Searches from the end, so only the last extension added for the period is considered. A null
    /// period gives null.
    /// </summary>
    public FactorExtension FindByPeriod(Period oPeriod, bool bFindActiveExtension = true)
    {
      FactorExtension rOBj = null;

      if (oPeriod != null)
      {
        /* von hinten nach vorne durchsuchen */
        for (int i = Count - 1; i >= 0; i--)
        {
          if ((this[i] as FactorExtension).ReferencePeriod == oPeriod)
          {
            // If the latest extension for the period does not have the wanted IsActive value, the
            // search stops with null and earlier extensions of the same period are not tried.
            if ((this[i] as FactorExtension).IsActive != bFindActiveExtension)
            {
              //if extension is not valid
              break;
            }
            else
            {
              rOBj = this[i] as FactorExtension;
              break;
            }
          }
        }
      }

      return rOBj;
    }

  }//class

  [Serializable]
  public class FactorList : ArrayList
  {
    public FactorList()
    {
    }

    #region access
    /// <summary>
    /// The ArrayList indexer throws for an index outside 0..Count-1; an element that is not a
    /// Factor gives null.
    /// </summary>
    public Factor FindByIndex(int iIndex)
    {
      return this[iIndex] as Factor;
    }

    /// <summary>
    /// Returns the first factor whose ID equals sID by exact, case-sensitive string comparison, or
    /// null when none matches.
    /// </summary>
    public Factor FindByID(string sID)
    {
      Factor oFctr = null;

      if (this.Count > 0)
      {
        for (int i = 0; i < this.Count; i++)
        {
          if ((this[i] as Factor).ID == sID)
          {
            oFctr = this[i] as Factor;
            break;
          }
        }
      }

      return oFctr;
    }

    /// <summary>
    /// Only the sought ID is trimmed, and both sides are lower-cased, so " F1 " finds a factor with
    /// logical ID "f1" but not one stored as "f1 ". A null or empty ID gives null.
    /// </summary>
    public Factor FindByLogicalID(string sID)
    {
      Factor oFctr = null;

      if (!string.IsNullOrEmpty(sID) && this.Count > 0)
      {
        for (int i = 0; i < this.Count; i++)
        {
          string sRef = (this[i] as Factor).LogicalID.ToLower();
          string sCurrent = sID.Trim().ToLower();

          if (sRef == sCurrent)
          {
            oFctr = this[i] as Factor;
            break;
          }
        }
      }

      return oFctr;
    }

    /// <summary>
    /// Compares each element to the argument with == rather than Equals; for a Factor argument this
    /// overload is chosen over ArrayList.Contains(object).
    /// </summary>
    public bool Contains(Factor oFactor)
    {
      bool bRes = false;

      if (Count > 0)
      {
        foreach (Factor fctr in this)
        {
          if (fctr == oFactor)
          {
            bRes = true;
            break;
          }
        }
      }

      return bRes;
    }

    /// <summary>
    /// For an argument typed as FactorList this overload is chosen, so the list's factors are
    /// appended one by one instead of the list being added as a single element; a null or empty
    /// list adds nothing.
    /// </summary>
    public void Add(FactorList aFactors)
    {
      if (aFactors != null && aFactors.Count > 0)
      {
        foreach (Factor fctr in aFactors)
        {
          base.Add(fctr);
        }
      }
    }
    #endregion

    #region sorting
    [Obsolete]
    public void SortByType()
    {
      this.Sort();
    }
    /// <summary>
    /// Lazy iterator making six passes over the list; within each type the list order is kept. The
    /// type test is an exact equality, so a combined flag value such as GP|GE is yielded in the
    /// last pass. Changing the list while enumerating makes the ArrayList enumerator throw.
    /// </summary>
    public System.Collections.Generic.IEnumerable<Factor> Sorted2()
    {
      if (this.Count > 0)
      {
        foreach (Factor fctr in this)
        {
          if (fctr.Type == FactorType.GP)
          {
            yield return fctr;
          }
        }
        foreach (Factor fctr in this)
        {
          if (fctr.Type == FactorType.GE)
          {
            yield return fctr;
          }
        }
        foreach (Factor fctr in this)
        {
          if (fctr.Type == FactorType.HK)
          {
            yield return fctr;
          }
        }
        foreach (Factor fctr in this)
        {
          if (fctr.Type == FactorType.SK)
          {
            yield return fctr;
          }
        }
        foreach (Factor fctr in this)
        {
          if (fctr.Type == FactorType.BK)
          {
            yield return fctr;
          }
        }
        foreach (Factor fctr in this)
        {
          if (fctr.Type != FactorType.GP && fctr.Type != FactorType.GE && fctr.Type != FactorType.HK && fctr.Type != FactorType.SK && fctr.Type != FactorType.BK)
          {
            yield return fctr;
          }
        }
      }
    }

    /// <summary>
    /// Gives the same order as Sorted2 but rewrites the list itself, keeping the existing order
    /// within each type; lists of zero or one element are left as they are.
    /// </summary>
    public void SortByType2()
    {
      if (this.Count > 1)
      {
        ArrayList aGPs = new ArrayList();
        ArrayList aGEs = new ArrayList();
        ArrayList aSKs = new ArrayList();
        ArrayList aHKs = new ArrayList();
        ArrayList aBKs = new ArrayList();
        ArrayList aOthers = new ArrayList();

        //sort categories
        foreach (Factor fctr in this)
        {
          switch (fctr.Type)
          {
            case FactorType.GP:
              aGPs.Add(fctr);
              break;
            case FactorType.GE:
              aGEs.Add(fctr);
              break;
            case FactorType.SK:
              aSKs.Add(fctr);
              break;
            case FactorType.HK:
              aHKs.Add(fctr);
              break;
            case FactorType.BK:
              aBKs.Add(fctr);
              break;
            default:
              aOthers.Add(fctr);
              break;
          }
        }

        // The buckets together hold every element, so clearing loses nothing; the refill uses
        // base.Add with the HK bucket before the SK bucket.
        Clear();

        //fill again
        if (aGPs.Count > 0)
        {
          foreach (Factor fctr in aGPs)
          {
            base.Add(fctr);
          }
        }
        if (aGEs.Count > 0)
        {
          foreach (Factor fctr in aGEs)
          {
            base.Add(fctr);
          }
        }
        if (aHKs.Count > 0)
        {
          foreach (Factor fctr in aHKs)
          {
            base.Add(fctr);
          }
        }
        if (aSKs.Count > 0)
        {
          foreach (Factor fctr in aSKs)
          {
            base.Add(fctr);
          }
        }
        if (aBKs.Count > 0)
        {
          foreach (Factor fctr in aBKs)
          {
            base.Add(fctr);
          }
        }
        if (aOthers.Count > 0)
        {
          foreach (Factor fctr in aOthers)
          {
            base.Add(fctr);
          }
        }
      }
    }
    #endregion sorting

    /// <summary>
    /// Swaps the factor with the nearest earlier factor of the same type, skipping factors of other
    /// types. For example, [GP a, GE b, GP c] with c becomes [GP c, GE b, GP a]. A factor not in
    /// the list, or with no earlier factor of its type, leaves the list unchanged.
    /// </summary>
    public void ShiftFactorUp(Factor oFactor)
    {
      if (oFactor != null)
      {
        int idx = this.IndexOf(oFactor);

        if (idx > 0)
        {
          for (int i = (idx - 1); i >= 0; i--)
          {
            if (((this[i] as Factor).Type == oFactor.Type))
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
    /// Mirror of ShiftFactorUp: swaps with the nearest later factor of the same type, and does
    /// nothing for the last element or a factor not in the list.
    /// </summary>
    public void ShiftFactorDown(Factor oFactor)
    {
      if (oFactor != null)
      {
        int idx = this.IndexOf(oFactor);

        if (idx >= 0 && idx < (this.Count - 1))
        {
          for (int i = (idx + 1); i < this.Count; i++)
          {
            if ((this[i] as Factor).Type == oFactor.Type)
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
  }//class
}//ns
