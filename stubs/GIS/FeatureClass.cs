// Stand-in for the LANNOLOR host's GIS feature model: the feature class list (with its copy-paste event),
// point feature classes and features with attribute values and X/Y, all in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces.Enumerations;

namespace LANNOLOR.Solutions.GISManager.Interfaces.Enumerations
{
	public enum GeometryType
	{
		Point
	}
}

namespace LANNOLOR.Solutions.GISManager.Interfaces
{
	public interface IFeature
	{
		object Id { get; }
		/// <summary>The attribute's value; null when the feature class has no such attribute.</summary>
		object this[string attribute] { get; }
		double X { get; }
		double Y { get; }
	}

	public interface IFeatureClass
	{
		object Id { get; }
		string Name { get; }
		GeometryType GeometryType { get; }
		IList<string> Attributes { get; }
		int Count { get; }
		IFeature this[int index] { get; }
		IFeature Fetch(object featureId);
		IFeature Get(object featureId);
		IList<IFeature> FetchAll();
		IList<IFeature> GetAll();
		IList<IFeature> Query(IQuery query);
	}

	public class Feature : IFeature
	{
		private readonly Dictionary<string, object> _values;

		public Feature(object id, double x, double y, Dictionary<string, object> values)
		{
			Id = id;
			X = x;
			Y = y;
			_values = values;
		}

		public object Id { get; private set; }
		public double X { get; private set; }
		public double Y { get; private set; }

		public object this[string attribute]
		{
			get
			{
				object value;
				return attribute != null && _values.TryGetValue(attribute, out value) ? value : null;
			}
		}

		internal Feature _Copy(object id)
		{
			return new Feature(id, X, Y, new Dictionary<string, object>(_values));
		}
	}

	public class FeatureClass : IFeatureClass
	{
		private readonly List<IFeature> _features = new List<IFeature>();

		public FeatureClass(object id, string name, IList<string> attributes)
		{
			Id = id;
			Name = name;
			Attributes = attributes;
		}

		public object Id { get; private set; }
		public string Name { get; private set; }
		public GeometryType GeometryType { get { return GeometryType.Point; } }
		public IList<string> Attributes { get; private set; }
		public int Count { get { return _features.Count; } }
		public IFeature this[int index] { get { return _features[index]; } }
		internal List<IFeature> Features { get { return _features; } }

		public IFeature Fetch(object featureId)
		{
			return featureId == null ? null : _features.FirstOrDefault(f => f.Id.ToString() == featureId.ToString());
		}

		public IFeature Get(object featureId)
		{
			return Fetch(featureId);
		}

		public IList<IFeature> FetchAll()
		{
			return _features.ToList();
		}

		public IList<IFeature> GetAll()
		{
			return _features.ToList();
		}

		/// <summary>The features whose attributes equal the query's values (an empty query gives all).</summary>
		public IList<IFeature> Query(IQuery query)
		{
			return _features.Where(f => query.All(e => Convert.ToString(f[e.PropertyName]) == Convert.ToString(e.Value))).ToList();
		}
	}

	public class FeatureClassList
	{
		#region Fields

		private readonly List<FeatureClass> _featureClasses = new List<FeatureClass>();
		private int _lastFeatureClassId;
		private int _lastFeatureId;

		#endregion

		/// <summary>Raised by CopyPaste with the pasted (new) feature class id and the source feature class id.</summary>
		public event Action<object, object> FeatureClassCopyPasted;

		/// <summary>The feature class of that id, or of that name.</summary>
		public IFeatureClass Fetch(object idOrName)
		{
			return idOrName == null ? null : _featureClasses.FirstOrDefault(fc => fc.Id.ToString() == idOrName.ToString())
				?? _featureClasses.FirstOrDefault(fc => fc.Name == idOrName.ToString());
		}

		public IList<IFeatureClass> FetchAll()
		{
			return _featureClasses.Cast<IFeatureClass>().ToList();
		}

		/// <summary>Pastes a copy of the feature class (its features copied in order, with new ids) under a new id and name.</summary>
		public IFeatureClass CopyPaste(IFeatureClass featureClass)
		{
			var source = (FeatureClass)featureClass;
			string name = "Copy of " + source.Name;
			for (int i = 2; Fetch(name) != null; i++)
				name = string.Format("Copy ({0}) of {1}", i, source.Name);
			FeatureClass copy = _Add(name, source.Attributes.ToList());
			copy.Features.AddRange(source.Features.Select(f => ((Feature)f)._Copy(++_lastFeatureId)));
			FeatureClassCopyPasted?.Invoke(copy.Id, source.Id);
			return copy;
		}

		/// <summary>Loads a point feature class from CSV lines: header X,Y,attributes; one row per feature.</summary>
		internal void Load(string name, string[] lines)
		{
			string[] header = lines.Length > 0 ? lines[0].Split(',').Select(h => h.Trim()).ToArray() : new string[0];
			int x = Array.IndexOf(header, "X"), y = Array.IndexOf(header, "Y");
			FeatureClass fc = _Add(name, header.Where((h, i) => i != x && i != y).ToList());
			foreach (string line in lines.Skip(1).Where(l => l.Trim().Length > 0))
			{
				string[] cells = line.Split(',');
				var values = new Dictionary<string, object>();
				for (int i = 0; i < header.Length; i++)
					if (i != x && i != y)
						values[header[i]] = i < cells.Length ? cells[i].Trim() : "";
				fc.Features.Add(new Feature(++_lastFeatureId, _Number(cells, x), _Number(cells, y), values));
			}
		}

		private FeatureClass _Add(string name, IList<string> attributes)
		{
			var fc = new FeatureClass(++_lastFeatureClassId, name, attributes);
			_featureClasses.Add(fc);
			return fc;
		}

		private static double _Number(string[] cells, int index)
		{
			return index >= 0 && index < cells.Length ? double.Parse(cells[index], CultureInfo.InvariantCulture) : 0;
		}
	}
}
