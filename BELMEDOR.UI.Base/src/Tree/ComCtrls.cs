using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BELMEDOR.UI.Base
{
	/// <summary>
	/// Win32 tree-view constants and the image list message TreeViewEx sends. There is no native
	/// tree-view control under Mono, so the messages are answered here by the managed TreeView:
	/// Mono draws the check boxes itself, the state image list is not handed on.
	/// </summary>
	public sealed class Win32Api
	{
		public const int TV_FIRST = 0x1100;
		public const int TVM_SETIMAGELIST = TV_FIRST + 9;
		public const int TVM_HITTEST = TV_FIRST + 17;
		public const int TVSIL_NORMAL = 0;
		public const int TVSIL_STATE = 2;
		public const int TVIF_STATE = 0x0008;
		public const int TVIF_HANDLE = 0x0010;
		public const int TVIF_CHILDREN = 0x0040;
		public const int TVIS_STATEIMAGEMASK = 0xF000;

		private Win32Api()
		{
		}

		public static IntPtr SendMessageW(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
		{
			return IntPtr.Zero;
		}
	}

	/// <summary>
	/// TVITEM / TVHITTESTINFO and the TVM_GETITEM (0x110C), TVM_SETITEM (0x110D) and TVM_HITTEST
	/// messages, answered from the managed TreeView and its nodes.
	/// </summary>
	public sealed class ComCtrls
	{
		private const int TVM_GETITEM = 0x110C;
		private const int TVM_SETITEM = 0x110D;

		[StructLayout(LayoutKind.Sequential)]
		public struct TvItem
		{
			public int mask;
			public IntPtr hItem;
			public int State;
			public int StateMask;
			public IntPtr pszText;
			public int cchTextMax;
			public int iImage;
			public int iSelectedImage;
			public int cChildren;
			public IntPtr lParam;
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct TvHitTestInfo
		{
			public int x;
			public int y;
			public int flags;
			public IntPtr hItem;
		}

		private ComCtrls()
		{
		}

		public static int SendMessage(IntPtr hWnd, int msg, int wParam, ref TvItem item)
		{
			TreeView treeView = Control.FromHandle(hWnd) as TreeView;
			TreeNode node = treeView == null ? null : TreeNode.FromHandle(treeView, item.hItem);
			if (node == null)
			{
				return 0;
			}
			if (msg == TVM_GETITEM)
			{
				if ((item.mask & Win32Api.TVIF_CHILDREN) != 0)
				{
					item.cChildren = node.Nodes.Count > 0 ? 1 : 0;
				}
				if ((item.mask & Win32Api.TVIF_STATE) != 0)
				{
					// state image 1 = unchecked, 2 = checked, 3 = tri-state (kept in StateImageIndex)
					int stateImage = node.Checked ? (node.StateImageIndex == 3 ? 3 : 2) : 1;
					item.State = stateImage << 12;
				}
			}
			else if (msg == TVM_SETITEM && (item.mask & Win32Api.TVIF_STATE) != 0 && (item.StateMask & Win32Api.TVIS_STATEIMAGEMASK) != 0)
			{
				int stateImage = (item.State & Win32Api.TVIS_STATEIMAGEMASK) >> 12;
				node.StateImageIndex = stateImage;
				if (node.Checked != (stateImage > 1))
				{
					node.Checked = stateImage > 1;
				}
			}
			return 1;
		}

		public static int SendMessage(IntPtr hWnd, int msg, int wParam, ref TvHitTestInfo info)
		{
			TreeView treeView = Control.FromHandle(hWnd) as TreeView;
			if (treeView == null)
			{
				return 0;
			}
			TreeViewHitTestInfo hitTest = treeView.HitTest(info.x, info.y);
			info.flags = (int)hitTest.Location;
			info.hItem = hitTest.Node == null ? IntPtr.Zero : hitTest.Node.Handle;
			return (int)info.hItem;
		}
	}
}
