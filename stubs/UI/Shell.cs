// Stand-in for the LANNOLOR Solutions host's shell: the main window showing the data views (one tab each),
// the visualizers it offers and the control interfaces plug-in views implement.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using LANNOLOR.Solutions.Generic.Tools;

namespace LANNOLOR.Solutions.Generic
{
	public interface IShell
	{
		IApplication Application { get; }
		DataViewControlList DataViewControls { get; }
		VisualizerList Visualizers { get; }
	}

	public interface IControl
	{
		bool Enabled { get; }
		string Name { get; }
		object Tag { get; set; }
		string Caption { get; }
		Control Control { get; }
		int IconHandle { get; }
		void Initialize(IShell shell);
	}

	public interface IDataViewControl : IControl
	{
		bool CanClose { get; }
		void Close();
		DialogResult DataViewResult { get; }
		ToolStripContainer ToolStripContainer { get; }
	}

	/// <summary>The host's main window: each data view added to DataViewControls is shown docked in a tab of its own.</summary>
	public class Shell : Form, IShell
	{
		private readonly TabControl _tabs = new TabControl { Dock = DockStyle.Fill };

		public Shell(IApplication app)
		{
			Application = app;
			Text = "LANNOLOR Solutions";
			Size = new Size(1200, 800);
			Controls.Add(_tabs);
			DataViewControls = new DataViewControlList(_tabs);
			Visualizers = new VisualizerList { typeof(MapDataView) };
		}

		public IApplication Application { get; private set; }

		public DataViewControlList DataViewControls { get; private set; }

		public VisualizerList Visualizers { get; private set; }
	}

	/// <summary>The open data views: adding one shows its control in a new tab; removing one closes its tab and the view.</summary>
	public class DataViewControlList : Collection<IDataViewControl>
	{
		private readonly TabControl _tabs;

		public DataViewControlList(TabControl tabs)
		{
			_tabs = tabs;
		}

		protected override void InsertItem(int index, IDataViewControl item)
		{
			base.InsertItem(index, item);
			TabPage page = new TabPage(item.Caption);
			item.Control.Dock = DockStyle.Fill;
			page.Controls.Add(item.Control);
			_tabs.TabPages.Add(page);
			_tabs.SelectedTab = page;
		}

		protected override void RemoveItem(int index)
		{
			IDataViewControl item = this[index];
			base.RemoveItem(index);
			_tabs.TabPages.Remove(item.Control.Parent as TabPage);
			// The view may remove itself from one of its own handlers: close it once that handler has returned.
			if (_tabs.IsHandleCreated)
				_tabs.BeginInvoke((Action)item.Close);
			else
				item.Close();
		}
	}

	/// <summary>The visualizer types the shell offers (found by name), created on demand.</summary>
	public class VisualizerList : List<Type>
	{
		public object CreateNew(Type visualizerType)
		{
			return Activator.CreateInstance(visualizerType);
		}
	}
}
