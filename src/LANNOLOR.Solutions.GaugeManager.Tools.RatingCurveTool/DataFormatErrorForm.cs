namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells that a cell of the spreadsheet to import holds a value of the wrong kind (no number, no date).
    /// </summary>
    public class DataFormatErrorForm : DataMessageForm
    {
        /// <summary>
        /// Tools.Invalid_Data goes on its own line above the detail, e.g. "'abc' in cell B4 is not
        /// a valid number."
        /// </summary>
        public DataFormatErrorForm(string value, string cell, string kind)
            : base(string.Format("{0}\n'{1}' in cell {2} is not a valid {3}.", Tools.Invalid_Data, value, cell, kind), Tools.DataFormatError_Caption)
        {
        }
    }
}
