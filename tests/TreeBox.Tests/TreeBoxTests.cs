/*
 * Drives a TreeBox subclass through its protected click and key handlers, then reads node states
 * back through TreeNodeExt. Each test builds a fresh Box with three state images and AutoToggle
 * on, and adds nodes that start at No and are expanded. It then asserts on the state change, on
 * the node and source that the CheckChanged handler recorded, or on their absence.
 */
namespace PribeVel.Controls.Trees.Tests
{
	using System.Drawing;
	using System.Windows.Forms;
	using Xunit;


	public class TreeBoxTests
	{
		// A TreeBox as a form holds it, with the protected handlers reachable.
		private class Box : TreeBox
		{
			/// <summary>
			/// Stays null until CheckChanged fires, so a null value shows that no event was raised.
			/// </summary>
			public TreeNode Node;
			public CheckSource Source = CheckSource.Unknown;

			public Box()
			{
				this.StateImageList = new ImageList();
				for(int i = 0; i < 3; i++)
					this.StateImageList.Images.Add(new Bitmap(16, 16));
				this.AutoToggle = true;
				this.Size = new Size(300, 300);
				this.CheckChanged += (sender, node, source) => { this.Node = node; this.Source = source; };
				// Creates the handle so that node.Bounds, which ClickAt reads, hold real
				// positions.
				this.CreateControl();
			}

			public TreeNode Add(TreeNodeCollection nodes, string text)
			{
				TreeNode node = nodes.Add(text);
				TreeNodeExt.SetState(node, CheckedState.No);
				node.ExpandAll();
				return node;
			}

			public void ClickAt(TreeNode node, int x)
			{
				// x counts from the left edge of the node's label, so negative values land in the
				// state image area to its left; y is the label's vertical middle.
				this.OnNodeMouseClick(new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, node.Bounds.Left + x, node.Bounds.Top + node.Bounds.Height / 2));
			}

			public void Space()
			{
				this.OnKeyDown(new KeyEventArgs(Keys.Space));
			}
		}


		[Fact]
		public void ClickOnStateImageTogglesAndRaisesMouse()
		{
			Box box = new Box();
			TreeNode node = box.Add(box.Nodes, "a");
			box.ClickAt(node, -8);
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(node));
			Assert.Same(node, box.Node);
			Assert.Equal(CheckSource.Mouse, box.Source);
		}

		[Fact]
		public void ClickOutsideStateImageDoesNothing()
		{
			Box box = new Box();
			TreeNode node = box.Add(box.Nodes, "a");
			box.ClickAt(node, 4);
			// With a normal image list added, the test expects the state image to sit further
			// left: -8 no longer hits it, and -24 does.
			box.ImageList = new ImageList();
			box.ClickAt(node, -8);
			Assert.Equal(CheckedState.No, TreeNodeExt.GetState(node));
			// Neither the label click at 4 nor the shifted click at -8 may raise the event.
			Assert.Null(box.Node);
			box.ClickAt(node, -24);
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(node));
		}

		[Fact]
		public void SpaceTogglesSelectedAndRaisesKeyboard()
		{
			Box box = new Box();
			box.SelectedNode = box.Add(box.Nodes, "a");
			box.Space();
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(box.SelectedNode));
			Assert.Equal(CheckSource.Keyboard, box.Source);
		}

		[Fact]
		public void WithoutAutoToggleEventIsRaisedAndStateStays()
		{
			Box box = new Box();
			box.AutoToggle = false;
			box.SelectedNode = box.Add(box.Nodes, "a");
			box.Space();
			Assert.Equal(CheckedState.No, TreeNodeExt.GetState(box.SelectedNode));
			Assert.Same(box.SelectedNode, box.Node);
		}

		[Fact]
		public void DeepToggleCascadesDownAndUp()
		{
			Box box = new Box();
			box.DeepToggle = true;
			TreeNode top = box.Add(box.Nodes, "top");
			TreeNode mid = box.Add(top.Nodes, "mid");
			TreeNode one = box.Add(mid.Nodes, "one");
			TreeNode two = box.Add(mid.Nodes, "two");
			// The click on top is expected to leave this Unknown node unchanged while still
			// setting its children to Yes.
			TreeNodeExt.SetState(mid, CheckedState.Unknown);

			box.ClickAt(top, -8);
			Assert.Equal(CheckedState.Unknown, TreeNodeExt.GetState(mid));
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(one));
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(two));

			box.SelectedNode = one;
			// Space turns one back to No, so mid holds one No and one Yes child and becomes Part,
			// and so does top; clicking one again makes every node Yes.
			box.Space();
			Assert.Equal(CheckedState.Part, TreeNodeExt.GetState(mid));
			Assert.Equal(CheckedState.Part, TreeNodeExt.GetState(top));
			box.ClickAt(one, -8);
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(mid));
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(top));
		}

		[Fact]
		public void CallerIndicesMapBothWays()
		{
			Box box = new Box();
			// Custom mapping is Yes 0, Part 1, No 2: a new No node shows index 2, Part shows 1,
			// and a raw index of 0 reads back as Yes.
			box.CheckImgInd = 0;
			box.UncheckImgInd = 2;
			box.PartImgInd = 1;
			TreeNode node = box.Add(box.Nodes, "a");
			Assert.Equal(2, node.StateImageIndex);
			TreeNodeExt.SetState(node, CheckedState.Part);
			Assert.Equal(1, node.StateImageIndex);
			Assert.Equal(CheckedState.Part, TreeNodeExt.GetState(node));
			node.StateImageIndex = 0;
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(node));
		}

		[Fact]
		public void SetStateDeepSetsSubtreeAndAncestors()
		{
			Box box = new Box();
			TreeNode top = box.Add(box.Nodes, "top");
			TreeNode mid = box.Add(top.Nodes, "mid");
			TreeNode leaf = box.Add(mid.Nodes, "leaf");
			box.Add(top.Nodes, "other");
			TreeNodeExt.SetStateDeep(mid, CheckedState.Yes);
			Assert.Equal(CheckedState.Yes, TreeNodeExt.GetState(leaf));
			// Part because the sibling other stays No while mid is Yes.
			Assert.Equal(CheckedState.Part, TreeNodeExt.GetState(top));
		}

		[Fact]
		public void ToggleStateTurnsPartToNoAndLeavesUnknown()
		{
			Box box = new Box();
			TreeNode part = box.Add(box.Nodes, "part");
			TreeNode unknown = box.Add(box.Nodes, "unknown");
			TreeNodeExt.SetState(part, CheckedState.Part);
			TreeNodeExt.SetState(unknown, CheckedState.Unknown);
			TreeNodeExt.ToggleState(part);
			TreeNodeExt.ToggleState(unknown);
			Assert.Equal(CheckedState.No, TreeNodeExt.GetState(part));
			Assert.Equal(CheckedState.Unknown, TreeNodeExt.GetState(unknown));
		}
	}
}
