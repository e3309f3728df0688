// Stand-in for the LANNOLOR host's time series manager (in memory): the module, loading the workspace folder's
// timeseries/ tree ("timeseries/<group>/<subgroup>/<SeriesName>.csv", lines "yyyy-MM-dd HH:mm:ss,value").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.TimeseriesManager.Interfaces
{
	public interface ITimeSeriesModule : IModule
	{
		TimeSeriesList TimeSeriesList { get; }
		TimeSeriesGroupList TimeSeriesGroupList { get; }
		TimeSeriesFeatureAssociationList TimeSeriesFeatureAssociationList { get; }
	}

	public class TimeSeriesModule : ITimeSeriesModule
	{
		#region Fields

		private TimeSeriesList _timeSeriesList;
		private TimeSeriesGroupList _timeSeriesGroupList;
		private TimeSeriesFeatureAssociationList _timeSeriesFeatureAssociationList;

		#endregion

		#region IModule Members

		public event EventHandler<ModuleEventArgs> ModuleShutDown;
		public event EventHandler<ModuleEventArgs> ModuleStarted;

		public IList<IEntityProvider> EntityProviders
		{
			get { return new List<IEntityProvider> { _timeSeriesList, _timeSeriesGroupList, _timeSeriesFeatureAssociationList }; }
		}

		public string Name { get { return "Time series Manager"; } }
		public string Description { get { return "Time series, their groups and their links to features"; } }
		public bool Enabled { get { return true; } }
		public bool IsSystemModule { get { return true; } }

		public void StartUp(IApplication app)
		{
			_timeSeriesGroupList = new TimeSeriesGroupList(app);
			_timeSeriesList = new TimeSeriesList(app, _timeSeriesGroupList);
			_timeSeriesFeatureAssociationList = new TimeSeriesFeatureAssociationList(app);
			string root = Path.Combine(app.WorkspaceConnection.Folder, "timeseries");
			if (Directory.Exists(root))
				foreach (string file in Directory.GetFiles(root, "*.csv", SearchOption.AllDirectories).OrderBy(f => f))
					_LoadSeries(root, file);
			ModuleStarted?.Invoke(this, new ModuleEventArgs(this));
		}

		public void ShutDown()
		{
			ModuleShutDown?.Invoke(this, new ModuleEventArgs(this));
		}

		#endregion

		#region ITimeSeriesModule Members

		public TimeSeriesList TimeSeriesList { get { return _timeSeriesList; } }
		public TimeSeriesGroupList TimeSeriesGroupList { get { return _timeSeriesGroupList; } }
		public TimeSeriesFeatureAssociationList TimeSeriesFeatureAssociationList { get { return _timeSeriesFeatureAssociationList; } }

		#endregion

		#region Private Methods

		private void _LoadSeries(string root, string file)
		{
			IDataSeries ds = _timeSeriesList.CreateNew();
			ds.Name = Path.GetFileNameWithoutExtension(file);
			string groupPath = Path.GetDirectoryName(file).Substring(root.Length).Replace(Path.DirectorySeparatorChar, '/');
			if (groupPath.Trim('/').Length > 0)
			{
				ITimeSeriesGroup group = _timeSeriesGroupList.Fetch(groupPath);
				if (group == null)
					_timeSeriesGroupList.Add(group = _timeSeriesGroupList.CreateNew(groupPath));
				ds.GroupId = group.Id;
			}
			ds.SetData(File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(l => l.Split(new[] { ',' }, 2))
				.Select(c => (IDataSeriesValuePair)new DataSeriesValuePair
				{
					XValue = DateTime.ParseExact(c[0].Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
					YValue = c.Length < 2 || c[1].Trim().Length == 0 ? (double?)null : double.Parse(c[1], CultureInfo.InvariantCulture)
				}).ToList());
			_timeSeriesList.Add(ds);
		}

		#endregion
	}
}
