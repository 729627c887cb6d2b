namespace DorleNex.Shared.DTO.Functions
{
    //! AMFParameterValue
    /*!
     Defines a parameter value to pass to a function
     */
    public class AMFParameterValue
    {
        /// <summary>
        /// Leaves Name and Value null; both are public fields, not properties.
        /// </summary>
        public AMFParameterValue()
        {
        }

        /// <summary>
        /// Stores both strings as given; neither is checked for null or empty.
        /// </summary>
        public AMFParameterValue(string name, string value)
        {
            Name = name;
            Value = value;
        }

        //! Name
        /*!
         Defines the value parameter name
         */
        public string Name;

        //! Value
        /*!
         Defines the value of the parameter
         */
        public string Value;
    }
}
