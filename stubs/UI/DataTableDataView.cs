// Stand-in for the LANNOLOR Solutions host's table data view (a form holding a CustomDataGridView) and its grid and row.
using System.Windows.Forms;

namespace LANNOLOR.Solutions.Generic.UI
{
	public enum ColumnWidthOption
	{
		None, FillRemainingSpace
	}

	/// <summary>A table view: a form whose grid fills it; subclasses fill the grid.</summary>
	public class DataTableDataView : Form
	{
		protected IShell _shell;
		protected CustomDataGridView _DataGridView;

		public DataTableDataView()
		{
			_DataGridView = new CustomDataGridView { Dock = DockStyle.Fill };
			Controls.Add(_DataGridView);
		}

		public void Initialize(IShell shell)
		{
			_shell = shell;
		}
	}

	/// <summary>The host's grid: its rows are CustomDataGridRows.</summary>
	public class CustomDataGridView : DataGridView
	{
		public CustomDataGridView()
		{
			RowTemplate = new CustomDataGridRow();
		}

		/// <summary>As in .NET, the cells of a column take its ValueType (Mono's only take their CellTemplate's).</summary>
		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
		{
			if (e.Column.CellTemplate != null)
				e.Column.CellTemplate.ValueType = e.Column.ValueType;
			base.OnColumnAdded(e);
		}

		/// <summary>As in .NET, a click on a row header raises RowHeaderMouseClick (Mono's grid never raises it).</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			HitTestInfo hit = HitTest(e.X, e.Y);
			if (hit.Type == DataGridViewHitTestType.RowHeader)
				OnRowHeaderMouseClick(new DataGridViewCellMouseEventArgs(-1, hit.RowIndex, e.X, e.Y, e));
		}

		/// <summary>As in .NET, the Delete key raises UserDeletingRow for each selected row (Mono's deletes them without it).</summary>
		protected override bool ProcessDataGridViewKey(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && AllowUserToDeleteRows && !IsCurrentCellInEditMode)
				foreach (DataGridViewRow row in SelectedRows)
					OnUserDeletingRow(new DataGridViewRowCancelEventArgs(row));
			return base.ProcessDataGridViewKey(e);
		}

		public void SetColumnWidthOption(ColumnWidthOption option)
		{
			AutoSizeColumnsMode = option == ColumnWidthOption.FillRemainingSpace ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
		}
	}

	public class CustomDataGridRow : DataGridViewRow
	{
	}
}
