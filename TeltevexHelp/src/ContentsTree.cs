/*
 * Builds a navigation tree from an XML contents document fetched from ContentsUrl. Each child
 * element becomes a node labelled by its "name" attribute, and its "url" attribute is stored in
 * the node's Name. Double-clicking a leaf, or selecting one with the mouse or keyboard, raises
 * OnPage with that stored url. Highlight works the other way: it finds and selects the node whose
 * url matches a page's file name.
 */
using System;
using System.Xml;
using Teltevex.Client;
using System.Windows.Forms;
using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Help
{
	internal class ContentsTree : TreeView
	{
		public event SimpleEventHandler OnPage;

		public ContentsTree(string ContentsUrl) : base() {
			ShowRootLines = false;
			HideSelection = false;
			this.Font = Art.StandardFont;
			Scrollable = true;

			ImageList = new ImageList();
			// Image index 0 is the web-page icon and index 1 is the contents-page icon, in the
			// order of IconTypes. Each icon is drawn over the window colour.
			ImageList.ImageSize = new Size(24, 24);

			Tico[] IconTypes = new Tico[] { Tico.WebPage, Tico.ContentsPage};
			Bitmap B = null;
			Graphics G=null;
			for(int i=0;i<IconTypes.Length;i++) {
				B = new Bitmap(24,24);
				G = Graphics.FromImage(B);
				G.Clear(SystemColors.Window);
				G.DrawImage(Icons.Get(IconTypes[i]),0,0,24,24);
				G.Dispose();
				ImageList.Images.Add(B);
			}

			XmlDocument D = new XmlDocument();
			D.LoadXml(Tools.Load(ContentsUrl));
			LoadNode(D.DocumentElement, this.Nodes);
		}

		private void LoadNode(XmlNode N, TreeNodeCollection Coll) {
			XmlNode Node = N.FirstChild;
			TreeNode TN = null;
			while(Node != null) {
				// Each child element is expected to carry a "name" attribute.
				TN = new TreeNode(Node.Attributes["name"].Value);
				if(Node.Attributes["url"] != null) {
					TN.Name = Node.Attributes["url"].Value;
				}
				Coll.Add(TN);
				if(Node.HasChildNodes) {
					LoadNode(Node, TN.Nodes);
				} else {
					// Only leaves are given image 1. Nodes with children keep the default index 0.
					TN.ImageIndex = 1;
					TN.SelectedImageIndex = 1;
				}
				Node = Node.NextSibling;	
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			if(e.Button == MouseButtons.Right) {
				// A right click moves the selection to the node under the pointer before the base
				// handling runs.
				this.SelectedNode = this.GetNodeAt(e.X,e.Y);
			}
			base.OnMouseDown(e);
		}

		protected override void OnDoubleClick(EventArgs e) {
			if(SelectedNode != null && SelectedNode.Nodes.Count == 0) {
				if(OnPage!=null)
					OnPage(SelectedNode.Name);
			}
		}
		protected override void OnAfterSelect(TreeViewEventArgs e) {
			// Selecting a node from code, as Highlight does, reports TreeViewAction.Unknown, so
			// highlighting a page does not raise OnPage again.
			if(e.Action != TreeViewAction.Unknown && SelectedNode != null && SelectedNode.Nodes.Count == 0) {
				if(OnPage!=null)
					OnPage(SelectedNode.Name);
			}
		}

		public void Highlight(string PageName) {
			// For example, "docs/pages/intro.xml" becomes "intro.xml". With no separator, i is -1
			// and the whole string is used.
			int i = PageName.LastIndexOfAny(new char [] { '/', '\\' });
			HighlightNode(PageName.Substring(i+1),Nodes);
		}

		/// <summary>
		/// Searches depth-first in tree order and selects only the first match.
		/// </summary>
		private bool HighlightNode(string PageName, TreeNodeCollection N) {
			for(int i=0;i<N.Count;i++) {
				if(N[i].Name == PageName) {
					SelectedNode = N[i];
					N[i].EnsureVisible();
					return true;
				} 
				if(N[i].Nodes.Count > 0) {
					if(HighlightNode(PageName, N[i].Nodes)) {
						return true;
					}
				}
			}
			return false;
		}

	}
}
