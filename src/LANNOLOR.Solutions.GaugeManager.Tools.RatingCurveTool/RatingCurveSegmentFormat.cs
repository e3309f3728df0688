/*
 * Holds three strings that describe a rating-curve segment: a period, a level and a collection, as
 * plain get and set properties.
 */
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GaugeManager.Interfaces;
namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Each property stores whatever string it is given, including null, with no checks and no
    /// change notification.
    /// </summary>
    public class RatingCurveSegmentFormat
    {
        #region Properties

        private string _period;
        private string _level;
        private string _collection;

        public string Period
        {
            get
            {
                return _period;
            }
            set
            {
                _period = value;
            }
        }
        public string Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
            }
        }
        public string Collection
        {
            get
            {
                return _collection;
            }
            set
            {
                _collection = value;
            }
        }
        #endregion
    }
}
