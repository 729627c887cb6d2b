namespace DorleNex.Shared.DTO.Functions
{
    //! AMAPIFunction
    /*!
     Defines the basic details of the core API object properties
     */
    public class AMAPIFunction : AMAPIProperty
    {
        /// <summary>
        /// Adds no members of its own; it differs from AMAPIProperty only by type.
        /// </summary>
        public AMAPIFunction() { }

        public AMAPIFunction(string name)
        {
            Name = name;
        }
    }
}
