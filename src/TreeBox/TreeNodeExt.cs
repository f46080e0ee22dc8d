/*
 * Maps tri-state check values to and from a node's StateImageIndex using the image indices
 * configured on the owning TreeBox, so every method needs the node to sit in a TreeBox. The deep
 * variants change a node, copy its state down to descendants that already have a known state, then
 * walk up recomputing each ancestor from its children. All of this runs inside
 * BeginUpdate/EndUpdate so the tree repaints once.
 */
namespace PribeVel.Controls.Trees
{
	using System.Windows.Forms;


	public static class TreeNodeExt
	{
		public static CheckedState GetState(TreeNode node)
		{
			int ind = node.StateImageIndex;
			if(ind == -1)
				return CheckedState.Unknown;

			// Checks run in the order unchecked, checked, partial, so if two configured indices
			// are equal the earlier state wins. An index matching none gives Unknown.
			if(ind == (node.TreeView as TreeBox).UncheckImgInd)
				return CheckedState.No;

			if(ind == (node.TreeView as TreeBox).CheckImgInd)
				return CheckedState.Yes;

			if(ind == (node.TreeView as TreeBox).PartImgInd)
				return CheckedState.Part;

			return CheckedState.Unknown;
		}

		public static void SetState(TreeNode node, CheckedState state)
		{
			switch(state)
			{
				case CheckedState.Unknown:
					// -1 removes the state image, which hides the check box and stops TreeBox from
					// toggling the node.
					node.StateImageIndex = -1;
					break;
				case CheckedState.No:
					node.StateImageIndex = (node.TreeView as TreeBox).UncheckImgInd;
					break;
				case CheckedState.Yes:
					node.StateImageIndex = (node.TreeView as TreeBox).CheckImgInd;
					break;
				case CheckedState.Part:
					node.StateImageIndex = (node.TreeView as TreeBox).PartImgInd;
					break;
			}
		}

		public static void SetStateDeep(TreeNode node, CheckedState state)
		{
			node.TreeView.BeginUpdate();
			try
			{
				SetState(node, state);
				if(node.Nodes.Count > 0)
					SetChildsState(node, state);
				if(node.Parent != null)
					ParentNodeState(node.Parent);
			}
			finally
			{
				node.TreeView.EndUpdate();
			}
		}

		public static void ToggleState(TreeNode node)
		{
			// Unknown nodes are left unchanged, and a partial node toggles to unchecked rather
			// than checked.
			switch(GetState(node))
			{
				case CheckedState.No:
					SetState(node, CheckedState.Yes);
					break;
				case CheckedState.Yes:
				case CheckedState.Part:
					SetState(node, CheckedState.No);
					break;
			}
		}

		public static void ToggleStateDeep(TreeNode node)
		{
			node.TreeView.BeginUpdate();
			try
			{
				ToggleState(node);
				// Read back after toggling so descendants receive the node's resulting state.
				CheckedState state = GetState(node);
				if(node.Nodes.Count > 0)
					SetChildsState(node, state);
				if(node.Parent != null)
					ParentNodeState(node.Parent);
			}
			finally
			{
				node.TreeView.EndUpdate();
			}
		}


		/// <summary>
		/// Children in Unknown state are ignored, while any Part child, or a mix of Yes and No,
		/// makes the parent Part. Example: children Yes, Unknown, Yes give Yes, and if no child has
		/// a known state the parent keeps its own state.
		/// </summary>
		public static void ParentNodeState(TreeNode parent)
		{
			bool yes = false, no = false;
			foreach(TreeNode node in parent.Nodes)
			{
				switch(TreeNodeExt.GetState(node))
				{
					case CheckedState.Yes:
						yes = true;
						break;
					case CheckedState.No:
						no = true;
						break;
					case CheckedState.Part:
						yes = true; no = true;
						break;
				}

				// Once both flags are set the result is Part, so the remaining children need not
				// be read.
				if(yes && no)
					break;
			}

			if(yes && no)
				TreeNodeExt.SetState(parent, CheckedState.Part);
			else if(yes)
				TreeNodeExt.SetState(parent, CheckedState.Yes);
			else if(no)
				TreeNodeExt.SetState(parent, CheckedState.No);

			// Recursion climbs to the root so every ancestor reflects the change.
			if(parent.Parent != null)
				ParentNodeState(parent.Parent);
		}

		private static void SetChildsState(TreeNode node, CheckedState state)
		{
			foreach(TreeNode n in node.Nodes)
			{
				// Unknown descendants keep no check box, yet recursion still reaches their own
				// children.
				if(TreeNodeExt.GetState(n) != CheckedState.Unknown)
					SetState(n, state);
				if(n.Nodes.Count > 0)
					SetChildsState(n, state);
			}
		}
	}
}
