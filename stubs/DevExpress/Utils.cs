// Stand-in replacement for DevExpress Data, Utils, Utils.Commands and Utils.Menu: written from this project's callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Data
{
	/// <summary>
	/// Imitates DevExpress appearance, tool tip, command and popup menu types on top of plain
	/// WinForms ToolTip and ToolStrip controls, so none of the DevExpress skinning or painting
	/// takes place.
	/// </summary>
	public enum ColumnSortOrder { None, Ascending, Descending }
	public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.Utils.Commands
{
	public abstract class Command
	{
		public virtual void Execute() { }
	}
}

namespace DevExpress.Utils
{
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum ToolTipType { Default, Standard, SuperTip }

	public class AppearanceOptions
	{
		internal Action Changed;
		bool back, border, font, fore, text;
		bool Set(ref bool f, bool v) { f = v; Changed?.Invoke(); return v; }
		public bool UseBackColor { get => back; set => Set(ref back, value); }
		public bool UseBorderColor { get => border; set => Set(ref border, value); }
		public bool UseFont { get => font; set => Set(ref font, value); }
		public bool UseForeColor { get => fore; set => Set(ref fore, value); }
		public bool UseTextOptions { get => text; set => Set(ref text, value); }
	}

	public class TextOptions
	{
		internal Action Changed;
		HorzAlignment h; VertAlignment v; WordWrap w;
		public HorzAlignment HAlignment { get => h; set { h = value; Changed?.Invoke(); } }
		public VertAlignment VAlignment { get => v; set { v = value; Changed?.Invoke(); } }
		public WordWrap WordWrap { get => w; set { w = value; Changed?.Invoke(); } }

		internal static StringAlignment Align(HorzAlignment a) => a == HorzAlignment.Center ? StringAlignment.Center : a == HorzAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
		internal static StringAlignment Align(VertAlignment a) => a == VertAlignment.Top ? StringAlignment.Near : a == VertAlignment.Bottom ? StringAlignment.Far : StringAlignment.Center;

		internal ContentAlignment Content
		{
			get
			{
				int col = (int)Align(h), row = (int)Align(v);
				return (ContentAlignment)(1 << (row * 4 + col));
			}
		}
	}

	// Setting a value also sets its Use* flag; owners listen to Changed and re-apply.
	public class AppearanceObject
	{
		Color back, border, fore; Font font;
		public event EventHandler Changed;
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();

		public AppearanceObject()
		{
			Options.Changed = Raise;
			TextOptions.Changed = () => { Options.UseTextOptions = true; };
		}

		void Raise() => Changed?.Invoke(this, EventArgs.Empty);
		public Color BackColor { get => back; set { back = value; Options.UseBackColor = true; } }
		public Color BorderColor { get => border; set { border = value; Options.UseBorderColor = true; } }
		public Color ForeColor { get => fore; set { fore = value; Options.UseForeColor = true; } }
		public Font Font { get => font ?? Control.DefaultFont; set { font = value; Options.UseFont = value != null; } }

		public TextOptions GetTextOptions() => TextOptions;

		public StringFormat GetStringFormat() => GetStringFormat(TextOptions);

		public StringFormat GetStringFormat(TextOptions o)
		{
			var f = new StringFormat { Alignment = TextOptions.Align(o.HAlignment), LineAlignment = TextOptions.Align(o.VAlignment), Trimming = StringTrimming.EllipsisCharacter };
			if (o.WordWrap == WordWrap.NoWrap)
				f.FormatFlags |= StringFormatFlags.NoWrap;
			return f;
		}

		// Copies the values whose Use* flag is set.
		internal void Combine(AppearanceObject a)
		{
			if (a == null) return;
			if (a.Options.UseBackColor) BackColor = a.back;
			if (a.Options.UseForeColor) ForeColor = a.fore;
			if (a.Options.UseBorderColor) BorderColor = a.border;
			if (a.Options.UseFont) Font = a.font;
			if (a.Options.UseTextOptions)
			{
				TextOptions.HAlignment = a.TextOptions.HAlignment;
				TextOptions.VAlignment = a.TextOptions.VAlignment;
				TextOptions.WordWrap = a.TextOptions.WordWrap;
			}
		}

		// Binds an appearance to a control: back, fore colour and font reach the control when set.
		internal static AppearanceObject For(Control c)
		{
			var a = new AppearanceObject();
			a.Changed += (s, e) =>
			{
				if (a.Options.UseBackColor) c.BackColor = a.back;
				if (a.Options.UseForeColor) c.ForeColor = a.fore;
				if (a.Options.UseFont && a.font != null) c.Font = a.font;
				if (a.Options.UseBorderColor) c.Invalidate();
			};
			return a;
		}

		internal static void PaintBorder(AppearanceObject a, Control c, Graphics g)
		{
			if (!a.Options.UseBorderColor) return;
			using (var p = new Pen(a.border))
				g.DrawRectangle(p, 0, 0, c.Width - 1, c.Height - 1);
		}
	}

	public class SerializableAppearanceObject : AppearanceObject { }

	public class KeyShortcut
	{
		public KeyShortcut(Keys key) { Key = key; }
		public Keys Key { get; }
	}

	/// <summary>
	/// An empty class in this stub, whereas the DevExpress SuperToolTip holds items such as a title
	/// and content text.
	/// </summary>
	public class SuperToolTip { }

	public class ToolTipControlInfo
	{
		public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
		public object Object { get; }
		public string Text { get; }
	}

	public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
	{
		public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point pos) { SelectedControl = control; ControlMousePosition = pos; }
		public Control SelectedControl { get; }
		public Point ControlMousePosition { get; }
		public ToolTipControlInfo Info { get; set; }
	}

	public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

	public class ToolTipController : Component
	{
		readonly ToolTip tip = new ToolTip();
		object shown;

		public ToolTipController() { }
		public ToolTipController(IContainer container) { container?.Add(this); }

		public int AutoPopDelay { get => tip.AutoPopDelay; set => tip.AutoPopDelay = value; }
		/// <summary>
		/// Only stored in this stub: tips always appear as a plain WinForms ToolTip, while in
		/// DevExpress SuperTip makes the controller show super tool tips.
		/// </summary>
		public ToolTipType ToolTipType { get; set; }
		public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

		public void SetToolTip(Control control, string text) => tip.SetToolTip(control, text);

		// Called by controls that ask their controller for the tip under the mouse.
		internal void Poll(Control c, Point pos)
		{
			if (GetActiveObjectInfo == null) return;
			var e = new ToolTipControllerGetActiveObjectInfoEventArgs(c, pos);
			GetActiveObjectInfo(this, e);
			if (e.Info == null || string.IsNullOrEmpty(e.Info.Text)) { HideHint(c); return; }
			if (Equals(shown, e.Info.Object)) return;
			shown = e.Info.Object;
			tip.Show(e.Info.Text, c, pos.X + 12, pos.Y + 18, AutoPopDelay);
		}

		internal void HideHint(Control c)
		{
			if (shown == null) return;
			shown = null;
			tip.Hide(c);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) tip.Dispose();
			base.Dispose(disposing);
		}
	}

	// One shared tool tip for the ToolTip properties of buttons, labels and editors.
	internal static class Tips
	{
		static ToolTip tip;
		internal static void Set(Control c, string text) => (tip ?? (tip = new ToolTip())).SetToolTip(c, text);
	}
}

namespace DevExpress.Utils.Menu
{
	using System.Collections.ObjectModel;

	public enum MenuViewType { Menu, Toolbar, RibbonMiniToolbar }

	public interface IDXMenuManager { }

	public interface IDXDropDownControl
	{
		void Show(IDXMenuManager manager, Control control, Point pos);
	}

	public class DXMenuItem
	{
		public DXMenuItem() : this("") { }
		public DXMenuItem(string caption) : this(caption, null) { }
		public DXMenuItem(string caption, EventHandler click) : this(caption, click, null) { }
		public DXMenuItem(string caption, EventHandler click, Image image)
		{
			Caption = caption;
			Image = image;
			if (click != null) Click += click;
		}

		public string Caption { get; set; }
		public Image Image { get; set; }
		public object Tag { get; set; }
		public bool BeginGroup { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public event EventHandler Click;

		// The handler gets the DXMenuItem itself as sender.
		protected virtual void OnClick() => Click?.Invoke(this, EventArgs.Empty);

		internal virtual ToolStripItem Build()
		{
			var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible };
			t.Click += (s, e) => OnClick();
			return t;
		}
	}

	public class DXMenuCheckItem : DXMenuItem
	{
		bool check;
		public DXMenuCheckItem() { }
		public DXMenuCheckItem(string caption) : base(caption) { }
		public DXMenuCheckItem(string caption, bool check) : this(caption, check, null, null) { }
		public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged) : base(caption, null, image)
		{
			this.check = check;
			if (checkedChanged != null) CheckedChanged += checkedChanged;
		}

		public event EventHandler CheckedChanged;

		public bool Checked
		{
			get => check;
			set
			{
				if (check == value) return;
				check = value;
				CheckedChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		// A click toggles Checked first, so the handlers read the new state.
		protected override void OnClick()
		{
			Checked = !Checked;
			base.OnClick();
		}

		internal override ToolStripItem Build()
		{
			var t = (ToolStripMenuItem)base.Build();
			t.Checked = check;
			return t;
		}
	}

	public class DXMenuItemCollection : Collection<DXMenuItem> { }

	public class DXSubMenuItem : DXMenuItem
	{
		public DXSubMenuItem() { }
		public DXSubMenuItem(string caption) : base(caption) { }
		public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

		internal static void Fill(ToolStripItemCollection into, DXMenuItemCollection items)
		{
			bool first = true;
			foreach (var i in items)
			{
				if (i.BeginGroup && !first) into.Add(new ToolStripSeparator());
				into.Add(i.Build());
				first = false;
			}
		}

		internal override ToolStripItem Build()
		{
			var t = (ToolStripMenuItem)base.Build();
			Fill(t.DropDownItems, Items);
			return t;
		}
	}

	public class DXPopupMenu : DXSubMenuItem, IDXDropDownControl
	{
		ContextMenuStrip strip;
		public DXPopupMenu() { }
		/// <summary>
		/// Stored but never read here: the popup always opens as a context menu strip, whereas
		/// DevExpress can show it as a toolbar or ribbon mini toolbar by this setting.
		/// </summary>
		public MenuViewType MenuViewType { get; set; }

		// pos is relative to control.
		public void Show(IDXMenuManager manager, Control control, Point pos)
		{
			HidePopup();
			strip = new ContextMenuStrip();
			Fill(strip.Items, Items);
			strip.Show(control, pos);
		}

		public void HidePopup()
		{
			strip?.Close();
		}
	}
}
