/*
 * Draws a scrollable grid of thumbnails from a ThumbnailCollection under a header band holding an
 * icon and the folder name, or a message when the list is empty. Layout is recomputed wherever it
 * is needed: columns = (client width − margin width) / (thumbnail width + gap width), with a
 * minimum of 1. Each index maps to a row and column in content coordinates, which are shifted up
 * by the scroll bar value before drawing or invalidating. Keyboard, mouse and wheel input change
 * the selection or the scroll value. Selection, edit and execute actions raise argument-less
 * events. Refresh raises Refreshed before repainting, and every scroll change calls Refresh.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace FormViewer
{
	/// <summary>
	/// Scrollable view of file thumbnails.
	/// </summary>
	public class ThumbnailsView : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// OnPaint, keyboard navigation and UpdateVScrollBar all read Count, so a list is expected
		/// before those run.
		/// </summary>
		private ThumbnailCollection thumbnailList;
		
		/// <summary>
		/// Cell size used for every thumbnail rectangle; previews are centred inside it.
		/// </summary>
		private Size thumbnailSize;
		private Size previewSize;
		
		/// <summary>
		/// Width is the left inset of the first column and is also subtracted from the client width
		/// when counting columns. Height is the header band above the first row.
		/// </summary>
		private Size margin;
		/// <summary>
		/// Gaps between cells. The vertical gap also has to hold the file-name line drawn under
		/// each cell.
		/// </summary>
		private Size marginBetweenThumbs;
		
		/// <summary>
		/// -1 means no selection; OnMouseDown writes this field directly, bypassing the property.
		/// </summary>
		private int selectedIndex;

		private VScrollBar VScrollBar;

		private Font fontName;
		private Font fontDescription;

		private SolidBrush brushHighLight;
		
		private string messageNoFile;

		private string folderName;

		public int ThumbnailToDraw =-1;

		/// <summary>
		/// The events carry no arguments, so the current selection is available to handlers only
		/// through SelectedIndex.
		/// </summary>
		public delegate void SelectEventHandler();
		public delegate void RefreshEventHandler();

		private SelectEventHandler evSelectedThumbnailChanged;
		private SelectEventHandler evSelectedThumbnailEdit;
		private SelectEventHandler evSelectedThumbnailExecute;
		private RefreshEventHandler evRefresh;

		/// <summary>
		/// Handlers are kept in private delegate fields so the control can invoke them directly
		/// after a null check.
		/// </summary>
		public event SelectEventHandler SelectedThumbnailChanged
		{
			add {	evSelectedThumbnailChanged +=  value;	}
			remove {	evSelectedThumbnailChanged -=  value;	}
		}

		public event SelectEventHandler SelectedThumbnailEdit
		{
			add {	evSelectedThumbnailEdit +=  value;	}
			remove {	evSelectedThumbnailEdit -=  value;	}
		}

		public event SelectEventHandler SelectedThumbnailExecute
		{
			add {	evSelectedThumbnailExecute +=  value;	}
			remove {	evSelectedThumbnailExecute -=  value;	}
		}

		public event RefreshEventHandler Refreshed
		{
			add {	evRefresh +=  value;	}
			remove {	evRefresh -=  value;	}
		}

		private System.Windows.Forms.ContextMenu contextMenu;
		private Dravenex.Windows.Forms.MenuItemEx menuItemEdit;
		private System.Windows.Forms.ImageList imageList;
		private System.ComponentModel.IContainer components;
		private Dravenex.Windows.Forms.MenuItemEx menuItemExecute;
		/// <summary>
		/// Read when the context menu pops up, to enable or disable the Edit item.
		/// </summary>
		private bool canEditForm;


		public ThumbnailsView()
		{
            // Runs before VScrollBar exists, so any resize it triggers reaches OnResize and
            // UpdateVScrollBar with a null bar; that is why both check for null.
            this.InitializeComponent();

			this.BackColor = Color.White;

			this.brushHighLight			= new SolidBrush(Color.DarkBlue);

			// Goes through the property, but no handler can be attached yet, so no event fires.
			this.SelectedIndex = -1;

			this.VScrollBar = new System.Windows.Forms.VScrollBar();
			this.VScrollBar.Minimum = 0;

			this.VScrollBar.Dock = DockStyle.Right;

			this.Controls.Add(this.VScrollBar);

			this.fontName = new System.Drawing.Font("Tahoma", 8, System.Drawing.FontStyle.Bold);
			this.fontDescription = new System.Drawing.Font("Comic Sans MS", 7);

			//To avoid flickering
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
			UpdateStyles();
		}


		public bool CanEditForm
		{
			get	{	return canEditForm;	}
			set	{	canEditForm = value;	}
		}

		public ThumbnailCollection ThumbnailList
		{
			get	{	return this.thumbnailList;	}
			set	
			{	
				this.thumbnailList = value;	

				// Returns to the top before recomputing the range, so the previous list's offset
				// is not applied to the new one.
				this.VScrollBar.Value = 0;

				this.UpdateVScrollBar();
				
			}
		}

		public Size ThumbnailSize
		{
			get	{	return thumbnailSize;	}
			set	
			{
				this.thumbnailSize = value;

				// Row height and column count depend on this size, so the scroll range is
				// recomputed.
				this.UpdateVScrollBar();

			}
		}

		public Size PreviewSize
		{
			get	{	return previewSize;	}
			set	
			{
				this.previewSize = value;

				this.UpdateVScrollBar();

			}
		}


		public Size Margin
		{
			get	{	return margin;	}
			set	
			{
				this.margin = value;

				this.UpdateVScrollBar();

			}
		}

		public Size MarginBetweenThumbs
		{
			get	{	return marginBetweenThumbs;	}
			set	
			{
				this.marginBetweenThumbs = value;

				this.UpdateVScrollBar();

			}
		}

		public int SelectedIndex
		{
			get	{	return this.selectedIndex;	}
			set	
			{	
				// Raises the event on every assignment, even when the value is unchanged.
				this.selectedIndex = value;	

				if(evSelectedThumbnailChanged != null)
					evSelectedThumbnailChanged();
			}
		}

		public string FolderName
		{
			get	{	return this.folderName;	}
			set	
			{	
				// Drawn in the header band; setting it does not repaint.
				this.folderName = value;	
			}
		}

		public string MessageNoFile
		{
			get	{	return this.messageNoFile;	}
			set	
			{	
				this.messageNoFile = value;	
			}
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ThumbnailsView));
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemEdit = new Dravenex.Windows.Forms.MenuItemEx();
			this.menuItemExecute = new Dravenex.Windows.Forms.MenuItemEx();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItemEdit,
																						this.menuItemExecute});
			this.contextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu.RightToLeft")));
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// menuItemEdit
			// 
			this.menuItemEdit.Enabled = ((bool)(resources.GetObject("menuItemEdit.Enabled")));
			this.menuItemEdit.Icon = ((System.Drawing.Image)(resources.GetObject("menuItemEdit.Icon")));
			this.menuItemEdit.Index = 0;
			this.menuItemEdit.OwnerDraw = true;
			this.menuItemEdit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemEdit.Shortcut")));
			this.menuItemEdit.ShortcutText = "";
			this.menuItemEdit.ShowShortcut = ((bool)(resources.GetObject("menuItemEdit.ShowShortcut")));
			this.menuItemEdit.Text = resources.GetString("menuItemEdit.Text");
			this.menuItemEdit.Visible = ((bool)(resources.GetObject("menuItemEdit.Visible")));
			this.menuItemEdit.Click += new System.EventHandler(this.menuItemEdit_Click);
			// 
			// menuItemExecute
			// 
			this.menuItemExecute.Enabled = ((bool)(resources.GetObject("menuItemExecute.Enabled")));
			this.menuItemExecute.Icon = ((System.Drawing.Image)(resources.GetObject("menuItemExecute.Icon")));
			this.menuItemExecute.Index = 1;
			this.menuItemExecute.OwnerDraw = true;
			this.menuItemExecute.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemExecute.Shortcut")));
			this.menuItemExecute.ShortcutText = "";
			this.menuItemExecute.ShowShortcut = ((bool)(resources.GetObject("menuItemExecute.ShowShortcut")));
			this.menuItemExecute.Text = resources.GetString("menuItemExecute.Text");
			this.menuItemExecute.Visible = ((bool)(resources.GetObject("menuItemExecute.Visible")));
			this.menuItemExecute.Click += new System.EventHandler(this.menuItemExecute_Click);
			// 
			// imageList
			// 
			this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageList.ImageSize")));
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// ThumbnailsView
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AllowDrop = true;
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.White;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ContextMenu = this.contextMenu;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "ThumbnailsView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));

		}

		/// <summary>
		/// Scroll changes trigger Refresh only after this runs; before load they repaint nothing.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			this.VScrollBar.ValueChanged +=new EventHandler(VScrollBar_ValueChanged);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			this.Refresh();//(Invalidate on resize doesn't work, I don t know why)

			this.UpdateVScrollBar();

			if(this.VScrollBar != null)
			{
				// All content fits in the view, so scroll to the top and skip clamping.
				if(this.VScrollBar.Maximum <= this.ClientRectangle.Height)
				{
					this.VScrollBar.Value = 0;

					return;
				}


				// Keeps the end of the content at the bottom of the view: for example, Maximum
				// 1000, height 400 and value 700 become 600.
				if(this.VScrollBar.Value > this.VScrollBar.Maximum - this.ClientRectangle.Height)
				{
					this.VScrollBar.Value = this.VScrollBar.Maximum - this.ClientRectangle.Height;
				}
			}
		}

		/// <summary>
		/// Scrolls toward value − Delta/2 in 5-pixel steps, and each assignment fires ValueChanged
		/// and a Refresh. For example, value 100 and Delta 120 give a target of 40, so the value
		/// passes 95, 90 … 40 in 12 steps. A zero delta makes no step.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel (e);

            int shift;

            int nNewValue;
            int nOldValue;
            int nValue;
            if (this.VScrollBar.Maximum > this.ClientRectangle.Height)
			{
				nOldValue = this.VScrollBar.Value;
				nNewValue = this.VScrollBar.Value - e.Delta /2;
            
                if (nOldValue <= nNewValue)
                    shift = 5;
                else
					shift = -5;

				bool nLock = false;

				// Multiplying both sides by shift turns the test into <= when moving down and >=
				// when moving up, so one loop serves both directions. nLock ends the loop once a
				// value has been clamped at an edge.
				for(nValue = nOldValue + shift; shift * nValue <= shift * nNewValue && !nLock; nValue += shift)
				{
					if(nValue < 0)
					{
						nValue = 0;
                        nLock = true;
					}
					
					if(nValue >this.VScrollBar.Maximum - this.ClientRectangle.Height)
                    {
						if (this.VScrollBar.Maximum>= this.ClientRectangle.Height)
						{
							nValue = this.VScrollBar.Maximum - this.ClientRectangle.Height;
                            nLock = true;
                        }
					}
					this.VScrollBar.Value = nValue;
				}
			}
		}

		private void menuItemExecute_Click(object sender, System.EventArgs e)
		{
			if(this.evSelectedThumbnailExecute != null)
				this.evSelectedThumbnailExecute();
		}

		private void menuItemEdit_Click(object sender, System.EventArgs e)
		{
			if(this.evSelectedThumbnailEdit != null)
				this.evSelectedThumbnailEdit();
		}

		/// <summary>
		/// Left and Right move by one index; Up and Down move by a whole row. With 4 columns, index
		/// 6 goes Up to 2, or Down to 10 only if Count exceeds 10. Afterwards the view scrolls to
		/// keep the selected cell visible.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);

			// Example: width 500, margin 20, thumbnails 100 wide with a 20 gap gives 480 / 120 = 4
			// columns.
			int nWidthNb = (this.ClientRectangle.Width - margin.Width) / (this.ThumbnailSize.Width + this.marginBetweenThumbs.Width);

			if (nWidthNb==0) nWidthNb=1;

			switch(e.KeyData)
			{
				
				case System.Windows.Forms.Keys.Left :
					if(this.SelectedIndex > 0)
					{
						this.SelectedIndex--;

						if(evSelectedThumbnailChanged != null)
							evSelectedThumbnailChanged();

						this.Invalidate();
					}

					break;

				case System.Windows.Forms.Keys.Right :
				
					if(this.SelectedIndex < this.ThumbnailList.Count - 1)
					{
						this.SelectedIndex++;
					
						if(evSelectedThumbnailChanged != null)
							evSelectedThumbnailChanged();

						this.Invalidate();
					}

					break;

				case System.Windows.Forms.Keys.Up :
				
					if(this.SelectedIndex >= nWidthNb)
					{
						this.SelectedIndex -= nWidthNb;

						if(evSelectedThumbnailChanged != null)
							evSelectedThumbnailChanged();

						 this.Invalidate();
					}
					break;

				case System.Windows.Forms.Keys.Down :
				
					if(this.SelectedIndex + nWidthNb < this.ThumbnailList.Count)
					{
						this.SelectedIndex +=  nWidthNb;

						if(evSelectedThumbnailChanged != null)
							evSelectedThumbnailChanged();

						this.Invalidate();
					}
					break;

				case System.Windows.Forms.Keys.Home :
				
					if(ThumbnailList.Count > 0)
					{
						this.SelectedIndex =0;

						if(evSelectedThumbnailChanged != null)
							evSelectedThumbnailChanged();

						this.Invalidate();
					}
					break;

				case System.Windows.Forms.Keys.End :
				
					if(ThumbnailList.Count > 0)
					{
						this.SelectedIndex = this.ThumbnailList.Count-1;

						if(evSelectedThumbnailChanged != null)
							evSelectedThumbnailChanged();

						this.Invalidate();
					}
					break;

				case System.Windows.Forms.Keys.Return :
				
					if(evSelectedThumbnailExecute != null)
						evSelectedThumbnailExecute();

					break;
			}

			System.Drawing.Rectangle recThumbRect = GetThumbVirtRectangle(this.SelectedIndex);


			// Cell is below the view: scroll so its bottom plus one gap reaches the bottom edge,
			// e.g. Bottom 900 and height 400 give 500 + gap.
			if(recThumbRect.Bottom > this.ClientRectangle.Height + this.VScrollBar.Value)
			{
				//La vignnette est plus bas, il faut scroller

				int nScrollShift = recThumbRect.Bottom - this.ClientRectangle.Height;

				this.VScrollBar.Value = nScrollShift + this.marginBetweenThumbs.Height;

			}

			// Cell is above the view: place its top half a gap below the top edge, or go to 0 when
			// it lies within one gap of the content top.
			if(recThumbRect.Top < this.VScrollBar.Value)
			{
				//La vignnette est plus haut

				if(recThumbRect.Top - this.marginBetweenThumbs.Height >= 0)
				{
					this.VScrollBar.Value = recThumbRect.Top - this.marginBetweenThumbs.Height /2;
				}
				else
				{
					this.VScrollBar.Value = 0;
				}
			}

			this.Invalidate();
		}


		/// <summary>
		/// Returns the cell in unscrolled content coordinates. With 4 columns, index 6 is row 1,
		/// column 2, so x = margin.Width + 2 × (width + gap) and y = margin.Height + 1 × (height +
		/// gap).
		/// </summary>
		private System.Drawing.Rectangle GetThumbVirtRectangle(int nIndex)
		{
			int nWidthNb = (this.ClientRectangle.Width - margin.Width) / (this.ThumbnailSize.Width + this.marginBetweenThumbs.Width);

			if (nWidthNb==0) nWidthNb=1;

			int nPosY = nIndex / nWidthNb;
			int nPosX = nIndex - nPosY * nWidthNb;

			int nThumbX = margin.Width + nPosX * (ThumbnailSize.Width + this.marginBetweenThumbs.Width);
			int nThumbY = margin.Height + nPosY * (ThumbnailSize.Height + this.marginBetweenThumbs.Height);


			return new Rectangle(nThumbX, nThumbY, this.thumbnailSize.Width, this.thumbnailSize.Height);
		
		}
		

		/// <summary>
		/// Returning false for these keys keeps them from being handled as dialog navigation, so
		/// they reach OnKeyDown.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			switch(keyData)
			{
				case System.Windows.Forms.Keys.Left:
				case System.Windows.Forms.Keys.Right:
				case System.Windows.Forms.Keys.Up:
				case System.Windows.Forms.Keys.Down:
				case System.Windows.Forms.Keys.Home:
				case System.Windows.Forms.Keys.End:
					return false;
			}

			return base.ProcessDialogKey(keyData);
		}
	
		/// <summary>
		/// Converts the click to content coordinates and divides by the cell pitch. Since the pitch
		/// includes the gap, a click in a gap selects the cell above or left of it. Example: scroll
		/// 200, click (150, 50), margin (20, 60), pitch 120 × 150 gives (130, 190), so column 1,
		/// row 1, index 5 with 4 columns.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			//Conversion en coordonnées réelles :
			Point pt = new Point(e.X, e.Y);

			pt.Y += this.VScrollBar.Value;

			pt.Offset(-this.margin.Width, -this.margin.Height);
			
			int nWidthNb = (this.ClientRectangle.Width - margin.Width) / (this.ThumbnailSize.Width + this.marginBetweenThumbs.Width);
			
			if (nWidthNb==0) nWidthNb=1;

			int nPosY = pt.Y / (this.ThumbnailSize.Height + this.marginBetweenThumbs.Height);
			int nPosX = pt.X / (this.ThumbnailSize.Width + this.marginBetweenThumbs.Width);

			// The negative checks are needed because integer division truncates toward zero, so
			// small negative offsets would otherwise map to row or column 0.
			if(nPosX >= nWidthNb || pt.X < 0 || pt.Y < 0)
			{
				//On a cliqué en dehors
				this.selectedIndex = -1;
				
			}
			else
			{
				
				this.selectedIndex = nPosY * nWidthNb  + nPosX;
			}

			// A click past the last thumbnail also clears the selection.
			if(this.selectedIndex <0 || this.selectedIndex > this.ThumbnailList.Count -1)
				this.selectedIndex =-1;


			if(this.evSelectedThumbnailChanged != null)
				this.evSelectedThumbnailChanged();

			this.Invalidate();

			// A double-click first updates the selection, then raises execute for it.
			if(	e.Clicks == 2 )
			{
				//On a fait un double-click
				if(this.evSelectedThumbnailExecute != null)
					this.evSelectedThumbnailExecute();
			}
		}

		/// <summary>
		/// Raises Refreshed before repainting so the host can update the list first; scroll changes
		/// and resizes come through here.
		/// </summary>
		public override void Refresh()
		{
			//refresh thumbs list			
			if(this.evRefresh != null)
				this.evRefresh();

			base.Refresh ();
		}
	
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);

			int nScroll		 = this.VScrollBar.Value;

			StringFormat tStrFormatMid = new StringFormat();
			tStrFormatMid.Alignment = StringAlignment.Center;

			//	Draw background and title
			Rectangle	recFrame = new Rectangle(0, -nScroll, this.ClientRectangle.Width, Margin.Height - 8);
			// The header band is drawn only while its lower edge has not scrolled above the view.
			if(Margin.Height - nScroll >= 0)
			{
				Rectangle	recIcon  = new Rectangle(5, 5 - nScroll, 37, 37);
				Rectangle	recTitle  = new Rectangle(43, 10 - nScroll, this.ClientRectangle.Width-40, Margin.Height);
				System.Drawing.Drawing2D.LinearGradientBrush linGrBrush = new System.Drawing.Drawing2D.LinearGradientBrush(recFrame, System.Drawing.Color.White, System.Drawing.Color.LightGray, 0.0F, true);
				
				pe.Graphics.FillRectangle(linGrBrush, recFrame);
				pe.Graphics.DrawImage(imageList.Images[0] , recIcon);
				pe.Graphics.DrawString(FolderName, new Font("Tahoma" , 15), new System.Drawing.SolidBrush(Color.Black), recTitle);
			}

			//	Draw "no file message
			if(thumbnailList.Count == 0)
			{
                // Draws the empty-list message centred, 50 pixels below the header band.
                recFrame.Offset(0, 50);
				pe.Graphics.DrawString(messageNoFile, new Font("Tahoma" , 15), new System.Drawing.SolidBrush(Color.Gray), recFrame, tStrFormatMid);
			}

			//	Draw thumbs
			for(int i=0; i<thumbnailList.Count; i++)
				DrawThumbnail(i, pe.Graphics);
		}

		/// <summary>
		/// Subtracts the scroll value to convert to screen coordinates, then invalidates only the
		/// cell rectangle.
		/// </summary>
		public void InvalidateThumbnail(int nIndex)
		{
			Rectangle recRedraw = GetThumbVirtRectangle(nIndex);
			recRedraw.Offset(0, -this.VScrollBar.Value);
			Invalidate(recRedraw);
		}


		/// <summary>
		/// Draws nothing for cells wholly outside the view. A null Graphics is replaced by one for
		/// the window, so callers can draw outside a paint. Exceptions are caught and ignored, so a
		/// failing cell does not stop the paint loop.
		/// </summary>
		public void DrawThumbnail(int nIndex, System.Drawing.Graphics Graphic)
		{
			try
			{														


				int nScroll		 = this.VScrollBar.Value;

				Rectangle recRect = this.GetThumbVirtRectangle(nIndex);
				recRect.Offset(0, -nScroll);

				if(recRect.Top <= this.ClientRectangle.Bottom && recRect.Bottom >=0)
				{
					if(Graphic == null)
						Graphic = System.Drawing.Graphics.FromHwnd(this.Handle);

					StringFormat tStrFormatMid = new StringFormat();
					tStrFormatMid.Alignment = StringAlignment.Center;

					Thumbnail objThumbnail = this.thumbnailList[nIndex];

					// The highlight is drawn first, inflated by half the horizontal gap on every
					// side. The cell fill then covers its centre, leaving a coloured border.
					if(nIndex == this.SelectedIndex)
					{
						RectangleF recHighLight = recRect;
						recHighLight.Inflate(this.marginBetweenThumbs.Width/2, this.marginBetweenThumbs.Width/2);

						Graphic.FillRectangle(brushHighLight, recHighLight);
					}

					//Frame
					Graphic.FillRectangle(new SolidBrush(Color.WhiteSmoke), recRect);

					Graphic.DrawRectangle(new Pen(Color.LightGray), recRect);

					

					//Nom lonch Thumbnail

					if(marginBetweenThumbs.Height > (fontName.Height + 2))
					{
						// The name is drawn below the cell, and only when the vertical gap leaves
						// room for it. A selected name gets a highlight as wide as the measured
						// text plus 2 pixels on each side.
						Rectangle recName = new Rectangle(recRect.Left,recRect.Bottom + 2, thumbnailSize.Width, fontName.Height +1);

						Brush tBrush=null;
						if(nIndex == this.SelectedIndex)
						{
							int nSizeName = (int)Graphic.MeasureString(objThumbnail.FileName, fontName).Width;

							Rectangle objRect = new Rectangle(recName.X + recName.Width/2 - nSizeName /2 , recName.Y , nSizeName, recName.Height);

							objRect.Inflate(2,0);

							Graphic.FillRectangle(brushHighLight, objRect);

							tBrush = new SolidBrush(Color.White);
						}
						else
						{
							tBrush = new SolidBrush(Color.Black);
						}

						Graphic.DrawString(objThumbnail.FileName, fontName, tBrush, recName, tStrFormatMid);
					}

					//Description of the file

					if(objThumbnail.Descriptions != null)
					{
						// Draws the first two Descriptions entries as two lines at the bottom of
						// the cell, so at least two entries are required.
						Rectangle recDescription = new Rectangle(recRect.Left, recRect.Bottom - 2*fontDescription.Height + 1, thumbnailSize.Width, fontDescription.Height);

						Graphic.DrawString(objThumbnail.Descriptions[0], fontDescription, new SolidBrush(Color.Black), recDescription, tStrFormatMid);

						recDescription.Offset(0, fontDescription.Height);
						
						Graphic.DrawString(objThumbnail.Descriptions[1], fontDescription, new SolidBrush(Color.Black), recDescription, tStrFormatMid);

					}

					if(objThumbnail.Preview != null)
					{
						Point   ptPicPos  = recRect.Location;
						// Centres the preview horizontally and above the two description lines.
						// For example, a 100×120 cell, a line height of 10 and an 80×80 preview
						// give offsets 10 and (120 − 19 − 80) / 2 + 1 = 11.
						ptPicPos.Offset((this.thumbnailSize.Width- objThumbnail.Preview.Size.Width) /2, (this.thumbnailSize.Height-(2*fontDescription.Height-1)- objThumbnail.Preview.Size.Height) /2 +1);

						Graphic.DrawImage(objThumbnail.Preview, ptPicPos);
					}
				}
			}
			catch(Exception ){}

		}

		public void ResetVScrollBar()
		{
			this.VScrollBar.Value = 0;
		}

		/// <summary>
		/// LargeChange equals the client height, so the furthest reachable value is about Maximum −
		/// height, which the other methods clamp to. Rows = (Count − 1) / columns + 1. For example,
		/// 10 thumbnails in 4 columns give 3 rows and Maximum = margin.Height + 3 × pitch. An empty
		/// list still counts as one row, because −1 / n is 0. Width 0 hides the bar when everything
		/// fits.
		/// </summary>
		public void UpdateVScrollBar()
		{
			if(this.VScrollBar != null)
			{
				this.VScrollBar.LargeChange = this.ClientRectangle.Height;
				this.VScrollBar.SmallChange = this.Height/ 10;

				// Skips the range update when the column pitch is zero, which would otherwise
				// divide by zero.
				if(thumbnailSize.Width + this.marginBetweenThumbs.Width != 0)
				{
					int nWidthNb = (this.ClientRectangle.Width - margin.Width) / (this.ThumbnailSize.Width + this.marginBetweenThumbs.Width);
					
					if (nWidthNb==0) nWidthNb=1;
			
					int nHeightNb = (thumbnailList.Count-1) / nWidthNb + 1;

					this.VScrollBar.Maximum = margin.Height + nHeightNb*(this.ThumbnailSize.Height + this.marginBetweenThumbs.Height);

				}
			
				if(this.VScrollBar.Maximum < this.ClientRectangle.Height)
				{
					this.VScrollBar.Width = 0;
				}
				else
				{
					this.VScrollBar.Width = 16;
				}
			}

		}

		/// <summary>
		/// Each value change, including each intermediate wheel step, triggers a full Refresh and a
		/// Refreshed event.
		/// </summary>
		private void VScrollBar_ValueChanged(object sender, EventArgs e)
		{
			this.Refresh();
		}

		private void contextMenu_Popup(object sender, System.EventArgs e)
		{
			this.menuItemEdit.Enabled = this.canEditForm;
		}
	}

	/// <summary>
	/// Summary description for VScrollBarEx.
	/// </summary>
	public class VScrollBarEx : VScrollBar
	{
		public VScrollBarEx()
		{
		}

		/// <summary>
		/// Captures the target before base.OnScroll. It then moves Value toward the target in steps
		/// of 4 with a repaint after each, which happens only when scrolling down; upward scrolls
		/// do no stepping.
		/// </summary>
		protected override void OnScroll(ScrollEventArgs se)
		{
			int newValue = se.NewValue;

			base.OnScroll (se);

			for (int i = this.Value; i<newValue;i+=4)
			{
				this.Value = i;
				this.Refresh();
			}
		}

		protected override void OnValueChanged(EventArgs e)
		{
			base.OnValueChanged (e);
		}
	}
}
