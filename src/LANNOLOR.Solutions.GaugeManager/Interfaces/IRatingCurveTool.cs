namespace LANNOLOR.Solutions.GaugeManager.Interfaces
{
	/// <summary>
	/// The Rating Curve tool: the stream gauge feature class and attribute it works on, the time series group of
	/// its rating curves and, when set, the one rating curve it shows
	/// </summary>
	public interface IRatingCurveTool
	{
		/// <summary>
		/// StreamGauge and Attribute name a feature class and one of its attributes, as plain
		/// strings.
		/// </summary>
		string StreamGauge { get; set; }
		string Attribute { get; set; }
		string TimeseriesRootPath { get; set; }
		IRatingCurve SelectedRatingCurve { get; set; }
	}
}
