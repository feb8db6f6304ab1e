/*
 * Bundles three NameValueCollection groups of string settings: application state, chart display
 * options and calculation state.
 */
using System;
using System.Collections.Specialized;

namespace CYNOVIO.Data
	{
	/// <summary>
	/// Used to transmit variables from the viewmodel to the model (to keep the scope small).
	/// </summary>
	[Serializable]
	public class ParamsContainer
		{
		#region Fields
		
		private NameValueCollection m_aApplicationState;
		private NameValueCollection m_aChartDisplayOptions;
		private NameValueCollection m_aCalculationState;

		#endregion // Fields

		#region Constructors

		/// <summary>
		/// All three start empty rather than null, so a caller can add entries at once.
		/// </summary>
		public ParamsContainer()
			{
			m_aApplicationState = new NameValueCollection();
			m_aChartDisplayOptions = new NameValueCollection();
			m_aCalculationState = new NameValueCollection();
			}

		#endregion // Constructors

		#region Properties
		
		/// <summary>
		/// The collection objects themselves are handed out and can be replaced, even with null, so
		/// any change made through a getter is seen by everyone who holds the same container.
		/// </summary>
		public NameValueCollection ApplicationState
			{
			get { return m_aApplicationState; }
			set { m_aApplicationState = value; }
			}
			
		public NameValueCollection ChartDisplayOptions
			{
			get { return m_aChartDisplayOptions; }
			set { m_aChartDisplayOptions = value; }
			}
			
		public NameValueCollection CalculationState
			{
			get { return m_aCalculationState; }
			set { m_aCalculationState = value; }
			}

		#endregion
		}
	}
