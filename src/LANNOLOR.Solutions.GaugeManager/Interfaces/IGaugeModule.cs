using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Interfaces
{
	/// <summary>
	/// The Gauge Manager module: rating curves, their segments and their links to stream gauge features
	/// </summary>
	public interface IGaugeModule : IModule
	{
		/// <summary>
		/// In Module, a fresh list each call; the properties below return shared lists instead.
		/// </summary>
		IEntityList<T> CreateNewList<T>() where T : IEntity;

		IRatingCurveList RatingCurveList { get; }

		IRatingCurveSegmentList RatingCurveSegmentList { get; }

		IRatingCurveFeatureAssociationList RatingCurveFeatureAssociationList { get; }
	}
}
