/*
 * Opens a window with one docked TreeBox whose state image list holds three checkbox pictures
 * drawn by the system renderer, fills it with a small produce tree marked No throughout, and
 * prints each check change with its source and resulting state.
 */
namespace PribeVel.Controls.Trees.Demo
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Windows.Forms.VisualStyles;


	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			TreeBox tree = new TreeBox();
			tree.Dock = DockStyle.Fill;
			tree.StateImageList = new ImageList();
			// Images land at indices 0, 1 and 2 in the order of this array: unchecked, checked,
			// mixed.
			foreach(CheckBoxState state in new CheckBoxState[] { CheckBoxState.UncheckedNormal, CheckBoxState.CheckedNormal, CheckBoxState.MixedNormal })
			{
				Bitmap image = new Bitmap(16, 16);
				using(Graphics graphics = Graphics.FromImage(image))
					CheckBoxRenderer.DrawCheckBox(graphics, new Point(1, 1), state);
				tree.StateImageList.Images.Add(image);
			}

			TreeNode fruit = tree.Nodes.Add("Fruit");
			fruit.Nodes.Add("Apple");
			fruit.Nodes.Add("Pear");
			TreeNode vegetables = tree.Nodes.Add("Vegetables");
			vegetables.Nodes.Add("Carrot");
			vegetables.Nodes.Add("Cabbage").Nodes.Add("Red cabbage");
			Program.SetNo(tree.Nodes);
			tree.ExpandAll();

			tree.AutoToggle = true;
			tree.DeepToggle = true;
			tree.CheckChanged += (sender, node, source) => Console.WriteLine("{0}: {1} is {2}", source, node.Text, TreeNodeExt.GetState(node));

			Form form = new Form();
			form.Text = "TreeBox";
			form.Controls.Add(tree);
			Application.Run(form);
		}

		/// <summary>
		/// Walks depth first, setting a node before its children, so nested nodes such as Red
		/// cabbage are reached.
		/// </summary>
		private static void SetNo(TreeNodeCollection nodes)
		{
			foreach(TreeNode node in nodes)
			{
				TreeNodeExt.SetState(node, CheckedState.No);
				Program.SetNo(node.Nodes);
			}
		}
	}
}
