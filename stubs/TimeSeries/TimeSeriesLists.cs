// Stand-in for the LANNOLOR host's time series manager entities and lists (in memory, stored in the workspace
// connection): time series (data series), time series groups with paths "/a/b", time series-feature associations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Business;
using LANNOLOR.Solutions.Generic.Data;

namespace LANNOLOR.Solutions.TimeseriesManager.Interfaces
{
	#region Entities

	public interface ITimeSeriesGroup : IEntity
	{
		string Name { get; set; }
		object ParentId { get; set; }
	}

	public interface ITimeSeriesFeatureAssociation : IEntity
	{
		object TimeSeriesId { get; set; }
		object FeatureId { get; set; }
		object FeatureClassId { get; set; }
	}

	[Serializable]
	public class TimeSeriesGroup : BaseNamedEntity, ITimeSeriesGroup
	{
		public virtual object ParentId { get; set; }
	}

	[Serializable]
	public class TimeSeriesFeatureAssociation : BaseEntity, ITimeSeriesFeatureAssociation
	{
		public virtual object TimeSeriesId { get; set; }
		public virtual object FeatureId { get; set; }
		public virtual object FeatureClassId { get; set; }
	}

	/// <summary>A time series; SetData keeps copies of the pairs in time order (a new list each time, so stored copies stay apart).</summary>
	[Serializable]
	public class DataSeries : BaseNamedEntity, IDataSeries
	{
		#region Fields

		private List<IDataSeriesValuePair> _values = new List<IDataSeriesValuePair>();
		[NonSerialized]
		private readonly TimeSeriesGroupList _groupList;

		#endregion

		internal DataSeries(TimeSeriesGroupList groupList)
		{
			_groupList = groupList;
		}

		#region Properties

		public virtual object GroupId { get; set; }
		public virtual string YAxisVariable { get; set; }
		public int Count { get { return _values.Count; } }

		// The fields the time series selector's query builder offers ("Group", "Type", "Start Time", "End Time").
		public string Group { get { return _groupList.GetPath(GroupId).TrimStart('/'); } }
		public string Type { get { return YAxisVariable; } }
		public DateTime? StartTime { get { return _values.Count == 0 ? (DateTime?)null : _values[0].XValue; } }
		public DateTime? EndTime { get { return _values.Count == 0 ? (DateTime?)null : _values[_values.Count - 1].XValue; } }

		#endregion

		#region Public Methods

		public IList<IDataSeriesValuePair> GetAll()
		{
			return _values.ToList();
		}

		public void SetData(IList<IDataSeriesValuePair> values)
		{
			_values = values.Select(p => (IDataSeriesValuePair)new DataSeriesValuePair { XValue = p.XValue, YValue = p.YValue })
				.OrderBy(p => p.XValue).ToList();
			SetModified(true);
		}

		public void ClearData()
		{
			SetData(new List<IDataSeriesValuePair>());
		}

		public IDataSeriesValuePair CreateNew()
		{
			return new DataSeriesValuePair();
		}

		public bool Contains(DateTime xValue)
		{
			return _values.Any(p => p.XValue == xValue);
		}

		/// <summary>Deletes the values between from and to, and those at an end whose flag includes it.</summary>
		public void Delete(DateTime from, bool includeFrom, DateTime to, bool includeTo)
		{
			SetData(_values.Where(p => !((p.XValue > from && p.XValue < to) || (includeFrom && p.XValue == from) || (includeTo && p.XValue == to))).ToList());
		}

		#endregion
	}

	#endregion

	#region Lists

	/// <summary>An entity list stored through a DAO in the workspace connection; a refetched entity takes the stored properties.</summary>
	public abstract class WorkspaceEntityList<T> : BaseEntityList<T> where T : class, IEntity
	{
		protected WorkspaceEntityList(IApplication app)
			: base(app, false)
		{
		}

		protected override string EntityName { get { return typeof(T).Name.Substring(1); } }
		protected override IDAOReader<T> _DAOReader { get { return new DAO<T>(_app.WorkspaceConnection); } }
		protected override IDAOWriter<T> _DAOWriter { get { return new DAO<T>(_app.WorkspaceConnection); } }

		protected override void _DeleteChildren(T entity)
		{
		}

		protected override void _UpdateEntityProperties(T cachedEntity, T fetchedEntity)
		{
			foreach (PropertyInfo p in fetchedEntity.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite))
				p.SetValue(cachedEntity, p.GetValue(fetchedEntity, null), null);
			cachedEntity.SetModified(false);
		}
	}

	public class TimeSeriesList : WorkspaceEntityList<IDataSeries>
	{
		private readonly TimeSeriesGroupList _groupList;

		public TimeSeriesList(IApplication app, TimeSeriesGroupList groupList)
			: base(app)
		{
			_groupList = groupList;
		}

		protected override IDataSeries _CreateNew()
		{
			return new DataSeries(_groupList);
		}

		protected override void _UpdateEntityProperties(IDataSeries cachedEntity, IDataSeries fetchedEntity)
		{
			cachedEntity.SetData(fetchedEntity.GetAll());
			base._UpdateEntityProperties(cachedEntity, fetchedEntity);
		}

		/// <summary>Stores the series; its values are part of it here, so updateValues changes nothing.</summary>
		public void Update(IDataSeries entity, bool updateValues)
		{
			Update(entity);
		}

		public void Update(IList<IDataSeries> entities, bool updateValues)
		{
			foreach (IDataSeries entity in entities)
				Update(entity);
		}

		/// <summary>The series' group path and name, e.g. "/Rating curves/RC1 - Hobs".</summary>
		public string GetEntityDescriptor(IDataSeries entity)
		{
			return _groupList.GetPath(entity.GroupId) + "/" + entity.Name;
		}
	}

	public class TimeSeriesGroupList : WorkspaceEntityList<ITimeSeriesGroup>
	{
		public TimeSeriesGroupList(IApplication app)
			: base(app)
		{
		}

		protected override ITimeSeriesGroup _CreateNew()
		{
			return new TimeSeriesGroup();
		}

		/// <summary>The group at a path "/a/b" (leading slash optional); null when there is none.</summary>
		public ITimeSeriesGroup Fetch(string path)
		{
			ITimeSeriesGroup group = null;
			foreach (string name in _Names(path))
			{
				object parentId = group == null ? null : group.Id;
				group = Fetch(new Query { new QueryElement("Name", name, QueryOperator.Equal), new QueryElement("ParentId", parentId, QueryOperator.Equal) }).FirstOrDefault();
				if (group == null)
					return null;
			}
			return group;
		}

		/// <summary>A new (not yet added) group for a path; missing parent groups are created and added.</summary>
		public ITimeSeriesGroup CreateNew(string path)
		{
			string[] names = _Names(path);
			ITimeSeriesGroup parent = null;
			if (names.Length > 1)
			{
				string parentPath = string.Join("/", names.Take(names.Length - 1));
				parent = Fetch(parentPath);
				if (parent == null)
					Add(parent = CreateNew(parentPath));
			}
			ITimeSeriesGroup group = CreateNew();
			group.Name = names.Last();
			group.ParentId = parent == null ? null : parent.Id;
			return group;
		}

		/// <summary>The path "/a/b" of a group; "" for no group.</summary>
		public string GetPath(object groupId)
		{
			string path = string.Empty;
			for (ITimeSeriesGroup g = groupId == null ? null : Fetch(groupId); g != null; g = g.ParentId == null ? null : Fetch(g.ParentId))
				path = "/" + g.Name + path;
			return path;
		}

		private static string[] _Names(string path)
		{
			return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
		}
	}

	public class TimeSeriesFeatureAssociationList : WorkspaceEntityList<ITimeSeriesFeatureAssociation>
	{
		public TimeSeriesFeatureAssociationList(IApplication app)
			: base(app)
		{
		}

		protected override ITimeSeriesFeatureAssociation _CreateNew()
		{
			return new TimeSeriesFeatureAssociation();
		}
	}

	#endregion
}
