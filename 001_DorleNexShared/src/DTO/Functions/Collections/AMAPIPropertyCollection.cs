namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System.Collections.ObjectModel;

    //! AMAPIPropertyCollection
    /*!
     Defines a collection of Api properties
     */
    public class AMAPIPropertyCollection : Collection<AMAPIProperty>
    {
        /// <summary>
        /// Plain collection: duplicates and nulls are accepted, with no name checks.
        /// </summary>
        public AMAPIPropertyCollection()
            : base()
        {

        }
    }
}
