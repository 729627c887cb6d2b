namespace DorleNex.Shared.DTO.Functions
{
    //! AMFParameterValueDefinition
    /*!
     Defines a parameter value that is accepted for the functions parameter
     */
    public class AMFParameterValueDefinition
    {
        #region Constructors

        //! AMFParameterValueDefinition
        /*!
         Default constructor
         */
        public AMFParameterValueDefinition()
        {
            // defalt constructor
        }

        //! AMFParameterValueDefinition
        /*!
         Constructs an object with the specified value and description
         */
        public AMFParameterValueDefinition(string value, string description)
            : this()
        {
            // IsDefault and IsHidden stay false unless set after construction. Nothing here
            // enforces a single default per parameter.
            this.Value = value;
            this.Description = description;
        }

        //! AMFParameterValueDefinition
        /*!
         Creates the parameter definition with a value directly off the constant enumerator
         */
        public AMFParameterValueDefinition(int value, string description)
            : this()
        {
            // Integer constants are stored as text, so 3 becomes "3" and compares as a string
            // against passed parameter values.
            Value = value.ToString();
            Description = description;
        }

        #endregion//Constructors

        //! Value
        /*!
         Holds the value of the parameter that is accepted
         */
        public string Value { get; set; }

        //! Description
        /*!
         Defines the meaning of the accepted value
         */
        public string Description { get; set; }

        //! IsDefault
        /*!
         Determines whether this parameter function value is the default value to use if not specified
         */
        public bool IsDefault { get; set; }

        //! IsHidden
        /*!
         Determines whether this value is hidden for the function parameter. These values exist but are not documented on the API endpoint
         */
        public bool IsHidden { get; set; }
    }
}
