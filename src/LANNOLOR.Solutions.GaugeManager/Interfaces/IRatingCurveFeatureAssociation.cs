using System.Collections.Generic;
using LANNOLOR.Solutions.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Interfaces
{
	/// <summary>
	/// The link of a rating curve to a stream gauge feature
	/// </summary>
	public interface IRatingCurveFeatureAssociation : IEntity
	{
		/// <summary>
		/// FeatureClassId and FeatureId together identify the gauge feature; the class id alone
		/// does not.
		/// </summary>
		object FeatureClassId { get; set; }
		object FeatureId { get; set; }
		object RatingCurveId { get; set; }
		/// <summary>
		/// Read-only and derived from the GIS module; not stored with the association.
		/// </summary>
		string FeatureClassName { get; }
	}

	public interface IRatingCurveFeatureAssociationList : IEntityList<IRatingCurveFeatureAssociation>
	{
		IList<IRatingCurveFeatureAssociation> FetchRatingCurveFeatureAssociationsForRatingCurve(object ratingCurveId);
	}
}
