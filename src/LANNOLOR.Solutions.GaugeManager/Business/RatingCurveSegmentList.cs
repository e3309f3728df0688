/*
 * Plugs rating curve segments, the fitted parameters of a rating curve's periods, into the shared
 * BaseEntityList. It supplies the entity name, the factory, the DAOs and the refresh of cached
 * segments from fetched ones.
 */
using System;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
	using Data;
	using Generic;
	using Generic.Business;

	public class RatingCurveSegmentList : BaseEntityList<Interfaces.IRatingCurveSegment>, Interfaces.IRatingCurveSegmentList
	{
		#region internals

		internal RatingCurveSegmentList(IApplication app, bool explicitlyCache)
			: base(app, explicitlyCache)
		{
		}
		#endregion internals

		#region protected methods

		protected override string EntityName
		{
			get
			{
				return Business.GaugeManager_Business.RatingCurveSegmentEntityName;
			}
		}

		protected override Interfaces.IRatingCurveSegment _CreateNew()
		{
			// New segments are created without the application reference that
			// RatingCurveFeatureAssociationList gives its entities.
			return new RatingCurveSegment();
		}

		protected override IDAOReader<Interfaces.IRatingCurveSegment> _DAOReader
		{
			get
			{
				// A fresh DAO on the current workspace connection is built on every access, for
				// reads and writes alike.
				return new RatingCurveSegmentDAO(_app.WorkspaceConnection);
			}
		}

		protected override IDAOWriter<Interfaces.IRatingCurveSegment> _DAOWriter
		{
			get
			{
				return new RatingCurveSegmentDAO(_app.WorkspaceConnection);
			}
		}

		/// <summary>
		/// Deleting a segment deletes no other entity.
		/// </summary>
		protected override void _DeleteChildren(Interfaces.IRatingCurveSegment entity)
		{
		}

		/// <summary>
		/// Copies every stored field, including the image and the fit values, into the cached
		/// segment. Objects that already hold the segment then see the fetched state.
		/// </summary>
		protected override void _UpdateEntityProperties(Interfaces.IRatingCurveSegment cachedEntity, Interfaces.IRatingCurveSegment fetchedEntity)
		{
			// Basic properties
			cachedEntity.DateTime = fetchedEntity.DateTime;
			cachedEntity.Level = fetchedEntity.Level;
			cachedEntity.CValue = fetchedEntity.CValue;
			cachedEntity.nValue = fetchedEntity.nValue;
			cachedEntity.H0Value = fetchedEntity.H0Value;
			cachedEntity.R2Value = fetchedEntity.R2Value;
			cachedEntity.Hmin = fetchedEntity.Hmin;
			cachedEntity.ImageInfo = fetchedEntity.ImageInfo;
			cachedEntity.IsContainNegative = fetchedEntity.IsContainNegative;
			cachedEntity.ObservNumber = fetchedEntity.ObservNumber;
			// Foreign keys
			cachedEntity.RatingCurveId = fetchedEntity.RatingCurveId;

			cachedEntity.Version = fetchedEntity.Version;
			// Cleared after the copying so that a refresh does not leave the segment flagged as
			// edited.
			cachedEntity.SetModified(false);
		}
		#endregion protected methods
	}
}
