namespace LANNOLOR.Solutions.GaugeManager.Tools.RatingCurveTool
{
    /// <summary>
    /// Tells that the spreadsheet to import does not hold the three columns time, H and Q.
    /// </summary>
    public class DataErrorLinkFormat : DataMessageForm
    {
        /// <summary>
        /// Takes no argument. The message is fixed, and only the caption comes from Tools.
        /// </summary>
        public DataErrorLinkFormat()
            : base("The spreadsheet must have three columns: time, H and Q.", Tools.DataFormatError_Caption)
        {
        }
    }
}
