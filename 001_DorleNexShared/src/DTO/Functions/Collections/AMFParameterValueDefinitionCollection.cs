namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System.Collections.ObjectModel;

    //! AMFParameterValueDefinitionCollection
    /*!
     Defines a collection of AMFParameterValueDefinitions
     */
    public class AMFParameterValueDefinitionCollection : Collection<AMFParameterValueDefinition>
    {
    }
}
