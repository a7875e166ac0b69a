// Stands in for DevExpress (DevExpress.XtraTab): a tab control whose pages can be hidden and shown
// again while they stay in its TabPages.
using System;
using System.Collections;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class XtraTabPage : TabPage
	{
		private bool pageVisible = true;

		internal XtraTabControl Owner { get; set; }

		/// <summary>A hidden page keeps its place in TabPages but shows no tab.</summary>
		public bool PageVisible
		{
			get => pageVisible;
			set
			{
				pageVisible = value;
				Owner?.ShowPages();
			}
		}
	}

	public class XtraTabPageCollection : CollectionBase
	{
		private readonly XtraTabControl owner;

		internal XtraTabPageCollection(XtraTabControl owner)
		{
			this.owner = owner;
		}

		public bool Contains(XtraTabPage page) => List.Contains(page);

		public void AddRange(XtraTabPage[] pages)
		{
			foreach (XtraTabPage page in pages)
				List.Add(page);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((XtraTabPage)value).Owner = owner;
			owner.ShowPages();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((XtraTabPage)value).Owner = null;
			owner.ShowPages();
		}

		protected override void OnClearComplete() => owner.ShowPages();
	}

	/// <summary>
	/// Carries only the newly selected page. DevExpress's arguments also give the page selected
	/// before, as PrevPage.
	/// </summary>
	public class TabPageChangedEventArgs : EventArgs
	{
		public TabPageChangedEventArgs(XtraTabPage page)
		{
			Page = page;
		}

		public XtraTabPage Page { get; }
	}

	public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

	public class XtraTabControl : TabControl
	{
		private XtraTabPage shownPage;
		private bool showingPages;

		public XtraTabControl()
		{
			TabPages = new XtraTabPageCollection(this);
		}

		/// <summary>All pages, shown or hidden.</summary>
		public new XtraTabPageCollection TabPages { get; }

		public XtraTabPage SelectedTabPage
		{
			get => SelectedTab as XtraTabPage;
			set => SelectedTab = value;
		}

		public event TabPageChangedEventHandler SelectedPageChanged;

		/// <summary>Puts the visible pages on the tabs, in the order of TabPages.</summary>
		internal void ShowPages()
		{
			XtraTabPage selected = SelectedTabPage;
			showingPages = true;
			int position = 0;
			foreach (XtraTabPage page in TabPages)
			{
				int at = base.TabPages.IndexOf(page);
				if (!page.PageVisible)
				{
					if (at >= 0)
						base.TabPages.Remove(page);
					continue;
				}
				if (at != position)
				{
					if (at >= 0)
						base.TabPages.Remove(page);
					base.TabPages.Insert(position, page);
				}
				position++;
			}
			for (int i = base.TabPages.Count - 1; i >= 0; i--)
				if (!(base.TabPages[i] is XtraTabPage page) || !TabPages.Contains(page))
					base.TabPages.RemoveAt(i);
			if (selected != null && selected.PageVisible && SelectedTab != selected)
				SelectedTab = selected;
			showingPages = false;
			OnSelectedIndexChanged(EventArgs.Empty);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (showingPages || SelectedTabPage == shownPage)
				return;
			shownPage = SelectedTabPage;
			SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(shownPage));
		}
	}
}
