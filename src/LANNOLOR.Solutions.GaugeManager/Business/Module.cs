/*
 * Hosts the gauge business layer for the application. StartUp binds it to an IApplication and
 * checks that the database's "gauge" schema version equals the expected one. It then raises
 * ModuleStarted and hooks the GIS module's copy-paste event. The lists for rating curves, segments
 * and feature associations are created on first access and reused after that, guarded by an
 * optional monitor lock. When a feature class is copy-pasted, the handler copies each rating curve
 * association of the source class onto the matching feature of the target class. StartUp must run
 * before any list is used, because every list is built with the stored _app.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
	#region using
	using System.Threading;
	using LANNOLOR.Solutions.Generic;
	using Data;
	using GaugeManager.Interfaces;
	#endregion

	/// <summary>
	/// This is module is business logic to deal with Gauge manager
	/// </summary>
	public sealed class Module : IGaugeModule
	{
		//fields
		private const string _currentSchemaVersion = "4.1";
		private static string _moduleName = "Gauge Manager";
		private static string _moduleDescription = Business.GaugeManager_Business.ModuleDescription;
		private static bool _system = false;
		/// <summary>
		/// Read once in the constructor. When false, the lock helpers do nothing and the lazy
		/// initialisation below runs without synchronisation.
		/// </summary>
		private readonly bool _xThreadSafe;
		readonly object _syncRoot = new Object();
		private IApplication _app;
		private IRatingCurveList _ratingCurveList = null;
		private IRatingCurveFeatureAssociationList _ratingCurveFeatureAssociationList = null;
		private IRatingCurveSegmentList _ratingCurveSegmentList = null;
		private IList<IEntityProvider> _entityProviders;
		#region constructor

		/// <summary>
		/// Default Constructor
		/// 
		/// </summary>
		public Module()
		{
			_app = null;
			// The setting is looked up under the core section and falls back to false when it is
			// absent.
			_xThreadSafe = DSSAppSetting.GetBoolValue("LANNOLOR.Solutions.Core", "XThreadSafe", false);
		}
		/// <summary>
		/// Enters the monitor only in thread-safe mode. Each call must be paired with _UnlockModule
		/// in a finally block, as the lazy getters do.
		/// </summary>
		void _LockModule()
		{
			if (_xThreadSafe)
			{
				Monitor.Enter(_syncRoot);
			}
		}
		void _UnlockModule()
		{
			if (_xThreadSafe)
			{
				Monitor.Exit(_syncRoot);
			}
		}

		#endregion

		#region IModule members implementation

		public IList<IEntityProvider> EntityProviders
		{
			get
			{
				if (_entityProviders == null)
				{
					_LockModule();
					try
					{
						if (_entityProviders == null)
						{
							// Reading the three list properties here may take the same lock again
							// while it is already held. Monitor is reentrant for the owning
							// thread, so the nested entries do not block.
							_entityProviders = new List<IEntityProvider>
                                            {
                                                RatingCurveList,
                                                RatingCurveFeatureAssociationList,
                                                RatingCurveSegmentList
                                            };
						}
					}
					finally
					{
						_UnlockModule();
					}
				}
				return _entityProviders;
			}
		}

		/// <summary>
		/// This event is raised when module is shutting down
		/// </summary>
		public event EventHandler<ModuleEventArgs> ModuleShutDown;

		/// <summary>
		/// This event is raised when module has started
		/// </summary>
		public event EventHandler<ModuleEventArgs> ModuleStarted;



		/// <summary>
		/// Gets the description of the module
		/// </summary>
		public string Description
		{
			get
			{
				return Module._moduleDescription;
			}
		}

		public bool Enabled
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Is this module a standard one or a plug in
		/// </summary>
		public bool IsSystemModule
		{
			get
			{
				return _system;
			}
		}

		public string Name
		{
			get
			{
				return _moduleName;
			}
		}

		public void StartUp(IApplication app)
		{
			_app = app;

			// read schema version from database
			string actualSchemaVersion = _app.GetSchemaVersion("gauge");

			// check schema version exist at all
			if (actualSchemaVersion == null)
			{
				// A null version means no gauge schema was found, and the message names the active
				// connection.
				throw new DssDatabaseException(this, string.Format(Business.GaugeManager_Business.Error_GaugeSchemaNotInDatabase, _app.ActiveConnection));
			}

			// check schema version is current
			if (actualSchemaVersion != _currentSchemaVersion)
			{
				// The comparison is an exact string match, so "4.0" or "4.10" is rejected against
				// "4.1".
				throw new DssDatabaseException(this, String.Format("Invalid schema version for {0}: {1} found, {2} was expected", Name, actualSchemaVersion == null ? "none" : actualSchemaVersion, _currentSchemaVersion));
			}

			// Raised only after both schema checks pass, so listeners never see a module bound to
			// a mismatched schema.
			_OnModuleStarted();

			var gisModule = (IGISModule)_app.Modules.Get(typeof(IGISModule));

			// Without a GIS module or its feature class list, copy-paste events are not tracked.
			if (gisModule != null && gisModule.FeatureClassList != null)
				gisModule.FeatureClassList.FeatureClassCopyPasted += _FeatureClassList_FeatureClassCopyPasted;
		}

		
		/// <summary>
		/// Copies rating curve links from the source feature class to its pasted copy, keeping each
		/// rating curve id unchanged. Features are matched by position: if a source feature sits at
		/// index 2 in the source class's FetchAll result, the new association points to
		/// targetFeatureClass[2]. Nothing happens unless both classes can be fetched.
		/// </summary>
		private void _FeatureClassList_FeatureClassCopyPasted(object targetFeatureClassId, object sourceFeatureClassId)
		{
			var gisModule = (IGISModule)_app.Modules.Get(typeof(IGISModule));

			if (gisModule != null)
			{
				var sourceFeatureClass = gisModule.FeatureClassList.Fetch(sourceFeatureClassId);
				var targetFeatureClass = gisModule.FeatureClassList.Fetch(targetFeatureClassId);

				if (sourceFeatureClass != null && targetFeatureClass != null)
				{
					var query = new Query();
					query.Add(new QueryElement("FeatureClassId", sourceFeatureClassId, QueryOperator.Equal));
					var rcfaList = RatingCurveFeatureAssociationList.Fetch(query);

					foreach (var item in rcfaList)
					{
						var newRatingCurveFeatureAssociation = RatingCurveFeatureAssociationList.CreateNew();

						newRatingCurveFeatureAssociation.FeatureClassId = targetFeatureClassId;

						var oldFeature = sourceFeatureClass.Fetch(item.FeatureId);
						var index = sourceFeatureClass.FetchAll().IndexOf(oldFeature);
						var newFeature = targetFeatureClass[index];

						newRatingCurveFeatureAssociation.FeatureId = newFeature.Id;
						newRatingCurveFeatureAssociation.RatingCurveId = item.RatingCurveId;
						RatingCurveFeatureAssociationList.Add(newRatingCurveFeatureAssociation);
					}
				}
			}
		}

		/// <summary>
		/// Only raises ModuleShutDown. The cached lists and _app stay as they are.
		/// </summary>
		public void ShutDown()
		{
			_OnModuleShutDown();
		}

		#endregion

		#region Protected methods(Raising events ) implementation

		private void _OnModuleStarted()
		{
			// Copying the delegate to a local keeps the null check and the call on the same
			// handler set, even if a subscriber detaches in between.
			EventHandler<ModuleEventArgs> eh = ModuleStarted;
			if (eh != null)
				eh(this, new ModuleEventArgs(this));
		}
		private void _OnModuleShutDown()
		{
			EventHandler<ModuleEventArgs> eh = ModuleShutDown;
			if (eh != null)
				eh(this, new ModuleEventArgs(this));
		}
		#endregion

		#region IGaugeModule Members

		/// <summary>
		/// Each call returns a fresh list that the module does not share or cache. Any other entity
		/// type throws ArgumentException.
		/// </summary>
		public IEntityList<T> CreateNewList<T>()
			where T : IEntity
		{

			if (typeof(T) == typeof(IRatingCurve))
				return (IEntityList<T>)new RatingCurveList(_app, false);
			if (typeof(T) == typeof(IRatingCurveSegment))
				return (IEntityList<T>)new RatingCurveSegmentList(_app, false);
			if (typeof(T) == typeof(IRatingCurveFeatureAssociation))
				return (IEntityList<T>)new RatingCurveFeatureAssociationList(_app, false);
			throw new ArgumentException(String.Format(Business.GaugeManager_Business.Not_Supported_Entity_Type, typeof(T).Name));
		}

		public IRatingCurveList RatingCurveList
		{
			get
			{
				// Double-checked creation. The outer test skips the lock once the list exists, and
				// the inner test stops two threads that both passed the outer test from creating
				// two lists.
				if (_ratingCurveList == null)
				{
					_LockModule();
					try
					{
						if (_ratingCurveList == null)
						{
							_ratingCurveList = new RatingCurveList(_app, false);
						}
					}
					finally
					{
						_UnlockModule();
					}
				}
				return _ratingCurveList;
			}
		}

		public IRatingCurveSegmentList RatingCurveSegmentList
		{
			get
			{
				// Same double-checked lazy creation as RatingCurveList, so every caller gets one
				// shared instance.
				if (_ratingCurveSegmentList == null)
				{
					_LockModule();
					try
					{
						if (_ratingCurveSegmentList == null)
						{
							_ratingCurveSegmentList = new RatingCurveSegmentList(_app, false);
						}
					}
					finally
					{
						_UnlockModule();
					}
				}
				return _ratingCurveSegmentList;
			}
		}

		public IRatingCurveFeatureAssociationList RatingCurveFeatureAssociationList
		{
			get
			{
				// Same double-checked lazy creation. The copy-paste handler reads this shared list
				// for its Fetch, CreateNew and Add calls.
				if (_ratingCurveFeatureAssociationList == null)
				{
					_LockModule();
					try
					{
						if (_ratingCurveFeatureAssociationList == null)
						{
							_ratingCurveFeatureAssociationList = new RatingCurveFeatureAssociationList(_app, false);
						}
					}
					finally
					{
						_UnlockModule();
					}
				}
				return _ratingCurveFeatureAssociationList;
			}
		}

		#endregion
	}
}
