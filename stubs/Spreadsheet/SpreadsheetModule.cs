// Stand-in for the LANNOLOR host's spreadsheet manager (in memory): the workspace folder's spreadsheets/<Name>.csv
// (comma-separated cells); an opened spreadsheet gives a DataSet whose first table takes the first row as its header.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Business;
using LANNOLOR.Solutions.TimeseriesManager.Interfaces;

namespace LANNOLOR.Solutions.SpreadsheetManager.Interfaces
{
	public interface ISpreadsheetModule : IModule
	{
		SpreadsheetList SpreadsheetList { get; }
		Spreadsheet OpenSpreadsheet(Spreadsheet spreadsheet, bool readOnly);
		DataSet GetDataSet(Spreadsheet spreadsheet);
	}

	[Serializable]
	public class Spreadsheet : BaseNamedEntity
	{
		/// <summary>The file the spreadsheet is kept in.</summary>
		public virtual string FilePath { get; set; }

		/// <summary>The rows of cells, read when the spreadsheet is opened.</summary>
		public virtual IList<string[]> Rows { get; set; }
	}

	public class SpreadsheetList : WorkspaceEntityList<Spreadsheet>
	{
		public SpreadsheetList(IApplication app)
			: base(app)
		{
		}

		protected override Spreadsheet _CreateNew()
		{
			return new Spreadsheet();
		}

		/// <summary>The spreadsheet of that name; null when there is none.</summary>
		public Spreadsheet Fetch(string name)
		{
			return Fetch(new Query { new QueryElement("Name", name, QueryOperator.Equal) }).FirstOrDefault();
		}
	}

	public class SpreadsheetModule : ISpreadsheetModule
	{
		#region Fields

		private SpreadsheetList _spreadsheetList;

		#endregion

		#region IModule Members

		public event EventHandler<ModuleEventArgs> ModuleShutDown;
		public event EventHandler<ModuleEventArgs> ModuleStarted;

		public IList<IEntityProvider> EntityProviders { get { return new List<IEntityProvider> { _spreadsheetList }; } }
		public string Name { get { return "Spreadsheet Manager"; } }
		public string Description { get { return "Spreadsheets of the workspace"; } }
		public bool Enabled { get { return true; } }
		public bool IsSystemModule { get { return true; } }

		public void StartUp(IApplication app)
		{
			_spreadsheetList = new SpreadsheetList(app);
			string folder = Path.Combine(app.WorkspaceConnection.Folder, "spreadsheets");
			if (Directory.Exists(folder))
				foreach (string file in Directory.GetFiles(folder, "*.csv").OrderBy(f => f))
				{
					Spreadsheet spreadsheet = _spreadsheetList.CreateNew();
					spreadsheet.Name = Path.GetFileNameWithoutExtension(file);
					spreadsheet.FilePath = file;
					_spreadsheetList.Add(spreadsheet);
				}
			ModuleStarted?.Invoke(this, new ModuleEventArgs(this));
		}

		public void ShutDown()
		{
			ModuleShutDown?.Invoke(this, new ModuleEventArgs(this));
		}

		#endregion

		#region ISpreadsheetModule Members

		public SpreadsheetList SpreadsheetList { get { return _spreadsheetList; } }

		/// <summary>Reads the spreadsheet's cells from its file (blank lines skipped).</summary>
		public Spreadsheet OpenSpreadsheet(Spreadsheet spreadsheet, bool readOnly)
		{
			spreadsheet.Rows = File.ReadAllLines(spreadsheet.FilePath).Where(l => l.Trim().Length > 0).Select(l => l.Split(',')).ToList();
			return spreadsheet;
		}

		/// <summary>One table: the first row names the columns (as many as the widest row), the other rows are its rows (text cells).</summary>
		public DataSet GetDataSet(Spreadsheet spreadsheet)
		{
			DataTable table = new DataTable(spreadsheet.Name);
			IList<string[]> rows = spreadsheet.Rows;
			for (int i = 0; i < rows.Max(r => r.Length); i++)
				table.Columns.Add(i < rows[0].Length ? rows[0][i].Trim() : string.Empty);
			foreach (string[] row in rows.Skip(1))
				table.Rows.Add(row.Select(c => (object)c.Trim()).ToArray());
			DataSet dataSet = new DataSet();
			dataSet.Tables.Add(table);
			return dataSet;
		}

		#endregion
	}
}
