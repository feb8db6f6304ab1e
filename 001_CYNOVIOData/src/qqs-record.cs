/*
 * Models an assessment of three factors, quality, quantity and systematics, each with a used flag,
 * a question, to-be and as-is percentages, a justification and a list of vote assessments.
 * QQSAssessment maps a percentage to a vote count and reduces the votes to a vote-weighted
 * average, which _AssessmentVotes prints after the sorted votes. QQSRecord derives a rating from
 * each as-is value, averages the used as-is values plainly or with weights, and can copy questions
 * and targets into a record for another period. When there is nothing to compute, the calculations
 * return DH.INVALID_INT or DH.INVALID_DOUBLE instead of throwing.
 */
namespace CYNOVIO.Data
{
  using System;
  using System.Collections.Generic;
  using System.Text;

  /// <summary>
  /// QQS assessment containing virtual votes on Value/Percentage 
  /// </summary>
  public class QQSAssessment : Dictionary<int, int>
  {
    /// <summary>
    /// Set once when the assessment is constructed; AssessmentsText prints it as a short date.
    /// </summary>
    public DateTime Created = DateTime.Now;
    
    /// <summary>
    /// Add votes on value: iPercentage:iVotes
    /// </summary>
    public void AddVotes(int iPercentage, int iVotes)
    {
      // Negative percentages or vote counts are ignored, and repeated percentages accumulate:
      // AddVotes(50, 2) followed by AddVotes(50, 3) leaves 5 votes at 50.
      if (iPercentage >= 0 && iVotes >= 0) 
      {
        if (ContainsKey(iPercentage))
        {          
          this[iPercentage] += iVotes;
        }
        else 
        {
          this[iPercentage] = iVotes;
        }
      }
    }

    /// <summary>
    /// Calculate average Value/Percentage
    /// </summary>
    public double Average()
    {
      double dRes = DH.INVALID_DOUBLE;

      if (this.Count > 0)
      {
        double dSum = 0;
        int iN = 0;

        // Vote-weighted mean: for {40: 1, 70: 3} the sum is 40*1 + 70*3 = 250 over 4 votes, giving
        // 62.5. If every count is zero, iN stays 0 and the invalid value is returned.
        foreach (int iPercentage in this.Keys)
        {
          dSum += iPercentage * this[iPercentage];
          iN += this[iPercentage];
        }

        if (iN > 0)
        {
          dRes = dSum / iN;
        }
      }

      return dRes;
    }

    /// <summary>
    /// Calculate average value/percentage as int
    /// </summary>
    public int AverageInt()
    {
      int iRes = DH.INVALID_INT;

      double dAvg = this.Average();
      if (dAvg != DH.INVALID_DOUBLE)
      {
        int iTmp = DH.INVALID_INT;
        // Convert.ToInt32 rounds to the nearest integer and sends halves to the even neighbour, so
        // 62.5 becomes 62 and 63.5 becomes 64. A value outside the int range throws and is mapped
        // to the invalid value.
        try
        { iTmp = Convert.ToInt32(dAvg); }
        catch (Exception) 
        { iTmp = DH.INVALID_INT; }

        if (iTmp != DH.INVALID_INT) 
        {
          iRes = iTmp;
        }
      }

      return iRes;
    }
  }

  [Serializable]
  public class QQSRecord
  {
    public QQSRecord(FactorExtension oReferenceExtension)
    {
      m_oReferenceExtension = oReferenceExtension;
    }

    public QQSRecord CreatePeriodCopy(FactorExtension oExtension, bool bCopyMarker)
    {
      QQSRecord oRes = null;

      if (oExtension != null)
      {
        // With bCopyMarker the prefix is built from this record's own reference period name, so
        // ReferenceExtension must be set in that case.
        string sPrepend = bCopyMarker ? string.Format(cs80.S80013, m_oReferenceExtension.ReferencePeriod.Name) : "";

        // Only the used flags, questions and to-be targets are carried over. In the copy, as-is
        // values stay at DH.INVALID_INT and justifications and assessment lists stay null. A
        // question that fails DH.SNE becomes null instead of being prefixed.
        oRes = new QQSRecord(oExtension);

        //...used
        oRes.QualityUsed = this.QualityUsed;
        //...question (modified)
        oRes.QualityQuestion = DH.SNE(this.QualityQuestion) ? this.QualityQuestion.Prepend(sPrepend) : null;
        //...current value
        oRes.QualityToBe = this.QualityToBe;

        //...used
        oRes.QuantityUsed = this.QuantityUsed;
        //...question (modified)
        oRes.QuantityQuestion = DH.SNE(this.QuantityQuestion) ? this.QuantityQuestion.Prepend(sPrepend) : null;
        //...current value
        oRes.QuantityToBe = this.QuantityToBe;

        //...used
        oRes.SystematicsUsed = this.SystematicsUsed;
        //...question (modified)
        oRes.SystematicsQuestion = DH.SNE(this.SystematicsQuestion) ? this.SystematicsQuestion.Prepend(sPrepend) : null;
        //...current value
        oRes.SystematicsToBe = this.SystematicsToBe;
      }


      return oRes;
    }

    protected FactorExtension m_oReferenceExtension;
    public FactorExtension ReferenceExtension
    {
      get { return m_oReferenceExtension; }
      set { m_oReferenceExtension = value; }
    }


    [xe("ql-used")]
    public bool QualityUsed = false;
    [xe("ql-question")]
    public FString QualityQuestion;
    [xe("ql-to-be")]
    public int QualityToBe = DH.INVALID_INT;
    [xe("ql-as-is")]
    public int QualityAsIs = DH.INVALID_INT;
    [xe("ql-justification")]
    public FString QualityJustification;
    /// <summary>
    /// UNKNOWN while the factor is unused, otherwise CalcRating of the as-is value; the quantity
    /// and systematics ratings follow the same pattern.
    /// </summary>
    public QQSRating QualityRating
    {
      get
      {
        QQSRating eRes = QQSRating.UNKNOWN;

        if (QualityUsed)
        {
          eRes = CalcRating(this.QualityAsIs);
        }

        return eRes;
      }
    }
    /// <summary>
    /// Unlike the rating, this ignores QualityUsed and works from the as-is and to-be values alone;
    /// the same holds for the other two factors.
    /// </summary>
    public DevGoalType QualityDevelopmentGoal
    {
      get
      {
        return DH.CalcDevGoal(QualityAsIs, QualityToBe);
      }
    }
    public QQSAssessmentList QualityAssessments;
    public string QualityVotes()
    {
      return _AssessmentVotes(this.QualityAssessments);
    }
    
    [xe("qn-used")]
    public bool QuantityUsed = false;
    [xe("qn-question")]
    public FString QuantityQuestion;
    [xe("qn-to-be")]
    public int QuantityToBe = DH.INVALID_INT;
    [xe("qn-as-is")]
    public int QuantityAsIs = DH.INVALID_INT;
    [xe("qn-justification")]
    public FString QuantityJustification;
    public QQSRating QuantityRating
    {
      get
      {
        QQSRating eRes = QQSRating.UNKNOWN;

        if (QuantityUsed)
        {
          eRes = CalcRating(this.QuantityAsIs);
        }

        return eRes;
      }
    }
    public DevGoalType QuantityDevelopmentGoal
    {
      get
      {
        return DH.CalcDevGoal(QuantityAsIs, QuantityToBe);
      }
    }
    public QQSAssessmentList QuantityAssessments;
    public string QuantityVotes()
    {
      return _AssessmentVotes(this.QuantityAssessments);
    }

    [xe("sy-used")]
    public bool SystematicsUsed = false;
    [xe("sy-question")]
    public FString SystematicsQuestion;
    [xe("sy-to-be")]
    public int SystematicsToBe = DH.INVALID_INT;
    [xe("sy-as-is")]
    public int SystematicsAsIs = DH.INVALID_INT;
    [xe("sy-justification")]
    public FString SystematicsJustification;
    public QQSRating SystematicsRating
    {
      get
      {
        QQSRating eRes = QQSRating.UNKNOWN;

        if (SystematicsUsed)
        {
          eRes = CalcRating(this.SystematicsAsIs);
        }

        return eRes;
      }
    }
    public DevGoalType SystematicsDevelopmentGoal
    {
      get
      {
        return DH.CalcDevGoal(SystematicsAsIs, SystematicsToBe);
      }
    }
    public QQSAssessmentList SystematicsAssessments;
    public string SystematicsVotes()
    {
      return _AssessmentVotes(this.SystematicsAssessments);
    }

    [xe("intpn")]
    public FString OverallInterpretation;

    /// <summary>
    /// Calculate rating (Up to 30% = bad, 31% to 59% = medium, 60% to 100% = good, above = bad)
    /// </summary>
    public static QQSRating CalcRating(int iValue)
    {
      // Invalid or negative values give UNKNOWN. At the boundaries, 30 is BAD, 31 and 59 are
      // MEDIUM, 60 and 100 are GOOD, and 101 falls back to BAD.
      QQSRating eRes = QQSRating.UNKNOWN;

      if ((iValue != DH.INVALID_INT) && (iValue >= 0))
      {
        if (iValue <= 30)
        {
          eRes = QQSRating.BAD;
        }
        else if (iValue < 60)
        {
          eRes = QQSRating.MEDIUM;
        }
        else if (iValue <= 100)
        {
          eRes = QQSRating.GOOD;
        }
        else
        {
          eRes = QQSRating.BAD;
        }
      }

      return eRes;
    }

    /// <summary>
    /// Calculate average
    /// </summary>
    public double AverageAsIs()
    {
      return AverageAsIs(false);
    }
    /// <summary>
    /// Plain mean of the used, valid as-is values. With quality 40, quantity 70 and systematics 90
    /// all used it returns 66.67; with bQnQlOnly true only quality and quantity count, giving 55.
    /// When no factor is usable it returns the invalid value.
    /// </summary>
    public double AverageAsIs(bool bQnQlOnly)
    {
      double dRes = DH.INVALID_DOUBLE;

      double dSum = 0;
      int iN = 0;
      if (this.QualityUsed && this.QualityAsIs != DH.INVALID_INT)
      {
        //omit double factor for now
        dSum += this.QualityAsIs;
        iN++;
      }
      if (this.QuantityUsed && this.QuantityAsIs != DH.INVALID_INT)
      {
        //omit double factor for now
        dSum += this.QuantityAsIs;
        iN++;
      }

      if (!bQnQlOnly && this.SystematicsUsed && this.SystematicsAsIs != DH.INVALID_INT)
      {
        dSum += this.SystematicsAsIs;
        iN++;
      }

      if (iN > 0)
      {
        dRes = dSum / iN;
      }

      return dRes;
    }

    /// <summary>
    /// Weighted mean over the same used, valid factors; the parameter order is quantity, quality,
    /// systematics. With quality 40, quantity 70, systematics 90 and weights Qn=2, Ql=1, Sy=1 the
    /// result is (40 + 140 + 90) / 4 = 67.5. Unused factors add nothing to the divisor, and a total
    /// weight of zero or less gives the invalid value.
    /// </summary>
    public double AverageAsIs(double dWeightingQn, double dWeightingQl, double dWeightingSy)
    {
      double dRes = DH.INVALID_DOUBLE;

      double dSum = 0;
      double dw = 0;
      if (this.QualityUsed && this.QualityAsIs != DH.INVALID_INT)
      {
        dSum += this.QualityAsIs * dWeightingQl;
        dw += dWeightingQl;
      }
      if (this.QuantityUsed && this.QuantityAsIs != DH.INVALID_INT)
      {
        dSum += this.QuantityAsIs * dWeightingQn;
        dw += dWeightingQn;
      }

      if (this.SystematicsUsed && this.SystematicsAsIs != DH.INVALID_INT)
      {
        dSum += this.SystematicsAsIs * dWeightingSy;
        dw += dWeightingSy;
      }

      if (dw > 0)
      {
        dRes = dSum / dw;
      }

      return dRes;
    }

    /// <summary>
    /// Calculate possible improvement
    /// </summary>
    public double PossibleImprovement()
    {
      return PossibleImprovement(false);
    }
    /// <summary>
    /// Calculate possible improvement
    /// </summary>
    public double PossibleImprovement(bool bQnQlOnly)
    {
      double dRes = DH.INVALID_DOUBLE;

      double dAvg = this.AverageAsIs(bQnQlOnly);
      if (dAvg != DH.INVALID_DOUBLE)
      {
        // Distance from the average to 100: an average of 55 gives 45, and as-is values above 100
        // can make the result negative.
        dRes = 100 - dAvg;
      }

      return dRes;
    }

    /// <summary>
    /// Returns null for a null or empty list and an empty string when every assessment is empty.
    /// Each non-empty assessment adds its date and 'votes x percent' pairs in dictionary order,
    /// separated from the next assessment only by the trailing space.
    /// </summary>
    public string AssessmentsText(QQSAssessmentList aAssessments)
    {
      string sRes = null;

      if (aAssessments != null && aAssessments.Count > 0)
      {
        sRes = "";

        foreach (QQSAssessment aAssessment in aAssessments)
        {
          if (aAssessment != null && aAssessment.Count > 0)
          {
            sRes += aAssessment.Created.ToShortDateString() + ": ";
            foreach (int k in aAssessment.Keys)
            {
              sRes += String.Format("{0}x{1}% ", aAssessment[k], k);
            }
          }
        }
      }

      return sRes;
    }

    /// <summary>
    /// Each non-empty assessment gets the cs80 label with its 1-based list position, its
    /// percentages in ascending order as 'percent%: votes', and its AverageInt through a cs80
    /// format. Empty entries are skipped but still count for numbering, so labels can jump from 1
    /// to 3.
    /// </summary>
    private string _AssessmentVotes(QQSAssessmentList aAssessments)
    {
      string sRes = null;
      
      if (aAssessments != null && aAssessments.Count > 0)
      {
        StringBuilder oResBuilder = new StringBuilder();

        QQSAssessment oTmp = null;
        bool bFirst = true;
        for (int i = 0; i < aAssessments.Count; i++)
        {

          oTmp = aAssessments[i];

          if (oTmp != null && oTmp.Count > 0)
          {
            oResBuilder.Append((bFirst ? "" : "; ") + cs80.S80049 + " " + (i+1).ToString() + ": ");

            bool bFirstItem = true;

            //abfragen und sortieren
            int[] aValues = new int[oTmp.Keys.Count];
            oTmp.Keys.CopyTo(aValues, 0);
            List<int> oValues = new List<int>(aValues);
            oValues.Sort();

            foreach (int k in oValues)
            {
              oResBuilder.Append((bFirstItem ? "" : ", ") + k.ToString() + "%: " + oTmp[k].ToString());

              bFirstItem = false;
            }

            bFirst = false;

            oResBuilder.Append(string.Format(cs80.S80050, oTmp.AverageInt()));
          }
        }

        sRes = oResBuilder.ToString();
      }

      return sRes;
    }
  }

}
