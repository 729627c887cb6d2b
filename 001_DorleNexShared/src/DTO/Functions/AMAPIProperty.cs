namespace DorleNex.Shared.DTO.Functions
{
    //! AMAPIProperty
    /*!
     Defines the basic details of the core API object properties
     */
    public class AMAPIProperty
    {
        /// <summary>
        /// All four strings stay null until set.
        /// </summary>
        public AMAPIProperty() { }

        /// <summary>
        /// Sets only Name; Code, Description and ReturnType stay null.
        /// </summary>
        public AMAPIProperty(string name)
        {
            Name = name;
        }

        //! Name
        /*!
         Defines hte name of the function
         */
        public string Name { get; set; }

        //! Code
        /*!
         Defines the code of the function
         */
        public string Code { get; set; }

        //! Description
        /*!
         Defines the description of the function
         */
        public string Description { get; set; }

        //! ReturnType
        /*!
         Defines the returnType of the function
         */
        public string ReturnType { get; set; }
    }
}
