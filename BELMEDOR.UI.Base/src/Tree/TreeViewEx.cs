using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using BELMEDOR.UI.Base;
using BELMEDOR.UI.Base.Tree;

namespace BELMEDOR.UI.Base.Tree
{
/// <summary>
/// Enum NodeState
/// </summary>
public enum NodeState
{
/// <summary>
/// These values are used directly as state image indices. They start at 1 because index 0 means no
/// state image is shown.
/// </summary>
EMPTY_STATE = 1,
CHECKED_STATE,
TRI_STATE
};

/// <summary>
/// Tree view with tri-state check boxes shown through the state image list.
/// </summary>
[ToolboxItem(true)]
public class TreeViewEx : System.Windows.Forms.TreeView
{
private System.ComponentModel.IContainer components;
private System.Windows.Forms.ImageList imageList1;
/// <summary>
/// One shared struct is reused by every query. It is reset before each use so fields from an
/// earlier call are not sent to the control.
/// </summary>
private ComCtrls.TvItem _tvItem = new ComCtrls.TvItem();
private ComCtrls.TvHitTestInfo _hitTestInfo = new ComCtrls.TvHitTestInfo();

private System.Windows.Forms.ImageList stateImageList = null;

/// <summary>
/// Error Const Message
/// </summary>
private const string nodeNotAttachedExceptionMessage = "A Node must be added to a TreeView's Nodes collection before its \"{0}\" property can be Get or Set.";
private const string nodeCannotBeNullExceptionMessage = "The \"node\" parameter in TreeViewEx.{0} cannot be null.";

/// <summary>
/// Constructor
/// </summary>
public TreeViewEx() : base()
{
InitializeComponent();
}

/// <summary>
/// Clean up any resources being used.
/// </summary>
protected override void Dispose( bool disposing )
{
if (disposing)
{
if (components != null)
{
components.Dispose();
}
}
base.Dispose( disposing );
}

#region Component Designer generated code
/// <summary>
/// Required method for Designer support - do not modify
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent() 
{
this.components = new System.ComponentModel.Container();
System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TreeViewEx));
this.imageList1 = new System.Windows.Forms.ImageList(this.components);
// 
// imageList1
// 
this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;

}
#endregion

/// <summary>
/// Reset Tv Item
/// </summary>
private void ResetTvItem()
{
_tvItem.mask = 0;
_tvItem.hItem = System.IntPtr.Zero;
_tvItem.State = 0;
_tvItem.pszText = System.IntPtr.Zero;
_tvItem.cchTextMax = 0;
_tvItem.iImage = 0;
_tvItem.iSelectedImage = 0;
_tvItem.cChildren = 0;
_tvItem.lParam = System.IntPtr.Zero;
}

private void ResetTvHitTestInfo()
{
_hitTestInfo.flags = 0;
_hitTestInfo.hItem = System.IntPtr.Zero;
_hitTestInfo.x = 0;
_hitTestInfo.y = 0;
}
        
[Browsable(false)]
public System.Windows.Forms.ImageList StateImageList
{
get { return stateImageList; }
set 
{ 
// Reading Handle here creates the window handle if it does not exist yet. Passing IntPtr.Zero for
// a null value detaches the state list.
Win32Api.SendMessageW(Handle, Win32Api.TVM_SETIMAGELIST, Win32Api.TVSIL_STATE, value != null ? value.Handle : IntPtr.Zero);

this.stateImageList = value; 
}
}

public new System.Windows.Forms.ImageList ImageList
{
get { return base.ImageList; }
set 
{ 
// Pass the image list onto the base
base.ImageList = value;

if(stateImageList != null)
{
// After the base list is replaced, the current state list is sent to the control again.
this.StateImageList = this.stateImageList;
}
}
}

/// <summary>
/// Initialize the Tree Control
/// </summary>
public void Initialize()
{
// Check images appear only once a state list is set. This call installs the built-in list unless
// the caller has already supplied one.
if(stateImageList == null)
{
StateImageList = imageList1;
}
}

public Boolean GetHasChildren(System.Windows.Forms.TreeNode node)
{
            // Raise an exception if the node parameter is out of range
            if(node == null)
     {
                throw new Exception(string.Format(nodeCannotBeNullExceptionMessage, "GetHasChildren"));
            }

            // Raise an exception if the node is not attached to a TreeView control
            if(node.TreeView == null)
     {
                throw new Exception(string.Format(nodeNotAttachedExceptionMessage, "HasChildren"));
            }

            ResetTvItem();
            // Populate the necessary members of the struct
            _tvItem.mask = Win32Api.TVIF_CHILDREN;
            _tvItem.hItem = node.Handle;

            // Send the message
            ComCtrls.SendMessage( node.TreeView.Handle, 0x110C, 0, ref _tvItem );

            // Only a count of exactly 1 reads as true. Any other value the control stores reads as
            // false.
            return _tvItem.cChildren == 1 ? true : false;
}

public void SetHasChildren(System.Windows.Forms.TreeNode node, Boolean state )
{
            // Raise an exception if the node parameter is out of range
            if(node == null)
     {
                throw new Exception(string.Format(nodeCannotBeNullExceptionMessage, "SetHasChildren"));
            }

            // Raise an exception if the node is not attached to a TreeView control
            if(node.TreeView == null)
     {
                throw new Exception(string.Format(nodeNotAttachedExceptionMessage, "HasChildren"));
            }

            ResetTvItem();
            // Populate the necessary members of the struct
            _tvItem.mask = Win32Api.TVIF_CHILDREN;
            _tvItem.hItem = node.Handle;
            _tvItem.cChildren = state == true ? 1:0;

            // Send the message
            ComCtrls.SendMessage( node.TreeView.Handle, 0x110D, 0, ref _tvItem );
  }

public NodeState GetNodeState(System.Windows.Forms.TreeNode node)
{
            // Raise an exception if the node parameter is out of range
            if(node == null)
     {
                throw new Exception(string.Format(nodeCannotBeNullExceptionMessage, "GetStateImageIndex"));
            }

            // Raise an exception if the node is not attached to a TreeView control
            if(node.TreeView == null)
     {
                throw new Exception(string.Format(nodeNotAttachedExceptionMessage, "StateImageIndex"));
            }

            ResetTvItem();
            // Populate the necessary members of the struct
            _tvItem.mask = Win32Api.TVIF_STATE | Win32Api.TVIF_HANDLE;
            _tvItem.hItem = node.Handle;
            _tvItem.StateMask = Win32Api.TVIS_STATEIMAGEMASK;

            // Send the message
            ComCtrls.SendMessage( node.TreeView.Handle, 0x110C, 0, ref _tvItem );

            // The state image index lives in bits 12 to 15 of the item state, so shifting right by
            // 12 gives the index. For example, 0x2000 becomes 2, which is CHECKED_STATE.
            return (NodeState)(_tvItem.State >> 12);
}

public Boolean IsNodeChecked(System.Windows.Forms.TreeNode node)
{
// TRI_STATE also counts as checked here. Any other state, including no state image, reads as unchecked.
NodeState nodeState = GetNodeState(node);
return (nodeState == NodeState.CHECKED_STATE || nodeState == NodeState.TRI_STATE);
}

public Boolean IsNodeCheckBoxEmpty(System.Windows.Forms.TreeNode node)
{
return (NodeState.EMPTY_STATE == GetNodeState(node) ? true:false);
}

public void SetNodeState(System.Windows.Forms.TreeNode node, NodeState state)
{
int stateImage = (int)state;
            // Raise an exception if the node parameter is out of range
            if(node == null)
     {
                throw new Exception(string.Format(nodeCannotBeNullExceptionMessage, "SetStateImageIndex"));
            }

            // Raise an exception if the node is not attached to a TreeView control
            if(node.TreeView == null)
     {
                throw new Exception(string.Format(nodeNotAttachedExceptionMessage, "StateImageIndex"));
            }

            ResetTvItem();
            // Populate the necessary members of the struct
            _tvItem.mask = Win32Api.TVIF_STATE | Win32Api.TVIF_HANDLE;
            _tvItem.hItem = node.Handle;
            _tvItem.StateMask = Win32Api.TVIS_STATEIMAGEMASK;
            // This is the inverse of the read in GetNodeState. For example, TRI_STATE (3) becomes
            // 0x3000, and the state mask limits the change to those state image bits.
            _tvItem.State = (int)stateImage << 12;

            // Send the message
            ComCtrls.SendMessage( node.TreeView.Handle, 0x110D, 0, ref _tvItem );
}

public System.Windows.Forms.TreeNode GetChildNode(System.Windows.Forms.TreeNode node, string text)
{
System.Windows.Forms.TreeNode returnValue = null;

// A null text throws here. Empty or whitespace-only text returns null without searching.
if(text.Trim() == string.Empty)
{
return returnValue;
}

System.Windows.Forms.TreeNodeCollection nodes = null;

// if parent node is null then search the root nodes
if(node == null)
{
// A null node means the search runs over the root nodes.
nodes = this.Nodes;
}
// else search the children of the given node
else
{
nodes = node.Nodes;
}

for(int i =0; i < nodes.Count; i++)
{
// The match ignores case, and the first matching child wins when texts are duplicated.
if(string.Compare(text, nodes[i].Text, true) == 0)
{
returnValue = nodes[i];
break;
}
}

return returnValue;
}

public void DisableTriStateUpdateLogic()
{

}

public void EnableTriStateUpdateLogic()
{

}

#region Refresh Checkbox and Node State (Checked, UnChecked, TriState, State)
public void RefreshCheckBox(object sender, TreeViewEventArgs e)
{
this.treeViewEx_AfterCheck(sender, e);
}

/// <summary>
/// The new state comes from the node's Checked value at the time the event is raised.
/// </summary>
public void treeViewEx_AfterCheck(object sender, System.Windows.Forms.TreeViewEventArgs e)
{
try
{
SelectNode(e.Node, e.Node.Checked);
}
catch(UnauthorizedAccessException)
{
}
}

public int GetHitTestInfoAt(int x, int y)
{
            ResetTvHitTestInfo();
            // Populate the necessary members of the struct
            _hitTestInfo.x = x;
            _hitTestInfo.y = y;

            ComCtrls.SendMessage(this.Handle, Win32Api.TVM_HITTEST, 0, ref _hitTestInfo);

return _hitTestInfo.flags;
}

public void UpdateChildNode(System.Windows.Forms.TreeNode node, bool check)
{            
// Every descendant is set to the same state, one recursion level per tree depth.
NodeState state = (check == true)?NodeState.CHECKED_STATE:NodeState.EMPTY_STATE;

SetNodeState(node, state);

foreach(System.Windows.Forms.TreeNode childNode in node.Nodes)
{
UpdateChildNode(childNode, check);
}
}

public void SelectNode(System.Windows.Forms.TreeNode node, bool check)
{
NodeState state = (check == true) ? NodeState.CHECKED_STATE : NodeState.EMPTY_STATE;

// Children are updated before the parents, so the parent check that follows sees the new child
// states.
UpdateChildNode(node, check);

if(node.Parent != null)
{
NodeState parentState = GetNodeState(node.Parent);
if(parentState != state)
{
if((parentState != NodeState.EMPTY_STATE) || (state != NodeState.EMPTY_STATE))
{
SetParentNodeState(node.Parent, state);
}
}
}
}

private void SetParentNodeState(System.Windows.Forms.TreeNode node, NodeState state)
{
// The state is read before it is overwritten so the change test further down compares old and new.
NodeState previosState = GetNodeState(node);
NodeState newState = state;

// A tri-state request is passed upward unchanged. Any other state becomes TRI_STATE as soon as one
// child differs from it.
if(state != NodeState.TRI_STATE)
{
foreach(TreeNode tempNode in node.Nodes)
{
if(newState != GetNodeState(tempNode))
{
newState = NodeState.TRI_STATE;
break;
}
}
}

SetNodeState(node, newState);

// Propagation stops at the first ancestor whose state did not change, so unaffected ancestors are
// not revisited.
if((node.Parent != null) && (previosState != newState))
{
SetParentNodeState(node.Parent, newState);
}
}

#endregion
}



/// <summary>
/// General helper methods.
/// </summary>
public class GeneralUtils
{
// Constants
private const int FormatMessageFromSystem = 0x1000;

// DLL imports
[DllImport("Kernel32.dll", SetLastError = true, CharSet=CharSet.Unicode)]
public static extern int FormatMessageW(int flags,
IntPtr source,
int messageId,
int languageId,
System.Text.StringBuilder buffer,
int size,
IntPtr arguments);

/// <summary>
/// The private constructor keeps the class static-only.
/// </summary>
private GeneralUtils()
{
}
        /// <summary>
        /// Turns a system error code into a human readable message.
        /// </summary>
        public static string GetSysErrorMessage(int errorCode)
        {
            // The buffer holds 256 characters. A message that does not fit makes the call fail,
            // and the method then returns an empty string.
            System.Text.StringBuilder message = new System.Text.StringBuilder(256);
            // Language 0 lets the system choose the message language. A return value of 0 means no
            // text was produced, for example for an unknown code.
            if (FormatMessageW(FormatMessageFromSystem, IntPtr.Zero,
                               errorCode, 0,
                               message, message.Capacity, IntPtr.Zero)
                > 0)
            {
                return message.ToString();
            }
            else
            {
                return "";
            }
        }


        /// <summary>
        /// Determines if bit(s) are set.
        /// </summary>
        /// <param name="bitMask">The bit(s) to check.</param>
        /// <returns>
        /// true if the number has the bit(s) set, false otherwise.
        /// </returns>
        public static bool IsBitSet(long number, long bitMask)
        {
            // All mask bits must be set, not just any one of them. For example, with number 6,
            // mask 2 gives true and mask 3 gives false. A mask of 0 always gives true.
            return ((number & bitMask) == bitMask);
        }

}

}
