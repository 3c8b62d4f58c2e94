// Stand-in for the commercial toolbar library (Syncfusion XPMenus, Tools.CommandBar and
// Collections.VisuallyInheritableList) that cannot be had here. Only the members the
// configuration program calls, built on Windows Forms menus and tool strips: a Bar with the
// main-menu style becomes the form's MenuStrip, any other Bar a CommandBar (ToolStrip) docked at
// the top. A BarItem is a model that may stand in several containers; each container makes its
// own view item (ToolStripMenuItem or ToolStripButton), and clicking any view raises the BarItem's
// Click with the BarItem as sender. F1 in a menu raises the form's HelpRequested, as on Windows.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Syncfusion.Collections
{
	/// <summary>A list that tells its owner when it changes.</summary>
	public class VisuallyInheritableList : ArrayList
	{
		private readonly object m_Parent;

		public VisuallyInheritableList(object parent) { m_Parent = parent; }

		/// <summary>The Bar, ParentBarItem or BarManager that owns the list.</summary>
		public object Parent { get { return m_Parent; } }

		public event EventHandler Changed;

		protected void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public override int Add(object value) { int index = base.Add(value); OnChanged(); return index; }
		public override void Insert(int index, object value) { base.Insert(index, value); OnChanged(); }
		public override void Remove(object obj) { base.Remove(obj); OnChanged(); }
		public override void RemoveAt(int index) { base.RemoveAt(index); OnChanged(); }
		public override void Clear() { base.Clear(); OnChanged(); }
	}
}

namespace Syncfusion.Windows.Forms.Tools
{
	/// <summary>The tool strip a toolbar Bar is shown in; its close button hides it.</summary>
	public class CommandBar : ToolStrip
	{
		public int RowIndex;
		public int RowOffset;

		/// <summary>Raised when the user closes the bar with its close button.</summary>
		public event EventHandler CommandBarUserClosed;

		public CommandBar()
		{
			Dock = DockStyle.Top;
			ToolStripButton close = new ToolStripButton("x");
			close.Alignment = ToolStripItemAlignment.Right;
			close.Click += delegate
			{
				Visible = false;
				if (CommandBarUserClosed != null)
					CommandBarUserClosed(this, EventArgs.Empty);
			};
			Items.Add(close);
		}
	}

	public class DockActivationChangedEventArgs : EventArgs
	{
	}
}

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
	using Syncfusion.Collections;

	[Flags]
	public enum BarStyle
	{
		None = 0,
		MenuBar = 1,
		IsMainMenu = 2,
		MdiMenu = 4,
		Toolbar = 8,
		MultiLine = 16,
		RotateWhenVertical = 32,
		IDE = 64
	}

	public enum PaintStyle
	{
		Default,
		ImageAndText,
		OfficeXP
	}

	/// <summary>Indices of the items a separator line is drawn before.</summary>
	public class SeparatorIndexCollection : ArrayList
	{
		public event EventHandler Changed;

		public void AddRange(int[] indices)
		{
			base.AddRange(indices);
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

		public override void Clear()
		{
			base.Clear();
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}
	}

	public class BarItems : VisuallyInheritableList
	{
		public BarItems(object parent) : base(parent) { }

		public new BarItem this[int index] { get { return (BarItem)base[index]; } }

		public int Add(BarItem item) { return base.Add(item); }

		public void Remove(BarItem item) { base.Remove(item); }

		public int IndexOf(BarItem item) { return base.IndexOf(item); }

		/// <summary>The item with that ID, or null.</summary>
		public BarItem FindItem(string id)
		{
			foreach (BarItem item in this)
				if (item.ID == id)
					return item;
			return null;
		}

		/// <summary>Moves count items from index from to index to.</summary>
		public void Move(int from, int to, int count)
		{
			ArrayList moved = new ArrayList(GetRange(from, count));
			RemoveRange(from, count);
			InsertRange(Math.Min(to, Count), moved);
			OnChanged();
		}
	}

	public class BarItem : Component
	{
		private string m_Text = "";
		private string m_Tooltip = "";
		private bool m_Enabled = true;
		private bool m_Visible = true;
		private bool m_Checked;
		private int m_ImageIndex = -1;
		private ImageList m_ImageList;
		private Shortcut m_Shortcut = Shortcut.None;
		private PaintStyle m_PaintStyle = PaintStyle.Default;
		/// <summary>The view items shown for this item, one per container it stands in.</summary>
		protected readonly ArrayList m_Views = new ArrayList();

		public int CategoryIndex;
		public string ID = "";
		public object Tag;

		public event EventHandler Click;
		public event EventHandler Selected;
		public event EventHandler Unselected;

		public string Text { get { return m_Text; } set { m_Text = value; Update(); } }
		public string Tooltip { get { return m_Tooltip; } set { m_Tooltip = value; Update(); } }
		public bool Enabled { get { return m_Enabled; } set { m_Enabled = value; Update(); } }
		public bool Visible { get { return m_Visible; } set { m_Visible = value; Update(); } }
		public bool Checked { get { return m_Checked; } set { m_Checked = value; Update(); } }
		public int ImageIndex { get { return m_ImageIndex; } set { m_ImageIndex = value; Update(); } }
		public ImageList ImageList { get { return m_ImageList; } set { m_ImageList = value; Update(); } }
		public Shortcut Shortcut { get { return m_Shortcut; } set { m_Shortcut = value; Update(); } }
		public PaintStyle PaintStyle { get { return m_PaintStyle; } set { m_PaintStyle = value; Update(); } }

		/// <summary>Makes a view of this item for a menu (true) or a tool strip (false).</summary>
		internal virtual ToolStripItem CreateView(bool inMenu)
		{
			ToolStripItem view;
			if (inMenu)
				view = new ToolStripMenuItem();
			else
				view = new ToolStripButton();
			Attach(view);
			return view;
		}

		protected void Attach(ToolStripItem view)
		{
			view.Click += delegate(object sender, EventArgs e) { if (Click != null) Click(this, e); };
			view.MouseEnter += delegate(object sender, EventArgs e) { OnSelected(e); };
			view.MouseLeave += delegate(object sender, EventArgs e) { if (Unselected != null) Unselected(this, e); };
			view.Tag = this;
			m_Views.Add(view);
			Apply(view);
		}

		internal void Detach(ToolStripItem view) { m_Views.Remove(view); }

		internal void OnSelected(EventArgs e)
		{
			if (Selected != null)
				Selected(this, e);
		}

		private void Update()
		{
			foreach (ToolStripItem view in m_Views)
				Apply(view);
		}

		private void Apply(ToolStripItem view)
		{
			view.Text = m_Text;
			view.ToolTipText = m_Tooltip;
			view.Enabled = m_Enabled;
			view.Visible = m_Visible;
			view.Image = m_ImageList != null && m_ImageIndex >= 0 && m_ImageIndex < m_ImageList.Images.Count
				? m_ImageList.Images[m_ImageIndex] : null;
			ToolStripMenuItem menuItem = view as ToolStripMenuItem;
			if (menuItem != null)
			{
				menuItem.Checked = m_Checked;
				if (!(this is ParentBarItem))
				{
					menuItem.ShortcutKeys = (Keys)m_Shortcut;
					// a digit key shown as Windows shows it ("Ctrl+1"; Mono names the key "Ctrl+D1")
					menuItem.ShortcutKeyDisplayString = m_Shortcut == Shortcut.None ? null
						: Regex.Replace(new KeysConverter().ConvertToString((Keys)m_Shortcut), @"\bD(\d)$", "$1");
				}
			}
			ToolStripButton button = view as ToolStripButton;
			if (button != null)
			{
				button.Checked = m_Checked;
				button.DisplayStyle = view.Image == null ? ToolStripItemDisplayStyle.Text
					: m_PaintStyle == PaintStyle.ImageAndText ? ToolStripItemDisplayStyle.ImageAndText : ToolStripItemDisplayStyle.Image;
			}
		}

		/// <summary>Fills a view collection with the views of the items, separators before the given indices.</summary>
		internal static void Fill(ToolStripItemCollection target, BarItems items, SeparatorIndexCollection separators, bool inMenu, int keep)
		{
			while (target.Count > keep)
			{
				ToolStripItem old = target[0];
				target.RemoveAt(0);
				if (old.Tag is BarItem)
					((BarItem)old.Tag).Detach(old);
			}
			int position = 0;
			for (int i = 0; i < items.Count; i++)
			{
				if (i > 0 && separators.Contains(i))
					target.Insert(position++, new ToolStripSeparator());
				target.Insert(position++, items[i].CreateView(inMenu));
			}
		}

		protected override void Dispose(bool disposing)
		{
			m_Views.Clear();
			base.Dispose(disposing);
		}
	}

	public class ParentBarItem : BarItem
	{
		private readonly BarItems m_Items;
		private readonly SeparatorIndexCollection m_SeparatorIndices = new SeparatorIndexCollection();

		public ParentBarItem()
		{
			m_Items = new BarItems(this);
			m_Items.Changed += delegate { Refill(); };
			m_SeparatorIndices.Changed += delegate { Refill(); };
		}

		public BarItems Items { get { return m_Items; } }
		public SeparatorIndexCollection SeparatorIndices { get { return m_SeparatorIndices; } }

		internal override ToolStripItem CreateView(bool inMenu)
		{
			ToolStripDropDownItem view;
			if (inMenu)
				view = new BarMenuItem();
			else
				view = new ToolStripDropDownButton();
			Attach(view);
			Fill(view.DropDownItems, m_Items, m_SeparatorIndices, true, 0);
			return view;
		}

		private void Refill()
		{
			foreach (ToolStripDropDownItem view in m_Views)
				Fill(view.DropDownItems, m_Items, m_SeparatorIndices, true, 0);
		}
	}

	/// <summary>The menu item of a ParentBarItem: its drop-down is a BarDropDown.</summary>
	internal class BarMenuItem : ToolStripMenuItem
	{
		protected override ToolStripDropDown CreateDefaultDropDown()
		{
			BarDropDown dropDown = new BarDropDown();
			dropDown.OwnerItem = this;
			return dropDown;
		}
	}

	/// <summary>
	/// The drop-down of a menu. F1 asks the form for help on the highlighted item (its
	/// Selected raised, as when the mouse enters it), as Windows hands a menu's F1 to the form:
	/// Mono raises HelpRequested only on the focused control, and the drop-down would take F1 for
	/// the mnemonic "p" (its key code) and click an item.
	/// </summary>
	internal class BarDropDown : ToolStripDropDownMenu
	{
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData != Keys.F1)
				return base.ProcessCmdKey(ref msg, keyData);
			foreach (ToolStripItem item in Items)
				if (item.Selected && item.Tag is BarItem)
					((BarItem)item.Tag).OnSelected(EventArgs.Empty);
			ToolStrip owner = this;
			while (owner is ToolStripDropDown)
				owner = ((ToolStripDropDown)owner).OwnerItem.Owner;
			typeof(Control).GetMethod("OnHelpRequested", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(owner.FindForm(), new object[] { new HelpEventArgs(MousePosition) });
			return true;
		}
	}

	public class Bar
	{
		private readonly BarItems m_Items;
		private readonly SeparatorIndexCollection m_SeparatorIndices = new SeparatorIndexCollection();
		internal ToolStrip Control;
		internal bool IsVisible = true;

		public bool AllowCustomizing;
		public string BarName;
		public BarStyle BarStyle;
		public BarManager Manager;

		public Bar(BarManager manager, string name)
		{
			Manager = manager;
			BarName = name;
			m_Items = new BarItems(this);
			m_Items.Changed += delegate { Refill(); };
			m_SeparatorIndices.Changed += delegate { Refill(); };
		}

		public BarItems Items { get { return m_Items; } }
		public SeparatorIndexCollection SeparatorIndices { get { return m_SeparatorIndices; } }

		internal bool IsMenu { get { return (BarStyle & (BarStyle.MenuBar | BarStyle.IsMainMenu)) != 0; } }

		internal void Refill()
		{
			if (Control != null)
				BarItem.Fill(Control.Items, m_Items, m_SeparatorIndices, IsMenu, Control is CommandBar ? 1 : 0);
		}
	}

	public class CommandBarExt : CommandBar
	{
		public void SuspendRecalc() { SuspendLayout(); }
		public void ResumeRecalc(bool performLayout) { ResumeLayout(performLayout); }
	}

	public class CommandBarManager
	{
		public void SetBarVisibility(Bar bar, bool visible)
		{
			bar.IsVisible = visible;
			if (bar.Control != null)
				bar.Control.Visible = visible;
		}

		public bool IsBarVisible(Bar bar) { return bar.IsVisible; }

		public void RedrawBar(Bar bar)
		{
			if (bar.Control != null)
				bar.Control.Invalidate();
		}

		public CommandBarExt GetCommandBarFromBar(Bar bar) { return bar.Control as CommandBarExt; }
	}

	public class BarManager : Component
	{
		private readonly BarItems m_Items;
		private readonly CommandBarManager m_CommandBarManager = new CommandBarManager();

		public BarManager() { m_Items = new BarItems(this); }

		/// <summary>Every item of every bar, registered by the program.</summary>
		public BarItems Items { get { return m_Items; } }

		public virtual BarManager MainFrameBarManager { get { return this; } }

		public CommandBarManager GetCommandBarManager() { return m_CommandBarManager; }
	}

	/// <summary>The bar manager of a main form: shows its bars on the form at EndInit.</summary>
	public class MainFrameBarManager : BarManager, ISupportInitialize
	{
		private readonly ArrayList m_Bars = new ArrayList();
		private readonly ArrayList m_Categories = new ArrayList();

		public string CurrentBaseFormType = "";
		public Form Form;
		public ImageList ImageList;
		public ImageList LargeImageList;
		public bool EnableCustomizing;
		public bool ShowItemsInCustomizationDialog;
		public bool UsePartialMenus;

		public MainFrameBarManager(IContainer container, Form form)
		{
			if (container != null)
				container.Add(this);
			Form = form;
		}

		public ArrayList Bars { get { return m_Bars; } }
		public ArrayList Categories { get { return m_Categories; } }

		public virtual void BeginInit() { }

		/// <summary>Puts each bar that has no control yet on the form.</summary>
		public virtual void EndInit()
		{
			if (Form == null)
				return;
			foreach (Bar bar in m_Bars)
			{
				if (bar.Control != null)
					continue;
				if (bar.IsMenu)
				{
					MenuStrip menu = new MenuStrip();
					Form.MainMenuStrip = menu;
					bar.Control = menu;
				}
				else
				{
					bar.Control = new CommandBarExt();
					bar.Control.Text = bar.BarName;
				}
				bar.Control.Visible = bar.IsVisible;
				bar.Refill();
				Form.Controls.Add(bar.Control);
			}
			// Docked in reverse order of the form's controls: the bars are docked first, in the
			// order they were added (the menu bar above the toolbars).
			int index = Form.Controls.Count - 1;
			foreach (Bar bar in m_Bars)
			{
				if (bar.Control != null)
					Form.Controls.SetChildIndex(bar.Control, index--);
			}
		}

		/// <summary>The tool strip of a toolbar bar, null for the menu bar or before EndInit.</summary>
		public CommandBar GetBarControl(Bar bar) { return bar.Control as CommandBar; }
	}
}
