/*
 * Builds a bar profile chart of each factor's QQS value for one dimension (Systematics, Quality or
 * Quantity), chosen through the QQSDimension property. CreateChart resets the chart and calls
 * SetData. SetData calls GetFactorProperties to gather the factors valid in the chosen period and
 * places each one as a bar in one of five type series, padded to equal length. CreateChart then
 * builds an extra legend box from the same m_aFactorProperties list that SetData just stored, so
 * the legend depends on SetData running first. SetData also records m_iMaxElements, which
 * SetBarWidth reads both during CreateChart and on every resize. ReadOptions and WriteOptions
 * persist the chosen dimension in the project's chart display options.
 */
namespace CYNOVIO.Charts
{
////////////////////////////////////////////////////////////////////////////////////
// Headers
////////////////////////////////////////////////////////////////////////////////////
#region Headers
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;

using dotnetCHARTING.WinForms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.ChartHelper;
#endregion

////////////////////////////////////////////////////////////////////////////////////
// Classes
////////////////////////////////////////////////////////////////////////////////////
	// QQSProfileChart
	////////////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Klasse QQSProfileChart.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public class QQSProfileChart : BaseChart
	{
	#region Fields
	#region Attributes
		/// <summary>
		/// Largest element count of any single type series, set by SetData before padding; SetData
		/// pads every series up to it and SetBarWidth scales the bar width by it, with 0 meaning no
		/// width limit is applied.
		/// </summary>
		int m_iMaxElements;
		
		/// <summary>
		/// FactorProperty list from the most recent SetData call; CreateChart reuses it to build
		/// the extra legend box.
		/// </summary>
		ArrayList m_aFactorProperties;

		/// <summary>
		/// Disposed in Dispose when it is not null.
		/// </summary>
		System.ComponentModel.IContainer components;
	
		/// <summary>
		/// The field initializer does not run the property setter, so the axis label and m_sYToken
		/// are not derived from this default until QQSDimension is assigned.
		/// </summary>
		QQSDimension m_QQSDimension = QQSDimension.Systematics;
		
		/// <summary>
		/// Short dimension token used in bar tooltips; kept in step with the dimension only through
		/// the QQSDimension setter.
		/// </summary>
		string m_sYToken = cs10.S10282;

	#endregion
	#endregion

		#region Constructors
		////////////////////////////////////////////////////////////////////////////////
		// Constructors
		////////////////////////////////////////////////////////////////////////////////

		public QQSProfileChart()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent so this text replaces the literal no-data text set by
			// the designer code.
			m_oChart.NoDataLabel.Text = cs10.S10099;
		}
		#endregion
	
		#region Members
		////////////////////////////////////////////////////////////////////////////////
		// Members
		////////////////////////////////////////////////////////////////////////////////
		#region Properties
		////////////////////////////////////////////////////////////////////////////////
		// Members - Properties
		////////////////////////////////////////////////////////////////////////////////

		public CYNOVIO.ChartHelper.QQSDimension QQSDimension
		{
			get { return m_QQSDimension; }
			// Assigning the property, not the field, keeps the dimension, the Y axis label and the
			// tooltip token consistent; CreateChart reads the label for the axis and the title
			// suffix.
			set
			{
				m_QQSDimension = value;
				m_sYAxisLabel = GetDimensionDescription(value);
				m_sYToken = GetDimensionShortDescription(value);
			}
		}
		#endregion
	#region Methods
		////////////////////////////////////////////////////////////////////////////////
		// Members - Methods
		////////////////////////////////////////////////////////////////////////////////
		public override bool CreateChart(ref string rsErr)
		{
			LegendBox oLegendBox = null;
			bool bRet = true;
			int iNumberOfElements = 0;
			try
			{
				// Base setup runs first with the current axis labels; the steps below clear
				// series, markers and extra legend boxes so each call rebuilds the chart from an
				// empty state.
				base.SetChartBasis(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSProfileChart, m_sXAxisLabel, m_sYAxisLabel);
				// Title
				m_oChart.Title = m_oChart.Title + " (" + m_sYAxisLabel + ")";
				// Clear
				m_oChart.ExtraLegendBoxes.Clear();
				m_oChart.XAxis.Markers.Clear();
				m_oChart.YAxis.Markers.Clear();
				m_oChart.SeriesCollection.Clear();
				// Housekeeping
				m_oChart.XAxis.ShowGrid = true;
				m_oChart.YAxis.ShowGrid = true;
				// Get Data
				SeriesCollection scData = SetData(WorkingProject, ref iNumberOfElements);
				// The count stored here covers only real factor bars; padding elements added in
				// SetData are not included.
				NumberOfElements = iNumberOfElements; 
				if (NumberOfElements > 0)
				{
					m_oChart.SeriesCollection.Add(scData);
				}
				else
				{
					// With no data, one invisible placeholder series is added: a single fully
					// transparent bar of height 30 with no label, no value and a hidden legend
					// entry, plus a blank extra legend entry, and X tick labels are hidden, so
					// nothing visible is drawn but the chart still holds a series.
					Series dummySerie = new Series("Empty");
					dummySerie.LegendEntry.Visible = false;
					dummySerie.LegendEntry.Value = "";
					dummySerie.LegendEntry.LabelStyle.Color = Color.Empty;
					m_oChart.XAxis.DefaultTick.Label.Color = Color.Empty;
					
					Element dummyElement = new Element();
					dummyElement.Name = string.Empty;
					dummyElement.YValue = 30;
					dummyElement.ShowValue = false;
					dummyElement.Transparency = 100;
					dummyElement.Color = Color.Empty;
					
					dummySerie.Elements.Add(dummyElement);
					m_oChart.SeriesCollection.Add(dummySerie);
					
					LegendEntry legendItem = new LegendEntry("Empty", "");
					legendItem.Marker.Type = ElementMarkerType.None;
					legendItem.SeriesType = SeriesType.Area;
					legendItem.Marker.Color = Color.Transparent;
					legendItem.Visible = true;
					legendItem.LabelStyle.Color = Color.Empty;
					
					m_oChart.LegendBox.ExtraEntries.Add(legendItem);
				}
				// Create custom LegendBox - has to be after all features has been added
				if (ChartLegendMode != CYNOVIO.ChartHelper.ChartLegendMode.None && NumberOfElements > 0)
				{
					// Built only after all series are in place and only when there is at least one
					// real bar; it reads m_aFactorProperties, which the SetData call above has
					// just refreshed.
					oLegendBox = GetExtraLegendBox(m_aFactorProperties);
					m_oChart.ExtraLegendBoxes.Add(oLegendBox);
					SetLegendBoxHeight();
				}
				// The Y scale is fixed at 0 to 120 in steps of 20, independent of the data.
				m_oChart.YAxis.Interval = 20;
				m_oChart.YAxis.Minimum = 0;
				m_oChart.YAxis.Maximum = 120;
				if (AxisMarkers)
				{
					// When axis markers are on, grid lines are turned off and markers are drawn on
					// the Y axis instead.
					m_oChart.XAxis.ShowGrid = false;
					m_oChart.YAxis.ShowGrid = false;
					SetAxisMarkers(m_oChart.YAxis, false);
				}
				m_oChart.XAxis.DefaultTick.Line.Color = Color.Empty;
                // With width limiting on, SetBarWidth decides between a fixed column width and 0;
                // with it off, the column width is always set to 0.
                if (WELVAVEX.Configuration.Config.Charts.LimitProfileChartBarWidth)
                {
                    SetBarWidth();
                }				
				else
				{
					m_oChart.XAxis.StaticColumnWidth = 0;
				}
				// Refresh comes last so every setting above is applied in one redraw.
				m_oChart.RefreshChart();
			}
			catch (Exception oEx)
			{
				// Any exception turns the result into false, with the message prefixed into rsErr
				// and logged; settings already applied before the failure stay on the chart.
				bRet = false;
				rsErr = cs10.S10266 + oEx.Message;
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
			return bRet;
		}

		protected override SeriesCollection SetData(Project oProject, ref int riNumberOfElements)
		{
			// dDefVal: a value of exactly 0 is drawn at height 1 so the bar stays visible, while
			// tooltips still print the real value, for example a Quality of 0 gives a bar of 1 and
			// the text "…: 0%".
			double dDimValue = 0;
			double dDefVal = 1;
			SeriesCollection scOut = new SeriesCollection();
			// Both counters are reset before any work, so a failure leaves them at the values
			// reached so far.
			riNumberOfElements = 0;
			m_iMaxElements = 0;
			try
			{
				m_aFactorProperties = GetFactorProperties(WorkingProject);
				if (m_aFactorProperties != null)
				{ // Create FactorType Series
					// One series per factor type, each colored from configuration; every factor
					// goes into the series of its type.
					Series HK = new Series();
					HK.Name = cs10.S10267;
					HK.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.HK;
					Series BK = new Series();
					BK.Name = cs10.S10268;
					BK.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.BK;
					Series SK = new Series();
					SK.Name = cs10.S10269;
					SK.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.SK;
					Series GP = new Series();
					GP.Name = cs10.S10270;
					GP.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.GP;
					Series GE = new Series();
					GE.Name = cs10.S10271;
					GE.DefaultElement.Color = WELVAVEX.Configuration.Config.Colors.GE;
					foreach (CYNOVIO.ChartHelper.FactorProperty oFactorProperty in m_aFactorProperties)
					{ // Set chart data for every Factor in ArrayList
						// Picks the value for the active dimension; GetFactorProperties stores -1
						// for a dimension that is not available.
						switch (QQSDimension)
						{
							case CYNOVIO.ChartHelper.QQSDimension.Systematics:
								dDimValue = oFactorProperty.Systematics;
								break;
							case CYNOVIO.ChartHelper.QQSDimension.Quality:
								dDimValue = oFactorProperty.Quality;
								break;
							case CYNOVIO.ChartHelper.QQSDimension.Quantity:
								dDimValue = oFactorProperty.Quantity;
								break;
						}
						// Negative values, meaning not available, and the invalid marker are
						// skipped, so such factors get no bar at all.
						if (dDimValue >= 0 && dDimValue != DH.INVALID_INT)
						{
							Element oElement = new Element();
							if (dDimValue == 0)
							{
								oElement.YValue = dDefVal;
							}
							else
							{
								oElement.YValue = dDimValue;
							}
							// Short mode and any unlisted mode show only the factor Id; Full mode
							// adds the name after a colon.
							switch (ChartLabelMode)
							{
								case CYNOVIO.ChartHelper.ChartLabelMode.Short:
									oElement.SmartLabel.Text = oFactorProperty.Id;
									break;
								case CYNOVIO.ChartHelper.ChartLabelMode.Full:
									oElement.SmartLabel.Text = oFactorProperty.Id + ": " + oFactorProperty.Name;
									break;
								default:
									oElement.SmartLabel.Text = oFactorProperty.Id;
									break;
							}
							// Labels sit fixed below each bar with no dynamic repositioning.
							oElement.SmartLabel.AlignmentSecondary.Clear();
							oElement.SmartLabel.Alignment = LabelAlignment.Bottom;
							oElement.SmartLabel.DynamicDisplay = false;
							// Modes other than these three leave the element without a tooltip;
							// the "0" format rounds to whole numbers, so 47.6 shows as "48%".
							switch (ChartToolTipMode)
							{
								case CYNOVIO.ChartHelper.ChartToolTipMode.Full:
									oElement.ToolTip = oFactorProperty.Name;
									break;
								case CYNOVIO.ChartHelper.ChartToolTipMode.FullWithValue:
									oElement.ToolTip = oFactorProperty.Name + " (" + m_sYToken + ": " + dDimValue.ToString("0") + "%)";
									break;
								case CYNOVIO.ChartHelper.ChartToolTipMode.Value:
									oElement.ToolTip = m_sYToken + ": " + dDimValue.ToString("0") + "%";
									break;
							}
							// The type filter is checked again here, and m_iMaxElements follows
							// the largest series, for example HK reaching 5 elements while GP has
							// 3 sets it to 5.
							switch (oFactorProperty.Type)
							{
								case FactorType.HK:
									if (FilterFactorTypeHK)
									{
										HK.Elements.Add(oElement);
										if (m_iMaxElements < HK.Elements.Count)
										{
											m_iMaxElements = HK.Elements.Count;
										}
									}
									break;
								case FactorType.SK:
									if (FilterFactorTypeSK)
									{
										SK.Elements.Add(oElement);
										if (m_iMaxElements < SK.Elements.Count)
										{
											m_iMaxElements = SK.Elements.Count;
										}
									}
									break;
								case FactorType.BK:
									if (FilterFactorTypeBK)
									{
										BK.Elements.Add(oElement);
										if (m_iMaxElements < BK.Elements.Count)
										{
											m_iMaxElements = BK.Elements.Count;
										}
									}
									break;
								case FactorType.GP:
									if (FilterFactorTypeGP)
									{
										GP.Elements.Add(oElement);
										if (m_iMaxElements < GP.Elements.Count)
										{
											m_iMaxElements = GP.Elements.Count;
										}
									}
									break;
								case FactorType.GE:
									if (FilterFactorTypeGE)
									{
										GE.Elements.Add(oElement);
										if (m_iMaxElements < GE.Elements.Count)
										{
											m_iMaxElements = GE.Elements.Count;
										}
									}
									break;
								default:
									break;
							}
						}
					}					
					// add only non empty series
					riNumberOfElements = HK.Elements.Count + SK.Elements.Count + BK.Elements.Count + GP.Elements.Count + GE.Elements.Count;
					// Only non-empty series are added, in the order GP, GE, HK, SK, BK, which
					// matches the SortOrder 0 to 4 used for the extra legend entries.
					if (GP.Elements.Count > 0)
					{
						scOut.Add(GP);
					}
					if (GE.Elements.Count > 0)
					{
						scOut.Add(GE);
					}
					if (HK.Elements.Count > 0)
					{
						scOut.Add(HK);
					}
					if (SK.Elements.Count > 0)
					{
						scOut.Add(SK);
					}
					if (BK.Elements.Count > 0)
					{
						scOut.Add(BK);
					}
					// Shorter series are padded with zero-height, unlabeled elements whose legend
					// entries are hidden, so every series ends with m_iMaxElements elements; with
					// HK at 5 and GP at 3, GP receives 2 padding elements.
					foreach (Series oSerie in scOut)
					{
						if (oSerie != null && oSerie.Elements.Count < m_iMaxElements)
						{
							int entriesToAdd = m_iMaxElements - oSerie.Elements.Count;
							for (int i = 0; i < entriesToAdd; i++)
							{
								Element oDummyElement = new Element();
								oDummyElement.YValue = 0;
								oDummyElement.SmartLabel.Text = "";
								oDummyElement.LegendEntry.Visible = false;
								oSerie.AddElements(new Element[] {oDummyElement});
							}
						}
					}
				}
			}
			catch (Exception oEx)
			{
				// On failure an empty collection is returned and the error is logged rather than
				// rethrown.
				scOut.Clear();
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
			return scOut;
		}

		public void ReadOptions(CYNOVIO.Data.Project oProject)
		{
			// General options are read first; ReadOwnDisplayOptions then sets the dimension
			// through the property, which also updates the axis label and tooltip token.
			ReadGeneralDisplayOptions(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSProfileChart, oProject, null);
			ReadOwnDisplayOptions(oProject);
		}

		public void WriteOptions(CYNOVIO.Data.Project oProject)
		{
			// Mirrors ReadOptions, writing the general options and then the chart's own dimension
			// setting.
			WriteGeneralDisplayOptions(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSProfileChart, oProject, null);
			WriteOwnDisplayOptions(oProject);
		}
		
		/// <summary>
		/// Collects one FactorProperty per factor that is valid in the period, has a QQS record for
		/// it and whose type passes the type filter; the result is never null and is empty on any
		/// failure.
		/// </summary>
		ArrayList GetFactorProperties(CYNOVIO.Data.Project oProject)
		{
			bool bRet = true;
			bool bUse = true;
			ArrayList aFactorProperties = new ArrayList();
			
			// This initial instance is replaced for every factor that is kept.
			CYNOVIO.ChartHelper.FactorProperty oFactorProperty = new CYNOVIO.ChartHelper.FactorProperty();
			Period oPeriod = null;
			int iSys = 0;
			int iQual = 0;
			int iQuant = 0;
			// Marker for a dimension that is unused or invalid; SetData skips values below 0 and
			// GetDimensionValueString shows "-" for them.
			int iNA = -1;
			try
			{
				if (oProject != null)
				{
					// A Period set on the chart takes precedence over the project's current
					// period; with neither, the list stays empty.
					if (Period != null)
					{
						oPeriod = Period ;
					}
					else
					{
						oPeriod = oProject.CurrentPeriod;
					}
					if (oPeriod != null)
					{
						CYNOVIO.Data.FactorList FL = oProject.ValidFactorsForPeriod(oPeriod, true);
    					if (FL != null)
    					{
    						foreach (Factor oFactor in FL)
    						{
    						    CYNOVIO.Data.QQSRecord oQQSRecord = oFactor.QQSForPeriod(oPeriod);
    						    if (oQQSRecord != null)
    						    {
            			            // A new object per factor keeps every list entry independent,
            			            // since each one is added to the list by reference.
            			            oFactorProperty = new CYNOVIO.ChartHelper.FactorProperty();
            			            oFactorProperty.Id = oFactor.LogicalID;
            			            oFactorProperty.Name = oFactor.Name;
            			            oFactorProperty.Type = oFactor.Type;
                					bUse = true;
                					// A dimension takes the record's as-is value only when it is
                					// marked used and is not the invalid marker; otherwise it gets
                					// -1.
                					if (oQQSRecord.QualityUsed && oQQSRecord.QualityAsIs != DH.INVALID_INT)
                					{
                						iQual = oQQSRecord.QualityAsIs;
                					}
                					else
                					{
                						iQual = iNA;
                					}
                					if (oQQSRecord.QuantityUsed && oQQSRecord.QuantityAsIs != DH.INVALID_INT)
                					{
                					    iQuant = oQQSRecord.QuantityAsIs;
                					}
                					else
                					{
                						iQuant = iNA;
                					}
                					if (oQQSRecord.SystematicsUsed && oQQSRecord.SystematicsAsIs != DH.INVALID_INT)
                					{
                					    iSys = oQQSRecord.SystematicsAsIs;
                					}
                					else
                					{
                						iSys = iNA;
                					}

                					oFactorProperty.Quality = iQual;
                					oFactorProperty.Quantity = iQuant;
                					oFactorProperty.Systematics = iSys;
                					// Factor types outside the five known ones are always dropped.
                					switch (oFactorProperty.Type)
                					{
                						case FactorType.GP:
                							bUse = FilterFactorTypeGP;
                							break;
                						case FactorType.GE:
                							bUse = FilterFactorTypeGE;
                							break;
                						case FactorType.HK:
                							bUse = FilterFactorTypeHK;
                							break;
                						case FactorType.SK:
                							bUse = FilterFactorTypeSK;
                							break;
                						case FactorType.BK:
                							bUse = FilterFactorTypeBK;
                							break;
                						default:
                							bUse = false;
                							break;
                					}
                					if (bUse)
                					{
                   						aFactorProperties.Add(oFactorProperty);
                					}
                				}
                			}
            			}
            		}
				}
			}
			catch(Exception oEx)
			{
				bRet = false;
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
			finally
			{
				// Clears the list on failure so that a partly filled list is never returned.
				if (!bRet)
				{
					aFactorProperties.Clear();
				}
			}			
			return aFactorProperties;
		}
	
		/// <summary>
		/// Builds an extra legend box with one entry per factor; the template shows the marker icon
		/// followed by the text stored under the CustomToken attribute.
		/// </summary>
		LegendBox GetExtraLegendBox(ArrayList aFactorProperties)
		{
			bool bRet = true;
			LegendBox oLegendBox = null;
			string dimShort = "";
			string strDimValue = "";
			try
			{
				// The box comes from the base class; on failure only its entries are cleared and
				// the box itself is still returned.
				oLegendBox = GetLegendBox();
				oLegendBox.Orientation = ExtraLegendBoxOrientation;
				oLegendBox.Template = "%Icon %CustomToken";
				if (aFactorProperties != null)
				{
					foreach (CYNOVIO.ChartHelper.FactorProperty oFactorProperty in aFactorProperties)
					{
						LegendEntry oLegendEntry = new LegendEntry();
						oLegendEntry.Name = oFactorProperty.Id;
						oLegendEntry.SeriesType = SeriesType.Area;
						// Square 10-pixel marker colored by factor type, with SortOrder 0 to 4
						// following the series order GP, GE, HK, SK, BK.
						oLegendEntry.Marker.Type = ElementMarkerType.Square;
						oLegendEntry.Marker.Size = 10;
						switch (oFactorProperty.Type)
						{
							case FactorType.GP:
								oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.GP;
								oLegendEntry.SortOrder = 0;
								break;
							case FactorType.GE:
								oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.GE;
								oLegendEntry.SortOrder = 1;
								break;
							case FactorType.HK:
								oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.HK;
								oLegendEntry.SortOrder = 2;
								break;
							case FactorType.SK:
								oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.SK;
								oLegendEntry.SortOrder = 3;
								break;
							case FactorType.BK:
								oLegendEntry.Marker.Color = WELVAVEX.Configuration.Config.Colors.BK;
								oLegendEntry.SortOrder = 4;
								break;
						}
						strDimValue = GetDimensionValueString(oFactorProperty);
						// ShortWithValue gives, for example, "F1 (48%)", and FullWithValue gives
						// "F1: Name (48%)".
						switch (ChartLegendMode)
						{
							case CYNOVIO.ChartHelper.ChartLegendMode.ShortWithValue:
								dimShort = oFactorProperty.Id + strDimValue;
								break;
							case CYNOVIO.ChartHelper.ChartLegendMode.Full:
								dimShort = oFactorProperty.Id + ": " + oFactorProperty.Name;
								break;
							case CYNOVIO.ChartHelper.ChartLegendMode.FullWithValue:
								dimShort = oFactorProperty.Id + ": " + oFactorProperty.Name + strDimValue;
								break;
						}
						// Factors with no value for the active dimension ("-") get no legend
						// entry.
						if (strDimValue != "-")
						{
							oLegendEntry.CustomAttributes.Add("CustomToken", FormatLegendEntryText(dimShort));
							oLegendBox.ExtraEntries.Add(oLegendEntry);
						}
					}
				}
			}
			catch(Exception oEx)
			{
				bRet = false;
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
			finally
			{
				if (!bRet)
				{
					oLegendBox.ExtraEntries.Clear();
				}
			}
			return oLegendBox;
		}

		private void SetBarWidth()
		{
			if (m_iMaxElements > 0)
			{
				// The chart is rendered once and the bitmap discarded, so the chart area rectangle
				// read next reflects the current layout.
				m_oChart.GetChartBitmap().Dispose();
				Rectangle oRect = m_oChart.ChartArea.GetRectangle();
				// Width grows with the number of bars per series and with the DPI and zoom; for
				// example a configured 10, 4 elements, 96 DPI and zoom 1 give 40.
				float barWidth = WELVAVEX.Configuration.Config.Charts.MaxProfileChartBarWidth * m_iMaxElements * ChartDPI / 96f * ZoomFactor;
				// Compares the plot width minus its spacing percentage with the width of all
				// series combined, for example 600 minus 20% gives 480, which is more than 3 × 40
				// = 120, so 40 is used; if it does not fit, the width falls back to 0.
				if ((oRect.Width - oRect.Width / 100f * m_oChart.XAxis.SpacingPercentage) > (barWidth * m_oChart.SeriesCollection.Count))
				{
					m_oChart.XAxis.StaticColumnWidth = barWidth;
				}
				else
				{
					m_oChart.XAxis.StaticColumnWidth = 0;
				}
			}
			else
			{
				m_oChart.XAxis.StaticColumnWidth = 0;
			}
		}
		
		/// <summary>
		/// Returns "-" when the active dimension's value is negative, " (48%)" style text
		/// otherwise, and an empty string for a dimension not covered here.
		/// </summary>
		private string GetDimensionValueString(CYNOVIO.ChartHelper.FactorProperty oFactorProperty)
		{
			string strOut = string.Empty;
			switch (QQSDimension)
			{
				case CYNOVIO.ChartHelper.QQSDimension.Systematics:
					strOut = (oFactorProperty.Systematics < 0) ? "-" : " (" + CYNOVIO.ChartHelper.Convert1.ValueToString<double>(oFactorProperty.Systematics, "0") + "%)";
					break;
				case CYNOVIO.ChartHelper.QQSDimension.Quality:
					strOut = (oFactorProperty.Quality < 0) ? "-" : " (" + CYNOVIO.ChartHelper.Convert1.ValueToString<double>(oFactorProperty.Quality, "0") + "%)";
					break;
				case CYNOVIO.ChartHelper.QQSDimension.Quantity:
					strOut = (oFactorProperty.Quantity < 0) ? "-" : " (" + CYNOVIO.ChartHelper.Convert1.ValueToString<double>(oFactorProperty.Quantity, "0") + "%)";
					break;
			}
			return strOut;
		}

		private void ReadOwnDisplayOptions(CYNOVIO.Data.Project oProject)
		{
			try
			{
				// The option key is the chart type name followed by ".QQSDimension"; a missing or
				// unreadable value falls back to Quality.
				System.Collections.Specialized.NameValueCollection oDisplayOptions = oProject.Params.ChartDisplayOptions;
				string sChartID = Convert1.EnumToString<CYNOVIO.ChartHelper.CYNOVIO_ChartType>(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSProfileChart);
				this.QQSDimension = Convert1.StringToEnum<CYNOVIO.ChartHelper.QQSDimension>(oDisplayOptions[sChartID + ".QQSDimension"], CYNOVIO.ChartHelper.QQSDimension.Quality);
			}
			catch(Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}
		
		private void WriteOwnDisplayOptions(CYNOVIO.Data.Project oProject)
		{
			try
			{
				System.Collections.Specialized.NameValueCollection oDisplayOptions = oProject.Params.ChartDisplayOptions;
				string sChartID = Convert1.EnumToString<CYNOVIO.ChartHelper.CYNOVIO_ChartType>(CYNOVIO.ChartHelper.CYNOVIO_ChartType.QQSProfileChart);
				// Writes the dimension under the same key that ReadOwnDisplayOptions reads; errors
				// are logged only.
				oDisplayOptions[sChartID + ".QQSDimension"] = Convert1.EnumToString<CYNOVIO.ChartHelper.QQSDimension>(this.QQSDimension);
			}
			catch(Exception oEx)
			{
				WELVAVEX.Configuration.Log.LogException(oEx);
			}
		}

		#region Graphics
		////////////////////////////////////////////////////////////////////////////////
		// Members - Methods - Graphics
		////////////////////////////////////////////////////////////////////////////////
		private void OnResize(object sender, System.EventArgs e)
		{
			// Bar width depends on the plot area size, so it is recomputed on every resize while
			// bar width limiting is on. When m_iMaxElements is 0 it just resets to automatic width.
			if (WELVAVEX.Configuration.Config.Charts.LimitProfileChartBarWidth)
			{
				SetBarWidth();
			}
		}


		protected override void Dispose(bool disposing)
		{
			// The container is disposed only on explicit disposal, then the base class releases
			// its own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>

		private void InitializeComponent()
		{
			dotnetCHARTING.WinForms.BoxHeaderOptions oBoxHeaderOptions = new dotnetCHARTING.WinForms.BoxHeaderOptions();
			dotnetCHARTING.WinForms.BoxHeaderOptions oBoxHeaderOptions2 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
			
			((System.ComponentModel.ISupportInitialize)(m_oChart)).BeginInit();
			
			this.SuspendLayout();
			this.m_oChart.ChartArea.Background.Color = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(235)))), ((int)(((byte)(238)))));
			this.m_oChart.ChartArea.CornerTopLeft = dotnetCHARTING.WinForms.BoxCorner.Square;
			this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Line.Color = System.Drawing.Color.FromArgb(((int)(((byte)(93)))), ((int)(((byte)(28)))), ((int)(((byte)(59)))));
			this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Visible = true;
			this.m_oChart.ChartArea.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
			this.m_oChart.ChartArea.InteriorLine.Color = System.Drawing.Color.LightGray;
			this.m_oChart.ChartArea.Label.Font = new System.Drawing.Font("Tahoma", 8F);
			this.m_oChart.ChartArea.LegendBox.Background.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(219)))));
			this.m_oChart.ChartArea.LegendBox.CornerBottomRight = dotnetCHARTING.WinForms.BoxCorner.Cut;
			this.m_oChart.ChartArea.LegendBox.DefaultEntry.DividerLine.Color = System.Drawing.Color.Empty;
			oBoxHeaderOptions.Background.Color = System.Drawing.Color.White;
			oBoxHeaderOptions.Label.Alignment = System.Drawing.StringAlignment.Center;
			oBoxHeaderOptions.Line.Color = System.Drawing.Color.Gray;
			oBoxHeaderOptions.Shadow.Color = System.Drawing.Color.Transparent;
			this.m_oChart.ChartArea.LegendBox.Header = oBoxHeaderOptions;
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.DividerLine.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.Name = "Name";
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.SortOrder = -1;
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.Value = "Value";
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.Visible = false;
			this.m_oChart.ChartArea.LegendBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.m_oChart.ChartArea.LegendBox.Line.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.LegendBox.Padding = 4;
			this.m_oChart.ChartArea.LegendBox.Position = dotnetCHARTING.WinForms.LegendBoxPosition.RightMiddle;
			this.m_oChart.ChartArea.LegendBox.Visible = true;
			this.m_oChart.ChartArea.Line.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.Shadow.Depth = 0;
			this.m_oChart.ChartArea.Shadow.Visible = false;
			this.m_oChart.ChartArea.StartDateOfYear = System.DateTime.Parse("0001-01-01");
			this.m_oChart.ChartArea.TitleBox.Background.Color = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(219)))));
			oBoxHeaderOptions2.Background.Color = System.Drawing.Color.White;
			oBoxHeaderOptions2.Label.Alignment = System.Drawing.StringAlignment.Center;
			oBoxHeaderOptions2.Line.Color = System.Drawing.Color.Gray;
			oBoxHeaderOptions2.Shadow.Color = System.Drawing.Color.Transparent;
			this.m_oChart.ChartArea.TitleBox.Header = oBoxHeaderOptions2;
			this.m_oChart.ChartArea.TitleBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
			this.m_oChart.ChartArea.TitleBox.Label.Color = System.Drawing.Color.FromArgb(((int)(((byte)(97)))), ((int)(((byte)(45)))), ((int)(((byte)(38)))));
			this.m_oChart.ChartArea.TitleBox.Label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.m_oChart.ChartArea.TitleBox.Label.LineAlignment = System.Drawing.StringAlignment.Center;
			this.m_oChart.ChartArea.TitleBox.Line.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.TitleBox.Visible = true;
			this.m_oChart.ChartArea.XAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
			this.m_oChart.ChartArea.XAxis.DefaultTick.Line.Length = 3;
			this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Start = System.DateTime.Parse("0001-01-01");
			this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Year;
			this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Start = System.DateTime.Parse("0001-01-01");
			this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Month;
			this.m_oChart.ChartArea.XAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
			this.m_oChart.ChartArea.XAxis.ZeroTick.Line.Length = 3;
			this.m_oChart.ChartArea.YAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
			this.m_oChart.ChartArea.YAxis.DefaultTick.Line.Length = 3;
			this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Start = System.DateTime.Parse("0001-01-01");
			this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Month;
			this.m_oChart.ChartArea.YAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
			this.m_oChart.ChartArea.YAxis.ZeroTick.Line.Length = 3;
			this.m_oChart.DefaultElement.DefaultSubValue.Visible = true;
			this.m_oChart.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
			this.m_oChart.DefaultShadow.Visible = false;
			this.m_oChart.NoDataLabel.Text = "Keine Daten zum Anzeigen vorhanden";
			this.m_oChart.ToolTipTemplate = "";
			
			this.Name = "QQSProfileChart";
			this.Resize += new System.EventHandler(this.OnResize);
			
			((System.ComponentModel.ISupportInitialize)(m_oChart)).EndInit();
			
			this.ResumeLayout(false);
		}
		#endregion
		#endregion
	#endregion
	#endregion
	}
}
