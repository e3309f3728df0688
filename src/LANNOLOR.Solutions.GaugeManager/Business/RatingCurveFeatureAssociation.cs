/*
 * Links one feature, identified by feature class id and feature id, to a rating curve id. It can
 * also look up the feature class name through the application's GIS module.
 */
using System;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
	using Generic;
	using Generic.Business;

	[Serializable]
	public class RatingCurveFeatureAssociation : BaseEntity, Interfaces.IRatingCurveFeatureAssociation
	{
		#region Protected Properties

		protected object _featureClassId;
		protected object _featureId;

		// Simple attributes
		protected object _ratingCurveId;

		// Child associations
		protected RatingCurve _ratingCurve = null;

		// The application whose GIS module names the feature class
		[NonSerialized]
		internal IApplication _app;

		#endregion

		#region ~

		internal RatingCurveFeatureAssociation()
		{
		}

		#endregion

		#region Public Properties


		/// <summary>
		/// Setting the curve object also overwrites _ratingCurveId with its Id, or with null when
		/// cleared. This writes the field directly, so no change events fire and the modified flag
		/// is not set.
		/// </summary>
		protected internal virtual RatingCurve RatingCurve
		{
			get
			{
				return _ratingCurve;
			}

			set
			{
				_ratingCurve = value;

				if (null != _ratingCurve)
				{
					_ratingCurveId = _ratingCurve.Id;
				}
				else
				{
					_ratingCurveId = null;
				}
			}
		}

		/// <summary>
		/// Shallow copy: the clone shares _app and the RatingCurve reference with the original.
		/// </summary>
		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		public virtual object FeatureId
		{
			get
			{
				return _featureId;
			}

			set
			{
				this.OnPropertyChanging("FeatureId");
				_featureId = value;
				this.SetModified(true);
				this.OnPropertyChanged("FeatureId");
			}
		}

		//FeatureClassId
		public virtual object FeatureClassId
		{
			get
			{
				return _featureClassId;
			}

			set
			{
				this.OnPropertyChanging("FeatureClassId");
				_featureClassId = value;
				this.SetModified(true);
				this.OnPropertyChanged("FeatureClassId");
			}
		}

		public virtual object RatingCurveId
		{
			get
			{
				return _ratingCurveId;
			}

			set
			{
				this.OnPropertyChanging("RatingCurveId");
				_ratingCurveId = value;
				this.SetModified(true);
				this.OnPropertyChanged("RatingCurveId");
			}
		}

		public virtual string FeatureClassName
		{
			get
			{
				// _app must be assigned before this getter is read, and because it is
				// NonSerialized it is null in a deserialized copy. The name is looked up on every
				// read and is null when the GIS module or the feature class is missing.
				var gisModule = (GISManager.Interfaces.IGISModule)_app.Modules.Get(typeof(GISManager.Interfaces.IGISModule));
				var featureClass = gisModule == null ? null : gisModule.FeatureClassList.Fetch(_featureClassId);
				return featureClass == null ? null : featureClass.Name;
			}
		}

		#endregion

	}

}
