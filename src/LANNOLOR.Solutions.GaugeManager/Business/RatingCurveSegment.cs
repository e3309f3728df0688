/*
 * Rating curve segment entity: a dated set of nullable numeric parameters belonging to one rating
 * curve, plus an image, a negative-level flag and a measurement count. The curve id, the date and
 * the five parameters from Level to R2Value go through change notifications and mark the entity
 * modified. Hmin, ImageInfo, IsContainNegative and ObservNumber are plain stored values with no
 * notification or modified flag. Changing only those does not by itself mark the segment as
 * edited.
 */
using System;
using System.Drawing;
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Business;

namespace LANNOLOR.Solutions.GaugeManager.Business
{
    [Serializable]
    public class RatingCurveSegment : BaseEntity, Interfaces.IRatingCurveSegment
    {
        #region Protected Properties
        // Simple attributes
        protected object _ratingCurveId;
        /// <summary>
        /// Not nullable, so an unset segment holds DateTime.MinValue.
        /// </summary>
        protected DateTime _dateTime;
        /// <summary>
        /// Nullable parameters, where null stands for no value, distinct from zero.
        /// </summary>
        protected double? _level;
        protected double? _cValue;
        protected double? _nValue;
        protected double? _h0Value;
        protected double? _r2Value;
        protected double? _hmin;
        /// <summary>
        /// Outside the change tracking, like the other plain fields below; see ImageInfo.
        /// </summary>
        private Bitmap _img;
        private bool isNegative = false;
        // Child associations
        private int _observNumber;

        protected RatingCurve _ratingCurve = null;

        #endregion

        #region ~

        /// <summary>
        /// Internal, so segments are created inside this assembly.
        /// </summary>
        internal RatingCurveSegment()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigning the curve rewrites _ratingCurveId directly in the field, or sets it to null
        /// when cleared, without change events or the modified flag. Setting RatingCurveId instead
        /// records the change as an edit.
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

        public virtual object Clone()
        {
            // Shallow copy: the clone shares the same Bitmap instance and RatingCurve object as
            // the original.
            return this.MemberwiseClone();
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
                // Marking the entity modified between the two notifications matches the other
                // tracked setters, so handlers of the changed event see the dirty state.
                this.SetModified(true);
                this.OnPropertyChanged("RatingCurveId");
            }
        }

        public virtual DateTime DateTime
        {
            get
            {
                return _dateTime;
            }

            set
            {
                this.OnPropertyChanging("DateTime");
                _dateTime = value;
                this.SetModified(true);
                this.OnPropertyChanged("DateTime");
            }
        }

        public virtual double? Level
        {
            get
            {
                return _level;
            }

            set
            {
                this.OnPropertyChanging("Level");
                _level = value;
                this.SetModified(true);
                this.OnPropertyChanged("Level");
            }
        }

        public virtual double? CValue
        {
            get
            {
                return _cValue;
            }

            set
            {
                this.OnPropertyChanging("CValue");
                _cValue = value;
                this.SetModified(true);
                this.OnPropertyChanged("CValue");
            }
        }

        public virtual double? nValue
        {
            get
            {
                return _nValue;
            }

            set
            {
                this.OnPropertyChanging("nValue");
                _nValue = value;
                this.SetModified(true);
                this.OnPropertyChanged("nValue");
            }
        }

        public virtual double? H0Value
        {
            get
            {
                return _h0Value;
            }

            set
            {
                this.OnPropertyChanging("H0Value");
                _h0Value = value;
                this.SetModified(true);
                this.OnPropertyChanged("H0Value");
            }
        }

        public virtual double? R2Value
        {
            get
            {
                return _r2Value;
            }

            set
            {
                this.OnPropertyChanging("R2Value");
                _r2Value = value;
                this.SetModified(true);
                this.OnPropertyChanged("R2Value");
            }
        }

        public virtual double? Hmin
        {
            get
            {
                return _hmin;
            }
            // Stores the value only. Unlike the setters above, it raises no change events and
            // leaves the modified flag untouched.
            set
            {
                _hmin = value;
            }
        }


        /// <summary>
        /// Image showing relation between level and discharge
        /// </summary>
        public virtual Bitmap ImageInfo
        {
            get { return _img; }
            set { _img = value; }
        }

        /// <summary>
        /// Does the curve contain negative level values
        /// </summary>
        public virtual bool IsContainNegative
        {
            get { return isNegative; }
            set { isNegative = value; }
        }

        /// <summary>
        /// Number of measurements used to generate rating curve
        /// </summary>
        public virtual int ObservNumber { get => _observNumber; set => _observNumber = value; }

        #endregion
    }
}
