// Stand-in for the LANNOLOR Solutions host's query builder controls: a quick search on the name and, expanded,
// criteria (field, operator, value) that make up a Query; queries can be saved.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LANNOLOR.Solutions.Generic.UI.Tools
{
	public enum TypeOfValueControl
	{
		TextBox, ComboBox, DateTimePicker
	}

	public static class Utilities
	{
		public const string QueryBuider = "QueryBuider";
		public const string SingleSpace = " ";
		public const string SingleSlash = "/";
	}

	/// <summary>A field the user can query on: its name (the entity property, spaces left out), value type and value control.</summary>
	public class QueryBuilderElement
	{
		public QueryBuilderElement(string name, Type valueType, TypeOfValueControl valueControl, bool isDefault = false)
			: this(name, valueType, valueControl, null, isDefault)
		{
		}

		public QueryBuilderElement(string name, Type valueType, TypeOfValueControl valueControl, List<string> values, bool isDefault = false, string defaultValue = null)
		{
			Name = name;
			ValueType = valueType;
			ValueControl = valueControl;
			Values = values ?? new List<string>();
			IsDefault = isDefault;
			DefaultValue = defaultValue;
		}

		public string Name { get; private set; }
		public Type ValueType { get; private set; }
		public TypeOfValueControl ValueControl { get; private set; }
		public List<string> Values { get; private set; }
		public bool IsDefault { get; private set; }
		public string DefaultValue { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}

	public class QueryEventArgs : EventArgs
	{
		public QueryEventArgs(IQuery query)
		{
			Query = query;
		}

		public IQuery Query { get; private set; }
	}

	public class QueryBuilderHeightChangedEventArgs : EventArgs
	{
		public QueryBuilderHeightChangedEventArgs(int height)
		{
			Height = height;
		}

		public int Height { get; private set; }
	}

	public class QueryBuilder : UserControl
	{
		#region Fields

		private const int _expandedExtra = 120;
		private readonly TextBox _quickText = new TextBox { Location = new Point(3, 4), Width = 170 };
		private readonly Button _expandButton = new Button { Text = "Advanced", Name = "Advanced", Location = new Point(264, 2), Width = 80 };
		private readonly ComboBox _fieldCombo = new ComboBox { Location = new Point(3, 34), Width = 110, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly ComboBox _operatorCombo = new ComboBox { Location = new Point(117, 34), Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly ListBox _criteriaList = new ListBox { Location = new Point(3, 62), Size = new Size(255, 86) };
		private readonly List<QueryElement> _criteria = new List<QueryElement>();
		private readonly List<IQuery> _savedQueries = new List<IQuery>();
		private IList<QueryBuilderElement> _elements = new List<QueryBuilderElement>();
		private Control _valueControl;
		private bool _isExpanded;

		#endregion

		public delegate void HeightChangedHandler(object sender, QueryBuilderHeightChangedEventArgs e);

		public event HeightChangedHandler HeightChanged;
		public event EventHandler<QueryEventArgs> SearchQuery;
		public event EventHandler<EventArgs> SavedQueriesChanged;
		public event EventHandler<EventArgs> QuickSearch;

		public QueryBuilder()
		{
			Dock = DockStyle.Top;
			CollapsedHeight = 30;
			Controls.AddRange(new Control[] { _quickText, _expandButton, _fieldCombo, _operatorCombo, _criteriaList });
			_AddButton("Search", new Point(180, 2), (s, e) => { if (QuickSearch != null) QuickSearch(this, EventArgs.Empty); });
			_AddButton("Add", new Point(370, 33), (s, e) => _AddCriterion());
			_AddButton("Find", new Point(264, 62), (s, e) => { if (SearchQuery != null) SearchQuery(this, new QueryEventArgs(_BuildQuery())); });
			_AddButton("Save", new Point(264, 92), (s, e) => _SaveQuery());
			_AddButton("Clear", new Point(264, 122), (s, e) => { _criteria.Clear(); _criteriaList.Items.Clear(); });
			_expandButton.Click += (s, e) => IsExpanded = !IsExpanded;
			_fieldCombo.SelectedIndexChanged += (s, e) => _CreateValueControl(_fieldCombo.SelectedItem as QueryBuilderElement);
			_operatorCombo.Items.AddRange(Enum.GetNames(typeof(QueryOperator)));
			_operatorCombo.SelectedIndex = 0;
		}

		#region Properties

		public int CollapsedHeight { get; set; }
		public int CollapsedWidth { get; set; }
		public bool IsModified { get; set; }
		public bool IsSaveQueryEnabled { get; set; }

		public IList<IQuery> SavedQueries
		{
			get { return _savedQueries; }
		}

		public string QuickSearchKeyword
		{
			get { return _quickText.Text; }
			set { _quickText.Text = value; }
		}

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set
			{
				_isExpanded = value;
				Height = CollapsedHeight + (value ? _expandedExtra : 0);
				if (HeightChanged != null)
					HeightChanged(this, new QueryBuilderHeightChangedEventArgs(Height));
			}
		}

		/// <summary>The fields offered; those with a default value start as criteria, the first default field is preselected.</summary>
		public IList<QueryBuilderElement> QueryBuilderElements
		{
			get { return _elements; }
			set
			{
				_elements = value;
				_fieldCombo.Items.Clear();
				_fieldCombo.Items.AddRange(value.ToArray());
				_criteria.Clear();
				_criteriaList.Items.Clear();
				foreach (QueryBuilderElement element in value.Where(el => !string.IsNullOrEmpty(el.DefaultValue)))
					_AddCriterion(element, element.DefaultValue, QueryOperator.Equal);
				_fieldCombo.SelectedItem = value.FirstOrDefault(el => el.IsDefault) ?? value.FirstOrDefault();
			}
		}

		#endregion

		#region Private Methods

		private void _AddButton(string text, Point location, EventHandler click)
		{
			Button button = new Button { Text = text, Name = text, Location = location, Width = 80 };
			button.Click += click;
			Controls.Add(button);
		}

		private void _CreateValueControl(QueryBuilderElement element)
		{
			if (_valueControl != null)
				Controls.Remove(_valueControl);
			if (element == null)
				return;
			if (element.ValueControl == TypeOfValueControl.DateTimePicker)
				_valueControl = new DateTimePicker { Format = DateTimePickerFormat.Short };
			else if (element.ValueControl == TypeOfValueControl.ComboBox)
			{
				ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
				combo.Items.AddRange(element.Values.ToArray());
				_valueControl = combo;
			}
			else
				_valueControl = new TextBox();
			_valueControl.Location = new Point(201, 34);
			_valueControl.Width = 165;
			_valueControl.Text = element.DefaultValue ?? string.Empty;
			Controls.Add(_valueControl);
		}

		private object _GetValue()
		{
			DateTimePicker picker = _valueControl as DateTimePicker;
			return picker != null ? (object)picker.Value.Date : _valueControl.Text;
		}

		private void _AddCriterion()
		{
			QueryBuilderElement element = _fieldCombo.SelectedItem as QueryBuilderElement;
			if (element != null)
				_AddCriterion(element, _GetValue(), (QueryOperator)Enum.Parse(typeof(QueryOperator), (string)_operatorCombo.SelectedItem));
		}

		private void _AddCriterion(QueryBuilderElement element, object value, QueryOperator queryOperator)
		{
			_criteria.Add(new QueryElement(element.Name.Replace(Utilities.SingleSpace, string.Empty), value, queryOperator));
			_criteriaList.Items.Add(string.Format("{0} {1} {2}", element.Name, queryOperator, value));
		}

		/// <summary>The criteria added; with none, the field, operator and value entered.</summary>
		private Query _BuildQuery()
		{
			if (_criteria.Count == 0)
				_AddCriterion();
			Query query = new Query();
			foreach (QueryElement element in _criteria)
				query.Add(element);
			return query;
		}

		private void _SaveQuery()
		{
			if (!IsSaveQueryEnabled)
				return;
			_savedQueries.Add(_BuildQuery());
			IsModified = true;
			if (SavedQueriesChanged != null)
				SavedQueriesChanged(this, EventArgs.Empty);
		}

		#endregion
	}

	/// <summary>The query builder for time series selection.</summary>
	public class QueryBuilderTimeseriesSelector : QueryBuilder
	{
		public bool? IsAssociatedTimeSeries { get; set; }
	}
}
