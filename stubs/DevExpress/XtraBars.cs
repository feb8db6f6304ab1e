// Stand-in replacement for DevExpress XtraBars and XtraBars.Docking: written from this project's callers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Docking;

namespace DevExpress.XtraBars
{
	// A docking strip place holder; it takes no space and paints nothing.
	public class BarDockControl : Control
	{
		/// <summary>
		/// Maps bars onto WinForms MenuStrip, StatusStrip and ToolStrip controls and dock panels
		/// onto docked Panels with Splitters, so there is none of the floating, drag docking or bar
		/// customization that DevExpress offers.
		/// </summary>
		public BarDockControl() { TabStop = false; }
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) => base.SetBoundsCore(x, y, 0, 0, specified);
	}

	public class BarDockControls : Collection<BarDockControl> { }

	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item) { Item = item; }
		public BarItem Item { get; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public abstract class BarItem : Component
	{
		ToolStripItem item;
		internal ToolStripItem Item => item ?? (item = Create());
		internal abstract ToolStripItem Create();

		public string Caption { get => Item.Text; set => Item.Text = value; }
		public bool Enabled { get => Item.Enabled; set => Item.Enabled = value; }
		public object Tag { get; set; }
		public event ItemClickEventHandler ItemClick;
		protected void OnClick() => ItemClick?.Invoke(this, new ItemClickEventArgs(this));

		// Repaints the bar at once (the caller may keep the UI thread busy afterwards).
		public void Refresh()
		{
			var owner = Item.Owner;
			if (owner != null && owner.IsHandleCreated) owner.Refresh();
		}
	}

	public class BarStaticItem : BarItem
	{
		internal override ToolStripItem Create() => new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonItem() { }
		/// <summary>
		/// The manager argument is ignored in this stub, while the DevExpress constructor adds the
		/// item to that manager's items.
		/// </summary>
		public BarButtonItem(BarManager manager, string caption) { Caption = caption; }

		internal override ToolStripItem Create()
		{
			var t = new ToolStripMenuItem();
			t.Click += (s, e) => OnClick();
			return t;
		}

		public Image Glyph { get => Item.Image; set => Item.Image = value; }
	}

	public class BarSubItem : BarItem
	{
		public BarSubItem() { }
		public BarSubItem(BarManager manager, string caption) { Caption = caption; }
		internal override ToolStripItem Create() => new ToolStripMenuItem();
		public void AddItem(BarItem item) => ((ToolStripMenuItem)Item).DropDownItems.Add(item.Item);
	}

	public class Bar : Component
	{
		readonly List<BarItem> items = new List<BarItem>();
		internal ToolStrip Strip;
		int kind;

		public Bar() { }
		public Bar(BarManager manager, string name)
		{
			BarName = name;
			manager?.Bars.Add(this);
		}

		public string BarName { get; set; }

		public void AddItem(BarItem item)
		{
			items.Add(item);
			Strip?.Items.Add(item.Item);
		}

		// kind: 0 tool strip, 1 menu strip, 2 status strip.
		internal void Place(int kind, Control form)
		{
			if (Strip == null || kind != this.kind)
			{
				var old = Strip;
				this.kind = kind;
				Strip = kind == 1 ? new MenuStrip() : kind == 2 ? new StatusStrip() : new ToolStrip();
				foreach (var i in items) Strip.Items.Add(i.Item);
				old?.Dispose();
			}
			if (kind == 1 && form is Form f) f.MainMenuStrip = (MenuStrip)Strip;
			if (Strip.Parent != form) form.Controls.Add(Strip);
		}
	}

	// Shows its MainMenu as a menu strip, its StatusBar as a status strip and other bars as tool strips on Form.
	public class BarManager : Component, ISupportInitialize, IDXMenuManager
	{
		Control form;
		Bar menu, status;

		public BarManager() { }
		public BarManager(IContainer container) { container?.Add(this); }

		public BarDockControls DockControls { get; } = new BarDockControls();
		public List<Bar> Bars { get; } = new List<Bar>();
		public int MaxItemId { get; set; }
		public void BeginInit() { }
		public void EndInit() => Build();

		public Control Form
		{
			get => form;
			set
			{
				if (form != null) form.ControlAdded -= OnControlAdded;
				form = value;
				if (form != null) form.ControlAdded += OnControlAdded;
				Build();
			}
		}

		public Bar MainMenu { get => menu; set { menu = value; Add(value); } }
		public Bar StatusBar { get => status; set { status = value; Add(value); } }

		void Add(Bar b)
		{
			if (b != null && !Bars.Contains(b)) Bars.Add(b);
			Build();
		}

		void Build()
		{
			if (form == null) return;
			foreach (var b in Bars)
				b.Place(b == menu ? 1 : b == status ? 2 : 0, form);
			DockManager.Order(form);
		}

		void OnControlAdded(object sender, ControlEventArgs e) => DockManager.Order(form);
	}
}

namespace DevExpress.XtraBars.Docking
{
	public enum DockVisibility { Visible, Hidden, AutoHide }
	public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }

	public class ControlContainer : Panel { }

	// A panel docked to a side of the form, with a splitter; its content goes into ControlContainer.
	public class DockPanel : Panel
	{
		internal Splitter Splitter;
		DockVisibility visibility = DockVisibility.Visible;

		public DockPanel()
		{
			ControlContainer = new ControlContainer { Dock = DockStyle.Fill };
			Controls.Add(ControlContainer);
		}

		public ControlContainer ControlContainer { get; }

		// Follows Visible (Show/Hide).
		public DockVisibility Visibility
		{
			get => visibility;
			// AutoHide only makes the panel visible here, and the getter never reports AutoHide,
			// whereas DevExpress collapses an auto-hidden panel to a tab at the form's edge.
			set => Visible = value != DockVisibility.Hidden;
		}

		protected override void SetVisibleCore(bool value)
		{
			visibility = value ? DockVisibility.Visible : DockVisibility.Hidden;
			base.SetVisibleCore(value);
			if (Splitter != null) Splitter.Visible = value;
		}
	}

	public class DockManager : Component, ISupportInitialize
	{
		Control form;

		public DockManager() { }
		public DockManager(IContainer container) { container?.Add(this); }

		public List<DockPanel> Panels { get; } = new List<DockPanel>();
		public void BeginInit() { }
		public void EndInit() { }

		public Control Form
		{
			get => form;
			set
			{
				if (form != null) form.ControlAdded -= OnControlAdded;
				form = value;
				if (form != null) form.ControlAdded += OnControlAdded;
			}
		}

		void OnControlAdded(object sender, ControlEventArgs e) => Order(form);

		public DockPanel AddPanel(DockingStyle dock)
		{
			var d = dock == DockingStyle.Top ? DockStyle.Top : dock == DockingStyle.Bottom ? DockStyle.Bottom : dock == DockingStyle.Right ? DockStyle.Right : dock == DockingStyle.Fill ? DockStyle.Fill : DockStyle.Left;
			var p = new DockPanel { Dock = d, Size = new Size(200, 200) };
			if (d != DockStyle.Fill) p.Splitter = new Splitter { Dock = d };
			Panels.Add(p);
			if (form != null)
			{
				if (p.Splitter != null) form.Controls.Add(p.Splitter);
				form.Controls.Add(p);
				Order(form);
			}
			return p;
		}

		// Docking order on the form: tool strips outermost, then dock panels (each outside its splitter), then the rest.
		internal static void Order(Control form)
		{
			if (form == null) return;
			var c = form.Controls;
			for (int i = c.Count - 1; i >= 0; i--)
				if (c[i] is DockPanel p && p.Splitter != null && p.Splitter.Parent == form) p.Splitter.SendToBack();
			foreach (Control x in new List<Control>(EachOf<DockPanel>(c))) x.SendToBack();
			foreach (Control x in new List<Control>(EachOf<ToolStrip>(c))) x.SendToBack();
		}

		static IEnumerable<Control> EachOf<T>(Control.ControlCollection c)
		{
			foreach (Control x in c)
				if (x is T) yield return x;
		}
	}
}
