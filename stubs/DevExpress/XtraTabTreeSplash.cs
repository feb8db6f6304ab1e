// Stand-in replacement for DevExpress XtraTab, XtraTreeList, XtraSplashScreen and XtraWaitForm: written from this project's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraWaitForm;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
		public XtraTabPage() { }
		public XtraTabPage(string text) : base(text) { }
	}

	public class TabPageChangedEventArgs : EventArgs
	{
		public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
		public XtraTabPage PrevPage { get; }
		public XtraTabPage Page { get; }
	}

	public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

	public class TabPageChangingEventArgs : TabPageChangedEventArgs
	{
		public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
		public bool Cancel { get; set; }
	}

	public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

	public class XtraTabControl : TabControl
	{
		XtraTabPage shown, leaving;

		public XtraTabPage SelectedTabPage { get => SelectedTab as XtraTabPage; set => SelectedTab = value; }
		public event TabPageChangingEventHandler SelectedPageChanging;
		public event TabPageChangedEventHandler SelectedPageChanged;

		// the page being left: Mono raises no SelectedIndexChanged for the page selected when it was added
		protected override void OnDeselecting(TabControlCancelEventArgs e)
		{
			base.OnDeselecting(e);
			leaving = e.TabPage as XtraTabPage;
		}

		protected override void OnSelecting(TabControlCancelEventArgs e)
		{
			base.OnSelecting(e);
			var a = new TabPageChangingEventArgs(leaving, e.TabPage as XtraTabPage);
			SelectedPageChanging?.Invoke(this, a);
			if (a.Cancel) e.Cancel = true;
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			var prev = shown;
			shown = SelectedTabPage;
			if (prev != shown) SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, shown));
		}

		/// <summary>
		/// In this stub only page headers are detected and every other point gives None, unlike
		/// DevExpress, whose hit info also tells apart other parts of the tab control.
		/// </summary>
		public XtraTabHitInfo CalcHitInfo(Point pt)
		{
			for (int i = 0; i < TabCount; i++)
				if (GetTabRect(i).Contains(pt)) return new XtraTabHitInfo { HitTest = XtraTabHitTest.PageHeader, Page = TabPages[i] as XtraTabPage };
			return new XtraTabHitInfo();
		}
	}
}

namespace DevExpress.XtraTab.ViewInfo
{
	public enum XtraTabHitTest { None, PageHeader }

	public class XtraTabHitInfo
	{
		public XtraTabHitTest HitTest { get; internal set; }
		public XtraTabPage Page { get; internal set; }
	}
}

namespace DevExpress.XtraWaitForm
{
	// A small owned window with a caption and a description line.
	public class WaitForm : XtraForm
	{
		readonly Label caption, description;

		public WaitForm()
		{
			FormBorderStyle = FormBorderStyle.FixedSingle;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			ClientSize = new Size(280, 64);
			Padding = new Padding(10, 6, 10, 6);
			description = new Label { Dock = DockStyle.Fill };
			caption = new Label { Dock = DockStyle.Top, Height = 24, Font = new Font(Font, FontStyle.Bold) };
			Controls.Add(description);
			Controls.Add(caption);
		}

		public virtual void SetCaption(string caption) => this.caption.Text = caption;
		public virtual void SetDescription(string description) => this.description.Text = description;
	}
}

namespace DevExpress.XtraSplashScreen
{
	// Shows a wait form of the given type, owned by and centred on the parent; the texts repaint at once,
	// because the work runs on the UI thread.
	public class SplashScreenManager : System.ComponentModel.Component
	{
		readonly Form parent;
		readonly Type type;
		Form form;

		/// <summary>
		/// useFadeIn and useFadeOut are ignored in this stub, so the wait form appears and closes
		/// at once, unlike DevExpress, which fades the form in or out when these are true.
		/// </summary>
		public SplashScreenManager(Form parentForm, Type waitFormType, bool useFadeIn, bool useFadeOut)
		{
			parent = parentForm;
			type = waitFormType;
		}

		public void ShowWaitForm()
		{
			if (form != null) return;
			form = (Form)Activator.CreateInstance(type);
			form.StartPosition = FormStartPosition.Manual;
			var r = parent != null && parent.Visible ? parent.Bounds : Screen.PrimaryScreen.WorkingArea;
			form.Location = new Point(r.Left + (r.Width - form.Width) / 2, r.Top + (r.Height - form.Height) / 2);
			if (parent != null && parent.Visible) form.Show(parent);
			else form.Show();
			form.Refresh();
		}

		public void SetWaitFormCaption(string caption)
		{
			if (form is WaitForm w) w.SetCaption(caption);
			else if (form != null) form.Text = caption;
			form?.Refresh();
		}

		public void SetWaitFormDescription(string description)
		{
			(form as WaitForm)?.SetDescription(description);
			form?.Refresh();
		}

		public void CloseWaitForm()
		{
			form?.Close();
			form?.Dispose();
			form = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) CloseWaitForm();
			base.Dispose(disposing);
		}
	}
}

namespace DevExpress.XtraTreeList
{
	public class TreeListColumn
	{
		public string Name { get; set; }
		public string FieldName { get; set; }
		public string Caption { get; set; }
		public bool Visible { get; set; } = true;
		internal object Key => string.IsNullOrEmpty(FieldName) ? Name : FieldName;
	}

	public class TreeListColumnCollection : Collection<TreeListColumn>
	{
		public TreeListColumn this[string name] => this.FirstOrDefault(c => c.Name == name || c.FieldName == name);
		public void AddRange(TreeListColumn[] columns) { foreach (var c in columns) Add(c); }
	}

	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(TreeListNode node) { Node = node; }
		public TreeListNode Node { get; }
	}

	public delegate void NodeEventHandler(object sender, NodeEventArgs e);

	// A tree whose nodes keep a value per column and show a three-state check box (image 0 unchecked, 1 checked, 2 indeterminate).
	public class TreeList : TreeView
	{
		public TreeList()
		{
			ImageList = new ImageList { ImageSize = new Size(16, 16) };
			foreach (var s in new[] { ButtonState.Normal, ButtonState.Checked, ButtonState.Inactive })
			{
				var b = new Bitmap(16, 16);
				using (var g = Graphics.FromImage(b))
					if (s == ButtonState.Inactive) ControlPaint.DrawMixedCheckBox(g, 1, 1, 13, 13, ButtonState.Checked | ButtonState.Flat);
					else ControlPaint.DrawCheckBox(g, 1, 1, 13, 13, s | ButtonState.Flat);
				ImageList.Images.Add(b);
			}
		}

		public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
		public new TreeListNodes Nodes => new TreeListNodes(base.Nodes);
		public TreeListNode FocusedNode { get => SelectedNode as TreeListNode; set => SelectedNode = value; }
		public event NodeEventHandler AfterCheckNode;

		// nodeData: the column values in column order, or the node text.
		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
		{
			var n = new TreeListNode();
			(parentNode != null ? parentNode.BaseNodes : base.Nodes).Add(n);
			if (nodeData is object[] values)
				for (int i = 0; i < values.Length && i < Columns.Count; i++) n[Columns[i]] = values[i];
			else n.Text = nodeData?.ToString();
			return n;
		}

		// A click on the check box toggles it: checked becomes unchecked, anything else checked.
		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick(e);
			if (e.Button == MouseButtons.Left && e.Node is TreeListNode n && e.X < e.Node.Bounds.Left && e.X >= e.Node.Bounds.Left - 20)
			{
				n.CheckState = n.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
				AfterCheckNode?.Invoke(this, new NodeEventArgs(n));
			}
		}
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		readonly TreeNodeCollection nodes;
		internal TreeListNodes(TreeNodeCollection nodes) { this.nodes = nodes; }
		public int Count => nodes.Count;
		public TreeListNode this[int index] => nodes[index] as TreeListNode;
		public IEnumerator<TreeListNode> GetEnumerator() => nodes.OfType<TreeListNode>().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	// Keeps a value per column, keyed by the column or its name.
	public class TreeListNode : TreeNode
	{
		readonly Dictionary<object, object> values = new Dictionary<object, object>();
		int state;

		internal TreeNodeCollection BaseNodes => base.Nodes;
		public new TreeListNodes Nodes => new TreeListNodes(base.Nodes);
		public TreeListNode ParentNode => Parent as TreeListNode;
		public XtraTreeList.TreeList TreeList => TreeView as XtraTreeList.TreeList;
		public bool HasChildren => base.Nodes.Count > 0;

		object Key(object column) => column is XtraTreeList.TreeListColumn c ? c.Key : column is string s && TreeList?.Columns[s] != null ? TreeList.Columns[s].Key : column;

		public object GetValue(object column) => values.TryGetValue(Key(column) ?? "", out var v) ? v : null;

		public void SetValue(object column, object value)
		{
			values[Key(column) ?? ""] = value;
			var t = TreeList;
			if (t != null && t.Columns.Count > 0)
				Text = string.Join("  ", t.Columns.Where(c => c.Visible).Select(c => GetValue(c)).Where(v => v != null && !(v is CheckState) && !(v is bool)));
		}

		public object this[object column] { get => GetValue(column); set => SetValue(column, value); }

		// The check box image: 0 unchecked, 1 checked, 2 indeterminate.
		public new int StateImageIndex
		{
			get => state;
			set => state = ImageIndex = SelectedImageIndex = value;
		}

		/// <summary>
		/// In this stub the check state and the state image are one stored value, so setting either
		/// changes the other, unlike DevExpress, where CheckState and StateImageIndex are separate
		/// properties.
		/// </summary>
		public CheckState CheckState { get => (CheckState)Math.Max(0, Math.Min(2, state)); set => StateImageIndex = (int)value; }
	}
}
