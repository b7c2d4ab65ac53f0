/*
 * Arranges WinForms controls in a two-column grid of labels and controls inside a Panel that fills
 * a host control, and can nest other instances as growable blocks. Add wraps each control in an
 * element object kept in a list whose order is the top-to-bottom order. Layout asks every element
 * for its left width, right width and height, finds the column boundary, then hands each element a
 * position through Locate. Add does not lay anything out, so callers follow it with Layout, Resize
 * or setParent. A nested instance lays itself out again whenever its host is placed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using com.privato.pos.SetupPOS.util;
using com.privato.pos.SetupPOS.@dynamic.data;

namespace com.privato.pos.SetupPOS.@dynamic 
{ 
	internal class LayoutManager 
	{
		/// <summary>
		/// Gap in pixels between the label column and the control column, placed to the right of
		/// the column boundary; also used as padding in check box widths.
		/// </summary>
		internal const int HorizonalSpacing = 5;
		/// <summary>
		/// Space added below every row; Height drops the last one when a host exists.
		/// </summary>
		internal const int VerticalSpacing = 5;
		/// <summary>
		/// One-pixel margin kept on each side of nested blocks and check boxes, and added twice to
		/// the reported Width and Height.
		/// </summary>
		internal const int EdgeSpace = 1;

		/// <summary>
		/// Elements in display order, top to bottom; each wraps one control, one check box or one
		/// nested manager.
		/// </summary>
		private ArrayList m_objElementList = new ArrayList();

		protected Control       m_objParent;
		protected Panel         m_objPanel;

		/// <summary>
		/// Measuring surface shared by all instances, created from the main frame on the first
		/// StringWidth call.
		/// </summary>
		private static Graphics m_objGraphics;

		internal LayoutManager(Control objParent) 
		{
			m_objParent = objParent;
			m_objPanel = new Panel();
			m_objParent.Controls.Add(m_objPanel);
			m_objPanel.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Builds a detached panel that stays off-screen until setParent attaches it; a nested
		/// element places the bare panel itself when no host is set.
		/// </summary>
		internal LayoutManager()
		{
			m_objParent = null;
			m_objPanel = new Panel();
			m_objPanel.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Moves the panel to a new host, or only relayouts when the host is unchanged; passing
		/// null just detaches it.
		/// </summary>
		internal void setParent(Control objParent)
		{
			if (m_objParent == objParent)
			{
				Layout(); 
				return;
			}

			if (m_objParent!=null)
			{
				//delete previous panel from previous parent
				m_objParent.Controls.Remove(m_objPanel);
				m_objParent = null;
			}

			if (objParent==null)
				return;

			m_objParent = objParent;
			// Sizing the panel to the host's client area before Layout lets positions be computed
			// against the real space before the panel is added and docked.
			m_objPanel.Size = m_objParent.ClientSize;
			Layout(); 
			m_objParent.Controls.Add(m_objPanel);
			m_objPanel.Dock = DockStyle.Fill; 
		}

		internal void Add(LayoutManager objChild, DataLabel objLabel, DataToolTip objDataToolTip)
		{
			Add(objChild, objLabel==null ? null : objLabel.Value, objDataToolTip==null ? null : objDataToolTip.Value); 
		}

		internal void Add(Control objControl, DataLabel objLabel, DataToolTip objDataToolTip)
		{
			// The label goes on the left unless a DataLabel is given whose Location is nonzero.
			Add(objControl, objLabel==null ? null : objLabel.Value, objLabel==null || objLabel.Location==0, objDataToolTip==null ? null : objDataToolTip.Value); 
		}

		/// <summary>
		/// Wraps a nested manager, whose host control (or bare panel) becomes one growable block in
		/// this layout.
		/// </summary>
		internal void Add(LayoutManager objChild, String strLabel, String strToolTip) 
		{ 
			if (objChild.m_objParent.IsDisposed || m_objPanel.IsDisposed)
			{
				Log.Fatal("adding disposed object");
				return;
			}
			
			// Adding a child whose host is already listed removes the old entry first, keeping the
			// child, so each control appears at most once.
			LayoutManager.LayoutElement objElement = GetElement(objChild.m_objParent);
			if (objElement!=null)
			{
				objElement.Remove(false);
				m_objElementList.Remove(objElement);
				objElement = null;
			}

			m_objElementList.Add(new LayoutManagerElement(this, objChild, strLabel, strToolTip));
		}

		internal void Add(Control objControl, String strLabel, bool bLeftLabel, String strToolTip) 
		{ 
			if (objControl.IsDisposed || m_objPanel.IsDisposed)
			{
				Log.Fatal("adding disposed object");
				return;
			}

			// Re-adding the same control replaces its entry; the old element is removed without
			// disposing the control, which the new entry takes over.
			LayoutManager.LayoutElement objElement = GetElement(objControl);
			if (objElement!=null)
			{
				objElement.Remove(false);
				m_objElementList.Remove(objElement);
				objElement = null;
			}

			// Check boxes carry their own text, so they get an element without a separate Label.
			if (objControl is CheckBox)
			{
				m_objElementList.Add(new LayoutCheckBox(this, (CheckBox) objControl, strLabel, bLeftLabel, strToolTip));
				return;
			}

			m_objElementList.Add(new LayoutElement(this, objControl, strLabel, bLeftLabel, strToolTip));
		}

		/// <summary>
		/// Drops the element for the control and disposes the control along with whatever label and
		/// tooltip the element made; unknown controls are ignored and no relayout happens.
		/// </summary>
		internal void Remove(Control objControl) 
		{ 
			LayoutManager.LayoutElement objElement = GetElement(objControl);
			if (objElement==null)
				return;

			objElement.Remove(true);
			m_objElementList.Remove(objElement);
		}
	
		/// <summary>
		/// Removes every element with its control disposed, then detaches the host from its own
		/// parent and disposes the host and the panel.
		/// </summary>
		internal void Unload()
		{
			while (m_objElementList.Count > 0) 
			{
				((LayoutManager.LayoutElement) m_objElementList[0]).Remove(true);
				m_objElementList.Remove(m_objElementList[0]);
			}

			if (m_objParent!=null)
			{
				if (m_objParent.Parent!=null)
				{
					// Before a TabPage host is removed it is moved within its TabControl: to the
					// selected index when it lies left of the selected page, or to just after it
					// when it lies further right. Example: pages A B C D, A hosting and C
					// selected, gives B C A D; D hosting and A selected gives A D B C.
					if ((m_objParent is TabPage) && (m_objParent.Parent is TabControl))
					{
						TabControl objControl = (TabControl) m_objParent.Parent;
						int iIndex1 = objControl.TabPages.IndexOf((TabPage) m_objParent);
						int iIndex2 = objControl.SelectedIndex;
						
						if (iIndex1 != iIndex2)
						{
							if (iIndex1 < iIndex2)
							{
								for (int i = iIndex1;i<iIndex2;i++)
								{
									objControl.TabPages[i] = objControl.TabPages[i+1];
								}
								
								objControl.TabPages[iIndex2] = (TabPage) m_objParent;
							}
							else if (iIndex1 > ++iIndex2)
							{
								for (int i = iIndex1;i>iIndex2;i--)
								{
									objControl.TabPages[i] = objControl.TabPages[i-1];
								}
								objControl.TabPages[iIndex2] = (TabPage) m_objParent;
							}
						}
					}

					m_objParent.Parent.Controls.Remove(m_objParent);
				}
				m_objParent.Controls.Remove(m_objPanel);
				m_objParent.Dispose();
			}
			m_objPanel.Dispose(); 
		}

		/// <summary>
		/// Layout runs only when the visibility state actually changes.
		/// </summary>
		internal void Hide(Control objControl) 
		{ 
			LayoutManager.LayoutElement objElement = GetElement(objControl);
			if (objElement==null)
				return;

			if (objElement.Visible)
			{
				objElement.Visible = false; 
				Layout();
			}
		}

		internal void Show(Control objControl) 
		{ 
			LayoutManager.LayoutElement objElement = GetElement(objControl);
			if (objElement==null)
				return;

			if(!objElement.Visible)
			{
				objElement.Visible = true; 
				Layout(); 
			}
		}

		/// <summary>
		/// Only relayouts, for callers that changed a managed control's size themselves; controls
		/// not in this layout are ignored.
		/// </summary>
		internal void Resize(Control objControl) 
		{
			LayoutManager.LayoutElement objElement = GetElement(objControl);
			if (objElement==null)
				return;

			Layout(); 
		}

		/// <summary>
		/// Linear search by reference; for nested managers the match is against the host control or
		/// the child's panel.
		/// </summary>
		protected LayoutElement GetElement(Control objControl) 
		{ 
			foreach (LayoutElement objElement in m_objElementList)
			{
				if (objElement.IsElement(objControl))
					return objElement;
			}
			return null;
		}

		/// <summary>
		/// Smallest width that fits without overlap. Example: widest left part 60 and widest right
		/// part 100 give 165; a host whose bounds are 10 wider than the panel's client area adds
		/// 10, and the two edges add 2, for 177. One wide element, such as a nested block, can
		/// raise the figure past the column sum.
		/// </summary>
		internal int Width 
		{ 
			get 
			{ 
				int iLeftMaxWidth = 0, iRightMaxWidth = 0, iTotalMaxWidth = 0;
				foreach (LayoutManager.LayoutElement objElement in m_objElementList)
				{
					iLeftMaxWidth = Math.Max(iLeftMaxWidth, objElement.LeftWidth);
					iRightMaxWidth = Math.Max(iRightMaxWidth, objElement.RightWidth);
					iTotalMaxWidth = Math.Max(iTotalMaxWidth, objElement.TotalWidth);
				}	

				iTotalMaxWidth = Math.Max(iTotalMaxWidth, iLeftMaxWidth + iRightMaxWidth + HorizonalSpacing);

				if (m_objParent == null)
					return iTotalMaxWidth + EdgeSpace + EdgeSpace;
				else 
					return iTotalMaxWidth 
						+ m_objParent.Bounds.Width - m_objPanel.ClientSize.Width 
						+ EdgeSpace + EdgeSpace;
			} 
		}

		/// <summary>
		/// Each element height already includes its trailing VerticalSpacing; with a host the last
		/// one is dropped and the host's border size added. Example: two 20-pixel controls sum to
		/// 50, giving 45 plus border plus 2.
		/// </summary>
		internal int Height 
		{ 
			get 
			{ 
				int iVerticalSum = 0;
				foreach (LayoutManager.LayoutElement objElement in m_objElementList)
					iVerticalSum += objElement.Height;

				if (m_objParent == null)
					return iVerticalSum + EdgeSpace + EdgeSpace;
				else 
					return iVerticalSum - VerticalSpacing 
						+ m_objParent.Bounds.Height - m_objPanel.ClientSize.Height 
						+ EdgeSpace + EdgeSpace; 
			} 
		}

		/// <summary>
		/// Positions every element; an empty list leaves the panel untouched, and hidden elements
		/// report zero sizes and so take no space.
		/// </summary>
		internal void  Layout()
		{
			if (m_objElementList.Count==0)
				return;
			
			//get total width
			int iLeftMaxWidth = 0, iRightMaxWidth = 0, iTotalMaxWidth;
			int iTotalHeight = 0;
			int iHorizonalCenter, iVerticalExtraSpace, iVerticalLocation = 0;

			int iCount = 0;

			foreach (LayoutManager.LayoutElement objElement in m_objElementList)
			{
				iLeftMaxWidth = Math.Max(iLeftMaxWidth, objElement.LeftWidth);
				iRightMaxWidth = Math.Max(iRightMaxWidth, objElement.RightWidth);
				iTotalHeight += objElement.Height;
				if (objElement.Growable)
					iCount++;
			}	

			iTotalHeight -= VerticalSpacing;
			iTotalMaxWidth = iLeftMaxWidth + iRightMaxWidth + HorizonalSpacing;

			// The boundary sits at the widest left part, shifted right by half of any surplus
			// width so the two columns are centered. Example: left 60, right 100, panel 265 wide:
			// total 165, surplus 100, boundary at 110, labels end at 110 and controls start at
			// 115.
			iHorizonalCenter = iLeftMaxWidth;
			if (m_objPanel.ClientSize.Width >= iTotalMaxWidth)
				iHorizonalCenter += (m_objPanel.ClientSize.Width-iTotalMaxWidth)/2;

			if (m_objPanel.ClientSize.Height >= iTotalHeight)
				iVerticalExtraSpace = m_objPanel.ClientSize.Height-iTotalHeight;
			else
				iVerticalExtraSpace = 0;

			// Without growable elements the rows start a third of the way down the spare height
			// (90 spare gives a top of 30); otherwise they start at 0 and each visible nested
			// block gets an equal share, the integer-division remainder going unused.
			if (iCount==0)
				iVerticalLocation = iVerticalExtraSpace / 3;
			else
				iVerticalExtraSpace /= iCount;
		
			// Children are moved while the panel is hidden and shown again once all are placed.
			m_objPanel.Visible = false;

			foreach (LayoutManager.LayoutElement objElement in m_objElementList)
				 iVerticalLocation += objElement.Locate(iHorizonalCenter, iVerticalLocation, iVerticalExtraSpace);

			m_objPanel.Visible = true;
		}

		/// <summary>
		/// Measures text in the control's font one size step larger (combo boxes excepted) and adds
		/// 5 pixels, giving label and check box widths some slack.
		/// </summary>
		internal static int StringWidth(Control objControl, String strText)
		{
			if (m_objGraphics == null)
				m_objGraphics = MainFrame.Instance.CreateGraphics();

			System.Drawing.Font objFont = objControl.Font; 
			
			if (! (objControl is ComboBox) )
				objFont = new Font(objControl.Font.FontFamily, objControl.Font.Size + 1.0f, objControl.Font.Style,
					objControl.Font.Unit, objControl.Font.GdiCharSet);

			return m_objGraphics.MeasureString(strText, objFont).ToSize().Width + 5;
		}

		/// <summary>
		/// Base element: a control plus its own Label on either side of the column boundary;
		/// subclasses use the empty constructor and fill the fields themselves.
		/// </summary>
		protected class LayoutElement 
		{
			protected LayoutManager m_objParent;

			protected Control       m_objControl;
			protected Label         m_objLabel;
			protected ToolTip       m_objTooltip;

			protected bool          m_bLeftLabel = true;
			protected bool          m_bVisible = true;

			protected LayoutElement() {}

			internal LayoutElement(LayoutManager objParent, 
				Control objControl, String strLabel, bool bLeftLabel, String strToolTip) 
			{ 
				m_objParent = objParent;
				m_objControl = objControl;
				// A Label is created even without text, so width math and Locate can always use
				// it.
				m_objLabel = new Label();
				
				m_bLeftLabel = bLeftLabel;
				
				if (strLabel != null)
				{
					m_objLabel.Name = strLabel;
					m_objLabel.Text = strLabel;
					m_objLabel.Width = StringWidth(m_objLabel,strLabel);
				}

				if (strToolTip != null)
				{
					m_objTooltip = new ToolTip();
					m_objTooltip.SetToolTip(m_objControl, strToolTip);
					m_objTooltip.SetToolTip(m_objLabel, strToolTip);
				}

				m_objLabel.TextAlign = m_bLeftLabel ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
				m_objLabel.Visible = m_objControl.Visible;
				m_objControl.Anchor = AnchorStyles.None;
				m_objControl.Dock = DockStyle.None;
				m_objControl.TabStop = true;

				m_objLabel.Anchor = AnchorStyles.None;
				m_objLabel.Dock = DockStyle.None;
				m_objLabel.TabStop = false;
				// The label is made at least as tall as the control so its middle alignment lines
				// up with the control.
				m_objLabel.Height = Math.Max(m_objLabel.Height, m_objControl.Height);

				// Panel child order follows the left-to-right order of label and control.
				if (m_bLeftLabel)
				{
					m_objParent.m_objPanel.Controls.Add(m_objLabel);
					m_objParent.m_objPanel.Controls.Add(m_objControl);
				}
				else
				{
					m_objParent.m_objPanel.Controls.Add(m_objControl);
					m_objParent.m_objPanel.Controls.Add(m_objLabel);
				}
			}

			/// <summary>
			/// Width this row would need on its own; Width compares it with the sum of the column
			/// maxima.
			/// </summary>
			internal virtual int TotalWidth
			{
				get 
				{
					if (!m_bVisible)
						return 0;
					return m_objLabel.Width + m_objControl.Width + HorizonalSpacing;
				} 
			}

			internal virtual int LeftWidth
			{
				get 
				{
					if (!m_bVisible)
						return 0;

					if (m_bLeftLabel)
						return m_objLabel.Width;
					else
						return m_objControl.Width;
				} 
			}

			internal virtual int RightWidth
			{
				get 
				{
					if (!m_bVisible)
						return 0;

					if (m_bLeftLabel)
						return m_objControl.Width;
					else
						return m_objLabel.Width;
				} 
			}

			/// <summary>
			/// Row height follows the control, not the label.
			/// </summary>
			internal virtual int Height
			{ 
				get 
				{
					if (!m_bVisible)
						return 0;
					return m_objControl.Height + VerticalSpacing;
				} 
			}

			/// <summary>
			/// Returns the vertical space used; fixed rows ignore iVerticalExtra. With a left label
			/// the label ends at the boundary and the control starts HorizonalSpacing after it;
			/// otherwise the control ends at the boundary and the label starts after it.
			/// </summary>
			internal virtual int Locate(int iHorizonalCenter, int iVerticalLocation, int iVerticalExtra) 
			{
				if (!m_bVisible)
					return 0;
				
				Point objLabelPosition = new Point(0, iVerticalLocation);
				Point objControlPosition = new Point(iHorizonalCenter + HorizonalSpacing, iVerticalLocation);

				if (m_bLeftLabel)
				{
					objLabelPosition.X = iHorizonalCenter - m_objLabel.Width; 
					m_objLabel.Location = objLabelPosition;
					m_objControl.Location = objControlPosition;
				}
				else
				{
					objLabelPosition.X = iHorizonalCenter - m_objControl.Width;
					m_objControl.Location = objLabelPosition;
					m_objLabel.Location = objControlPosition;
				}

				return m_objControl.Height + VerticalSpacing;
			}

			internal virtual bool IsElement(Control objControl) {return m_objControl == objControl;}
			internal virtual bool Visible {get {return m_bVisible;} 
				
				set
				{
					m_bVisible = value;
					m_objControl.Visible = value;

					if (m_objLabel != null)
						m_objLabel.Visible = value;
				}
			}

			/// <summary>
			/// Detaches label and control and disposes label and tooltip; the control survives
			/// unless bDisposeControl is set, which Add relies on when replacing an entry.
			/// </summary>
			internal virtual void Remove(bool bDisposeControl)		
			{ 
				if (m_objLabel != null)
					m_objParent.m_objPanel.Controls.Remove(m_objLabel);

				m_objParent.m_objPanel.Controls.Remove(m_objControl);
				if (m_objTooltip != null)
					m_objTooltip.Dispose();
				if (m_objLabel != null)
					m_objLabel.Dispose();
				if (bDisposeControl)
					m_objControl.Dispose();
			}

			internal virtual bool Growable {get {return false;}}
		}

		/// <summary>
		/// Check box row: the box's own Text serves as the label, so one control spans both
		/// columns.
		/// </summary>
		protected class LayoutCheckBox   : LayoutElement
		{	
			/// <summary>
			/// Fixed width given to the box part of the control in the column math.
			/// </summary>
			private static int CHECKBOXWIDTH = 14;
			private static int CHECKBOXHEIGHT = 16;

			internal LayoutCheckBox(LayoutManager objParent, 
				CheckBox objControl, String strLabel, bool bLeftLabel, String strToolTip) 
			{ 
				m_objParent = objParent;
				m_objControl = objControl;
				m_objLabel = null;
				
				m_bLeftLabel = bLeftLabel;
				
				// Box height plus one pixel on each side: 18.
				m_objControl.Height = CHECKBOXHEIGHT + EdgeSpace + EdgeSpace;

				if (strLabel != null)
				{
					m_objControl.Name = strLabel;
					m_objControl.Text = strLabel;
					// Example: text measuring 60 gives a width of 60 + 5 + 14 = 79.
					m_objControl.Width = StringWidth(objControl,strLabel) + HorizonalSpacing + CHECKBOXWIDTH;
				}
				else
					m_objControl.Width = m_objControl.Height;

				objControl.CheckAlign = bLeftLabel ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
				objControl.TextAlign = bLeftLabel ? ContentAlignment.MiddleLeft : ContentAlignment.MiddleRight;
				
				if (strToolTip != null)
				{
					m_objTooltip = new ToolTip();
					m_objTooltip.SetToolTip(m_objControl, strToolTip);
				}

				m_objControl.Anchor = AnchorStyles.None;
				m_objControl.Dock = DockStyle.None;
				m_objControl.TabStop = true;

				m_objParent.m_objPanel.Controls.Add(m_objControl);
			}

			internal override int TotalWidth 
			{ 
				get 
				{
					if (!m_bVisible)
						return 0;
					return m_objControl.Width; 
				} 
			}

			internal override int LeftWidth 
			{ 
				get 
				{	
					if (!m_bVisible)
						return 0;
										
					// With the label on the left, the text part ends at the boundary and the
					// right-aligned box fills the 19 pixels after it, so the box sits where other
					// controls start; with the label on the right, only the 14-pixel box lies left
					// of the boundary.
					if (m_bLeftLabel)
						return m_objControl.Width-CHECKBOXWIDTH-HorizonalSpacing;
					else
						return CHECKBOXWIDTH;
				} 
			}

			internal override int RightWidth 
			{ 
				get 
				{
					if (!m_bVisible)
						return 0;
					if (m_bLeftLabel)
						return CHECKBOXWIDTH;
					else
						return m_objControl.Width-CHECKBOXWIDTH-HorizonalSpacing;					
				} 
			}

			internal override int Height 
			{ 
				get 
				{
					if (!m_bVisible)
						return 0;

					return CHECKBOXHEIGHT + VerticalSpacing;
				} 
			}

			internal override int Locate(int iHorizonalCenter, int iVerticalLocation, int iVerticalExtra) 
			{
				if (!m_bVisible)
					return 0;

				// Raising the control by EdgeSpace centers its 18-pixel height on the 16-pixel row
				// that Height reports.
				m_objControl.Location = new Point(iHorizonalCenter-LeftWidth, iVerticalLocation-EdgeSpace);
				
				return CHECKBOXHEIGHT + VerticalSpacing;
			}

			internal override bool Visible {get {return m_bVisible;} 
				
				set
				{
					m_bVisible = value;
					m_objControl.Visible = value;
				}
			}

			internal override void Remove(bool bDisposeControl)		
			{ 
				m_objParent.m_objPanel.Controls.Remove(m_objControl);
				if (m_objTooltip != null)
					m_objTooltip.Dispose();
				if (bDisposeControl)
					m_objControl.Dispose();
			}
		}

		/// <summary>
		/// Nested manager as one row: its host spans the whole panel width and can take extra
		/// height.
		/// </summary>
		protected class LayoutManagerElement : LayoutElement
		{
			protected LayoutManager m_objChild;

			internal LayoutManagerElement(LayoutManager objParent, 
				LayoutManager objChild,
				String strLabel,
				String strToolTip) 
			{ 
				m_objParent = objParent;
				m_objChild = objChild;
				if ( objChild.m_objParent == null )
				{
					Log.Error("This message should never be read");
					m_objControl = objChild.m_objPanel;
				}
				else
				{
					m_objControl = objChild.m_objParent;
				}

				m_objControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				m_objControl.Dock = DockStyle.None;
				m_objControl.TabStop = false;

				if (strToolTip != null)
				{
					m_objTooltip = new ToolTip();
					m_objTooltip.SetToolTip(m_objControl, strToolTip);
					m_objTooltip.SetToolTip(m_objChild.m_objPanel, strToolTip);
				}

				if (strLabel != null)
				{
					m_objControl.Name = strLabel;
					m_objControl.Text = strLabel;
					// The label text goes to Name and Text of both host and child panel; no Label
					// control is made.
					m_objChild.m_objPanel.Name = strLabel;
					m_objChild.m_objPanel.Text = strLabel;
				}

				m_objParent.m_objPanel.Controls.Add(m_objControl);
			}

			/// <summary>
			/// Zero column widths keep a nested block from widening its siblings' label and control
			/// columns; its own width enters Width only through TotalWidth.
			/// </summary>
			internal override int LeftWidth { get {return 0;} }
			internal override int RightWidth { get {return 0;} }
			internal override int TotalWidth { get {if (!m_bVisible) return 0; return m_objChild.Width;} }
			internal override int Height { get {if (!m_bVisible) return 0; return m_objChild.Height + VerticalSpacing;} }
			internal override int Locate(int iHorizonalCenter, int iVerticalLocation, int iVerticalExtra) 
			{
				if (!m_bVisible)
					return 0;

				// Only a block at the very top keeps the top anchor, so a later resize stretches
				// it while blocks below keep their height and move with the bottom edge.
				if (iVerticalLocation == 0)
					m_objControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				else
					m_objControl.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

				// The child's natural height plus this block's share of spare space; the bounds
				// are inset by EdgeSpace on every side, and the child then lays itself out in its
				// new size.
				int iHeight = m_objChild.Height + iVerticalExtra;

				m_objControl.Bounds = new Rectangle(m_objParent.m_objPanel.Left + EdgeSpace, 
					m_objParent.m_objPanel.Top + iVerticalLocation + EdgeSpace, 
					m_objParent.m_objPanel.ClientSize.Width - EdgeSpace - EdgeSpace,
					iHeight - EdgeSpace - EdgeSpace);
				m_objChild.Layout();
				return iHeight + VerticalSpacing;
			}

			internal override void Remove(bool bDisposeControl)		
			{ 
				// The child is unloaded first, disposing its own elements and detaching its host,
				// before the host is removed here.
				if (bDisposeControl)
					m_objChild.Unload();
				if (m_objTooltip != null)
					m_objTooltip.Dispose();
				m_objParent.m_objPanel.Controls.Remove(m_objControl);
				if (bDisposeControl)
					m_objControl.Dispose();
			}
			
			/// <summary>
			/// Only visible nested blocks count when spare height is shared out.
			/// </summary>
			internal override bool Growable {get {return m_bVisible;}}
		}
	}
}
