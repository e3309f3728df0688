/*
 * Entity list for rating curves. It supplies the entity name, creates RatingCurve instances and
 * reaches the database through RatingCurveDAO on the workspace connection, with concurrency
 * checking enabled.
 */
using System;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
	using Data;
	using Generic;
	using Generic.Business;

	public class RatingCurveList : BaseEntityList<Interfaces.IRatingCurve>, Interfaces.IRatingCurveList
	{
		#region internals

		internal RatingCurveList(IApplication app, bool explicitlyCache)
			: base(app, explicitlyCache)
		{
		}
		#endregion internals

		#region protected methods

		protected override string EntityName
		{
			get
			{
				return Business.GaugeManager_Business.RatingCurveEntityName;
			}
		}

		protected override Interfaces.IRatingCurve _CreateNew()
		{
			return new RatingCurve();
		}

		protected override IDAOReader<Interfaces.IRatingCurve> _DAOReader
		{
			get
			{
				// A new DAO is built on every access, bound to whatever workspace connection _app
				// holds at that moment.
				return new RatingCurveDAO(_app.WorkspaceConnection);
			}
		}

		protected override IDAOWriter<Interfaces.IRatingCurve> _DAOWriter
		{
			get
			{
				return new RatingCurveDAO(_app.WorkspaceConnection);
			}
		}

		/// <summary>
		/// Left empty, so deleting a rating curve through this list removes nothing else here.
		/// </summary>
		protected override void _DeleteChildren(Interfaces.IRatingCurve entity)
		{
		}
		#endregion protected methods

		#region public methods

		protected override bool ConcurrencyEnabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Refreshes a cached curve in place from a freshly fetched one, so existing references to
		/// the cached object see the new values.
		/// </summary>
		protected override void _UpdateEntityProperties(Interfaces.IRatingCurve cachedEntity, Interfaces.IRatingCurve fetchedEntity)
		{
			// Basic properties
			cachedEntity.Name = fetchedEntity.Name;
			// Foreign keys
			cachedEntity.HRawTimeSeriesId = fetchedEntity.HRawTimeSeriesId;
			cachedEntity.HApprovedTimeSeriesId = fetchedEntity.HApprovedTimeSeriesId;
			cachedEntity.QRawTimeSeriesId = fetchedEntity.QRawTimeSeriesId;
			cachedEntity.QApprovedTimeSeriesId = fetchedEntity.QApprovedTimeSeriesId;
			cachedEntity.HObservedTimeSeriesId = fetchedEntity.HObservedTimeSeriesId;
			cachedEntity.QCalculatedTimeSeriesId = fetchedEntity.QCalculatedTimeSeriesId;

			// Copying Version keeps the cached copy's version in step with the fetched one.
			cachedEntity.Version = fetchedEntity.Version;
			// Must come last: each setter above marks the entity modified. Resetting the flag here
			// keeps a refresh from being mistaken for a user edit.
			cachedEntity.SetModified(false);
		}
		#endregion public methods
	}
}
