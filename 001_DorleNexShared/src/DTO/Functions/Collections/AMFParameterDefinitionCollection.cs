namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System.Collections.ObjectModel;

    //! AMFParameterDefinitionCollection
    /*!
     DEfines a collection of AMFParameterDefinitions
     */
    public class AMFParameterDefinitionCollection : Collection<AMFParameterDefinition>
    {
    }
}
