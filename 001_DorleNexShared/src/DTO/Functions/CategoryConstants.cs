namespace DorleNex.Shared.DTO.Functions
{
    //! CategoryConstants
    /*!
     Defines the category constants to use when generating the function for each category
     */
    public class CategoryConstants
    {
        /// <summary>
        /// Each value is the text form of a category. Renaming a constant is harmless, but changing
        /// its value changes what must be sent.
        /// </summary>
        public const string kAuth = "auth";
        public const string kComms = "comms";
        public const string kDirect = "direct";
        public const string kFileOps = "file";
        public const string kImaging = "imaging";
        public const string kMapping = "mapping";
        public const string kNav = "nav";
        public const string kUI = "ui";
        public const string kHardware = "hware";
        public const string kLocation = "location";
        public const string kProcessQueue = "queue";
        public const string capability = "capability";
    }
}
