using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Collections.Specialized;
using dotnetCHARTING.WinForms;
using WELVAVEX.Configuration;
using CYNOVIO.Data;
using CYNOVIO.ChartHelper;

namespace CYNOVIO.Charts
{
	/// <summary>
	/// Das QQSBarChart-Control stellt ein (gestapeltes) Balkendiagramm mit für alle zu
	/// einem angegebenen Statistikpunkt verfügbaren QQS-Werten zur Verfügung.
	/// </summary>
	[ComVisibleAttribute(true)]
	public class QQSBarChart : BaseChart
	{
		private ArrayList m_aFactorProperties;
		private int m_iCountQl;
		private int m_iCountQn;
		private int m_iCountSy;
		private int m_iMaxElements;
		private System.ComponentModel.IContainer components;

		public QQSBarChart()
		{
			// Required for Windows.Forms Class Composition Designer support
			InitializeComponent();

			// Overrides the fixed designer text with the localized string.
			m_oChart.NoDataLabel.Text=cs10.S10099;
		}
		
		#region properties

		/// <summary>
		/// HK is the default both here and when the stored option is missing or unreadable.
		/// </summary>
		private FactorType m_eFilterFactorType = FactorType.HK;
		
		/// <summary>
		/// Der Typ der beim Erzeugen und Aktualisieren der Grafik zu verwendenden Faktoren.
		/// </summary>
		public FactorType FilterFactorType
		{
			get { return m_eFilterFactorType; }
			set { m_eFilterFactorType = value; }
		}

		#endregion
		
		#region chart methods

		/// <summary>
		/// Erzeugt das Balkendiagramm.
		/// </summary>
		/// <param name="rsErr">Im Fehlerfall wird hier ein Hinweis auf den Fehler abgelegt.</param>
		/// <returns>True wenn der Aufruf erfolgreich war, False wenn ein Fehler auftrat.</returns>
		public override bool CreateChart(ref string rsErr)
		{
			LegendBox oLegendBox=null;
			bool		bRet=true;
		
			int			iCount=0;
			
			try
			{
				SetChartBasis(ChartHelper.CYNOVIO_ChartType.QQSBarChart,m_sXAxisLabel,m_sYAxisLabel);
				
				// Chart-Titel um den Filtertyp erweitern:
				m_oChart.Title+=" ("+GetFilterFactorTypeName()+")";
			
				// Everything from a previous call is removed first, since CreateChart is called
				// again on every refresh.
				m_oChart.SeriesCollection.Clear();
				m_oChart.ExtraLegendBoxes.Clear();
				m_oChart.XAxis.Markers.Clear();
				m_oChart.YAxis.Markers.Clear();

				// Achsen-Gitterlinien generell einblenden. Soll die y-Achse versteckt werden,
				// so ist die Gitterlinien-Anzeige ebenfalls auszublenden.
				m_oChart.XAxis.ShowGrid=true;
				m_oChart.YAxis.ShowGrid=true;

				SeriesCollection sies=SetData(WorkingProject,ref iCount);
				
				NumberOfElements=iCount;
				
				// With no elements, an invisible placeholder series and a blank legend entry are
				// added so the axes and legend box still render; the nonzero YValue gives the axes
				// a range.
				if (NumberOfElements>0)
				{
					m_oChart.SeriesCollection.Add(sies);	
				}
				else // Leeres Chart anzeigen:
				{
					Series sEmpty=new Series("Empty");
					sEmpty.LegendEntry.Visible=false;
					sEmpty.LegendEntry.Value="";
					sEmpty.LegendEntry.LabelStyle.Color=System.Drawing.Color.Empty;

					Element e1=new Element();
					e1.Name=string.Empty;
					e1.YValue=15;
					e1.ShowValue=false;
					e1.Transparency=100;
					e1.Color=System.Drawing.Color.Empty;
					
					sEmpty.Elements.Add(e1);
					 
					m_oChart.SeriesCollection.Add(sEmpty);
					
					LegendEntry l=new LegendEntry("Empty","");
					l.Marker.Type=ElementMarkerType.None;
					l.SeriesType=SeriesType.Area;
					l.Marker.Color=System.Drawing.Color.Transparent;
					l.Visible=true;
					l.LabelStyle.Color=System.Drawing.Color.Empty;
					
					m_oChart.LegendBox.ExtraEntries.Add(l);
				}
				
				// The extra legend is built only with data, because m_aFactorProperties is only
				// meaningful after a successful SetData.
				if (ChartLegendMode!=ChartLegendMode.None && NumberOfElements>0)
				{
					oLegendBox=GetExtraLegendBox(m_aFactorProperties);
					m_oChart.ExtraLegendBoxes.Add(oLegendBox);
					SetLegendBoxHeight();
				}
				
				// 10%-Raster auf der x-Achse:
				m_oChart.XAxis.Interval=10;
				
				// Das QQS-Diagramm ist natürlich auf den Bereich [0,123] ausgelegt:
				m_oChart.XAxis.Minimum=0;
				m_oChart.XAxis.Maximum=123;
				
				if (AxisMarkers==true)
				{
					// Soll die y-Achse versteckt werden, so ist auch die Gitterlinienanzeige
					// auszuschalten:
					m_oChart.XAxis.ShowGrid=false;
					m_oChart.YAxis.ShowGrid=false;
					
					SetAxisMarkers(m_oChart.XAxis,true);
				}

				// Balken-Breite setzen:
				if (Config.Charts.LimitBarChartBarWidth==false)
				{
					m_oChart.YAxis.StaticColumnWidth=0;
				}
				else
				{
					SetBarWidth();
				}

				m_oChart.RefreshChart();
				
			}
			catch(Exception ex)
			{
				bRet=false;
				rsErr=cs10.S10201+ex.Message;
				Log.LogException(ex);
			}
			
			return bRet; 
		}

		/// <summary>
		/// Aufbau der dotnetCHARTING-SeriesCollection.
		/// </summary>
		/// <param name="oProject">Das Projektobjekt.</param>
		/// <param name="riNumberOfElements">Die Anzahl der im Chart abgebildeten Statistikpunkte.</param>
		/// <returns>Die aufgebaute SeriesCollection.</returns>
		protected override SeriesCollection SetData(Project oProject,ref int riNumberOfElements)
		{
			SeriesCollection	sies=new SeriesCollection();
			riNumberOfElements=0;
			m_iMaxElements=0;

			try
			{
				Series sQuantity=new Series();
				sQuantity.Name=GetDimensionDescription(QQSDimension.Quantity);
				sQuantity.DefaultElement.Color=Config.Colors.QN;
				sQuantity.LegendEntry.SortOrder=1;
				sQuantity.Position=1;

				Series sQuality=new Series();
				sQuality.Name=GetDimensionDescription(QQSDimension.Quality);
				sQuality.DefaultElement.Color=Config.Colors.QL;
				sQuality.LegendEntry.SortOrder=2;
				sQuality.Position=2;
		
				Series sSystematics=new Series();
				sSystematics.Name=GetDimensionDescription(QQSDimension.Systematics);
				sSystematics.DefaultElement.Color=Config.Colors.SY;
				sSystematics.LegendEntry.SortOrder=3;
				sSystematics.Position=3;

				// GetFactorProperties builds a new list and always returns it, empty on failure or
				// when no project or period is found, so the null branch is not taken from here.
				m_aFactorProperties=GetFactorProperties(WorkingProject);
					
				if (m_aFactorProperties!=null)
				{
					// Liste rückwärts durchlaufen:
					m_aFactorProperties.Reverse();
					
					foreach (FactorProperty oFactorProperty in m_aFactorProperties)
					{
						if (oFactorProperty!=null)
						{ 
							AddElementToSeries(ref sQuantity,oFactorProperty.Quantity,oFactorProperty);
							AddElementToSeries(ref sQuality,oFactorProperty.Quality,oFactorProperty);
							AddElementToSeries(ref sSystematics,oFactorProperty.Systematics,oFactorProperty);
							// m_iMaxElements counts factors (bar groups) and is the row count
							// SetBarWidth checks against the available height.
							m_iMaxElements++;
						}
					}
					
					// Counts elements across all three series, so it is three per factor that has
					// at least one used dimension, not the number of factors.
					riNumberOfElements=sQuantity.Elements.Count+sQuality.Elements.Count+sSystematics.Elements.Count;
						
					sies.Add(sQuantity,sQuality,sSystematics);
				
					// LegendEntries ausblenden, wenn Dimension nicht benutzt,
					// d.h. überhaupt keine Werte in der Dimension aufgetreten sind:
					if (m_iCountSy<=0) sSystematics.LegendEntry.Visible=false;
					
					if (m_iCountQl<=0) sQuality.LegendEntry.Visible=false;

					if (m_iCountQn<=0) sQuantity.LegendEntry.Visible=false;
					
				}
				
			}
			catch(Exception ex)
			{
				sies.Clear();
				Log.LogException(ex);
			}
			return sies;
		}

		/// <summary>
		/// Liest alle relevanten Einstellungen (allgemein und diagrammspezifisch), die für einen
		/// korrekten Aufbau des Diagramms erforderlich sind, aus dem übergebenen Projekt-Objekt aus.
		/// </summary>
		/// <param name="oProject">Das Projekt-Objekt.</param>
		public void ReadOptions(Project oProject)
		{
			// Aufruf der Basis-Methode:
			ReadGeneralDisplayOptions(ChartHelper.CYNOVIO_ChartType.QQSBarChart,oProject,null);
			
			// Aufruf der Speziellen Methode:
			ReadOwnDisplayOptions(oProject);
		}
		
		/// <summary>
		/// Schreibt alle diagrammspezifischen Einstellungen und allgemeinen Einstellungen zum Diagramm
		/// in das übergebene Projektobjekt zurück.
		/// </summary>
		/// <param name="oProject">Das Projekt-Objekt.</param>
		public void WriteOptions(Project oProject)
		{
			WriteGeneralDisplayOptions(CYNOVIO_ChartType.QQSBarChart,oProject,null);
			
			// Aufruf der Speziellen Methode:
			WriteOwnDisplayOptions(oProject);
		}

		/// <summary>
		/// Sammelt die zum Aufbau des Diagramms erforderlichen Daten aus dem übergebenen Projekt-Objekt
		/// ein und schreibt sie in einen ArrayList.
		/// </summary>
		/// <param name="oProject">Das Projekt-Objekt.</param>
		/// <returns>Der ArrayList mit den Faktor-Werten und Eigenschaften.</returns>
		private ArrayList GetFactorProperties(Project oProject)
		{
			bool			bSuccess=true;
			
			ArrayList		aFactorProptyList=new ArrayList();
			FactorProperty	oFactorProperty=new FactorProperty();
			Period			oPeriod=null;
		
			int				iSY=0;
			int				iQL=0;
			int				iQN=0;
			int				iIgnore=-1;
						
			try
			{
				if (oProject!=null)
				{
					m_iCountQl=0;
					m_iCountQn=0;
					m_iCountSy=0;
					
					// Ausgewählte Periode benutzen:
					if (Period!=null)
					{
						oPeriod=Period;
					}
					else
					{
						oPeriod=oProject.CurrentPeriod;
					}

					if (oPeriod!=null)
					{
						FactorList fl=oProject.ValidFactorsForPeriod(oPeriod,true);
						if (fl!=null)
						{
							foreach (Factor oFactor in fl)
							{
								// Nur gewünschten Faktortyp raus:
								if (oFactor!=null && oFactor.Type==FilterFactorType)
								{
									QQSRecord oQQS=oFactor.QQSForPeriod(oPeriod);
									if (oQQS!=null)
									{
										oFactorProperty=new FactorProperty();
										oFactorProperty.Id=oFactor.LogicalID;
										oFactorProperty.Name=oFactor.Name;
										oFactorProperty.Type=oFactor.Type;

										if (oQQS.QualityUsed==true && oQQS.QualityAsIs!=DH.INVALID_INT)
										{
											iQL=oQQS.QualityAsIs;
										}
										else
										{
											iQL=iIgnore;
										}

										if (oQQS.QuantityUsed==true && oQQS.QuantityAsIs!=DH.INVALID_INT)
										{
											iQN=oQQS.QuantityAsIs;
										}
										else
										{
											iQN=iIgnore;
										}

										if (oQQS.SystematicsUsed==true && oQQS.SystematicsAsIs!=DH.INVALID_INT)
										{
											iSY=oQQS.SystematicsAsIs;
										}
										else
										{
											iSY=iIgnore;
										}

										// Wenn keine Felder benutzt sind, weder in Chart noch Werte-Liste aufnehmen:
										if (!(iQL==iIgnore && iQN==iIgnore && iSY==iIgnore))
										{
											oFactorProperty.Quality=iQL;
											oFactorProperty.Quantity=iQN;
											oFactorProperty.Systematics=iSY;
										}
	
										if (!(iQL==iIgnore && iQN==iIgnore && iSY==iIgnore))
										{
											// Faktor hinzufügen wenn mind. ein Wert in Ordnung:
											if (iQL>=0) m_iCountQl+=1;
											if (iQN>=0) m_iCountQn+=1;
											if (iSY>=0) m_iCountSy+=1;

											aFactorProptyList.Add(oFactorProperty);
										}
									}
								}
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				bSuccess=false;
				Log.LogException(ex);
			}
			finally
			{
				if (bSuccess==false)
				{
					// On any exception the partial list is discarded, so the chart never shows
					// only part of the factors.
					aFactorProptyList.Clear();
				}
			}
		
			return aFactorProptyList;
		}

		/// <summary>
		/// Aufbau einer externen Legende auf Basis einer LegendBox. Im Gegensatz zu den anderen Charts
		/// wird hierbei aber das integrierte Legenden-Objekt der zu erstellenden LegendBox benutzt.
		/// </summary>
		/// <param name="aFactorProperties">Die Liste der Faktor-Werte.</param>
		/// <returns>Die fertig aufgebaute LegendBox.</returns>
		private LegendBox GetExtraLegendBox(ArrayList aFactorProperties)
		{
			bool		bSuccess=true;
			
			LegendBox	oLegendBox=null;
			string		sText="";
			int			iCount=0;
			
			try
			{
				oLegendBox=GetLegendBox();
				oLegendBox.Orientation=ExtraLegendBoxOrientation;

				// Text kommt aus dem Custom Token:
				oLegendBox.Template="%CustomToken";
				oLegendBox.ColumnAlignments=new System.Drawing.StringAlignment[1];
				
				if (aFactorProperties!=null)
				{
					iCount=aFactorProperties.Count;
					
					foreach (FactorProperty oProp in aFactorProperties)
					{
						LegendEntry oEntry=new LegendEntry();
						oEntry.Name=oProp.Id;
						// SortOrder counts down from the list size, so entries keep the order of
						// the already reversed list.
						oEntry.SortOrder=iCount;
						
						switch (ChartLegendMode)
						{
							case ChartLegendMode.ShortWithValue:
								sText=oProp.Id+GetQQSValuesString(oProp);
								break;
							
							case ChartLegendMode.Full:
								sText=oProp.Id+": "+oProp.Name;
								break;

							case ChartLegendMode.FullWithValue:
								sText=oProp.Id+": "+oProp.Name+GetQQSValuesString(oProp);
								break;
						}
						
						oEntry.CustomAttributes.Add("CustomToken",FormatLegendEntryText(sText));
						oLegendBox.ExtraEntries.Add(oEntry);
						
						iCount-=1;
					}
				}
			}
			catch(Exception ex)
			{
				bSuccess=false;
				Log.LogException(ex);
			}
			finally
			{
				if (bSuccess==false)
				{
					// Throws if GetLegendBox itself failed, since oLegendBox is still null then.
					oLegendBox.ExtraEntries.Clear();
				}
			}
		
			return oLegendBox;
		}

		#endregion
		#region helper methods

		/// <summary>
		/// Fügt den übergebenen Wert als Element in die angegebene Series ein.
		/// </summary>
		/// <param name="roSeries">Die Series (per Verweis).</param>
		/// <param name="dValue">Der einzufügende Wert im Bereich [-1,123].</param>
		/// <param name="oFactorProperty">Das korrespondierende ChartHelper.FactorProperty-Objekt.</param>
		private void AddElementToSeries(ref Series roSeries,double dValue,FactorProperty oFactorProperty)
		{
			double dY=0.8;
			
			try
			{
				Element oElement=new Element();

				switch (ChartLabelMode)
				{
					case ChartLabelMode.Short:
						oElement.Name=oFactorProperty.Id;
						break;
					
					case ChartLabelMode.Full:
						oElement.Name=oFactorProperty.Id+": "+oFactorProperty.Name;
						break;
					
					default:
						oElement.Name=oFactorProperty.Id;
						break;
				}

				switch (ChartToolTipMode)
				{
					case ChartToolTipMode.Full:
						oElement.ToolTip=oFactorProperty.Name;
						break;

					case ChartToolTipMode.FullWithValue:
						oElement.ToolTip=oFactorProperty.Name+" ("+
							roSeries.Name+": "+((dValue<0)?"-":dValue.ToString("0")+"%")+")";
						break;

					case ChartToolTipMode.Value:
						oElement.ToolTip=roSeries.Name+": "+((dValue<0)?"-":dValue.ToString("0")+"%");
						break;
				}
	
				// Negative values (the -1 used for unused or invalid dimensions) and INVALID_INT
				// draw as a zero-length bar; the tooltip above still shows "-" for them.
				if (dValue<0 || dValue==DH.INVALID_INT)
				{
					oElement.YValue=0;
				}
				else if (dValue==0)
				{
					oElement.YValue=dY;
				}
				else
				{
					oElement.YValue=dValue;
				}
				roSeries.Elements.Add(oElement);
				
			}
			catch(Exception ex)
			{
				Log.LogException(ex);
			}
		}

		private void SetBarWidth()
		{
			// Um mit korrekten Werten rechnen zu können, muss vorher gerendert werden:
			m_oChart.GetChartBitmap().Dispose();
			
			// Rechteck der Balkenanzeige holen:
			System.Drawing.Rectangle oRect=m_oChart.ChartArea.GetRectangle();
					
			// Gewünschte Balkenbreite (Faktor 3 weil wir drei Reihen haben):
			float fBarWidth=Config.Charts.MaxBarChartBarWidth*3*ChartDPI/96f*ZoomFactor;

			// Reicht der vorhandene Platz für die gewünschte Darstellung?
			if (oRect.Height-(oRect.Height/100f)*m_oChart.YAxis.SpacingPercentage>fBarWidth*m_iMaxElements)
			{
				// Ja:
				m_oChart.YAxis.StaticColumnWidth=fBarWidth;
			}
			else
			{	
				// Nein, automatische Berechnung der Balkenbreite benutzen:
				m_oChart.YAxis.StaticColumnWidth=0;
			}
		}
		
		/// <summary>
		/// Erzeugt einen Text, der die QQS-Werte für den übergebenen Statistikpunkt in Prozent enthält.
		/// Wird für die Anzeige des Extra-Legendentextes benutzt (ChartLegendMode.ShortWithValue).
		/// </summary>
		/// <param name="oFactorProperty">Die FactorProperty des betreffenden Statistikpunktes.</param>
		/// <returns>Der formatierte Text mit Quantität, Qualität und Systematik.</returns>
		private string GetQQSValuesString(FactorProperty oFactorProperty)
		{
			// Plausibilität/Verwendung jeweils im QQS-Kriterienobjekt geprüft:
			
			string	sQ=((oFactorProperty.Quality<0)?"-":Convert1.ValueToString(oFactorProperty.Quality,"0")+"%");
			string	sQN=((oFactorProperty.Quantity<0)?"-":Convert1.ValueToString(oFactorProperty.Quantity,"0")+"%");
			string	sS=((oFactorProperty.Systematics<0)?"-":Convert1.ValueToString(oFactorProperty.Systematics,"0")+"%");

			// The format string gets quantity first, then quality, then systematics, matching the
			// series order.
			return string.Format(cs10.S10380,sQN,sQ,sS);
		}
		
		/// <summary>
		/// Liest den Namen des auszufilternden Faktortyps aus der Membervariablen m_eFilterFactorType aus.
		/// </summary>
		/// <returns>Der Name des Faktortyps bzw. ein leerer Text, falls kein passender
		/// Wert gefunden wird.</returns>
		private string GetFilterFactorTypeName()
		{
			string sRet="";
			
			try
			{
				// Types not listed here leave the title suffix as "()".
				switch (m_eFilterFactorType)
				{
					case FactorType.HK:
						sRet=cs10.S10207;
						break;
					
					case FactorType.SK:
						sRet=cs10.S10208;
						break;
					
					case FactorType.BK:
						sRet=cs10.S10209;
						break;
					
					case FactorType.GP:
						sRet=cs10.S10210;
						break;
					
					case FactorType.GE:
						sRet=cs10.S10211;
						break;
					
					case FactorType.UNKNOWN:
						sRet=cs10.S10212;
						break;
					
					case FactorType.ALL:
						sRet=cs10.S10213;
						break;
				}
			}
			catch(Exception ex)
			{
				sRet=string.Empty;
				Log.LogException(ex);
			}
			
			return sRet;
		}

		private void ReadOwnDisplayOptions(Project oProject)
		{
			NameValueCollection nvc=null;
			string				sChartID;
			
			try
			{
				nvc=oProject.Params.ChartDisplayOptions;
				
				sChartID=Convert1.EnumToString(ChartHelper.CYNOVIO_ChartType.QQSBarChart);

				// A missing or unreadable stored value falls back to FactorType.HK.
				FilterFactorType=Convert1.StringToEnum(nvc[sChartID+".FilterFactorType"],FactorType.HK);
			}
			catch(Exception ex)
			{
				Log.LogException(ex);
			}
			
			return;
		}

		private void WriteOwnDisplayOptions(Project oProject)
		{
			NameValueCollection nvc=null;
			string				sChartID;
			
			try
			{
				nvc=oProject.Params.ChartDisplayOptions;
				sChartID=Convert1.EnumToString(ChartHelper.CYNOVIO_ChartType.QQSBarChart);
				
				// Same key as ReadOwnDisplayOptions, so the type is restored with the project.
				nvc[sChartID+".FilterFactorType"]=Convert1.EnumToString(FilterFactorType);
			}
			catch(Exception ex)
			{
				Log.LogException(ex);
			}			
		}

		#endregion
		#region event handling

		/// <summary>
		/// Recomputes the bar width for the new size when LimitBarChartBarWidth is set.
		/// </summary>
		private void OnResize(object sender, System.EventArgs e)
		{
			if (Config.Charts.LimitBarChartBarWidth==true) SetBarWidth();
		}

		#endregion

		#region Component Designer generated code
		
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			dotnetCHARTING.WinForms.BoxHeaderOptions boxheaderoptions2 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
			dotnetCHARTING.WinForms.BoxHeaderOptions boxheaderoptions3 = new dotnetCHARTING.WinForms.BoxHeaderOptions();
			((System.ComponentModel.ISupportInitialize)(this.m_oChart)).BeginInit();
			this.SuspendLayout();
			// 
			// m_oChart
			// 
			this.m_oChart.ChartArea.Background.Color = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(235)), ((System.Byte)(238)));
			this.m_oChart.ChartArea.CornerTopLeft = dotnetCHARTING.WinForms.BoxCorner.Square;
			this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Line.Color = System.Drawing.Color.FromArgb(((System.Byte)(93)), ((System.Byte)(28)), ((System.Byte)(59)));
			this.m_oChart.ChartArea.DefaultElement.DefaultSubValue.Visible = true;
			this.m_oChart.ChartArea.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
			this.m_oChart.ChartArea.InteriorLine.Color = System.Drawing.Color.LightGray;
			this.m_oChart.ChartArea.Label.Font = new System.Drawing.Font("Tahoma", 8F);
			this.m_oChart.ChartArea.LegendBox.Background.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(219)));
			this.m_oChart.ChartArea.LegendBox.CornerBottomRight = dotnetCHARTING.WinForms.BoxCorner.Round;
			this.m_oChart.ChartArea.LegendBox.DefaultEntry.DividerLine.Color = System.Drawing.Color.Empty;
			boxheaderoptions2.Background.Color = System.Drawing.Color.White;
			boxheaderoptions2.Label.Alignment = System.Drawing.StringAlignment.Center;
			boxheaderoptions2.Line.Color = System.Drawing.Color.Gray;
			boxheaderoptions2.Shadow.Color = System.Drawing.Color.Transparent;
			this.m_oChart.ChartArea.LegendBox.Header = boxheaderoptions2;
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.DividerLine.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.Name = "Name";
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.SortOrder = -1;
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.Value = "Value";
			this.m_oChart.ChartArea.LegendBox.HeaderEntry.Visible = false;
			this.m_oChart.ChartArea.LegendBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((System.Byte)(70)), ((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.m_oChart.ChartArea.LegendBox.Line.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.LegendBox.Padding = 4;
			this.m_oChart.ChartArea.LegendBox.Position = dotnetCHARTING.WinForms.LegendBoxPosition.Top;
			this.m_oChart.ChartArea.LegendBox.Visible = true;
			this.m_oChart.ChartArea.Line.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.Shadow.Depth = 0;
			this.m_oChart.ChartArea.Shadow.Visible = false;
			this.m_oChart.ChartArea.StartDateOfYear = new System.DateTime(((long)(0)));
			this.m_oChart.ChartArea.TitleBox.Background.Color = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(219)));
			boxheaderoptions3.Background.Color = System.Drawing.Color.White;
			boxheaderoptions3.Label.Alignment = System.Drawing.StringAlignment.Center;
			boxheaderoptions3.Line.Color = System.Drawing.Color.Gray;
			boxheaderoptions3.Shadow.Color = System.Drawing.Color.Transparent;
			this.m_oChart.ChartArea.TitleBox.Header = boxheaderoptions3;
			this.m_oChart.ChartArea.TitleBox.InteriorLine.Color = System.Drawing.Color.FromArgb(((System.Byte)(70)), ((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128)));
			this.m_oChart.ChartArea.TitleBox.Label.Color = System.Drawing.Color.FromArgb(((System.Byte)(97)), ((System.Byte)(45)), ((System.Byte)(38)));
			this.m_oChart.ChartArea.TitleBox.Label.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
			this.m_oChart.ChartArea.TitleBox.Label.LineAlignment = System.Drawing.StringAlignment.Center;
			this.m_oChart.ChartArea.TitleBox.Line.Color = System.Drawing.Color.Gray;
			this.m_oChart.ChartArea.TitleBox.Visible = true;
			this.m_oChart.ChartArea.XAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
			this.m_oChart.ChartArea.XAxis.DefaultTick.Line.Length = 3;
			this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
			this.m_oChart.ChartArea.XAxis.MinorTimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.DayOfMonth;
			this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
			this.m_oChart.ChartArea.XAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Month;
			this.m_oChart.ChartArea.XAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
			this.m_oChart.ChartArea.XAxis.ZeroTick.Line.Length = 3;
			this.m_oChart.ChartArea.YAxis.DefaultTick.GridLine.Color = System.Drawing.Color.LightGray;
			this.m_oChart.ChartArea.YAxis.DefaultTick.Line.Length = 3;
			this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Start = new System.DateTime(((long)(0)));
			this.m_oChart.ChartArea.YAxis.TimeIntervalAdvanced.Unit = dotnetCHARTING.WinForms.TimeInterval.Month;
			this.m_oChart.ChartArea.YAxis.ZeroTick.GridLine.Color = System.Drawing.Color.Red;
			this.m_oChart.ChartArea.YAxis.ZeroTick.Line.Length = 3;
			this.m_oChart.DefaultElement.DefaultSubValue.Visible = true;
			this.m_oChart.DefaultElement.LegendEntry.DividerLine.Color = System.Drawing.Color.Empty;
			this.m_oChart.DefaultShadow.Visible = false;
			this.m_oChart.NoDataLabel.Text = "Keine Daten zum Anzeigen vorhanden";
			this.m_oChart.ToolTipTemplate = "";
			// 
			// QQSBarChart
			// 
			this.Name = "QQSBarChart";
			this.Resize += new System.EventHandler(this.OnResize);
			((System.ComponentModel.ISupportInitialize)(this.m_oChart)).EndInit();
			this.ResumeLayout(false);
		}
		
		#endregion
	}
}
