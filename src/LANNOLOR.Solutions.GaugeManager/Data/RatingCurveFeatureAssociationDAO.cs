/*
 * Specialises the generic DAO to IRatingCurveFeatureAssociation so that associations between
 * rating curves and features get data access; neither the interface nor the class adds members.
 */
using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.Generic.Data;
using LANNOLOR.Solutions.GaugeManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Data
{
    /// <summary>
    /// Interface for rating curve DAO
    /// </summary>
    internal interface IRatingCurveFeatureAssociationDAO : IDAO<IRatingCurveFeatureAssociation>
    {
    }
    internal class RatingCurveFeatureAssociationDAO : DAO<IRatingCurveFeatureAssociation>, IRatingCurveFeatureAssociationDAO
    {
        #region Constructors

        /// <summary>
        /// Forwards the connection to the base DAO.
        /// </summary>
        public RatingCurveFeatureAssociationDAO(IWorkspaceConnection connection) : base(connection)
        {
        }
        #endregion
    }
}
