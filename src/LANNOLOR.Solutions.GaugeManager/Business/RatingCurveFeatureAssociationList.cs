/*
 * Plugs the links between rating curves and stream gauge features into the shared BaseEntityList.
 * It supplies the entity name, the factory for new links, the DAOs and the cache refresh. It adds
 * one lookup that fetches the links of a single rating curve.
 */
using System;
using System.Collections.Generic;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
	using Data;
	using Generic;
	using Generic.Business;

	public class RatingCurveFeatureAssociationList : BaseEntityList<Interfaces.IRatingCurveFeatureAssociation>, Interfaces.IRatingCurveFeatureAssociationList
	{
		#region internals

		internal RatingCurveFeatureAssociationList(IApplication app, bool explicitlyCache)
			: base(app, explicitlyCache)
		{
		}
		#endregion internals

		#region protected methods

		protected override string EntityName
		{
			get
			{
				return Business.GaugeManager_Business.RatingCurveFeatureAssociationEntityName;
			}
		}

		protected override Interfaces.IRatingCurveFeatureAssociation _CreateNew()
		{
			// New associations get the list's application. Segments from RatingCurveSegmentList
			// get none.
			return new RatingCurveFeatureAssociation { _app = _app };
		}

		protected override IDAOReader<Interfaces.IRatingCurveFeatureAssociation> _DAOReader
		{
			get
			{
				// A new DAO is built on each access, on whatever workspace connection the
				// application has at that moment.
				return new RatingCurveFeatureAssociationDAO(_app.WorkspaceConnection);
			}
		}

		protected override IDAOWriter<Interfaces.IRatingCurveFeatureAssociation> _DAOWriter
		{
			get
			{
				return new RatingCurveFeatureAssociationDAO(_app.WorkspaceConnection);
			}
		}

		/// <summary>
		/// Deleting an association cascades to no other entity.
		/// </summary>
		protected override void _DeleteChildren(Interfaces.IRatingCurveFeatureAssociation entity)
		{
		}

		/// <summary>
		/// Refreshes the cached instance in place with the fetched values, so references that
		/// callers already hold see the current keys. FeatureClassName is get-only and is not
		/// copied here.
		/// </summary>
		protected override void _UpdateEntityProperties(Interfaces.IRatingCurveFeatureAssociation cachedEntity, Interfaces.IRatingCurveFeatureAssociation fetchedEntity)
		{
			// Foreign keys
			cachedEntity.FeatureClassId = fetchedEntity.FeatureClassId;
			cachedEntity.FeatureId = fetchedEntity.FeatureId;
			cachedEntity.RatingCurveId = fetchedEntity.RatingCurveId;

			cachedEntity.Version = fetchedEntity.Version;
			// The modified flag is cleared last so that the assignments above are not taken as
			// unsaved edits.
			cachedEntity.SetModified(false);
		}
		#endregion protected methods

		#region public methods

		public IList<Interfaces.IRatingCurveFeatureAssociation> FetchRatingCurveFeatureAssociationsForRatingCurve(object ratingCurveId)
		{
			var query = new Query();
			// Matches links whose rating curve id equals ratingCurveId. The result is whatever the
			// base Fetch returns for that query.
			query.Add(new QueryElement("RatingCurve.Id", ratingCurveId, QueryOperator.Equal));
			return Fetch(query);
		}
		#endregion public methods
	}
}
