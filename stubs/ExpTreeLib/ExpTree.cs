// Stand-in for ExpTreeLib's ExpTree, which no registry serves: a folder tree rooted at
// My Computer over this machine's file system.
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace ExpTreeLib
{
    /// <summary>
    /// A TreeView of folders whose nodes are loaded as they expand.
    /// </summary>
    public class ExpTree : UserControl
    {
        public delegate void ExpTreeNodeSelectedEventHandler(string SelPath, CShItem Item);

        /// <summary>
        /// Raised when a node is selected.
        /// </summary>
        public event ExpTreeNodeSelectedEventHandler ExpTreeNodeSelected;

        private TreeView tree = new TreeView();

        public ExpTree()
        {
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            tree.BeforeExpand += new TreeViewCancelEventHandler(tree_BeforeExpand);
            tree.AfterSelect += new TreeViewEventHandler(tree_AfterSelect);
            tree.Nodes.Add(MakeNode(RootItem));
            Controls.Add(tree);
        }

        public CShItem RootItem
        {
            get { return CShItem.MyComputer; }
        }

        /// <summary>
        /// A node with a placeholder child, so that it can be expanded before it is loaded.
        /// </summary>
        private static TreeNode MakeNode(CShItem item)
        {
            TreeNode node = new TreeNode(item.DisplayName);
            node.Tag = item;
            node.Nodes.Add(new TreeNode());
            return node;
        }

        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            LoadNode(e.Node);
        }

        /// <summary>
        /// Replaces the placeholder child of a node with its folders.
        /// </summary>
        private static void LoadNode(TreeNode node)
        {
            if (node.Nodes.Count == 1 && node.Nodes[0].Tag == null)
            {
                node.Nodes.Clear();
                ArrayList folders = ((CShItem)node.Tag).GetDirectories(true);
                folders.Sort();
                foreach (CShItem item in folders)
                {
                    node.Nodes.Add(MakeNode(item));
                }
            }
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CShItem item = (CShItem)e.Node.Tag;
            if (ExpTreeNodeSelected != null)
            {
                ExpTreeNodeSelected(item.Path, item);
            }
        }

        public bool ExpandANode(CShItem item)
        {
            return ExpandANode(item.Path);
        }

        /// <summary>
        /// Opens the tree down to the folder at path and selects it; false when it is not found.
        /// </summary>
        public bool ExpandANode(string path)
        {
            string target = Path.GetFullPath(path).TrimEnd('\\', '/');
            TreeNode node = tree.Nodes[0];
            while (node != null && (node.Parent == null || Trim(node) != target))
            {
                LoadNode(node);
                node.Expand();
                TreeNode next = null;
                foreach (TreeNode child in node.Nodes)
                {
                    // The deepest folder or drive on the way to target; drives can be nested
                    // mount points.
                    string childPath = Trim(child);
                    if ((target == childPath || target.StartsWith(childPath + Path.DirectorySeparatorChar))
                        && (next == null || childPath.Length > Trim(next).Length))
                    {
                        next = child;
                    }
                }
                node = next;
            }
            if (node == null)
            {
                return false;
            }
            tree.SelectedNode = node;
            return true;
        }

        private static string Trim(TreeNode node)
        {
            return ((CShItem)node.Tag).Path.TrimEnd('\\', '/');
        }
    }
}
