/*
 * Places network items on a coarse grid of fixed-size cells covering a pixel panel. Each cell
 * holds a singly linked chain of RasterItem entries. Movable items are put in the first free cell
 * at or after their own position, then anywhere free, and centred in that cell. Fixed items are
 * chained into the cell under their position even if it is occupied. When no free cell is left,
 * ReorganiseRaster shrinks the cells by a factor of 1.4, rebuilds the grid and re-places every
 * item, and AddItem tries once more.
 */
namespace CYNOVIO.VisualNet
{
	using System;
	using System.Drawing;
	using CYNOVIO.ComponentDefs;
	using Netron.GraphLib;

	internal class VisualNetRaster:IDisposable
	{
		/// <summary>
		/// One entry in a cell's chain. m_bPositionChangeable is true for items placed by AddItem
		/// and false for items pinned by SetItem. ReorganiseRaster uses it to decide whether the
		/// item may be moved.
		/// </summary>
		protected class RasterItem:IDisposable
		{
			public IfcNetItem		m_oItem;
			public bool				m_bPositionChangeable;

			public RasterItem		m_oNext;

			public RasterItem(IfcNetItem poItem,bool pbPositionChangeable)
			{
				m_oItem = poItem;
				m_bPositionChangeable = pbPositionChangeable;

				m_oNext = null;
			}

			public RasterItem(IfcNetItem poItem,bool pbPositionChangeable,RasterItem poNext)
			{
				m_oItem = poItem;
				m_bPositionChangeable = pbPositionChangeable;

				m_oNext = poNext;
			}

			/// <summary>
			/// Releases the item reference and disposes the rest of the chain recursively, so
			/// disposing a cell's head clears the whole cell.
			/// </summary>
			public void Dispose()
			{
				m_oItem = null;

				if (m_oNext!=null)
				{
					m_oNext.Dispose();
					m_oNext = null;
				}
			}
		}

		protected RasterItem[,]		m_aPanel;
		/// <summary>
		/// Cell size in pixels, replaced with a smaller size after each successful reorganisation.
		/// </summary>
		protected Size				m_oRasterSize	= new Size(50,50);
		protected Size				m_oPanelPixelSize = Size.Empty;
		/// <summary>
		/// Grid dimensions in cells, always the integer quotient of panel pixels by cell size. For
		/// example, 800×600 pixels with 50×50 cells gives 16×12.
		/// </summary>
		protected Size				m_oPanelSize	= Size.Empty;

		public VisualNetRaster(Size	poRasterSize,Size poPanelPixelSize)
		{
			m_oRasterSize = poRasterSize;
			m_oPanelPixelSize = poPanelPixelSize;

			// If the division or allocation throws, for example because a cell dimension is zero,
			// the panel is left null with an empty size. The loops that scan the grid then do
			// nothing.
			try
			{
				m_oPanelSize = new Size(poPanelPixelSize.Width / poRasterSize.Width,poPanelPixelSize.Height / poRasterSize.Height);

				m_aPanel = new RasterItem[m_oPanelSize.Width,m_oPanelSize.Height];
				for (int iItemX = 0;iItemX<m_oPanelSize.Width;iItemX++)
				{
					for (int iItemY = 0;iItemY<m_oPanelSize.Height;iItemY++)
					{
						m_aPanel[iItemX,iItemY] = null;
					}
				}
			}
			catch
			{
				m_aPanel = null;					
				m_oPanelSize = Size.Empty;
			}
		}

		/// <summary>
		/// Scans every cell and unlinks the first chain entry whose item ID matches, fixing the
		/// cell head or the previous link. The break ends only that cell's chain walk, so a
		/// matching entry in other cells is removed as well. A null or empty ID does nothing.
		/// </summary>
		public void RemoveItem(string psItemID)
		{
			if (psItemID==null)
				return;

			if (psItemID.Length==0)
				return;

			for (int iItemX = 0;iItemX<m_oPanelSize.Width;iItemX++)
			{
				for (int iItemY = 0;iItemY<m_oPanelSize.Height;iItemY++)
				{
					if (m_aPanel[iItemX,iItemY]!=null)
					{
						RasterItem oRasterItem = m_aPanel[iItemX,iItemY];
						RasterItem oRasterPrevItem = null;

						while (oRasterItem!=null)
						{
							if (oRasterItem.m_oItem!=null)
							{
								if (psItemID.CompareTo(oRasterItem.m_oItem.ID)==0)
								{
									if (oRasterPrevItem==null)
									{
										m_aPanel[iItemX,iItemY] = oRasterItem.m_oNext;
									}
									else
									{
										oRasterPrevItem.m_oNext = oRasterItem.m_oNext;
									}

									oRasterItem.m_oNext = null;
									break;
								}
							}

							oRasterPrevItem = oRasterItem;
							oRasterItem = oRasterItem.m_oNext;
						}
					}
				}
			}
		}

		/// <summary>
		/// Tries to place the item on the current grid. On failure it reorganises once and retries.
		/// If placement still fails, the returned position is the one AddItem produced: the item's
		/// own position clamped to non-negative, or 0,0 for a null item.
		/// </summary>
		public ItemPosition AddItem(IfcNetItem poItem)
		{
			ItemPosition oItemPosition = new ItemPosition();
			oItemPosition.X = 0;
			oItemPosition.Y = 0;

			if (!AddItem(poItem,m_oRasterSize,m_oPanelSize,m_aPanel,ref oItemPosition))
				if (ReorganiseRaster())
					AddItem(poItem,m_oRasterSize,m_oPanelSize,m_aPanel,ref oItemPosition);

			return oItemPosition;
		}

		/// <summary>
		/// Pins the item into the cell under its current position without moving it; see the static
		/// SetItem.
		/// </summary>
		public bool SetItem(IfcNetItem poItem)
		{
			return SetItem(poItem,m_oRasterSize,m_oPanelSize,m_aPanel);
		}

		#region IDisposable

		/// <summary>
		/// Disposes every cell chain and drops the grid. AddItem and SetItem must not be called
		/// afterwards because m_aPanel is null.
		/// </summary>
		public void Dispose()
		{
			if (m_aPanel!=null)
			{
				for (int iItemX = 0;iItemX<m_oPanelSize.Width;iItemX++)
				{
					for (int iItemY = 0;iItemY<m_oPanelSize.Height;iItemY++)
					{
						if (m_aPanel[iItemX,iItemY]!=null)
						{
							m_aPanel[iItemX,iItemY].Dispose();
							m_aPanel[iItemX,iItemY] = null;
						}
					}
				}

				m_aPanel = null;
			}
		}

		#endregion

		#region Help functions

		/// <summary>
		/// Divides the cell size by 1.4, for example 50 px becomes about 35.7 px before
		/// GraphicsHelper.MakeInt32 converts it. Returns false if a dimension becomes 0. A new grid
		/// is built, movable items are re-placed with AddItem and get their new Position, and fixed
		/// items are pinned with SetItem. The fields are replaced only at the end, so an exception
		/// leaves the old grid in use and returns false.
		/// </summary>
		protected bool ReorganiseRaster()
		{
			bool bResult = true;

			Double dRasterWidth = (((double)m_oRasterSize.Width) / 1.4);
			Double dRasterHeight = (((double)m_oRasterSize.Height) / 1.4);

			Size oRasterSize = new Size(GraphicsHelper.MakeInt32(dRasterWidth),GraphicsHelper.MakeInt32(dRasterHeight));

			if (oRasterSize.Width==0 || oRasterSize.Height==0)
			{
				return false;
			}

			try
			{
				Size oPanelSize = new Size(m_oPanelPixelSize.Width / oRasterSize.Width,m_oPanelPixelSize.Height / oRasterSize.Height);

				RasterItem[,] aPanel = new RasterItem[oPanelSize.Width,oPanelSize.Height];
				for (int iItemX = 0;iItemX<oPanelSize.Width;iItemX++)
				{
					for (int iItemY = 0;iItemY<oPanelSize.Height;iItemY++)
					{
						aPanel[iItemX,iItemY] = null;
					}
				}

				for (int iItemX = 0;iItemX<m_oPanelSize.Width;iItemX++)
				{
					for (int iItemY = 0;iItemY<m_oPanelSize.Height;iItemY++)
					{
						RasterItem oRasterItem = m_aPanel[iItemX,iItemY];
						while (oRasterItem!=null)
						{
							ItemPosition oItemPosition = new ItemPosition();
							oItemPosition.X = 0;
							oItemPosition.Y = 0;

							if (oRasterItem.m_bPositionChangeable)
							{
								if (AddItem(oRasterItem.m_oItem,oRasterSize,oPanelSize,aPanel,ref oItemPosition))
								{
									oRasterItem.m_oItem.Position = oItemPosition;
								}
							}
							else
							{
								SetItem(oRasterItem.m_oItem,oRasterSize,oPanelSize,aPanel);
							}

							oRasterItem = oRasterItem.m_oNext;
						}
					}
				}

				m_aPanel = aPanel;
				m_oRasterSize = oRasterSize;
				m_oPanelSize = oPanelSize;
			}
			catch
			{
				bResult = false;
			}

			return bResult;
		}

		/// <summary>
		/// Returns false only for a null item. A position outside the grid is not recorded but
		/// still returns true. Inside the grid, the new entry becomes the head of the cell's chain,
		/// so several fixed items can share one cell.
		/// </summary>
		protected static bool SetItem(IfcNetItem poItem,Size poRasterSize,Size poPanelSize,RasterItem[,] paPanel)
		{
			if (poItem==null)
			{
				return false;
			}

			ItemPosition oItemPosition = poItem.Position;
			if (oItemPosition==null)
			{
				oItemPosition = new ItemPosition();
				oItemPosition.X = 0;
				oItemPosition.Y = 0;
			}

			long lColumn = oItemPosition.X / poRasterSize.Width;
			long lRow = oItemPosition.Y / poRasterSize.Height;

			if (lColumn >= 0 && lRow >= 0 && lColumn < poPanelSize.Width && lRow < poPanelSize.Height)
			{
				if (paPanel[lColumn,lRow]!=null) 
				{
					paPanel[lColumn,lRow] = new RasterItem(poItem,false,paPanel[lColumn,lRow]);
				}
				else 
				{
					paPanel[lColumn,lRow] = new RasterItem(poItem,false);
				}
			}

			return true;
		}

		/// <summary>
		/// Negative coordinates are clamped to 0 first. The first search runs from the item's own
		/// cell to the end of that row and then through every following row from column 0. The
		/// second search covers the whole grid from the top-left, which catches free cells before
		/// the start. Only empty cells are used, so movable items never share a cell. If the start
		/// cell lies outside the grid, nothing is placed and false is returned.
		/// </summary>
		protected static bool AddItem(IfcNetItem poItem,Size poRasterSize,Size poPanelSize,RasterItem[,] paPanel,ref ItemPosition proPosition)
		{
			if (poItem==null)
			{
				return false;
			}

			bool bResult = false;

			ItemPosition oItemPosition = poItem.Position;
			if (oItemPosition==null)
			{
				oItemPosition = new ItemPosition();
				oItemPosition.X = 0;
				oItemPosition.Y = 0;
			}
			else
			{
				if (0 > oItemPosition.X)
					oItemPosition.X = 0;
				if (0 > oItemPosition.Y)
					oItemPosition.Y = 0;
			}

			long lColumn = oItemPosition.X / poRasterSize.Width;
			long lRow = oItemPosition.Y / poRasterSize.Height;

			try
			{
				if (lColumn < poPanelSize.Width && lRow < poPanelSize.Height)
				{
					#region try to place on same row

					for (long iRow = lRow;iRow<poPanelSize.Height;iRow++)
					{
						for (long iColumn = lColumn;iColumn<poPanelSize.Width;iColumn++)
						{
							if(paPanel[iColumn,iRow]==null)
							{
								paPanel[iColumn,iRow] = new RasterItem(poItem,true);
								oItemPosition.X = iColumn * poRasterSize.Width;
								oItemPosition.Y = iRow * poRasterSize.Height;

								bResult = true;
								break;
							}
						}

						if (bResult)
							break;

						// Rows after the starting row are scanned from their first column, not
						// from the item's column.
						lColumn = 0;
					}

					#endregion
					#region try top-dn & left-right

					if (!bResult)
					{
						for (int iRow = 0;iRow<poPanelSize.Height;iRow++)
						{
							for (int iColumn = 0;iColumn<poPanelSize.Width;iColumn++)
							{
								if(paPanel[iColumn,iRow]==null)
								{
									paPanel[iColumn,iRow] = new RasterItem(poItem,true);
									oItemPosition.X = iColumn * poRasterSize.Width;
									oItemPosition.Y = iRow * poRasterSize.Height;

									bResult = true;
									break;
								}
							}

							if (bResult)
								break;
						}
					}

					#endregion
				}

				// A placed NetronNetItem smaller than a cell is centred in it. For example, a
				// 30-pixel-wide item in a 50-pixel cell moves right by 10. Items larger than the
				// cell keep the cell's corner.
				if (bResult)
				{
					NetronNetItem oNetronItem = poItem as NetronNetItem;
					if (oNetronItem!=null)
					{
						Size oSize = oNetronItem.Size;
						if (oSize!=Size.Empty)
						{
							int iDeltaX = (poRasterSize.Width - oSize.Width)/2;
							int iDeltaY = (poRasterSize.Height - oSize.Height)/2;

							if (0 < iDeltaX)
							{
								oItemPosition.X += iDeltaX;
							}

							if (0 < iDeltaY)
							{
								oItemPosition.Y += iDeltaY;
							}
						}
					}
				}

				// Written back even when placement failed, so callers must check the return value
				// before trusting the position.
				proPosition = oItemPosition;
			}
			catch (Exception e)
			{
				WELVAVEX.Configuration.Log.LogException(e);
			}

			return bResult;
		}

		#endregion
	}
}
