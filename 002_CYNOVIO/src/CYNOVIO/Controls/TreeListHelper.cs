using System.Runtime.InteropServices; // ComVisibleAttribute
using System.Windows.Forms;

using CYNOVIO.Data;
using WELVAVEX.Configuration;

using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;

namespace CYNOVIO.Controls
{
    /// <summary>
    /// This class implements a TreeListHelper
    /// </summary>
    [ComVisible(true)]
    public class TreeListHelper
    {
        /// <summary>
        /// This method checks all childe nodes of a specified node.
        /// </summary>
        public static void CheckParentsAndChilds(TreeListNode oNode)
        {
            // A null node or a node with no "colCheck" value is ignored, and nothing is
            // propagated.
            if (null != oNode)
            {
                object oValue = oNode.GetValue("colCheck");
                if (oValue != null)
                {
                    TreeList oTree = oNode.TreeList; 
                    CheckState oCheck = (CheckState)(oValue);

                    // An indeterminate node is not pushed down, because children can only take
                    // Checked or Unchecked from here.
                    if (oCheck != CheckState.Indeterminate
                        && null != oTree)
                    {
                        // Begin/EndUpdate wrap both passes so the tree repaints once after the
                        // whole subtree and ancestor chain have changed.
                        oTree.BeginUpdate();
                        // Children must be set before the parents are recomputed, since each
                        // parent's state is derived from its children's "colCheck" values.
                        _CheckChilds(oNode, oCheck);
                        _CheckParents(oNode);
                        oTree.EndUpdate();
                    }
                }
            }
        }
        /// <summary>
        /// This protected static method checks the 
        /// childs of the specified node.
        /// </summary>
        protected static void _CheckChilds(TreeListNode oNode, CheckState iCheck)
        {
            // This recurses depth first, so every descendant gets the same state, not only the
            // direct children.
            if (null != oNode && true == oNode.HasChildren)
            {
                // for each child node ...
                foreach (TreeListNode oChildNode in oNode.Nodes)
                {
                    // ... set the check state
                    oChildNode["colCheck"] = iCheck;
                    // State image 1 is Checked and 0 is everything else, which matches the 0/1/2
                    // mapping used for parents.
                    oChildNode.StateImageIndex =
                        (CheckState.Checked == iCheck) ? 1 : 0;

                    _CheckChilds(oChildNode, iCheck);
                }
            }
        } // _CheckChilds
        /// <summary>
        /// This protected static method checks the parents of
        /// the specified node recursive.
        /// </summary>
        protected static void _CheckParents(TreeListNode oNode)
        {
            // The walk stops at the root. The node itself is not updated here, only its ancestors.
            if (null != oNode.ParentNode)
            {
                // first default : all child nodes are checked
                bool bNotAllChildsAreChecked = false;
                // second default : no child node is checked
                bool bOneNodeIsChecked = false;
                // Each sibling's "colCheck" is cast straight to CheckState, so every sibling must
                // hold a value. A null here throws, unlike the null check in
                // CheckParentsAndChilds.
                CheckState iCheck = CheckState.Unchecked;

                // for each child node ...
                foreach (TreeListNode oChildNode in oNode.ParentNode.Nodes)
                {
                    // ... get the check state
                    iCheck = (CheckState)(oChildNode.GetValue("colCheck"));

                    // Once both a checked and an unchecked sibling have been seen the result is
                    // Indeterminate, so the scan can stop early.
                    if (CheckState.Unchecked == iCheck)
                    {
                        // ... if one node is not checked, 
                        // then all nodes are not checked
                        bNotAllChildsAreChecked = true;

                        // .. if all others are already true, 
                        // then the state is indeterminate and we
                        // can break the loop
                        if (true == bOneNodeIsChecked)
                        {
                            break;
                        } // if (true == bOneNodeIsChecked)
                    }
                    else if (CheckState.Checked == iCheck)
                    {
                        // ... if there was one node ckecked, 
                        // then some nodes are checked 
                        // and indeterminate
                        bOneNodeIsChecked = true;

                        // .. if all others are already true, 
                        // then the state is indeterminate and we
                        // can break the loop
                        if (true == bNotAllChildsAreChecked)
                        {
                            break;
                        } // if (true == bNotAllChildsAreChecked)
                    }
                    else // CheckState.Indeterminate
                    {
                        // then the state is indeterminate as well
                        // and we can break the loop
                        bNotAllChildsAreChecked = true;
                        // An indeterminate child always makes the parent indeterminate.
                        bOneNodeIsChecked = true;
                        break;
                    }
                } // foreach (TreeListNode oChildNode in oNode.ParentNode.Nodes)

                // get new default value
                CheckState iNewValue = CheckState.Checked;

                // if any of the flags was set, switch state
                if (true == bNotAllChildsAreChecked)
                {
                    // if any of the flags was set, then the state is
                    // indeterminate 
                    if (true == bOneNodeIsChecked)
                    {
                        // Example: siblings {Checked, Unchecked} give Indeterminate, {Unchecked,
                        // Unchecked} give Unchecked, and {Checked, Checked} keep the Checked
                        // default.
                        iNewValue = CheckState.Indeterminate;
                    }
                    // ... if all nodes are not checked, then the
                    // new state is unchecked as well
                    else
                    {
                        iNewValue = CheckState.Unchecked;
                    }
                } // if (true == bNotAllChildsAreChecked)

                // set new value
                oNode.ParentNode["colCheck"] = iNewValue;
                // Image indices are 0 for unchecked, 1 for checked and 2 for indeterminate, and
                // they must match the tree's state image list.
                switch (iNewValue)
                {
                    case CheckState.Checked:
                        oNode.ParentNode.StateImageIndex = 1;
                        break;
                    case CheckState.Unchecked:
                        oNode.ParentNode.StateImageIndex = 0;
                        break;
                    case CheckState.Indeterminate:
                        oNode.ParentNode.StateImageIndex = 2;
                        break;
                }

                // ... go to the next parent, recursivly
                _CheckParents(oNode.ParentNode);
            } // if (null != oNode.ParentNode)

        } // _CheckParents
    } // CYNOVIO.Controls.TreeListHelper
}
