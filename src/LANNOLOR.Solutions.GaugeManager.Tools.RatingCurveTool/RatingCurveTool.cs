using LANNOLOR.Solutions.Generic;
using LANNOLOR.Solutions.GaugeManager.Interfaces;

namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// The Rating Curve tool the host runs: it opens a rating curve view on a stream gauge layer and attribute.
    /// </summary>
    public class RatingCurveTool : IRatingCurveTool
    {
        #region Properties

        public string StreamGauge { get; set; }

        public string Attribute { get; set; }

        public string TimeseriesRootPath { get; set; }

        public IRatingCurve SelectedRatingCurve { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Opens a rating curve view in the shell.
        /// </summary>
        public RatingCurveControl Run(IShell shell)
        {
            // The control is given this tool itself, not copies of its properties, so StreamGauge,
            // Attribute and the rest are read from this instance.
            RatingCurveControl control = new RatingCurveControl(shell, this);
            // a curve whose time series were deleted closes the view while it starts
            if (!control.IsTSDeleted)
                shell.DataViewControls.Add(control);
            // The control is returned even when it was not added to the shell, so a caller can
            // check IsTSDeleted before using it.
            return control;
        }

        #endregion
    }
}
