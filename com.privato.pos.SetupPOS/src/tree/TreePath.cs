/*
 * Holds a path of nodes, each a display name with an optional image name, ordered from root to
 * leaf. A path is built by AddNode or from a TreeView node by walking up its parents, and SubNode
 * copies a leading part of it. Remove finds the path in a TreeView by matching the text at each
 * level, then deletes the leaf and each ancestor left without children.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace com.privato.pos.SetupPOS.tree
{
	/// <summary>
	/// path of tree nodes
	/// </summary>
	internal class TreePath
	{
		internal virtual String LeafName
		{
			get 
			{
				// An empty path fails here, since index -1 is out of range.
				object objLastNode = (object) m_objNodes[Size - 1];
				if (objLastNode is Node)
				{
					return ((Node) objLastNode).DisplayName;
				}
				throw new InvalidCastException("Invalid type");
			}
		}

		private ArrayList m_objNodes = new ArrayList();

		internal TreePath()
		{
		}

		internal TreePath(TreeNode objTreeNode) 
		{
			while (objTreeNode != null)
			{
				// Inserting at the front while climbing puts the root first; image names stay
				// null.
				m_objNodes.Insert(0, new Node(objTreeNode.Text));
				objTreeNode = objTreeNode.Parent;
			}
		}

		internal virtual void AddNode(String strDisplayName, String strImageName)
		{
			m_objNodes.Add(new Node(strDisplayName, strImageName));
		}

		internal virtual void AddNode(String strDisplayName)
		{
			m_objNodes.Add(new Node(strDisplayName));
		}

		internal virtual String GetDisplayName(int iIndex) 
		{
			return ((Node) m_objNodes[iIndex]).DisplayName;
		}

		internal virtual String GetImageName(int iIndex) 
		{
			return ((Node) m_objNodes[iIndex]).ImageName;
		}
	
		internal static TreePath SubNode(TreePath objTreePath, int iLength) 
		{
			TreePath objTreePathSub = new TreePath();
			// Copies the first iLength nodes; an iLength larger than Size throws.
			for (int iIndex = 0; iIndex < iLength; iIndex++) 
			{
				Node objNode = (Node) objTreePath.m_objNodes[iIndex];
				objTreePathSub.AddNode(objNode.DisplayName, objNode.ImageName);
			}
			return objTreePathSub;
		}
  
		internal virtual int Size
		{
			get 
			{
				return m_objNodes.Count;
			}
		}

		internal static void Remove(TreeView objTree, TreeNode objTreeNode)
		{
			new TreePath(objTreeNode).Remove(objTree);
		}

		internal virtual void Remove(TreeView objTree) 
		{
			IEnumerator objEnumerator = objTree.Nodes.GetEnumerator();
			bool bMatch = false;
			TreeNode objTreeNode = null;
			// Each level searches only the children of the previous match and takes the first node
			// with equal text. Once a level finds no match its enumerator is spent, so later
			// levels cannot match and bMatch ends false.
			for (int iIndex = 0; iIndex < m_objNodes.Count; iIndex++) 
			{
				bMatch = false;
				while(objEnumerator.MoveNext())
				{
					TreeNode objTempNode = (TreeNode) objEnumerator.Current;
					if (objTempNode.Text.Equals(GetDisplayName(iIndex)))
					{
						objTreeNode = objTempNode;
						objEnumerator = objTreeNode.Nodes.GetEnumerator();
						bMatch = true;
						break;
					}
				}
			}

			if (bMatch)
			{
				// The found node is removed only if it has no children; each parent then left
				// empty is removed too, until a node still has children or the top is passed.
				while (objTreeNode != null && objTreeNode.GetNodeCount(false) == 0)
				{
					TreeNode objTreeNodeParent = objTreeNode.Parent;
					objTreeNode.Remove();
					objTreeNode = objTreeNodeParent;
				}
			}
		}
		

		private class Node
		{
			internal virtual String DisplayName
			{
				get 
				{
					return m_strDisplayName;
				}
			}

			internal virtual String ImageName
			{
				get 
				{
					return m_strImageName;
				}
			}

			private String m_strDisplayName;
			private String m_strImageName;

			internal Node(String strDisplayName) : this (strDisplayName, null)
			{
			}

			internal Node(String strDisplayName, String strImageName)
			{
				m_strDisplayName = strDisplayName;
				m_strImageName = strImageName;
			}
		}
	}
}
