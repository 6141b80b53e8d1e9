/*
 * Builds a check-box TreeViewEx on a form and checks the node states that SelectNode passes up and
 * down the branch. A tree without a form is used to check GetChildNode's name lookup.
 */
using System.Windows.Forms;
using BELMEDOR.UI.Base.Tree;
using Xunit;

/// <summary>
/// The tri-state check boxes of the computer trees (BELMEDOR.UI.Base TreeViewEx), on Mono's TreeView.
/// </summary>
public class TreeViewExTests
{
	[Fact]
	public void ParentTurnsTriStateWhileChildrenDifferAndFollowsThemWhenAlike()
	{
		TreeViewEx tree = new TreeViewEx();
		tree.CheckBoxes = true;
		Form form = new Form();
		form.Controls.Add(tree);
		form.CreateControl();
		tree.Initialize();
		TreeNode root = tree.Nodes.Add("My Groups");
		TreeNode first = root.Nodes.Add("PC1");
		TreeNode second = root.Nodes.Add("PC2");

		tree.SelectNode(first, true);
		Assert.Equal(NodeState.CHECKED_STATE, tree.GetNodeState(first));
		// With one child checked and one not, the parent is tri-state, and IsNodeChecked still
		// counts it as checked.
		Assert.Equal(NodeState.TRI_STATE, tree.GetNodeState(root));
		Assert.True(tree.IsNodeChecked(root));

		tree.SelectNode(second, true);
		// Once both children are checked, the parent is fully checked.
		Assert.Equal(NodeState.CHECKED_STATE, tree.GetNodeState(root));

		// unchecking the parent clears the whole branch
		tree.SelectNode(root, false);
		Assert.True(tree.IsNodeCheckBoxEmpty(first));
		Assert.True(tree.IsNodeCheckBoxEmpty(second));
		Assert.True(tree.IsNodeCheckBoxEmpty(root));
		form.Dispose();
	}

	[Fact]
	public void GetChildNodeFindsTextIgnoringCase()
	{
		TreeViewEx tree = new TreeViewEx();
		TreeNode root = tree.Nodes.Add("Network");
		TreeNode domain = root.Nodes.Add("WORKGROUP");
		Assert.Same(domain, tree.GetChildNode(root, "workgroup"));
		// With a null parent the search covers the top-level nodes.
		Assert.Same(root, tree.GetChildNode(null, "NETWORK"));
		// A single space matches no node.
		Assert.Null(tree.GetChildNode(root, " "));
	}
}
