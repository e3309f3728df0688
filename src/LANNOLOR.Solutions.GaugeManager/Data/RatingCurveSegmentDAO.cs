/*
 * Gives rating curve segments data access through the generic DAO typed to IRatingCurveSegment;
 * the empty interface lets callers depend on IRatingCurveSegmentDAO rather than on the concrete
 * class.
 */
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Data;
using LANNOLOR.Solutions.GaugeManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Data
{
    /// <summary>
    /// Interface for rating curve DAO
    /// </summary>
    internal interface IRatingCurveSegmentDAO : IDAO<IRatingCurveSegment>
    {
    }

    internal class RatingCurveSegmentDAO : DAO<IRatingCurveSegment>, IRatingCurveSegmentDAO
    {
        #region Constructors

        public RatingCurveSegmentDAO(IWorkspaceConnection connection) : base(connection)
        {
        }
        #endregion
    }
}
