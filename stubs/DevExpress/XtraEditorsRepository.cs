// Stand-in replacement for DevExpress XtraEditors.Controls and XtraEditors.Repository: written from this project's callers.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Undo, Redo, Delete, Ellipsis, DropDown, Combo, Clear, Search }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Ellipsis) { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		/// <summary>
		/// The width, enabled, visible, isLeft, imageLocation, shortcut, appearance, superTip and
		/// enableImageTransparency arguments are dropped in this stub, which has no properties for
		/// them, while DevExpress keeps each of them on the EditorButton it builds; here only kind,
		/// caption, image, toolTip and tag are kept.
		/// </summary>
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
			Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency) : this(kind)
		{
			Caption = caption;
			Image = image;
			ToolTip = toolTip;
			Tag = tag;
		}

		public ButtonPredefines Kind { get; set; }
		public string Caption { get; set; }
		public Image Image { get; set; }
		public string ToolTip { get; set; }
		public object Tag { get; set; }
	}

	public class EditorButtonCollection : Collection<EditorButton>
	{
		public void AddRange(EditorButton[] buttons)
		{
			foreach (var b in buttons) Add(b);
		}
	}

	public class CloseUpEventArgs : EventArgs
	{
		public CloseUpEventArgs(object value) { Value = value; }
		public object Value { get; set; }
		public bool AcceptValue { get; set; } = true;
	}

	public delegate void CloseUpEventHandler(object sender, CloseUpEventArgs e);

	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		public BaseContainerValidateEditorEventArgs(object value) { Value = value; }
		public object Value { get; set; }
		public bool Valid { get; set; } = true;
		public string ErrorText { get; set; }
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

	// Changes notify the owner, which re-fills its list.
	public class ComboBoxItemCollection : CollectionBase
	{
		int locks;
		internal event EventHandler Changed;
		void Raise() { if (locks == 0) Changed?.Invoke(this, EventArgs.Empty); }

		public object this[int index] { get => InnerList[index]; set => List[index] = value; }
		public int Add(object item) => List.Add(item);
		public int IndexOf(object item) => InnerList.IndexOf(item);
		public bool Contains(object item) => InnerList.Contains(item);
		public void Insert(int index, object item) => List.Insert(index, item);
		public void Remove(object item) => List.Remove(item);

		public void AddRange(object[] items)
		{
			locks++;
			try { foreach (var o in items) List.Add(o); }
			finally { locks--; }
			Raise();
		}

		protected override void OnInsertComplete(int index, object value) => Raise();
		protected override void OnRemoveComplete(int index, object value) => Raise();
		protected override void OnSetComplete(int index, object oldValue, object newValue) => Raise();
		protected override void OnClearComplete() => Raise();
	}

	public class ImageComboBoxItem
	{
		public ImageComboBoxItem() : this("", null, -1) { }
		public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }
		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			Description = description;
			Value = value;
			ImageIndex = imageIndex;
		}

		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; }
		public override string ToString() => Description;
	}

	public class ImageComboBoxItemCollection : ComboBoxItemCollection
	{
		public new ImageComboBoxItem this[int index] { get => (ImageComboBoxItem)base[index]; set => base[index] = value; }

		public ImageComboBoxItem GetItem(object value)
		{
			foreach (ImageComboBoxItem i in InnerList)
				if (Equals(i.Value, value)) return i;
			return null;
		}

		internal int IndexOfValue(object value)
		{
			for (int i = 0; i < Count; i++)
				if (Equals(this[i].Value, value)) return i;
			return -1;
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	// The settings of an editor; also the cell editor of a grid column, which creates the in-place editor from it.
	public class RepositoryItem : Component, ISupportInitialize
	{
		int locks;
		BorderStyles border;

		public RepositoryItem() { Appearance.Changed += (s, e) => OnChanged(); }

		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public BorderStyles BorderStyle { get => border; set { border = value; OnChanged(); } }
		public bool AllowFocused { get; set; } = true;
		public bool AutoHeight { get; set; } = true;
		public string Name { get; set; }

		// Raised with the editor control as sender.
		public event EventHandler EditValueChanged;
		internal event EventHandler Changed;

		public void BeginInit() { }
		public void EndInit() { }
		public void BeginUpdate() => locks++;
		public void EndUpdate() { if (locks > 0) locks--; OnChanged(); }

		protected void OnChanged() { if (locks == 0) Changed?.Invoke(this, EventArgs.Empty); }
		internal void RaiseEditValueChanged(BaseEdit editor) => EditValueChanged?.Invoke(editor, EventArgs.Empty);

		public virtual BaseEdit CreateEditor() => new TextEdit();

		public virtual string GetDisplayText(object editValue) => editValue == null || editValue is DBNull ? "" : editValue.ToString();

		// Paints a grid cell that shows value with these settings.
		internal virtual void DrawCell(Graphics g, Rectangle r, object value, string text, AppearanceObject app)
		{
			using (var b = new SolidBrush(app.ForeColor))
			using (var f = app.GetStringFormat())
				g.DrawString(text, app.Font, b, Rectangle.Inflate(r, -2, 0), f);
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public override BaseEdit CreateEditor() => new TextEdit(this);
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		TextEditStyles style;
		public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
		public TextEditStyles TextEditStyle { get => style; set { style = value; OnChanged(); } }
		public override BaseEdit CreateEditor() => new ButtonEdit(this);
	}

	public class RepositoryItemPopupBase : RepositoryItemButtonEdit { }

	public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

	public class RepositoryItemComboBox : RepositoryItemPopupBase
	{
		readonly ComboBoxItemCollection items;

		public RepositoryItemComboBox()
		{
			items = CreateItems();
			items.Changed += (s, e) => OnChanged();
		}

		internal virtual ComboBoxItemCollection CreateItems() => new ComboBoxItemCollection();
		public ComboBoxItemCollection Items => items;
		public override BaseEdit CreateEditor() => new ComboBoxEdit(this);
	}

	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		internal override ComboBoxItemCollection CreateItems() => new ImageComboBoxItemCollection();
		public new ImageComboBoxItemCollection Items => (ImageComboBoxItemCollection)base.Items;
		public object SmallImages { get; set; }
		public HorzAlignment GlyphAlignment { get; set; }
		public override BaseEdit CreateEditor() => new ImageComboBoxEdit(this);

		public override string GetDisplayText(object editValue) => Items.GetItem(editValue)?.Description ?? base.GetDisplayText(editValue);

		internal Image ImageOf(ImageComboBoxItem item)
		{
			var list = SmallImages as ImageList;
			return item != null && list != null && item.ImageIndex >= 0 && item.ImageIndex < list.Images.Count ? list.Images[item.ImageIndex] : null;
		}

		internal override void DrawCell(Graphics g, Rectangle r, object value, string text, AppearanceObject app)
		{
			var item = Items.GetItem(value);
			var img = ImageOf(item);
			if (img != null)
			{
				int x = GlyphAlignment == HorzAlignment.Center && string.IsNullOrEmpty(text) ? r.X + (r.Width - img.Width) / 2
					: GlyphAlignment == HorzAlignment.Far ? r.Right - img.Width - 2 : r.X + 2;
				g.DrawImage(img, x, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
				if (GlyphAlignment != HorzAlignment.Far) r = Rectangle.FromLTRB(x + img.Width, r.Y, r.Right, r.Bottom);
			}
			base.DrawCell(g, r, value, text, app);
		}
	}

	public class RepositoryItemDateEdit : RepositoryItemPopupBase
	{
		public object NullDate { get; set; }
		public DateTime MinValue { get; set; } = DateTime.MinValue;
		public DateTime MaxValue { get; set; } = DateTime.MaxValue;
		public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
		public override BaseEdit CreateEditor() => new DateEdit(this);

		// DateTime.MinValue (and NullDate) is the empty date.
		public override string GetDisplayText(object editValue)
		{
			if (editValue is DateTime d)
				return d == DateTime.MinValue || Equals(editValue, NullDate) ? "" : d.ToShortDateString();
			return base.GetDisplayText(editValue);
		}
	}

	public class RepositoryItemColorEdit : RepositoryItemPopupBase
	{
		public Color[] CustomColors { get; set; }
		public override BaseEdit CreateEditor() => new ColorEdit(this);

		internal override void DrawCell(Graphics g, Rectangle r, object value, string text, AppearanceObject app)
		{
			if (value is Color c && !c.IsEmpty)
				using (var b = new SolidBrush(c))
					g.FillRectangle(b, Rectangle.Inflate(r, -3, -3));
		}
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		string caption = "";
		public string Caption { get => caption; set { caption = value ?? ""; OnChanged(); } }
		public override BaseEdit CreateEditor() => new CheckEdit(this);
		public override string GetDisplayText(object editValue) => "";

		internal override void DrawCell(Graphics g, Rectangle r, object value, string text, AppearanceObject app)
		{
			if (!(value is bool b)) return;
			int x = app.TextOptions.HAlignment == HorzAlignment.Near ? r.X + 3 : r.X + (r.Width - 13) / 2;
			ControlPaint.DrawCheckBox(g, x, r.Y + (r.Height - 13) / 2, 13, 13, (b ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
		}
	}
}
