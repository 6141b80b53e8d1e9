using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;

using BELMEDOR.Grouping;
using BELMEDOR.UI.Base.Tree;
using BELMEDOR.UI.Common.Controls;

using LORRITOR.Sitekeeper.SKDefs;

namespace LORRITOR.Sitekeeper.UI
{
	/// <summary>
	/// Kinds of the groups a wizard builds from its computer selection. The values are also the
	/// feature and selection numbers the push-install pages hand to their group controls.
	/// </summary>
	public class GroupType
	{
		public const int SystemGroup	= 0;
		public const int SupportGroup	= 2;
		public const int TemporaryGroup	= 4;
	}

	/// <summary>
	/// Turns the computers chosen in a computer tree into the group a scheduled task targets, and
	/// sets the remote flag of the chosen computers.
	/// </summary>
	public class GroupHelper
	{
		private const string TempGroupPrefix = "Job Targets ";

		private GroupHelper()
		{
		}

		/// <summary>
		/// Names of the chosen computers, each once, taken from the container's selection under the
		/// tree's selection number.
		/// </summary>
		public static StringCollection GetSelectedComputers(TreeViewEx tree, GroupContainer groupContainer, int groupType)
		{
			return GetSelectedComputers(tree, groupContainer, groupType, false);
		}

		/// <summary>
		/// Names of the chosen computers, each once. With checkedNodesOnly the checked computer
		/// nodes of the tree are read; otherwise the container's selection under the tree's
		/// selection number.
		/// </summary>
		public static StringCollection GetSelectedComputers(TreeViewEx tree, GroupContainer groupContainer, int groupType, bool checkedNodesOnly)
		{
			StringCollection names = new StringCollection();
			foreach(GroupEntry computer in GetSelectedEntries(tree, groupContainer, checkedNodesOnly))
			{
				names.Add(computer.Name);
			}
			return names;
		}

		/// <summary>
		/// Builds a group of the chosen computers under the System root and saves the container,
		/// which gives the group its id. A groupType above 0 is the feature the computers are set
		/// for (for example 2, push install).
		/// </summary>
		public static GroupEntry CreateTempGroup(TreeViewEx tree, GroupContainer groupContainer, int groupType)
		{
			return CreateTempGroup(tree, groupContainer, groupType, false);
		}

		public static GroupEntry CreateTempGroup(TreeViewEx tree, GroupContainer groupContainer, int groupType, bool checkedNodesOnly)
		{
			ArrayList computers = GetSelectedEntries(tree, groupContainer, checkedNodesOnly);

			GroupEntry systemRoot = groupContainer.GetRootEntry(GroupTypeEnum.SYSTEM);
			if(systemRoot == null)
			{
				systemRoot = groupContainer.AddSystemGrouping();
			}

			GroupEntry tempGroup = groupContainer.NewGroup(TempGroupPrefix + DateTime.Now.ToString("yyyyMMddHHmmssfff"), systemRoot);
			tempGroup.SetGroupType(GroupTypeEnum.TEMPORARY, true);
			foreach(GroupEntry computer in computers)
			{
				groupContainer.CopyGroup(computer, tempGroup);
			}

			if(groupType > 0)
			{
				groupContainer.SetForSave(tempGroup, groupType, true, false);
			}
			else
			{
				SetSaveState(tempGroup);
			}
			systemRoot.SetGroupState(GroupStateEnum.SAVE, true);

			groupContainer.Save();
			return tempGroup;
		}

		/// <summary>
		/// Sets or clears the remote flag of the checked computers and saves the container. Returns
		/// true when one of them has no agent installed yet, so an agent is required.
		/// </summary>
		public static bool SetMachineType(ComputerTreeView tree, GroupContainer groupContainer, bool remote)
		{
			bool agentRequired = false;
			StringCollection done = new StringCollection();
			SetMachineType(tree, tree.Nodes, groupContainer, remote, done, ref agentRequired);
			groupContainer.Save();
			return agentRequired;
		}

		private static void SetMachineType(ComputerTreeView tree, TreeNodeCollection nodes, GroupContainer groupContainer, bool remote, StringCollection done, ref bool agentRequired)
		{
			foreach(TreeNode node in nodes)
			{
				ComputerTreeNode computerNode = node as ComputerTreeNode;
				if(computerNode != null && computerNode.GroupEntry != null && computerNode.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE)
					&& tree.IsNodeChecked(node) && !done.Contains(computerNode.GroupEntry.Name))
				{
					done.Add(computerNode.GroupEntry.Name);
					groupContainer.SetMachineFlags(computerNode.GroupEntry, (int)MachineFlags.RemoteMachine, remote);
					if((computerNode.GroupEntry.Machine.Flags & (int)MachineFlags.AgentInstalled) == 0)
					{
						agentRequired = true;
					}
				}
				SetMachineType(tree, node.Nodes, groupContainer, remote, done, ref agentRequired);
			}
		}

		/// <summary>
		/// The chosen computer entries, one per computer name. With checkedNodesOnly the checked
		/// computer nodes of the tree; otherwise the container's selection under the tree's selection
		/// number.
		/// </summary>
		private static ArrayList GetSelectedEntries(TreeViewEx tree, GroupContainer groupContainer, bool checkedNodesOnly)
		{
			ArrayList computers = new ArrayList();
			StringCollection names = new StringCollection();
			if(checkedNodesOnly || groupContainer == null)
			{
				AddCheckedComputers(tree, tree.Nodes, computers, names);
			}
			else
			{
				int selectionNumber = ((ComputerTreeView)tree).SelectionNumber;
				foreach(GroupEntry root in groupContainer.GetRootEntries())
				{
					AddSelectedComputers(root, selectionNumber, computers, names);
				}
			}
			return computers;
		}

		private static void AddCheckedComputers(TreeViewEx tree, TreeNodeCollection nodes, ArrayList computers, StringCollection names)
		{
			foreach(TreeNode node in nodes)
			{
				ComputerTreeNode computerNode = node as ComputerTreeNode;
				if(computerNode != null && computerNode.GroupEntry != null && computerNode.GroupEntry.IsGroupType(GroupTypeEnum.MACHINE)
					&& tree.IsNodeChecked(node) && !names.Contains(computerNode.GroupEntry.Name))
				{
					names.Add(computerNode.GroupEntry.Name);
					computers.Add(computerNode.GroupEntry);
				}
				AddCheckedComputers(tree, node.Nodes, computers, names);
			}
		}

		private static void AddSelectedComputers(GroupEntry entry, int selectionNumber, ArrayList computers, StringCollection names)
		{
			if(entry.IsGroupType(GroupTypeEnum.MACHINE) && entry.IsSelected(selectionNumber) && !names.Contains(entry.Name))
			{
				names.Add(entry.Name);
				computers.Add(entry);
			}
			foreach(GroupEntry child in entry.Children)
			{
				AddSelectedComputers(child, selectionNumber, computers, names);
			}
		}

		private static void SetSaveState(GroupEntry entry)
		{
			entry.SetGroupState(GroupStateEnum.SAVE, true);
			foreach(GroupEntry child in entry.Children)
			{
				SetSaveState(child);
			}
		}
	}
}
