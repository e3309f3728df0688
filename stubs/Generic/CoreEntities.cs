// Stand-in for the LANNOLOR Solutions host's entity framework: entities, cached entity lists, DAOs storing in the
// workspace connection (in memory), and queries whose property paths are matched the way an ORM maps them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

namespace LANNOLOR.Solutions.Generic
{
	public interface IEntity
	{
		object Id { get; set; }
		Guid Version { get; set; }
		bool IsModified { get; }
		void SetModified(bool modified);
	}

	public interface IEntityProvider
	{
	}

	public interface IEntityList<T> : IEntityProvider where T : IEntity
	{
		int Count { get; }
		T CreateNew();
		void Add(T entity);
		void Add(IList<T> entities);
		void Update(T entity);
		void Delete(object id);
		void Delete(IList<T> entities);
		T Fetch(object id);
		IList<T> Fetch(IQuery query);
		IList<T> FetchAll();
		IList<T> GetAll();
		IList<T> Query(IQuery query);
	}

	public enum QueryOperator
	{
		Equal,
		EqualTo,
		Equals,
		Like
	}

	public interface IQueryElement
	{
		string PropertyName { get; }
		object Value { get; }
		QueryOperator Operator { get; }
	}

	public class QueryElement : IQueryElement
	{
		public QueryElement(string propertyName, object value, QueryOperator queryOperator)
		{
			PropertyName = propertyName;
			Value = value;
			Operator = queryOperator;
		}

		public string PropertyName { get; private set; }
		public object Value { get; private set; }
		public QueryOperator Operator { get; private set; }

		/// <summary>True when the entity's property that the path names ("RatingCurve.Id" -> RatingCurveId, "groupid" -> GroupId) meets the element.</summary>
		internal static bool IsMetBy(IQueryElement element, object entity)
		{
			string name = element.PropertyName.Replace(".", "");
			PropertyInfo property = entity.GetType().GetProperties()
				.FirstOrDefault(p => p.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
			if (property == null)
				throw new ArgumentException(string.Format("{0} has no property {1}", entity.GetType().Name, element.PropertyName));
			object actual = property.GetValue(entity, null);
			object value = element.Value;
			if (element.Operator == QueryOperator.Like)
			{
				string pattern = "^" + Regex.Escape(Convert.ToString(value)).Replace("\\*", ".*") + "$";
				return actual != null && Regex.IsMatch(actual.ToString(), pattern, RegexOptions.IgnoreCase);
			}
			return Equals(actual, value) || (actual != null && value != null && actual.ToString() == value.ToString());
		}
	}

	public interface IDAOReader<T> where T : IEntity
	{
		T Read(object id);
		IList<T> Read(IQuery query);
	}

	public interface IDAOWriter<T> where T : IEntity
	{
		void Create(T entity);
		void Update(T entity);
		void Delete(object id);
	}

	public interface IQuery : IEnumerable<IQueryElement>
	{
		int Count { get; }
		void Add(IQueryElement element);
	}

	/// <summary>A conjunction of query elements; an empty query meets every entity.</summary>
	public class Query : List<IQueryElement>, IQuery
	{
		/// <summary>Writes each element as a child "Element" (property, operator, value as text).</summary>
		public void Serialize(XmlElement xmlElement)
		{
			foreach (IQueryElement element in this)
			{
				XmlElement child = xmlElement.OwnerDocument.CreateElement("Element");
				child.SetAttribute("Property", element.PropertyName);
				child.SetAttribute("Operator", element.Operator.ToString());
				child.SetAttribute("Value", Convert.ToString(element.Value));
				xmlElement.AppendChild(child);
			}
		}

		public void Deserialize(XmlElement xmlElement)
		{
			foreach (XmlElement child in xmlElement.ChildNodes.OfType<XmlElement>())
			{
				Add(new QueryElement(child.GetAttribute("Property"), child.GetAttribute("Value"),
					(QueryOperator)Enum.Parse(typeof(QueryOperator), child.GetAttribute("Operator"))));
			}
		}
	}
}

namespace LANNOLOR.Solutions.Generic.Business
{
	[Serializable]
	public abstract class BaseEntity : IEntity, INotifyPropertyChanged, INotifyPropertyChanging
	{
		private object _id;
		private Guid _version;
		[NonSerialized]
		private bool _modified;

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		[field: NonSerialized]
		public event PropertyChangingEventHandler PropertyChanging;

		public virtual object Id
		{
			get { return _id; }
			set { _id = value; }
		}

		public virtual Guid Version
		{
			get { return _version; }
			set { _version = value; }
		}

		public virtual bool IsModified
		{
			get { return _modified; }
		}

		public virtual void SetModified(bool modified)
		{
			_modified = modified;
		}

		protected void OnPropertyChanging(string propertyName)
		{
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		internal IEntity _Copy()
		{
			return (IEntity)MemberwiseClone();
		}
	}

	[Serializable]
	public abstract class BaseNamedEntity : BaseEntity
	{
		private string _name;

		public virtual string Name
		{
			get { return _name; }
			set
			{
				OnPropertyChanging("Name");
				_name = value;
				SetModified(true);
				OnPropertyChanged("Name");
			}
		}
	}

	/// <summary>
	/// A list of entities that reads and writes through its DAOs and caches what it has read or added:
	/// an entity fetched again is the cached one, refreshed by _UpdateEntityProperties.
	/// </summary>
	public abstract class BaseEntityList<T> : IEntityList<T> where T : class, IEntity
	{
		protected IApplication _app;
		private readonly bool _explicitlyCache;
		private readonly List<T> _cache = new List<T>();

		protected BaseEntityList(IApplication app, bool explicitlyCache)
		{
			_app = app;
			_explicitlyCache = explicitlyCache;
		}

		protected abstract string EntityName { get; }
		protected abstract IDAOReader<T> _DAOReader { get; }
		protected abstract IDAOWriter<T> _DAOWriter { get; }
		protected abstract T _CreateNew();
		protected abstract void _DeleteChildren(T entity);
		protected abstract void _UpdateEntityProperties(T cachedEntity, T fetchedEntity);

		protected virtual bool ConcurrencyEnabled
		{
			get { return false; }
		}

		public int Count
		{
			get { return _cache.Count; }
		}

		public T CreateNew()
		{
			return _CreateNew();
		}

		public void Add(IList<T> entities) { foreach (T e in entities.ToList()) Add(e); }
		public void Add(T entity)
		{
			_DAOWriter.Create(entity);
			entity.SetModified(false);
			_cache.Add(entity);
		}

		public void Update(T entity)
		{
			IEntity stored = _DAOReader.Read(entity.Id);
			if (stored == null)
				throw new ArgumentException(string.Format("{0} {1} is not in the workspace", EntityName, entity.Id));
			if (ConcurrencyEnabled && stored.Version != entity.Version)
				throw new DBConcurrencyException(string.Format("{0} {1} was changed by someone else", EntityName, entity.Id));
			_DAOWriter.Update(entity);
			entity.SetModified(false);
		}

		public void Delete(object id)
		{
			T entity = Fetch(id);
			if (entity == null)
				return;
			_DeleteChildren(entity);
			_DAOWriter.Delete(id);
			_cache.Remove(entity);
		}

		public void Delete(IList<T> entities)
		{
			foreach (T entity in entities.ToList())
				Delete(entity.Id);
		}

		public T Fetch(object id)
		{
			T fetched = _DAOReader.Read(id);
			return fetched == null ? null : _Cache(fetched);
		}

		public IList<T> Fetch(IQuery query)
		{
			return _DAOReader.Read(query).Select(_Cache).ToList();
		}

		public IList<T> FetchAll()
		{
			return Fetch(new Query());
		}

		public IList<T> Query(IQuery query)
		{
			return Fetch(query);
		}

		public IList<T> GetAll()
		{
			return _cache.ToList();
		}

		private T _Cache(T fetched)
		{
			T cached = _cache.FirstOrDefault(e => Equals(e.Id, fetched.Id));
			if (cached == null)
			{
				_cache.Add(fetched);
				return fetched;
			}
			_UpdateEntityProperties(cached, fetched);
			return cached;
		}
	}
}

namespace LANNOLOR.Solutions.Generic.Data
{
	using LANNOLOR.Solutions.Generic.Business;

	public interface IDAO<T> : IDAOReader<T>, IDAOWriter<T> where T : IEntity
	{
	}

	/// <summary>Stores copies of the entities of type T in the workspace connection's table for T.</summary>
	public class DAO<T> : IDAO<T> where T : IEntity
	{
		private readonly IDictionary<object, IEntity> _table;

		public DAO(IWorkspaceConnection connection)
		{
			_table = connection.Table(typeof(T));
		}

		public T Read(object id)
		{
			IEntity stored;
			return id != null && _table.TryGetValue(id, out stored) ? (T)((BaseEntity)stored)._Copy() : default(T);
		}

		public IList<T> Read(IQuery query)
		{
			return _table.Values.Where(e => query.All(element => QueryElement.IsMetBy(element, e))).Select(e => (T)((BaseEntity)e)._Copy()).ToList();
		}

		public void Create(T entity)
		{
			if (entity.Id == null)
				entity.Id = Guid.NewGuid();
			_Store(entity);
		}

		public void Update(T entity)
		{
			_Store(entity);
		}

		public void Delete(object id)
		{
			_table.Remove(id);
		}

		private void _Store(T entity)
		{
			entity.Version = Guid.NewGuid();
			_table[entity.Id] = ((BaseEntity)(object)entity)._Copy();
		}
	}
}
