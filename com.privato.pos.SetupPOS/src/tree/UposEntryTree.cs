/*
 * Shows the main frame's entries as a WinForms tree: folder nodes lead down to leaves, and a
 * leaf's text is the key passed to EntryManager.GetEntry. UpdateTree rebuilds the whole tree from
 * the sorted entries, and Insert places a single entry by comparing TreeComparator path prefixes.
 * Copy, Delete and PasteEntry act on the node recorded in m_objCurrentTreePath, which
 * TreeNodeSelected, Insert, SelectNode and SelectFirstLeaf keep in step with the view's selection.
 * Selection and focus handlers switch the main frame's copy, paste, delete and modify buttons on
 * and off. A drop in Connection view copies the target's port settings onto the dragged entry's
 * edit controls.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using com.privato.pos.SetupPOS.prop;
using com.privato.pos.SetupPOS.@dynamic;
using com.privato.pos.SetupPOS.@dynamic.ui;
using com.privato.pos.SetupPOS.util;

namespace com.privato.pos.SetupPOS.tree
{
	/// <summary>
	/// This class is a wrapper of the TreeView of the Tree Panel.
	/// </summary>
	internal class UposEntryTree
	{
        #region Constant Definition
        /// <summary>
        /// Height in pixels of the bands at the top and bottom of the client area where DragOver
        /// scrolls the view by one visible node.
        /// </summary>
        private const int SCROLL_AREA = 15;
        #endregion Constant Definition

		/// <summary>
		/// Constructor
		/// </summary>
		internal UposEntryTree(TreeView objTreeView)
		{
			m_objMainFrame = MainFrame.Instance;
			m_objImageHelper = ImageHelper.Instance;
			m_objEntryTree = objTreeView;
			// Handlers are attached once here. EntryModified is a static event, so changes to any
			// Entry reach this instance.
			m_objEntryTree.ItemDrag      += new ItemDragEventHandler(ItemDrag);
			m_objEntryTree.DragDrop      += new DragEventHandler(DragDrop);
			m_objEntryTree.DragEnter     += new DragEventHandler(DragEnter);
			m_objEntryTree.DragOver      += new DragEventHandler(DragOver);
			m_objEntryTree.AfterSelect   += new TreeViewEventHandler(TreeNodeSelected);
			m_objEntryTree.LostFocus     += new System.EventHandler(FocusLost);
			m_objEntryTree.GotFocus      += new System.EventHandler(FocusGained);
			m_objEntryTree.MouseDown     += new MouseEventHandler(MouseDownHandler);
			Entry.EntryModified	    += new Entry.EntryModifiedHandler(EntryModified);
		}


		/// <summary>
		/// Returns true when the tree node is selected.
		/// </summary>
		internal virtual bool LeafSelected
		{
			get
			{
				// A node counts as a leaf only when it has no direct children; with no selection
				// the result is false.
				bool bLetaf = false;
				TreeNode objNode = m_objEntryTree.SelectedNode;
				if(objNode != null && objNode.GetNodeCount(false) == 0)
				{
					bLetaf = true;
				}
				return bLetaf;
			}
		}

        /// <summary>
        /// Ends processing the edit and update the item's location
        /// </summary>
        internal virtual void UpdateEntryLocation()
        {
            try
            {
                // The old path is saved first because Insert overwrites m_objCurrentTreePath with
                // the new node's path. Insert returns null when every level of the entry's path
                // already exists, and then the old node is kept. Any exception is discarded, and
                // the tree is left as it is at that point.
                TreePath objOldPath = m_objCurrentTreePath;
                if(Insert(m_objMainFrame.LastSelectedEntry) != null)
                {
                    objOldPath.Remove(m_objEntryTree);
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Returns the closest leaf.
        /// </summary>
        internal virtual TreeNode ClosestLeaf
        {
            get
            {
                // Goes down through FirstNode from the selection until it reaches a leaf. With no
                // selection, it selects the tree's first leaf, which also resets
                // m_objCurrentTreePath. It returns null when the tree is empty.
                TreeNode objTreeItem = m_objEntryTree.SelectedNode;
                if(objTreeItem != null)
                {
                    while(objTreeItem.GetNodeCount(false) > 0)
                    {
                        objTreeItem = objTreeItem.FirstNode;
                    }
                }
                else
                {
                    this.SelectFirstLeaf();
                    objTreeItem = m_objEntryTree.SelectedNode;
                }
                return objTreeItem;
            }
        }

		/// <summary>
		///  Returns a copy of the selected entry
		/// </summary>
		internal virtual Entry Copy()
		{
			if(m_objCurrentTreePath == null)
			{
				throw new SetupPOSException("No Items selected");
			}
			// The clone is taken from the entry named by the current path's leaf, so the entry
			// held by the manager is not handed out.
			return m_objMainFrame.EntryManager.GetEntry(m_objCurrentTreePath.LeafName).Clone();
		}

		/// <summary>
		/// Deletes the selected tree item
		/// </summary>
		internal virtual bool Delete()
		{
			if(m_objCurrentTreePath != null)
			{
				try
				{
					// The entry and its service type are read before DeleteEntry, because its
					// properties are still needed for the journal cleanup below.
					Entry oldEntry = MainFrame.Instance.EntryManager.GetEntry(m_objCurrentTreePath.LeafName);

					String		strType = oldEntry["ServiceObject.Type"];

					MainFrame.Instance.EntryManager.DeleteEntry(m_objCurrentTreePath.LeafName);
					// If no node is selected, the entry has already been removed from the manager
					// but the method returns false.
					TreeNode objTreeNode = m_objEntryTree.SelectedNode;
					if(objTreeNode != null)
					{
						// The selection moves to a neighbouring leaf before the node is removed,
						// so it never rests on a removed node. When this was the only leaf, the
						// current path and the last selected entry are cleared instead.
						if(!IsLastLeaf())
						{
							m_objEntryTree.SelectedNode = SelectNext();
						}
						else
						{
							m_objCurrentTreePath = null;
							m_objMainFrame.LastSelectedEntry = null;
						}

						TreePath.Remove(m_objEntryTree, objTreeNode);

						// If this is ElectronicJournal, delete directory which has the EJ files optionaly
						if ( strType.Equals("ElectronicJournal") )
						{
							String	strSimpleName = oldEntry["ServiceObject.Name"];
							String	strLogicalName = oldEntry["LogicalName.Name"];

							String	strEjDir = oldEntry["EJDirectory"];
							DirectoryInfo	objEjDir = new DirectoryInfo(strEjDir);

							// The entry is already deleted, so a missing journal directory still
							// counts as success.
							if (!objEjDir.Exists)
								return true;

							// The file prefix joins the service name and the logical name. For
							// example, service "EJ1" and logical name "Main" give the patterns
							// "EJ1_Main*.ejl" and "EJ1_Main*.ejm".
							String	strFileName = oldEntry["ServiceObject.Name"] + "_" + oldEntry["LogicalName.Name"];

							bool		bFileExists = false;

							foreach (FileInfo f in objEjDir.GetFiles(strFileName + "*.ejl"))
							{
								bFileExists = true;
								break;
							}


							// .ejm files are searched only when no .ejl file matched; one match of
							// either kind is enough to ask the user.
							if (bFileExists == false)
							{
								foreach (FileInfo f in objEjDir.GetFiles(strFileName + "*.ejm"))
								{
									bFileExists = true;
									break;
								}
							}

							if (bFileExists)
							{
								String			strMessage = m_objLocalize.GetString("DoYouWantToDeleteEJFiles");
								String			strTitle   = m_objLocalize.GetString("title");
								MessageBoxButtons	cmd        = MessageBoxButtons.OKCancel;
								// Cancel is the default button, so pressing Enter keeps the files.
								DialogResult		dlgResult  = MessageBox.Show(strMessage, strTitle, cmd, MessageBoxIcon.Question,
									MessageBoxDefaultButton.Button2);

								if (dlgResult == DialogResult.OK)					
								{
									foreach (FileInfo f in objEjDir.GetFiles(strFileName + "*.ejl"))
									{
										f.Delete();
									}

									foreach (FileInfo f in objEjDir.GetFiles(strFileName + "*.ejm"))
									{
										f.Delete();
									}

									// The parameterless DirectoryInfo.Delete removes only an empty
									// directory. An IOException here reaches the general catch
									// below, which makes the method return false.
									objEjDir.Delete();								
								}
							}
						}



						return true;
					}
				}
				catch(SetupPOSException e)
				{
					// The exception is logged, and control falls through to the final return
					// false.
					Log.Warn(e.Message);
				}
				catch
				{
					return false;
				}
			}
			else
			{
				Log.Warn("No item selected to be deleted");
			}
			return false;
		}

		/// <summary>
		/// Returns true only if all the other entries are deleted.
		/// </summary>
		private bool IsLastLeaf()
		{
			// if objEntryTree has one item, that should be the one we are deleting
			if(m_objEntryTree.Nodes.Count > 1)
			{
				// A second root means some other leaf exists.
				return false;
			}

			bool bLast = true;
			TreeNode parentNode = m_objEntryTree.SelectedNode.Parent;
			// Walks up from the selected node; each ancestor must have exactly one child. For
			// example, in A→B→C with single children this returns true, but if B also held D it
			// returns false. The caller must make sure a node is selected.
			while(parentNode != null)
			{
				if(parentNode.Nodes.Count == 1)
				{
					parentNode = parentNode.Parent;
				}
				else
				{
					bLast = false;
					break;
				}
			}
			return bLast;
		}

		/// <summary>
		/// Selects the next leaf
		/// </summary>
		protected TreeNode SelectNext()
		{
			// Callers must make sure another leaf exists (Delete checks IsLastLeaf first).
			// Climbing past a lone root would leave the current node null.
			TreeNode objCurrentNode = m_objEntryTree.SelectedNode;
			bool bFound = false;
			while(!bFound)
			{
				TreeNode objParentNode = objCurrentNode.Parent;
				// The index is 1-based, so index < count means a next sibling exists.
				int iIndex = GetTreeNodeIndex(objCurrentNode);

				TreeNodeCollection objNodes = null;
				if(objParentNode == null)
				{
					objNodes = m_objEntryTree.Nodes;
				}
				else
				{
					objNodes = objParentNode.Nodes;
				}
				int iNodeCount = objNodes.Count;

				// Prefers the next sibling's first leaf. For the last of several siblings, it uses
				// the previous sibling's first leaf. For an only child, it climbs one level and
				// repeats. For example, with siblings [X, Y, Z] and Z selected, index 3 equals
				// count 3, so the result is Y's first leaf.
				if(iNodeCount > iIndex)
				{
					bFound = true;
					// Get the sibling
					objCurrentNode = GetNeighbour(objCurrentNode, true);
				}
				else if(iNodeCount == iIndex && iNodeCount != 1)
				{
					bFound = true;
					// Get the sibling
					objCurrentNode = GetNeighbour(objCurrentNode, false);
				}
				else
				{
					// Move up to the next level
					objCurrentNode = objParentNode;
				}
			}
			return objCurrentNode;
		}

		/// <summary>
		/// Returns the neighbour (parent or sibling) of the current node
		/// </summary>
		private TreeNode GetNeighbour(TreeNode objTreeNode, bool bNextNode)
		{
			if(bNextNode)
			{
				// The caller guarantees that the requested sibling exists; the loop below then
				// goes down to that sibling's first leaf, not its last.
				objTreeNode = objTreeNode.NextNode;
			}
			else
			{
				objTreeNode = objTreeNode.PrevNode;
			}
			// go to the first leaf
			while(objTreeNode.Nodes.Count != 0)
			{
				objTreeNode = objTreeNode.FirstNode;
			}
			return  objTreeNode;
		}

		/// <summary>
		/// Returns the index of the TreeNode in its sibling
		/// </summary>
		private int GetTreeNodeIndex(TreeNode objTreeNode)
		{
			// Returns a 1-based position among the node's siblings (the third sibling gives 3), or
			// -1 when the node is not found.
			int iIndex = 0;
			TreeNodeCollection objNodes = null;
			if(objTreeNode.Parent == null)
			{
				objNodes = m_objEntryTree.Nodes;
			}
			else
			{
				objNodes = objTreeNode.Parent.Nodes;
			}
			foreach(TreeNode objSiblingTreeNode in objNodes)
			{
				if(objSiblingTreeNode.Equals(objTreeNode))
				{
					return ++iIndex;
				}
				++iIndex;
			}
			return -1;
		}

		/// <summary>
		/// Release all the GDI resources. 
		/// </summary>
		internal virtual void ReleaseResources()
		{
			// Release objImage
			if(m_objImageHelper != null)
			{
				// The helper is released once and then set to null, so a second call does nothing.
				m_objImageHelper.Release();
				m_objImageHelper = null;
			}
		}

		/// <summary>
		/// Pastes the copied entry in the display area to the tree.
		/// </summary>
		/// <param name="objNewEntry">Pasting entry.</param>
		internal virtual bool PasteEntry(Entry objNewEntry)
		{
			if(objNewEntry == null)
			{
				// A null entry is a caller error, not a failed paste.
				throw new SetupPOSException("objNewEntry == null");
			}
			bool bSuccess = false;
			TreeNode objTreeItem = m_objEntryTree.SelectedNode;
			if(objTreeItem != null)
			{
				// The paste target is the first leaf under the selection, so pasting onto a folder
				// uses that folder's first leaf.
				while(objTreeItem.GetNodeCount(false) > 0)
				{
					objTreeItem = objTreeItem.FirstNode;
				}

				SetupPOSProps objSetupPOSProps = SetupPOSProps.Instance;
				try
				{
					// AddEntry registers the entry with the manager (and copies port settings in
					// Connection view); Insert then places and selects its node.
					bSuccess = AddEntry(objNewEntry, objTreeItem);
					if(bSuccess)
					{
						Insert(objNewEntry);
					}
				}
				catch(SetupPOSException objSetupPOSExecption)
				{
					Log.Error(objSetupPOSExecption);
				}
				finally
				{
					if(objSetupPOSProps != null)
					{
						objSetupPOSProps.Release();
					}
				}
			}
			else if(m_objEntryTree.GetNodeCount(false) == 0)
			{
				m_objMainFrame.EntryManager.AddEntry(objNewEntry);
				Insert(objNewEntry);
				bSuccess = true;
			}
			return bSuccess;
		}


		/// <summary>
		/// Adds an entry object to the Tree and Entry Manager.
		/// </summary>
		/// <param name="objNewEntry">Entry Object to be added. It must not be null</param>
		/// <param name="objTreeNode">The target tree item which is in the Target tree.</param>
		internal bool AddEntry(Entry objNewEntry, TreeNode objTreeNode)
		{
			if(objNewEntry == null)
			{
				throw new SetupPOSException("objEntry == null");
			}

			if(objTreeNode == null)
			{
				throw new SetupPOSException("objTargetTreeItem == null");
			}

			// Release the resource when finished.
			SetupPOSProps objSetupPOSProps = SetupPOSProps.Instance;
			try
			{
				// The target node's text is used as the key to look up the entry whose connection
				// settings may be copied.
				Entry objTargetEntry = m_objMainFrame.EntryManager.GetEntry(objTreeNode.Text);
				String strViewOption = objSetupPOSProps.GetString("View.Option");
				if(strViewOption.Equals("Connection"))
				{
					try
					{
						// The new entry is shown in the edit panel first, because
						// UpdateDroppedEntry writes through the edit controls it finds in
						// EditIDManager. Failures there are logged only, and the entry is still
						// added.
						m_objMainFrame.Display(objNewEntry, false);
						UpdateDroppedEntry(objNewEntry, objTargetEntry);
					}
					catch(SetupPOSException objSetupPOSException)
					{
						Log.Debug(objSetupPOSException);
					}
				}
				m_objMainFrame.EntryManager.AddEntry(objNewEntry);
			}
			finally
			{
				objSetupPOSProps.Release();
			}
			// The result is true whenever the method returns normally; failures surface as
			// exceptions.
			return true;
		}

		/// <summary>
		/// Updates the dropped entry. Done after dragging and dropping
		/// only when the option is Connection.
		/// </summary>
		/// <param name="objEntryDragged">The entry which is dragged. The connection
		/// does not have to be copied from the objEntryTarget.</param>
		/// <param name="objEntryTarget">The entry which is the drop target.
		/// The connection is copied from this object to objEntryDragged.</param>
		internal void UpdateDroppedEntry(Entry objEntryDragged, Entry objEntryTarget)
		{
			if(objEntryDragged == null)
			{
				Log.Warn("UpdateDroppedEntry objEntryDragged == null");
				return;
			}
			if(objEntryTarget == null)
			{
				Log.Warn("UpdateDroppedEntry objEntryTarget == null");
				return;
			}

			IDManager	objIDManger = m_objMainFrame.EditIDManager;

			// Only these port and printer properties are copied from the target.
			String[] astrProperties = {"PortInterfaceName", "PortNameType", "PortName", "PhysicalPrinterName"};

			// Update when the value is different
			try
			{
				foreach(String strPropertyName in astrProperties)
				{
					// Only properties that differ are touched. For each one, every modifiable
					// control bound to that property name gets the target's value: choice controls
					// through Select, and string, byte and integer controls through Set.
					if(objEntryTarget[strPropertyName] != objEntryDragged[strPropertyName])
					{
						foreach(UIObject objUIObject in objIDManger.GetObjectsFromXMLItem(strPropertyName))
						{
							if(objUIObject.Modifiable)
							{
								if(objUIObject is UIChoice)
								{
									objUIObject.Select(objEntryTarget[strPropertyName]);
								}
								else if(objUIObject is UIString || objUIObject is UIByte || objUIObject is UIInteger)
								{
									objUIObject.Set(objEntryTarget[strPropertyName]);
								}
							}
						}
					}
				}
			}
			catch
			{
				;
			}
		}

		/// <summary>
		/// Recursively check if all the tree items are collapsed or expanded
		/// </summary>
		internal virtual void SetAutoExpand(bool bAutoExpand, TreeNodeCollection objNodes)
		{
			if(objNodes == null)
			{
				throw new SetupPOSException("aobjTreeItem == null");
			}
			// The collection and each item are checked before anything is expanded or collapsed.
			for(int i = 0; i < objNodes.Count; i++)
			{
				if(objNodes[i] == null)
				{
					throw new SetupPOSException("aobjTreeItem[" + i + "] == null");
				}
			}

			if(bAutoExpand)
			{
				// Expands every node at every depth by recursing into each child collection.
				for(int i = 0; i < objNodes.Count; i++)
				{
					objNodes[i].Expand();
					SetAutoExpand(bAutoExpand, objNodes[i].Nodes);
				}
			}
			else
			{
				// Collapse everything then expand the current node and above

				if(m_objEntryTree.Nodes.Count > 0 && m_objCurrentTreePath != null)
				{
					TreeNode objNode = m_objEntryTree.SelectedNode;
					objNode.Collapse();
					TreeNode objNext = objNode.Parent;

					// At each ancestor, every child except the one on the path to the selection is
					// collapsed; then the walk moves up. Ancestors on the path keep their current
					// state.
					while(objNext != null)
					{
						TreeNodeCollection objNexts = objNext.Nodes;
						for(int i = 0; i < objNexts.Count; i++)
						{
							if(objNode.Equals(objNexts[i]))
							{
								objNode = objNext;
								objNext = objNext.Parent;
							}
							else
							{
								objNexts[i].Collapse();
							}
						}
					}
					// Finally, root nodes other than the selection's top ancestor are collapsed.
					TreeNodeCollection objRootNodes = m_objEntryTree.Nodes;
					int iCount = objRootNodes.Count;
					for(int i = 0; i < iCount; i++)
					{
						if(!objRootNodes[i].Equals(objNode))
						{
							objRootNodes[i].Collapse();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the index of the image in the image list according to the
		/// service class.
		/// </summary>
		private int GetImageIndex(String strImageName)
		{
			// These indices must line up with the order of images in the TreeView's ImageList.
			// Unknown names give -1, the TreeNode default index.
			switch(strImageName)
			{
				case "pos.png":					return 0;
				case "ldn.png":					return 1;
				case "None.png":					return 2;
				case "PosPrinter.png":			return 3;
				case "LineDisplay.png":			return 4;
				case "Micr.png":				return 5;
				case "CheckScanner.png":        return 6;
				case "CashDrawer.png":          return 7;
				case "Scanner.png":				return 8;
				case "port.png":					return 9;
				case "Serial.png":				return 10;
				case "Parallel.png":			return 11;
				case "USB.png":					return 12;
				case "WiredNetwork.png":		return 13;
				case "WirelessNetwork.png":		return 14;
				case "Keyboard.png":			return 15;
				case "BumpBar.png":				return 16;
				case "CashChanger.png" :		return 17;
				case "POSKeyboard.png" :		return 18;
				case "CoinDispenser.png" :		return 19;
				case "FiscalPrinter.png" :		return 20;
				case "HardTotals.png" :			return 21;
				case "Keylock.png" :			return 22;
				case "Msr.png" :				return 23;
				case "PinPad.png" :				return 24;
				case "RemoteOrderDisplay.png" : return 25;
				case "Scale.png" :				return 26;
				case "SignatureCapture.png" :	return 27;
				case "ToneIndicator.png" :		return 28;
				case "Cat.png" :				return 29;
				case "ElectronicJournal.png" :	return 30;
				default:						return -1;
			}
		}

		/// <summary>
		/// Inserts a new item to the correct position.
		/// </summary>
		internal virtual TreeNode Insert(Entry objNewEntry)
		{
			TreeComparator objComparator = TreeComparator.Comparator;
			// The entry's path has one level per tree depth; level i is compared through the
			// prefix SubNode(path, i + 1).
			TreePath objInsertingTreePath = objComparator.GetLeaf(objNewEntry);

			TreeNodeCollection objTreeNodeCollection = m_objEntryTree.Nodes;
			TreeNode objStoredNode = null;
			TreeNode objNode = null;
			// In an empty tree a chain is created with one new node per level, each the child of
			// the one before. Image lookup errors are logged without stopping the chain.
			if(objTreeNodeCollection.Count == 0)
			{
				for(int i = 0; i < objInsertingTreePath.Size; i++)
				{
					objNode = new TreeNode();
					objTreeNodeCollection.Add(objNode);
					objStoredNode = objNode;
					objTreeNodeCollection = objStoredNode.Nodes;

					objNode.Text = objInsertingTreePath.GetDisplayName(i);
					try
					{
						objNode.ImageIndex = GetImageIndex(objInsertingTreePath.GetImageName(i));
						objNode.SelectedImageIndex = objNode.ImageIndex;
					}
					catch(SetupPOSException objSetupExcption)
					{
						Log.Error(objSetupExcption);
					}
				}
			}
			else
			{
				for(int i = 0; i < objInsertingTreePath.Size; i++)
				{
					bool bInsert = false;
					int iOffset = 0;
					int iSize = objTreeNodeCollection.Count;
					IEnumerator objTreeNodes = objTreeNodeCollection.GetEnumerator();

					// Siblings are assumed to be in comparator order. A match moves down into that
					// sibling, a smaller sibling moves the offset forward, and a larger one marks
					// the insert position. For example, inserting "B" among ["A", "C"] gives
					// offset 1 and then an insert before "C".
					while(objTreeNodes.MoveNext())
					{
						TreePath objInsertedTreePath = new TreePath((TreeNode)objTreeNodes.Current);
						TreePath objCompareTreePath = TreePath.SubNode(objInsertingTreePath, i + 1);
						int iCompareResult = objComparator.Compare(objCompareTreePath, objInsertedTreePath);
						if(0 == iCompareResult)
						{
							objStoredNode = (TreeNode)objTreeNodes.Current;
							objTreeNodeCollection = objStoredNode.Nodes;
							bInsert = false;
							break;
						}
						else if(0 < iCompareResult)
						{
							iOffset++;
						}
						else
						{
							bInsert = true;
							break;
						}
					}

					// Once a level is created, its child collection is empty, so offset equals
					// size (0) at every deeper level and the rest of the path is created too.
					if(bInsert || iOffset == iSize)
					{
						objNode = new TreeNode();
						objTreeNodeCollection.Insert(iOffset, objNode);
						objNode.Text = objInsertingTreePath.GetDisplayName(i);

						objStoredNode = objNode;
						objTreeNodeCollection = objStoredNode.Nodes;

						objNode.ImageIndex = GetImageIndex(objInsertingTreePath.GetImageName(i));
						objNode.SelectedImageIndex = objNode.ImageIndex;
					}
				}
			}

			// objNode is set only when some level was created; it then holds the new leaf, which
			// is selected (raising AfterSelect) and recorded as the current path.
			if(objNode != null)
			{
				m_objEntryTree.SelectedNode = objNode;
				m_objCurrentTreePath = new TreePath(objNode);
			}
			return objNode;
		}

		/// <summary>
		/// Adds a folder to the tree
		/// </summary>
		internal virtual void AddTreeNode(Entry objEntry)
		{
			TreeComparator objComparator = TreeComparator.Comparator;
			// Unlike Insert, this matches levels by display text and always appends, so nodes come
			// out in order only if the entries arrive sorted, as UpdateTree ensures.
			TreePath objAddingTreePath = objComparator.GetLeaf(objEntry);
			TreeNodeCollection objTreeNodeCollection = m_objEntryTree.Nodes;

			TreeNode objStoredNode = null;
			for(int i = 0; i < objAddingTreePath.Size; i++)
			{
				String text = objAddingTreePath.GetDisplayName(i);

				int iIndex = 0;
				int iSize = objTreeNodeCollection.Count;
				IEnumerator objTreeNodes = objTreeNodeCollection.GetEnumerator();

				while(objTreeNodes.MoveNext())
				{
					if(((TreeNode)objTreeNodes.Current).Text.Equals(text))
					{
						objStoredNode = (TreeNode)objTreeNodes.Current;
						objTreeNodeCollection = objStoredNode.Nodes;
						break;
					}
					else
					{
						iIndex++;
					}
				}

				// No sibling had the same text, so a new node is appended at this level and the
				// walk continues inside it.
				if(iIndex == iSize)
				{
					TreeNode objTreeNode = null;
					objTreeNode = new TreeNode();
					objTreeNodeCollection.Add(objTreeNode);

					objStoredNode = objTreeNode;
					objTreeNodeCollection = objStoredNode.Nodes;
					objTreeNode.Text = text;

					objTreeNode.ImageIndex = GetImageIndex(objAddingTreePath.GetImageName(i));
					objTreeNode.SelectedImageIndex = objTreeNode.ImageIndex;
				}
			}
		}

		/// <summary>
		/// Updates the Tree with latest data in the EntryManager.
		/// </summary>
		internal virtual void UpdateTree()
		{
			// remove all the entries
			m_objEntryTree.AfterSelect -= new TreeViewEventHandler(TreeNodeSelected);
			// AfterSelect is detached during Clear so that TreeNodeSelected does not run on the
			// selection changes the clear causes.
			m_objEntryTree.Nodes.Clear();
			// Mono keeps a removed node selected after Clear.
			m_objEntryTree.SelectedNode = null;
			m_objEntryTree.AfterSelect += new TreeViewEventHandler(TreeNodeSelected);

			// Retrieve the entries
			SetupPOSProps objSetupPopProps = SetupPOSProps.Instance;

			// Drag and drop is enabled only in Connection view.
			m_objEntryTree.AllowDrop = objSetupPopProps.GetString("View.Option") == "Connection";

			Entry[] entries = m_objMainFrame.EntryManager.GetEntries();
			// With no entries the tree stays empty, and m_objCurrentTreePath is left unchanged.
			if(entries.Length == 0)
			{
				objSetupPopProps.Release();
				return;
			}

			// sort it. All the entries are alphabetically sorted.
			TreeComparator objComparator = TreeComparator.Comparator;
			System.Array.Sort(entries, objComparator);

			// Create Entry objects
			foreach(Entry entry in entries)
			{
				AddTreeNode(entry);
			}

			m_objMainFrame.Tree = m_objEntryTree;
			// The last selected entry's node is selected again if it still exists; otherwise the
			// first leaf is selected. AfterSelect is attached again by now, so TreeNodeSelected
			// runs for this selection.
			SelectNode(m_objMainFrame.LastSelectedEntry);
			if(m_objEntryTree.SelectedNode == null)
			{
				SelectFirstLeaf();
			}
			SetAutoExpand(objSetupPopProps.GetBoolean("View.AutoExpand"), m_objEntryTree.Nodes);

			objSetupPopProps.Release();
		}

		/// <summary>
		/// Select the node for the specified Entry object.
		/// </summary>
		private void SelectNode(Entry objEntry)
		{
			if(objEntry == null)
			{
				return;
			}

			TreeComparator objComparator = TreeComparator.Comparator;
			// The current path is updated before the search, so it holds the entry's path even if
			// no node is found.
			m_objCurrentTreePath = objComparator.GetLeaf(objEntry);
			if(m_objCurrentTreePath.Size == 0)
			{
				m_objCurrentTreePath = null;
				m_objEntryTree.SelectedNode = null;
				return;
			}

			TreeNodeCollection objTreeNodeCollection = m_objEntryTree.Nodes;
			TreeNode objStoredNode = null;
			bool bFound = false;

			// Levels are matched with the same prefix comparison as Insert. The selection changes
			// only when the last level matched.
			for(int i = 0; i < m_objCurrentTreePath.Size; i++)
			{
				bFound = false;
				IEnumerator objTreeNodes = objTreeNodeCollection.GetEnumerator();

				while(objTreeNodes.MoveNext())
				{
					TreePath objCompareTreePath = new TreePath((TreeNode)objTreeNodes.Current);
					TreePath objTreePath        = TreePath.SubNode(m_objCurrentTreePath, i + 1);
					int      iResult            = objComparator.Compare(objTreePath, objCompareTreePath);

					if(0 == iResult)
					{
						objStoredNode = (TreeNode)objTreeNodes.Current;
						objTreeNodeCollection = objStoredNode.Nodes;
						bFound = true;
						break;
					}
				}
			}
			if(bFound)
			{
				m_objEntryTree.SelectedNode = objStoredNode;
			}
		}

		/// <summary>
		/// Select the first node
		/// </summary>
		internal void SelectFirstLeaf()
		{
			if(m_objEntryTree.Nodes.Count > 0)
			{
				// Goes down from the first root through first children; an empty tree clears both
				// the selection and the current path.
				TreeNode objTreeNode = m_objEntryTree.Nodes[0];

				while(objTreeNode.GetNodeCount(false) > 0)
				{
					objTreeNode = objTreeNode.FirstNode;
				}
				m_objEntryTree.SelectedNode = objTreeNode;
				m_objCurrentTreePath = new TreePath(objTreeNode);
			}
			else
			{
				m_objCurrentTreePath = null;
				m_objEntryTree.SelectedNode = null;
			}
		}

		/// <summary>
		/// This method is called when one of the Entries is modified.
		/// </summary>
		internal void EntryModified(System.Object objSender, String strProperty)
		{
			Entry objEntry = objSender as Entry;
			if(objEntry == null)
			{
				Log.Warn("The object throwing EntryModifed event is not an Entry.");
				return;
			}
			// Unmanaged entries are ignored; only managed ones mark the frame as modified or move
			// nodes.
			if(!objEntry.IsManaged)
			{
				Log.Ignore("Unmanaged Entry. Ignore the event.");
				return;
			}

			m_objMainFrame.EntryModified();

			// A change to the logical name always moves the node. The port properties move it only
			// when View.Option is Connection.
			if("LogicalName.Name" == strProperty)
			{
				UpdateEntryLocation();
			}
			else if("PortInterfaceName" == strProperty
				|| "PortName" == strProperty
				|| "PortNameType" == strProperty)
			{
				SetupPOSProps objSetupPOSProps = SetupPOSProps.Instance;
				try
				{
					if("Connection".Equals(objSetupPOSProps.GetString("View.Option")))
					{
						UpdateEntryLocation();
					}
				}
				catch(SetupPOSException objManagerException)
				{
					Log.Error(objManagerException);
				}
				finally
				{
					objSetupPOSProps.Release();
				}
			}
		}

		/// <summary>
		/// This method is called when the tree loses the focus.
		/// </summary>
		private void FocusLost(object objSender, System.EventArgs objEventArgs)
		{
			// While the tree is unfocused, copy, paste and delete are disabled.
			m_objMainFrame.EnableCopy(false);
			m_objMainFrame.EnablePaste(false);
			m_objMainFrame.EnableDelete(false);
		}

		/// <summary>
		/// This method is called when the tree gains the focus.
		/// </summary>
		private void FocusGained(object objSender, System.EventArgs objEventArgs)
		{
			if(m_objEntryTree.SelectedNode != null
				&& m_objEntryTree.SelectedNode.Nodes.Count == 0)
			{
				// Buttons are enabled only for a leaf selection, while paste is enabled whenever
				// the tree gains focus.
				m_objMainFrame.EnableButtons(true);
			}
			m_objMainFrame.EnablePaste(true);
		}

		/// <summary>
		/// This method is called when a mouse button is pressed on the tree.
		/// </summary>
		private void MouseDownHandler(object objSender, MouseEventArgs objEventArgs)
		{
			// Any mouse button, including the right one, selects the node under the pointer.
			TreeNode objItem = (TreeNode)((TreeView)objSender).GetNodeAt(new Point(objEventArgs.X, objEventArgs.Y));
			if(objItem != null)
			{
				m_objEntryTree.SelectedNode = objItem;
			}
		}

		/// <summary>
		/// Called when the tree item is selected.
		/// </summary>
		internal virtual void TreeNodeSelected(Object objSender, TreeViewEventArgs objEventArgs)
		{
			TreeNode objTreeItem = objEventArgs.Node;	
			Entry[] entries = m_objMainFrame.EntryManager.GetEntries();

			// With no entries nothing is displayed or enabled; the props instance is taken only to
			// be released.
			if(entries.Length == 0)
			{
				SetupPOSProps objSetupPOSProps = SetupPOSProps.Instance;
				objSetupPOSProps.Release();					
				return;
			}
			if(objTreeItem == null)
			{
				Log.Warn("objTreeItem is null");
				return;
			}

			// Selecting a folder clears the edit panel and the last selected entry and disables
			// the buttons. The current path then points at the folder.
			if(objTreeItem.GetNodeCount(false) > 0)
			{
				// Non leaf node selected
				m_objMainFrame.ResetEditPanel();
				m_objCurrentTreePath = new TreePath(objTreeItem);
				m_objMainFrame.LastSelectedEntry = null;
				m_objMainFrame.NonLeafEntrySelected();
				m_objMainFrame.EnableButtons(false);
				return;
			}
			if(m_objCurrentTreePath == null)
			{
				m_objMainFrame.Display(null, false);
				m_objCurrentTreePath = new TreePath(objTreeItem);
			}
			else
			{
				String strOldLDN = m_objCurrentTreePath.LeafName;
				// The display is reset only when the selection moves to a different leaf or no
				// entry is shown. Selecting the same leaf again keeps the panel as it is.
				if(m_objMainFrame.LastSelectedEntry == null || strOldLDN != objTreeItem.Text)
				{
					try
					{
						m_objMainFrame.Display(null, false);
						m_objCurrentTreePath = new TreePath(objTreeItem);
					}
					catch(SetupPOSException objSetupExcetion)
					{
						Log.Error(objSetupExcetion);
					}
				}
			}

			Entry objEntry = m_objMainFrame.EntryManager.GetEntry(objTreeItem.Text);
			// For supported devices every button follows focus. Unsupported ones never allow copy,
			// always allow modify, and allow delete only while the tree has focus.
			if(objEntry.IsSupportedDevice)
			{
				if(m_objEntryTree.Focused)
				{
					m_objMainFrame.EnableButtons(true);
				}
				else
				{
					m_objMainFrame.EnableCopy(false);
					m_objMainFrame.EnableDelete(false);
					m_objMainFrame.EnablePaste(false);
				}
			}
			else
			{
				m_objMainFrame.EnableCopy(false);
				m_objMainFrame.EnableModify(true);
				if(m_objEntryTree.Focused)
				{
					m_objMainFrame.EnableDelete(true);
				}
				else
				{
					m_objMainFrame.EnableDelete(false);
				}
			}
		}

		/// <summary>
		/// Returns the current entry's
		/// <code>TreePath</code> object
		/// </summary>
		internal TreePath CurrentTreePath
		{
			// Setting this changes which node Copy and Delete act on.
			get { return m_objCurrentTreePath; }
			set { m_objCurrentTreePath = value; }
		}
		//--------------------------------------------------------------------------
		//     Drag Drop events
		//--------------------------------------------------------------------------
		/// <summary>
		/// Begin dragging an entry. It supports Move only.
		/// </summary>
		private void ItemDrag(object objSender, ItemDragEventArgs objEventArgs)
		{
			// The TreeNode itself is the drag data, and DragDrop reads it back by its type's full
			// name.
			m_objEntryTree.DoDragDrop(objEventArgs.Item, DragDropEffects.Move);
		}
		/// <summary>
		/// Dragging is over this target.
		/// </summary>
		private void DragEnter(object objSender, DragEventArgs objEventArgs)
		{
			// DragEventArgs coordinates are screen coordinates, so they are converted before the
			// hit test.
			Point objPoint = ((TreeView)objSender).PointToClient(new Point(objEventArgs.X, objEventArgs.Y));
			TreeNode objNode = ((TreeView)objSender).GetNodeAt(objPoint);

			// On folders or empty space the effect is not set to Move, so those spots do not
			// accept the drag.
			if(objNode == null || objNode.GetNodeCount(false) > 0)
			{
				return;
			}

			// The static flag makes only the first leaf entered during a drag become selected;
			// DragDrop clears it.
			if(!m_bDragging)
			{
				m_bDragging = true;
				m_objEntryTree.SelectedNode = objNode;
			}
			objEventArgs.Effect = DragDropEffects.Move;
		}
		/// <summary>
		/// Dragging over the target.
		/// </summary>
		private void DragOver(object objSender, DragEventArgs objEventArgs)
		{
			Point objPoint = ((TreeView)objSender).PointToClient(new Point(objEventArgs.X, objEventArgs.Y));
			TreeNode objNode = ((TreeView)objSender).GetNodeAt(objPoint);

			if(objNode == null)
			{
				return;
			}
			// The node under the pointer is expanded so that folders open while dragging over
			// them.
			objNode.Expand();

			// Near the edges the view scrolls by one visible node. For example, with a client
			// height of 300, any Y above 285 reveals the next node.
			if(objPoint.Y < SCROLL_AREA)
			{
				if(objNode.PrevVisibleNode != null)
				{
					objNode = objNode.PrevVisibleNode;
					objNode.EnsureVisible();
				}
			}
			else
			{
				if(objPoint.Y > m_objEntryTree.ClientSize.Height - SCROLL_AREA)
				{
					if(objNode.NextVisibleNode != null)
					{
						objNode = objNode.NextVisibleNode;
						objNode.EnsureVisible();
					}
				}
			}
		}
		/// <summary>
		/// Dropped on the target.
		/// </summary>
		private void DragDrop(object objSender, DragEventArgs objEventArgs)
		{
			TreeNode objDroppedNode = null;
			if(objEventArgs.Data.GetDataPresent("System.Windows.Forms.TreeNode", false))
			{
				Point objPoint = ((TreeView)objSender).PointToClient(new Point(objEventArgs.X, objEventArgs.Y));
				TreeNode objTargetNode = ((TreeView)objSender).GetNodeAt(objPoint);

				if(objTargetNode == null)
				{
					objEventArgs.Effect = DragDropEffects.None;
					return;
				}

				objDroppedNode = (TreeNode)objEventArgs.Data.GetData("System.Windows.Forms.TreeNode");
				Entry      objDraggedEntry = m_objMainFrame.EntryManager.GetEntry(objDroppedNode.Text);
				if(objDraggedEntry == null)
				{
					Log.Error("Entry not found with LDN of " + objDroppedNode.Text);
					return;
				}

				// Goes down to the target's first leaf, keeping the folder directly above it.
				// Dropping a leaf on a sibling leaf leaves the folder as the shared parent, and
				// the drop is ignored.
				TreeNode objFolderNode = objTargetNode.Parent;

				while(objTargetNode.GetNodeCount(false) > 0)
				{
					objFolderNode = objTargetNode;
					objTargetNode = objTargetNode.FirstNode;
				}

				// if the first folder of the two are the same, the two entries are under 
				// the same series.
				if(objFolderNode == objDroppedNode.Parent)
				{
					objEventArgs.Effect = DragDropEffects.None;
					return;
				}

				Entry objTargetEntry = m_objMainFrame.EntryManager.GetEntry(objTargetNode.Text);
				if(objTargetEntry == null)
				{
					Log.Error("Entry not found with LDN of " + objTargetNode.Text);
					return;
				}
				// The node is not moved here. Only the dragged entry's port settings are copied
				// from the target, and Effect is set to None.
				UpdateDroppedEntry(objDraggedEntry, objTargetEntry);
				objEventArgs.Effect = DragDropEffects.None;
			}
			m_bDragging = false;
		}

		private MainFrame		m_objMainFrame;
		private ImageHelper		m_objImageHelper;
		private TreeView		m_objEntryTree;
		/// <summary>
		/// The path of the node that edit operations act on; after a folder is selected it points
		/// at that folder.
		/// </summary>
		private TreePath		m_objCurrentTreePath;
		/// <summary>
		/// Static, so the drag state is shared by all instances.
		/// </summary>
		private static bool		m_bDragging;
		/// <summary>
		/// Supplies the texts for the journal file deletion prompt in Delete.
		/// </summary>
		private Localize		m_objLocalize = Localize.Instance;

	}	// End of class UposEntryTree
}
