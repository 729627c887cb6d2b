namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System;
    using System.Collections.ObjectModel;

    //! AMFunctionDefinitionCollection
    /*!
     Defines a collection of function definitions
     */
    public class AMFunctionDefinitionCollection : Collection<AMFunctionDefinition>
    {
        public AMFunctionDefinitionCollection()
            : base()
        {

        }

        //! this
        /*!
         Provides the function definition for the specified function type
         */
        public AMFunctionDefinition this[string functionType]
        {
            get
            {
                foreach (var definition in Items)
                {
                    // Returns the first definition whose FunctionType matches ignoring case.
                    // Several may share a type; FunctionsOfFunctionType returns all of them.
                    if (definition.FunctionType.ToLower().Equals(functionType.ToLower()))
                    {
                        return definition;
                    }
                }

                return null;
            }
        }

        //! FunctionsOfFunctionType
        /*!
         Returns all of the function definitions of the given function type
         */
        public AMFunctionDefinitionCollection FunctionsOfFunctionType(string functionType)
        {
            // Always returns a new collection, empty when nothing matches, never null.
            var subset = new AMFunctionDefinitionCollection();
            foreach (var definition in Items)
            {
                if (definition.FunctionType.ToLower().Equals(functionType.ToLower()))
                {
                    subset.Add(definition);
                }
            }

            return subset;
        }

        //! FunctionDefinition
        /*!
         Finds a function definition with the given name
         */
        public AMFunctionDefinition FunctionDefinition(string name)
        {
            AMFunctionDefinition definition = null;

            foreach (var functionDefinition in Items)
            {
                // JSName matching ignores case, so "Alert" and "alert" count as the same name.
                if (functionDefinition.JSName.ToLower().Equals(name.ToLower()))
                {
                    definition = functionDefinition;
                    break;
                }
            }

            return definition;
        }

        //! Add
        /*!
         Adds a new definition to the collection
         */
        public new void Add(AMFunctionDefinition newItem)
        {
            //Don't allow duplicates
            if (string.IsNullOrEmpty(newItem.JSName))
            {
                // Uniqueness is by JSName only; FunctionType may repeat. A null or empty JSName is
                // rejected before the lookup, since the lookup lowers the name.
                throw new Exception("You must provide a value for JSName for all AMFunctionDefinition objects");
            }

            // A duplicate JSName throws instead of replacing, so a later definition never silently
            // overrides an earlier one. This Add hides the base method, so a call through a
            // Collection of AMFunctionDefinition skips these checks.
            if (FunctionDefinition(newItem.JSName) == null)
            {
                Items.Add(newItem);
            }
            else
            {
                throw new Exception(string.Format("Collection already includes function definiton with javascript name {0}", newItem.JSName));
            }
        }

        //! AddRange
        /*!
         Adds a range of function definitions to the collection
         */
        public void AddRange(AMFunctionDefinitionCollection newItems)
        {
            // Stops at the first duplicate or empty JSName; items added before it stay in the
            // collection.
            foreach (var functionDefinition in newItems)
            {
                Add(functionDefinition);
            }
        }

        //! Register
        /*!
         Registers a function with a category for the current collection
         */
        public void Register<T>(string category) where T : AMFunctionDefinition, new()
        {
            var function = new T();
            // Category is set before Add, so the definition is complete when it enters the
            // collection. Add can still throw on an empty or duplicate JSName.
            function.Category = category;
            Add(function);
        }
    }
}
