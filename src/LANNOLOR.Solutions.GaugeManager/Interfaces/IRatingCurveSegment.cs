using System;
using System.Drawing;
using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Interfaces
{
	/// <summary>
	/// One segment of a rating curve, Q = C·(H − h0)^n, for the levels up to Level in the period starting at DateTime
	/// </summary>
	public interface IRatingCurveSegment : IEntity
	{
		object RatingCurveId { get; set; }
		DateTime DateTime { get; set; }
		double? Level { get; set; }
		/// <summary>
		/// CValue is C, nValue is n and H0Value is h0. For example, C=2, h0=0.5, n=1.5 and H=2.5
		/// give Q = 2·2^1.5 ≈ 5.66.
		/// </summary>
		double? CValue { get; set; }
		double? nValue { get; set; }
		double? H0Value { get; set; }
		double? R2Value { get; set; }
		double? Hmin { get; set; }
		Bitmap ImageInfo { get; set; }
		bool IsContainNegative { get; set; }
		int ObservNumber { get; set; }
	}

	public interface IRatingCurveSegmentList : IEntityList<IRatingCurveSegment>
	{
	}
}
