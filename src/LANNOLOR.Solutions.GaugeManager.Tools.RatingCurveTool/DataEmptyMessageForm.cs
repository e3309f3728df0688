namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells which cell of the spreadsheet to import is empty (e.g. "B3").
    /// </summary>
    public class DataEmptyMessageForm : DataMessageForm
    {
        /// <summary>
        /// The cell, e.g. "B3", is placed into the Tools.ParameterEmpty text.
        /// </summary>
        public DataEmptyMessageForm(string cell)
            : base(string.Format(Tools.ParameterEmpty, "The value of cell " + cell), Tools.Input_Error)
        {
        }
    }
}
