using System;
using System.Windows.Forms;

namespace zenmeVel.Controls
{
    /// <summary>
    /// A TreeView that can find a node by its Tag.
    /// </summary>
    public class TreeViewEx : TreeView
    {
        /// <summary>
        /// Search Node collection for a node with the specified tag by using equals check
        /// </summary>
        /// <param name="tag">tag to search for</param>
        protected TreeNode FindNodeWithTag(Object tag)
        {
            return FindNodeWithTag(tag, Nodes);
        }
        /// <summary>
        /// Search Node collection for a node with the specified tag using Equals by recursing in to all Child nodes
        /// </summary>
        /// <param name="tag">tag to search for, could be null</param>
        /// <param name="collection">Node collection</param>
        protected TreeNode FindNodeWithTag(Object tag, TreeNodeCollection collection)
        {
            // A null tag returns null at once, so nodes whose Tag is null are never found.
            if (tag == null)
                return null;
           
            // Each node is checked before its children, and the first match in that order is
            // returned.
            foreach (TreeNode tn in collection)
            {
                if (tag.Equals(tn.Tag))
                    return tn;

                // A match anywhere in this node's subtree is returned before the next sibling is
                // tried.
                TreeNode colNode = FindNodeWithTag(tag, tn.Nodes);

                if (colNode != null)
                {
                    if (tag.Equals(colNode.Tag))
                        return colNode;
                }
            }
            return null;
        }

        
    }
}
