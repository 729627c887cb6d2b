namespace DorleNex.Shared.DTO.Functions
{
    using DorleNex.Shared.DTO.Functions.Collections;

    //! AMFParameterDefinition
    /*!
     Defines a function parameter
     */
    public class AMFParameterDefinition
    {
        //! AMFParameterDefinition
        /*!
         Default constructor, assigns the acceptable value list
         */
        public AMFParameterDefinition()
        {
            // Created here so values can be added without a null check. An empty list means any
            // value is accepted.
            this.AcceptedValues = new AMFParameterValueDefinitionCollection();
        }

        //! AMFParameterDefinition
        /*!
         Constructs a type with a specified parameter name and description
         */
        public AMFParameterDefinition(string paramName, string paramDescription)
            : this()
        {
            // Chains to the default constructor, so AcceptedValues exists here too. The flags
            // IsOptional, IsDefaultable, IsCallBack and Serialize all start false.
            this.Name = paramName;
            this.Description = paramDescription;
        }

        //! Name
        /*!
         Outlines the parameter name
         */
        public string Name;

        //! Description
        /*!
         Defines the parmater meaning
         */
        public string Description;

        //! AcceptedValues
        /*!
         Defines the accepted values for this parameter. leave empty to accept any value
         */
        public AMFParameterValueDefinitionCollection AcceptedValues { get; set; }

        //! IsOptional
        /*!
         Defines that this parameter is required, or optional
         */
        public bool IsOptional { get; set; }

        //! IsDefaultable
        /*!
         Determines whether this parameter has a default value that can be used if no value is specified by the caller
         */
        public bool IsDefaultable { get; set; }

        //! IsCallBack
        /*!
         Identifies whether this is a call back parameter, which may be used to call a javascript function back in the event of processing completion
         */
        public bool IsCallBack { get; set; }

        //! Serialize
        /*!
         Identifies of the function parameter should be serialized, if serialized then it is sent as JSON
         */
        public bool Serialize { get; set; }
    }
}
