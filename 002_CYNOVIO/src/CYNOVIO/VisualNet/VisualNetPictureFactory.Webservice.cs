/*
 * Renders a project's impact network off screen into an image. The first overload returns JPEG
 * data in a memory stream; the second writes a file in a chosen format and reports failure through
 * a numeric code and message. Both call CreateVisualNetControl, which builds a VisualNetControl
 * and its ImpactNetContainer and reads labels, period, factor filter, influence threshold, size,
 * DPI and zoom from the request parameters. It fills the container with factor extensions and
 * their connections, then prepares the control for export. The control is drawn with DrawToBitmap
 * and is disposed in a finally block whether or not rendering succeeds.
 */
using System;
using System.Collections;


using CYNOVIO.ChartHelper;
using CYNOVIO.Data;
using CYNOVIO.Controls;

using System.IO;
using System.Drawing;
using System.Windows.Forms;

namespace CYNOVIO.VisualNet
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public class VisualNetPictureFactory
	{
		public VisualNetPictureFactory()
		{
		}

		#region webserver methods

		/// <summary>
		/// Builds the control with bExport false, so explicit Width and Height are enlarged by 1.5.
		/// Returns null for a null project or on any exception; exceptions are logged. The stream
		/// is returned right after Save, so its position is at the end of the JPEG data.
		/// </summary>
		public MemoryStream GenerateVisualNetImage(Project oProject,System.Collections.Specialized.NameValueCollection aParams)
		{
			System.IO.MemoryStream oMemoryStream = null;
			VisualNetControl oVisualNet = null;
			try
			{
				oVisualNet = CreateVisualNetControl(oProject,aParams,false);
				if (oVisualNet!=null)
				{
					using (Bitmap oBitmap = new Bitmap(oVisualNet.Width,oVisualNet.Height))
					{
						oVisualNet.DrawToBitmap(oBitmap,new Rectangle(0,0,oVisualNet.Width,oVisualNet.Height));

						if (oBitmap!=null)
						{
							oMemoryStream = new System.IO.MemoryStream();
							oBitmap.Save(oMemoryStream,System.Drawing.Imaging.ImageFormat.Jpeg);
						}
					}
				}
			}
			catch(Exception oException)
			{
				WELVAVEX.Configuration.Log.LogException(oException);
				oMemoryStream = null;
			}
			finally
			{
				if (oVisualNet!=null)
				{
					oVisualNet.Dispose();
					oVisualNet = null;
				}
			}

			return oMemoryStream;
		}

		/// <summary>
		/// Return codes: 0 on success, and also when the project is null and nothing is written. -3
		/// if choosing the format, setting the resolution or saving throws. -2 on the null-bitmap
		/// branch. -1 if building or drawing the control throws. Every error message starts with
		/// cs60.S60510 and is logged.
		/// </summary>
		public int GenerateVisualNetImage(Project oProject,System.Collections.Specialized.NameValueCollection aParams,string sFileName,ref string rsErr)
		{
			int iReturnValue = 0;

			VisualNetControl oVisualNet = null;
			try
			{
				oVisualNet = CreateVisualNetControl(oProject,aParams,true);
				if (oVisualNet!=null)
				{
					Bitmap oBitmap = new Bitmap(oVisualNet.Width,oVisualNet.Height);
					oVisualNet.DrawToBitmap(oBitmap,new Rectangle(0,0,oVisualNet.Width,oVisualNet.Height));

					if (oBitmap!=null)
					{
						try
						{
							// The ImageFormat parameter is matched case-insensitively. A missing
							// or unrecognised value keeps the Bmp default, so for example "JPEG"
							// gives Jpeg and "webp" gives Bmp.
							System.Drawing.Imaging.ImageFormat oImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
							string sImageFormat = aParams!=null ? aParams["ImageFormat"] : null;
							switch (sImageFormat==null ? null : sImageFormat.ToLower())
							{
							case "bmp":
								oImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
								break;
							case "jpeg":
								oImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
								break;
							case "png":
								oImageFormat = System.Drawing.Imaging.ImageFormat.Png;
								break;
							case "gif":
								oImageFormat = System.Drawing.Imaging.ImageFormat.Gif;
								break;
							case "tiff":
								oImageFormat = System.Drawing.Imaging.ImageFormat.Tiff;
								break;
							}

							// The file's resolution comes from the configured export resolution,
							// not from the Dpi parameter. The Dpi parameter only reaches
							// PrepareForImageExport.
							float fDpi = WELVAVEX.Configuration.Config.Charts.ExportResolution;
							oBitmap.SetResolution(fDpi,fDpi);
							oBitmap.Save(sFileName,oImageFormat);
						}
						catch(Exception oException)
						{
							iReturnValue = -3;
							rsErr = cs60.S60510 + oException.Message;
							WELVAVEX.Configuration.Log.LogMessage(rsErr,true);
						}
						finally
						{
							// The bitmap is disposed here on both success and failure, because
							// this overload does not use a using block.
							oBitmap.Dispose();
							oBitmap = null;
						}
					}
					else
					{
						iReturnValue = -2;
						rsErr = cs60.S60510 + "Bitmap is Null";
						WELVAVEX.Configuration.Log.LogMessage(rsErr,true);
					}
				}
			}
			catch(Exception oException)
			{
				iReturnValue = -1;
				rsErr = cs60.S60510 + oException.Message;
				WELVAVEX.Configuration.Log.LogMessage(rsErr,true);
			}
			finally
			{
				if (oVisualNet!=null)
				{
					oVisualNet.Dispose();
					oVisualNet = null;
				}
			}

			return iReturnValue;
		}

		/// <summary>
		/// Returns null when oProject is null. The container must be attached to the control before
		/// it is configured. WorkingProject is set and then all factors are deleted, so the net
		/// starts empty and holds only the factors added below. PrepareForImageExport runs last,
		/// after all factors and connections are in place.
		/// </summary>
		private VisualNetControl CreateVisualNetControl(Project oProject,System.Collections.Specialized.NameValueCollection aParams,bool bExport)
		{
			VisualNetControl oVisualNet = null;
			ImpactNetContainer oImpactNetContainer = null;
			FactorList oFactorList = null;
			Period oPeriod = null;

			int iInfluenceStrength = 0;
			int iExportDpi = 0;
			double dWidth = 0;
			double dHeigth = 0;
			float fZoomFactor = 1;

			if (oProject!=null)
			{
				oVisualNet = new VisualNetControl();

				oImpactNetContainer = new ImpactNetContainer(oVisualNet,null);
				oVisualNet.Container = oImpactNetContainer;

				oVisualNet.CanvasColor			= Color.White;
				oVisualNet.HeaderBackColor		= WELVAVEX.Configuration.Config.Colors.ChartsHeaderBackColor;
				oVisualNet.HeaderForeColor		= WELVAVEX.Configuration.Config.Colors.ChartsHeaderForeColor;
				oVisualNet.LegendBackColor		= WELVAVEX.Configuration.Config.Colors.ChartsLegendBackColor;

				oImpactNetContainer.WorkingProject = oProject;
				oImpactNetContainer.DeleteAllFactors();

				if (aParams!=null)
				{
					// A missing or unparsable ChartLabelMode falls back to Full. Full and
					// ShortWithValue use short names; every other mode uses long names.
					ChartLabelMode eChartLabelMode = Convert1.StringToEnum(aParams["ChartLabelMode"],ChartLabelMode.Full);
					switch(eChartLabelMode)
					{
						case ChartLabelMode.Full:
						case ChartLabelMode.ShortWithValue:
							oImpactNetContainer.LongItemNames = false;
							break;
						case ChartLabelMode.Long:
						case ChartLabelMode.LongWithValue:
						default:
							oImpactNetContainer.LongItemNames = true;
							break;
					}

					string sLabelAlignment = aParams["ChartLabelAlignment"];
					// An explicit alignment wins. Otherwise long names are placed below the item
					// and short names in its centre.
					switch(sLabelAlignment==null ? null : sLabelAlignment.ToLower())
					{
						case "center":
							oImpactNetContainer.ItemTextPosition = ComponentDefs.TextPositionType.CENTER;
							break;
						case "bottom":
							oImpactNetContainer.ItemTextPosition = ComponentDefs.TextPositionType.BOTTOM;
							break;
						case "top":
							oImpactNetContainer.ItemTextPosition = ComponentDefs.TextPositionType.TOP;
							break;
						default:
							if (oImpactNetContainer.LongItemNames)
								oImpactNetContainer.ItemTextPosition = ComponentDefs.TextPositionType.BOTTOM;
							else
								oImpactNetContainer.ItemTextPosition = ComponentDefs.TextPositionType.CENTER;
							break;
					}

					// PeriodIdx defaults to -1, meaning the project's last period. Any other value
					// indexes Periods directly without a range check.
					int iPeriodIdx = Convert1.StringToValue(aParams["PeriodIdx"],-1);
					if (iPeriodIdx > -1)
						oPeriod = (Period)oProject.Periods[iPeriodIdx];
					else
						oPeriod = oProject.Periods.Last();

					oImpactNetContainer.ShowDelays = Convert1.StringToValue(aParams["ShowDelays"],true);

					FactorList oCurrentPeriodFactorList = oProject.ValidFactorsForPeriod(oPeriod,false);
					if(oCurrentPeriodFactorList!=null)
					{
						oFactorList = new FactorList();
						// With neither FactorType nor Factor given, every valid factor of the
						// period is shown. Otherwise the list is the factors of the given type
						// plus the named ones. If the period has no valid factor list, oFactorList
						// stays null and no factors are drawn.
						if(aParams["FactorType"]==null && aParams["Factor"]==null)
						{
							oFactorList.AddRange(oCurrentPeriodFactorList);
						}
						else
						{
							FactorType eFactorType = Convert1.StringToEnum(aParams["FactorType"],FactorType.UNKNOWN);
							if (eFactorType!=FactorType.UNKNOWN)
							{
								FactorList oSpecifiedTypeFactorList = oProject.ValidFactorsForPeriod(oPeriod,eFactorType,false);
								if (oSpecifiedTypeFactorList!=null)
								{
									oFactorList.AddRange(oSpecifiedTypeFactorList);
								}
							}

							// Factor holds logical IDs joined by '+', for example "A+B". Each ID
							// is looked up only among the current period's valid factors, and IDs
							// already included by type are not added twice.
							string sParamFactorIDs = aParams["Factor"];
							if (sParamFactorIDs!=null)
							{
								string[] aFactorIDs = sParamFactorIDs.Split('+');
								if (aFactorIDs.Length>0)
								{
									foreach (string sFactorID in aFactorIDs)
									{
										Factor oFactor = oCurrentPeriodFactorList.FindByLogicalID(sFactorID);
										if (oFactor!=null && !oFactorList.Contains(oFactor))
										{
											oFactorList.Add(oFactor);
										}
									}
								}
							}
						}
					}

					// Influences weaker in absolute strength than this value are skipped. With the
					// default of 1, a strength of -1 is drawn and 0 is not.
					iInfluenceStrength	= Convert1.StringToValue(aParams["InfluenceStrength"],1);
					dWidth				= Convert1.StringToValue(aParams["Width"],0d);
					dHeigth				= Convert1.StringToValue(aParams["Height"],0d);

					// If either dimension is missing or zero, both become 800×600. Otherwise image
					// requests scale by 1.5, so 500×400 becomes 750×600. Exports only round half
					// away from zero, so 640.5 becomes 641.
					if (dWidth==0 || dHeigth==0)
					{
						dWidth	= 800;
						dHeigth	= 600;
					}
					else if (!bExport)
					{
						dWidth = Math.Round(dWidth * 1.5,MidpointRounding.AwayFromZero);
						dHeigth = Math.Round(dHeigth * 1.5,MidpointRounding.AwayFromZero);
					}
					else
					{
						dWidth = Math.Round(dWidth,MidpointRounding.AwayFromZero);
						dHeigth = Math.Round(dHeigth,MidpointRounding.AwayFromZero);
					}

					iExportDpi = Convert1.StringToValue(aParams["Dpi"],WELVAVEX.Configuration.Config.Charts.ExportResolution);
					// ZoomFactor is a percentage: the default 100 gives 1.0 and 150 gives 1.5.
					fZoomFactor = Convert1.StringToValue(aParams["ZoomFactor"],100)/100F;
				}
				else
				{
					// Without parameters: short centred labels, the project's current period,
					// delays shown, threshold 1, 800×600, configured DPI and no zoom. Factors come
					// from ValidFactorsForPeriod with the flag set to true, unlike the false used
					// on the parameter path.
					oImpactNetContainer.LongItemNames = false;
					oImpactNetContainer.ItemTextPosition = ComponentDefs.TextPositionType.CENTER;
					oPeriod = oProject.CurrentPeriod;

					oImpactNetContainer.ShowDelays = true;
					oFactorList = oProject.ValidFactorsForPeriod(oPeriod,true);

					iInfluenceStrength = 1;
					dWidth = 800;
					dHeigth = 600;
					iExportDpi = WELVAVEX.Configuration.Config.Charts.ExportResolution;
					fZoomFactor = 1;
				}

				// The period name is appended after a space, so the title is cs60.S60481 alone
				// when no period was resolved.
				string sPeriod = "";
				if (oPeriod!=null) 
					sPeriod = sPeriod + " " + oPeriod.ShortName;

				oVisualNet.DiagramTitle = cs60.S60481 + sPeriod;

				if (oFactorList!=null)
				{
					InfluenceMatrix oInfluenceMatrix = oProject.InfluencesForPeriod(oPeriod);

					// Each factor's extension is added before its outgoing influences, so
					// connections are added only for factors that made it into the container.
					// Highlighted connections are moved to the front so they draw over the others.
					foreach (Factor oFactor in oFactorList)
					{
						FactorExtension oFactorExtension = oFactor.ExtensionForPeriod(oPeriod,true);
						if(oFactorExtension!=null)
						{
							oImpactNetContainer.AddFactor(oFactorExtension);

							if (oInfluenceMatrix!=null)
							{
								ArrayList aResultInfluenceList = oInfluenceMatrix.InfluencesOfFactor(oFactor);
								if (aResultInfluenceList!=null && aResultInfluenceList.Count>0)
								{
									foreach (Influence oInfluence in aResultInfluenceList)
									{
										if (Math.Abs(oInfluence.Strength) >= iInfluenceStrength)
										{
											oImpactNetContainer.AddConnection(oInfluence);
											if (oInfluence.NetConnectionHighlighted)
											{
												oImpactNetContainer.UpdateConnection(oInfluence,ComponentDefs.ZOrder.TO_FRONT,true);
											}
										}
									}
								}
							}
						}
					}
				}

				oVisualNet.PrepareForImageExport(iExportDpi,dWidth,dHeigth,true,fZoomFactor);
			}

			return oVisualNet;
		}

		#endregion
	}
}
