namespace LANNOLOR.Solutions.GaugeManager.Business
{
	/// <summary>
	///   A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	internal class GaugeManager_Business
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("LANNOLOR.Solutions.GaugeManager.Business.GaugeManager_Business", typeof(GaugeManager_Business).Assembly);
				}
				return resourceMan;
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Business logic of the Gauge Manager: rating curves, their segments and their links to stream gauges.
		/// </summary>
		internal static string ModuleDescription
		{
			get
			{
				return ResourceManager.GetString("ModuleDescription", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to The gauge schema is not in the database {0}.
		/// </summary>
		internal static string Error_GaugeSchemaNotInDatabase
		{
			get
			{
				return ResourceManager.GetString("Error_GaugeSchemaNotInDatabase", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to The entity type {0} is not supported by the Gauge Manager.
		/// </summary>
		internal static string Not_Supported_Entity_Type
		{
			get
			{
				return ResourceManager.GetString("Not_Supported_Entity_Type", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Rating curve.
		/// </summary>
		internal static string RatingCurveEntityName
		{
			get
			{
				return ResourceManager.GetString("RatingCurveEntityName", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Rating curve segment.
		/// </summary>
		internal static string RatingCurveSegmentEntityName
		{
			get
			{
				return ResourceManager.GetString("RatingCurveSegmentEntityName", resourceCulture);
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Rating curve feature association.
		/// </summary>
		internal static string RatingCurveFeatureAssociationEntityName
		{
			get
			{
				return ResourceManager.GetString("RatingCurveFeatureAssociationEntityName", resourceCulture);
			}
		}
	}
}
