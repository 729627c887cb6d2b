namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System.Collections.ObjectModel;

    //! AMAPIFunctionCollection
    /*!
     Defines a collection of API function definitions
     */
    public class AMAPIFunctionCollection : Collection<AMAPIFunction>
    {
        /// <summary>
        /// Plain collection: duplicates and nulls are accepted, with no name checks.
        /// </summary>
        public AMAPIFunctionCollection()
            : base()
        {

        }
    }
}
