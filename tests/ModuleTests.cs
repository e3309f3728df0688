/*
 * Drives the Gauge Manager module through the host's module lifecycle and its three entity lists:
 * rating curves, curve segments and curve–feature associations. Each test builds a temporary
 * workspace, registers the GIS module and then the gauge module, and starts every registered
 * module in collection order. The fields hold the current test's host and modules, and the helpers
 * below create and add entities so that test bodies only assert. Lists obtained from CreateNewList
 * are separate instances, so reading through one checks what was stored rather than what an edited
 * instance holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GISManager.Interfaces;
using LANNOLOR.Solutions.GaugeManager.Business;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
using Xunit;
using HostApplication = LANNOLOR.Solutions.Generic.Application;

namespace LANNOLOR.Solutions.GaugeManager.Tests
{
	/// <summary>The Gauge Manager module as the host starts and calls it, on the host stand-in.</summary>
	public class ModuleTests
	{
		#region Fields

		/// <summary>
		/// Set by _Start, or by the first test directly; xUnit makes a new class instance per test,
		/// so nothing carries over between tests.
		/// </summary>
		private IApplication _app;
		private GISModule _gis;
		private Module _module;

		#endregion

		#region Jobs

		[Fact]
		public void StartUp_OnGaugeSchema41_RaisesModuleStarted_AndShutDownRaisesModuleShutDown()
		{
			var events = new List<string>();
			// The host is built by hand here so the event handlers can be attached before StartUp
			// runs; a handler attached afterwards would miss ModuleStarted.
			_app = new HostApplication(new WorkspaceConnection(TestHost.Workspace()));
			_app.Modules.Add(new GISModule());
			_module = new Module();
			_module.ModuleStarted += (s, e) => events.Add("started " + e.Module.Name);
			_module.ModuleShutDown += (s, e) => events.Add("shut down " + e.Module.Name);
			_app.Modules.Add(_module);

			foreach (IModule m in _app.Modules)
				m.StartUp(_app);
			// Only the gauge module is shut down, so exactly one event of each kind is expected,
			// in start-then-shut-down order.
			_module.ShutDown();

			Assert.Equal(new[] { "started Gauge Manager", "shut down Gauge Manager" }, events);
		}

		[Fact]
		public void RatingCurves_CreateAddFetchUpdateDelete()
		{
			_Start();
			IRatingCurve rc = _AddCurve("Upper weir");

			// Fetching by id from the same list yields the very instance that was added, not a
			// copy.
			Assert.Same(rc, _module.RatingCurveList.Fetch(rc.Id));
			var byName = new Query { new QueryElement("Name", "Upper weir", QueryOperator.Equal) };
			Assert.Equal(rc.Id, _module.RatingCurveList.Fetch(byName).Single().Id);

			rc.Name = "Lower weir";
			_module.RatingCurveList.Update(rc);
			// A new list is used so the renamed value is read back through a fresh list rather
			// than from the instance edited above.
			Assert.Equal("Lower weir", _module.CreateNewList<IRatingCurve>().Fetch(rc.Id).Name);

			_module.RatingCurveList.Delete(rc.Id);
			// Fetching a deleted id gives null rather than throwing.
			Assert.Null(_module.CreateNewList<IRatingCurve>().Fetch(rc.Id));
		}

		[Fact]
		public void Segments_FetchedByRatingCurveIdQuery_AndDeletedAsAList()
		{
			_Start();
			IRatingCurve a = _AddCurve("A"), b = _AddCurve("B");
			// Curve A gets three segments and curve B one, so the curve-id query can be seen
			// leaving out B's segment.
			foreach (var level in new[] { 1.0, 2.5, 4.0 })
				_AddSegment(a, level);
			_AddSegment(b, 9.0);

			IList<IRatingCurveSegment> segments = _module.RatingCurveSegmentList.Fetch(_ByCurve(a));
			// Levels are sorted before comparing because the fetch order is not part of what is
			// checked.
			Assert.Equal(new double?[] { 1.0, 2.5, 4.0 }, segments.Select(s => s.Level).OrderBy(l => l));

			// The fetched list itself is passed to Delete; afterwards A has no segments while B's
			// single 9.0 segment remains.
			_module.RatingCurveSegmentList.Delete(segments);

			Assert.Empty(_module.CreateNewList<IRatingCurveSegment>().Fetch(_ByCurve(a)));
			Assert.Equal(9.0, _module.CreateNewList<IRatingCurveSegment>().Fetch(_ByCurve(b)).Single().Level);
		}

		[Fact]
		public void FeatureAssociations_FetchedByCurveAndByFeature_WithTheFeatureClassName()
		{
			_Start();
			// The default workspace holds a Gauges class with features G1 and G2, so gauges[1] is
			// G2.
			IFeatureClass gauges = _gis.FeatureClassList.Fetch("Gauges");
			IRatingCurve rc = _AddCurve("G2 curve");
			IRatingCurveFeatureAssociation added = _Associate(rc, gauges, gauges[1]);

			var byFeature = new Query
			{
				new QueryElement("FeatureId", gauges[1].Id, QueryOperator.Equal),
				new QueryElement("FeatureClassId", gauges.Id, QueryOperator.Equal)
			};
			// The cast is needed to reach FetchRatingCurveFeatureAssociationsForRatingCurve, which
			// the generic list interface does not offer.
			IRatingCurveFeatureAssociationList list = _module.CreateNewList<IRatingCurveFeatureAssociation>() as IRatingCurveFeatureAssociationList;
			Assert.Equal(added.Id, list.Fetch(_ByCurve(rc)).Single().Id);
			Assert.Equal(added.Id, list.Fetch(byFeature).Single().Id);
			IRatingCurveFeatureAssociation fetched = list.FetchRatingCurveFeatureAssociationsForRatingCurve(rc.Id).Single();
			Assert.Equal(gauges[1].Id, fetched.FeatureId);
			// The association was added with ids only, yet the fetched one carries the feature
			// class name.
			Assert.Equal("Gauges", fetched.FeatureClassName);
		}

		[Fact]
		public void CreateNewList_GivesTheThreeLists_AndEntityProvidersListsTheModulesLists()
		{
			_Start();

			Assert.IsType<RatingCurveList>(_module.CreateNewList<IRatingCurve>());
			Assert.IsType<RatingCurveSegmentList>(_module.CreateNewList<IRatingCurveSegment>());
			Assert.IsType<RatingCurveFeatureAssociationList>(_module.CreateNewList<IRatingCurveFeatureAssociation>());
			// CreateNewList builds a new list on each call instead of handing back the module's
			// own list.
			Assert.NotSame(_module.RatingCurveList, _module.CreateNewList<IRatingCurve>());
			// EntityProviders lists curves, associations, then segments, in that order.
			Assert.Equal(new IEntityProvider[] { _module.RatingCurveList, _module.RatingCurveFeatureAssociationList, _module.RatingCurveSegmentList },
				_module.EntityProviders);
		}

		[Fact]
		public void CopyPasteOfAFeatureClass_CopiesItsAssociationsToThePastedFeaturesByIndex()
		{
			// Three features make index 2 available; giving a featureclasses file also stops the
			// workspace from writing its default two-feature Gauges.csv.
			_Start("featureclasses/Gauges.csv", "X,Y,Name\n1,1,G1\n2,2,G2\n3,3,G3\n");
			IFeatureClass source = _gis.FeatureClassList.Fetch("Gauges");
			IRatingCurve first = _AddCurve("first"), third = _AddCurve("third");
			// Features 0 and 2 are associated and feature 1 is left out, so a copy that maps
			// features by index can be told apart from one that does not.
			_Associate(first, source, source[0]);
			_Associate(third, source, source[2]);

			IFeatureClass pasted = _gis.FeatureClassList.CopyPaste(source);

			var copied = _module.CreateNewList<IRatingCurveFeatureAssociation>()
				.Fetch(new Query { new QueryElement("FeatureClassId", pasted.Id, QueryOperator.Equal) })
				.ToDictionary(a => a.RatingCurveId, a => a.FeatureId);
			// Two copies, one for each source association; pasted feature 1 gets none.
			Assert.Equal(2, copied.Count);
			Assert.Equal(pasted[0].Id, copied[first.Id]);
			Assert.Equal(pasted[2].Id, copied[third.Id]);
			// Pasted features have new ids, so the matches above are not reused source ids.
			Assert.NotEqual(source[2].Id, pasted[2].Id);
			// The source class keeps its two associations: the paste copies them rather than
			// moving them.
			Assert.Equal(2, _module.RatingCurveFeatureAssociationList.Fetch(new Query { new QueryElement("FeatureClassId", source.Id, QueryOperator.Equal) }).Count);
		}

		#endregion

		#region Rules and error paths

		[Fact]
		public void StartUp_WithoutGaugeSchema_ThrowsSchemaNotInDatabase()
		{
			// A schemas.txt with only a gis entry replaces the default gauge=4.1 line, so the
			// gauge schema is absent; _app is already set when StartUp throws, which lets the
			// message be built from its connection.
			var ex = Assert.Throws<DssDatabaseException>(() => _Start("schemas.txt", "gis=1.0\n"));
			Assert.Equal(string.Format(GaugeManager_Business.Error_GaugeSchemaNotInDatabase, _app.ActiveConnection), ex.Message);
		}

		[Fact]
		public void StartUp_WithAnotherGaugeSchemaVersion_ThrowsInvalidSchemaVersion()
		{
			// The schema is present at 4.0 while 4.1 is expected.
			var ex = Assert.Throws<DssDatabaseException>(() => _Start("schemas.txt", "gauge=4.0\n"));
			Assert.Equal("Invalid schema version for Gauge Manager: 4.0 found, 4.1 was expected", ex.Message);
		}

		[Fact]
		public void RatingCurveUpdate_FromAStaleCopy_IsRefusedByTheVersionCheck()
		{
			_Start();
			IRatingCurve rc = _AddCurve("Weir");
			// The stale copy is fetched through a separate list, so it is a distinct instance that
			// still holds the state from before the update below.
			IRatingCurve stale = _module.CreateNewList<IRatingCurve>().Fetch(rc.Id);
			rc.Name = "Weir 2";
			_module.RatingCurveList.Update(rc);

			stale.Name = "Weir 3";
			// After the refused update, the stored name is still the one saved from the current
			// copy.
			Assert.Throws<DBConcurrencyException>(() => _module.CreateNewList<IRatingCurve>().Update(stale));
			Assert.Equal("Weir 2", _module.CreateNewList<IRatingCurve>().Fetch(rc.Id).Name);
		}

		[Fact]
		public void CreateNewList_OfAnotherEntityType_ThrowsNotSupportedEntityType()
		{
			_Start();
			// Any type other than the three entity interfaces is refused, and the message carries
			// the type's short name.
			var ex = Assert.Throws<ArgumentException>(() => _module.CreateNewList<IEntity>());
			Assert.Equal(string.Format(GaugeManager_Business.Not_Supported_Entity_Type, "IEntity"), ex.Message);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// The arguments are path/text pairs for TestHost.Workspace; the fields are assigned as the
		/// modules are added, so they are set even when a StartUp throws.
		/// </summary>
		private void _Start(params string[] files)
		{
			_app = new HostApplication(new WorkspaceConnection(TestHost.Workspace(files)));
			_app.Modules.Add(_gis = new GISModule());
			_app.Modules.Add(_module = new Module());
			foreach (IModule m in _app.Modules)
				m.StartUp(_app);
		}

		/// <summary>
		/// The returned instance is the one the list holds, which the same-instance fetch check
		/// relies on.
		/// </summary>
		private IRatingCurve _AddCurve(string name)
		{
			IRatingCurve rc = _module.RatingCurveList.CreateNew();
			rc.Name = name;
			_module.RatingCurveList.Add(rc);
			return rc;
		}

		private void _AddSegment(IRatingCurve rc, double level)
		{
			IRatingCurveSegment s = _module.RatingCurveSegmentList.CreateNew();
			s.RatingCurveId = rc.Id;
			s.Level = level;
			_module.RatingCurveSegmentList.Add(s);
		}

		private IRatingCurveFeatureAssociation _Associate(IRatingCurve rc, IFeatureClass fc, IFeature feature)
		{
			IRatingCurveFeatureAssociation a = _module.RatingCurveFeatureAssociationList.CreateNew();
			a.RatingCurveId = rc.Id;
			a.FeatureClassId = fc.Id;
			a.FeatureId = feature.Id;
			_module.RatingCurveFeatureAssociationList.Add(a);
			return a;
		}

		/// <summary>
		/// The filter path is "RatingCurve.Id", not a RatingCurveId field, and it is used for both
		/// segments and associations.
		/// </summary>
		private static Query _ByCurve(IRatingCurve rc)
		{
			return new Query { new QueryElement("RatingCurve.Id", rc.Id, QueryOperator.Equal) };
		}

		#endregion
	}
}
