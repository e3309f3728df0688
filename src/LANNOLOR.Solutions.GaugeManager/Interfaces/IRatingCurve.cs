using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Interfaces
{
	/// <summary>
	/// A rating curve and the time series of its measured (raw), approved, observed and calculated levels and discharges
	/// </summary>
	public interface IRatingCurve : IEntity
	{
		string Name { get; set; }
		/// <summary>
		/// Untyped keys of time series; H series hold levels and Q series discharges.
		/// </summary>
		object HRawTimeSeriesId { get; set; }
		object HApprovedTimeSeriesId { get; set; }
		object QRawTimeSeriesId { get; set; }
		object QApprovedTimeSeriesId { get; set; }
		object HObservedTimeSeriesId { get; set; }
		object QCalculatedTimeSeriesId { get; set; }
	}

	public interface IRatingCurveList : IEntityList<IRatingCurve>
	{
	}
}
