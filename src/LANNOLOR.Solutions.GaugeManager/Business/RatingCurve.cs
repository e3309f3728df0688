/*
 * Rating curve entity: a name plus six time-series references, held as untyped ids. Every setter
 * runs the same sequence: a changing notification, the assignment, marking the entity modified,
 * then a changed notification, so the base class can track edits and bound views can refresh.
 */
using System;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
	using Generic;
	using Generic.Business;
	[Serializable]
	public class RatingCurve : BaseNamedEntity, Interfaces.IRatingCurve
	{
		#region protected fields

		// Simple attributes
		protected object _hRawTimeSeriesId;
		protected object _hApprovedTimeSeriesId;
		protected object _qRawTimeSeriesId;
		protected object _qApprovedTimeSeriesId;
		protected object _hObservedTimeSeriesId;
		protected object _qCalculatedTimeSeriesId;
		#endregion protected fields

		#region ~
		/// <summary>
		/// Internal, so instances are created inside this assembly, for example by
		/// RatingCurveList._CreateNew.
		/// </summary>
		internal RatingCurve()
		{
		}

		#endregion

		#region public methods

		public override string ToString()
		{
			// For a curve named "Gauge A", this yields "Gauge A - Rating Curve".
			return string.Format("{0} - Rating Curve", Name);
		}


		public virtual object Clone()
		{
			// Shallow copy: the id fields are copied as references, and the base entity's fields
			// are copied along with them.
			return this.MemberwiseClone();
		}
		#endregion public methods

		#region public properties
		public virtual object HRawTimeSeriesId
		{
			get
			{
				return _hRawTimeSeriesId;
			}

			set
			{
				// Raised before the assignment so handlers can still read the old value. The
				// changed event comes after SetModified, so handlers see the entity already marked
				// modified.
				this.OnPropertyChanging("HRawTimeSeriesId");
				_hRawTimeSeriesId = value;
				this.SetModified(true);
				this.OnPropertyChanged("HRawTimeSeriesId");
			}
		}

		public virtual object HApprovedTimeSeriesId
		{
			get
			{
				return _hApprovedTimeSeriesId;
			}

			set
			{
				this.OnPropertyChanging("HApprovedTimeSeriesId");
				_hApprovedTimeSeriesId = value;
				this.SetModified(true);
				this.OnPropertyChanged("HApprovedTimeSeriesId");
			}
		}

		public virtual object QRawTimeSeriesId
		{
			get
			{
				return _qRawTimeSeriesId;
			}

			set
			{
				this.OnPropertyChanging("QRawTimeSeriesId");
				_qRawTimeSeriesId = value;
				this.SetModified(true);
				this.OnPropertyChanged("QRawTimeSeriesId");
			}
		}

		public virtual object QApprovedTimeSeriesId
		{
			get
			{
				return _qApprovedTimeSeriesId;
			}

			set
			{
				this.OnPropertyChanging("QApprovedTimeSeriesId");
				_qApprovedTimeSeriesId = value;
				this.SetModified(true);
				this.OnPropertyChanged("QApprovedTimeSeriesId");
			}
		}

		public virtual object HObservedTimeSeriesId
		{
			get
			{
				return _hObservedTimeSeriesId;
			}

			set
			{
				this.OnPropertyChanging("HObservedTimeSeriesId");
				_hObservedTimeSeriesId = value;
				this.SetModified(true);
				this.OnPropertyChanged("HObservedTimeSeriesId");
			}
		}

		public virtual object QCalculatedTimeSeriesId
		{
			get
			{
				return _qCalculatedTimeSeriesId;
			}

			set
			{
				this.OnPropertyChanging("QCalculatedTimeSeriesId");
				_qCalculatedTimeSeriesId = value;
				this.SetModified(true);
				this.OnPropertyChanged("QCalculatedTimeSeriesId");
			}
		}
		#endregion public properties
	}
}
