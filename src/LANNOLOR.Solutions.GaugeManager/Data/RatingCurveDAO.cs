/*
 * Binds rating curve data access to the generic DAO over IRatingCurve, adding no members of its
 * own.
 */
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Data;
using LANNOLOR.Solutions.GaugeManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Data
{
    /// <summary>
    /// Interface for rating curve DAO
    /// </summary>
    internal interface IRatingCurveDAO : IDAO<IRatingCurve>
    {
    }
    internal class RatingCurveDAO : DAO<IRatingCurve>, IRatingCurveDAO
    {
        #region Constructors

        /// <summary>
        /// The workspace connection is handed unchanged to the base DAO constructor.
        /// </summary>
        public RatingCurveDAO(IWorkspaceConnection connection) : base(connection)
        {
        }

        #endregion
    }
}
