// Stand-in for the LANNOLOR host's data series (time series values) and its EUM unit wrapper (in memory).
using System;
using System.Collections;
using System.Collections.Generic;

namespace LANNOLOR.Solutions.Generic
{
	/// <summary>One value of a data series: a time and a value (null when missing).</summary>
	public interface IDataSeriesValuePair
	{
		DateTime XValue { get; set; }
		double? YValue { get; set; }
	}

	/// <summary>A named series of (time, value) pairs kept in time order, in a time series group.</summary>
	public interface IDataSeries : IEntity
	{
		string Name { get; set; }
		object GroupId { get; set; }
		string YAxisVariable { get; set; }
		int Count { get; }
		IList<IDataSeriesValuePair> GetAll();
		void SetData(IList<IDataSeriesValuePair> values);
		void ClearData();
		IDataSeriesValuePair CreateNew();
		bool Contains(DateTime xValue);
		void Delete(DateTime from, bool includeFrom, DateTime to, bool includeTo);
	}

	public class DataSeriesValuePair : IDataSeriesValuePair
	{
		public DateTime XValue { get; set; }
		public double? YValue { get; set; }
	}

	/// <summary>The value types (items) a series can have, by name and number.</summary>
	public static class EUMWrapper
	{
		#region Fields

		private static readonly string[] _itemNames = { "Undefined", "Water Level", "Discharge" };

		#endregion

		#region Public Methods

		public static Hashtable CreateItemHashtable()
		{
			Hashtable items = new Hashtable();
			for (int i = 0; i < _itemNames.Length; i++)
				items[_itemNames[i]] = i;
			return items;
		}

		#endregion
	}
}
