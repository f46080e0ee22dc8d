/*
 * Extends TreeView with tri-state check boxes drawn from StateImageList, where a node's
 * StateImageIndex, compared against the three configurable image indices, encodes its state. A
 * left click inside the computed 16-pixel check box, or a Space press on the selected node, goes
 * through TryToggle, which changes state only when AutoToggle is on and delegates to TreeNodeExt.
 * CheckChanged is then raised with the input source whether or not the state changed.
 */
namespace PribeVel.Controls.Trees
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;


	public enum CheckSource { Unknown, Mouse, Keyboard }
	public enum CheckedState { Unknown, No, Yes, Part }


	public class TreeBox : TreeView
	{
		public delegate void CheckChangeHandler(object sender, TreeNode node, CheckSource source);
		public event CheckChangeHandler CheckChanged;



		// CONSTRUCTOR
		public TreeBox()
		{
			this.InitializeComponent();
		}


		[Browsable(true), Category("Behavior")]
		public bool AutoToggle { get { return this.autotoggle; } set { this.autotoggle = value; } } private bool autotoggle = false;

		[Browsable(true), Category("Behavior")]
		public bool DeepToggle { get { return this.deeptoggle; } set { this.deeptoggle = value; } } private bool deeptoggle = false;

		/// <summary>
		/// Index into StateImageList meaning checked. TreeNodeExt compares StateImageIndex against
		/// this and the two sibling indices, and if two are equal GetState matches them in the
		/// order unchecked, checked, partial.
		/// </summary>
		[Browsable(true), Category("Appearance")]
		public int CheckImgInd { get { return this.checkimgind; } set { this.checkimgind = value; } } private int checkimgind = 1;

		[Browsable(true), Category("Appearance")]
		public int UncheckImgInd { get { return this.uncheckimgind; } set { this.uncheckimgind = value; } } private int uncheckimgind = 0;

		[Browsable(true), Category("Appearance")]
		public int PartImgInd { get { return this.partimgind; } set { this.partimgind = value; } } private int partimgind = 2;


		/// <summary>
		/// Places the check box 17 pixels left of the label, or 33 when an ImageList adds a
		/// 16-pixel image slot, and centres it vertically. Example: Bounds.Left 60, Top 100, Height
		/// 20 with an ImageList gives (27, 102, 16, 16).
		/// </summary>
		private Rectangle GetCheckRect(TreeNode node)
		{
			int left;
			if(this.ImageList != null)
				left = node.Bounds.Left - 32 - 1;
			else
				left = node.Bounds.Left - 16 - 1;

			return new Rectangle(left, node.Bounds.Top + (node.Bounds.Height - 16) / 2, 16, 16);
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);

			// Nodes whose StateImageIndex is negative show no check box and are ignored, and
			// clicks elsewhere on the node row do not toggle.
			if(e.Button == MouseButtons.Left && this.StateImageList != null)
			{
				TreeNode node = e.Node;
				if(node.StateImageIndex >= 0)
				{
					if(this.GetCheckRect(node).Contains(e.Location))
					{
						this.TryToggle(node);
						// Raised even when AutoToggle is off, so a handler can apply its own state
						// change.
						if(this.CheckChanged != null)
							this.CheckChanged(this, node, CheckSource.Mouse);
					}
				}
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if(e.KeyCode == Keys.Space && this.StateImageList != null)
			{
				TreeNode node = SelectedNode;
				if(node != null && node.StateImageIndex >= 0)
				{
					this.TryToggle(node);
					if(this.CheckChanged != null)
						this.CheckChanged(this, node, CheckSource.Keyboard);
				}
			}
		}

		/// <summary>
		/// Without AutoToggle nothing changes here. DeepToggle selects the variant that also pushes
		/// the new state to descendants and recomputes ancestors.
		/// </summary>
		private void TryToggle(TreeNode node)
		{
			if(this.autotoggle)
			{
				if(this.deeptoggle)
					TreeNodeExt.ToggleStateDeep(node);
				else
					TreeNodeExt.ToggleState(node);
			}
		}



		// SYS.COMPONENT.MODEL.DESIGN
		#region Component Designer generated code

		private IContainer components;

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		#endregion
	}
}
