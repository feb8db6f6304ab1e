/*
 * Decides whether a factor passes a filter built from two alternative criteria sets, each a
 * FactorType flag mask plus an explicit FactorList. Validate uses the "param" set whenever it is
 * non-empty, otherwise the "var" set, and accepts any non-null factor when both are empty. A null
 * factor is never accepted. A set matches when the factor's type shares a flag with the mask or
 * the list contains the factor.
 */
using System;

using CYNOVIO.Data;

namespace CYNOVIO.IMEX.Word
{
	/////////////////////////////////////////////////////////////////////////////
	//
	// Class FactorValidator
	//
	/////////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// A Class that allows to validate wether a Factor match certain Patterns
	/// or not.
	/// </summary>
	public class FactorValidator
	{

		private FactorType m_eTypesParam = (FactorType) 0;
		private FactorList m_aFactorsParam = null;

		private FactorType m_eTypesVar = (FactorType) 0;
		private FactorList m_aFactorsVar = null;

		public FactorValidator(
				FactorType eTypesParam,
				FactorList aFactorsParam,
				FactorType eTypesVar = (FactorType) 0,
				FactorList aFactorsVar = null)
		{
			m_eTypesParam   = eTypesParam;
			m_aFactorsParam = aFactorsParam;

			m_eTypesVar     = eTypesVar;
			m_aFactorsVar   = aFactorsVar;
		}

		public bool Validate(Factor oFactor)
		{
			bool bRet = false;

			if (oFactor != null)
			{
				// The var set is not consulted when the param set is non-empty, even if it would
				// match. For example, with a param mask lacking the factor's flag and a var mask
				// having it, the result is false.
				if (m_eTypesParam != 0
						|| (m_aFactorsParam != null && m_aFactorsParam.Count > 0))
				{
					bRet = _MatchesTypeOrFactorList(
							oFactor, m_eTypesParam, m_aFactorsParam);
				}
				else if (m_eTypesVar != 0
						|| (m_aFactorsVar != null && m_aFactorsVar.Count > 0))
				{
					bRet = _MatchesTypeOrFactorList(
							oFactor, m_eTypesVar, m_aFactorsVar);
				}
				else
				{
					bRet = true;
				}
			}

			return bRet;
		}

		private bool _MatchesTypeOrFactorList(
				Factor     oFactor,
				FactorType eTypes,
				FactorList aFactors)
		{
			bool bRet = false;

			// This is a bitwise test, so any one shared flag is enough. A mask of 0 never matches
			// here, which leaves only list membership to decide.
			if ((oFactor.Type & eTypes) != 0)
			{
				bRet = true;
			}
			else if (aFactors != null)
			{
				bRet = aFactors.Contains(oFactor);
			}

			return bRet;
		}

	} // class FactorValidator

} // namespace CYNOVIO.IMEX.Word
