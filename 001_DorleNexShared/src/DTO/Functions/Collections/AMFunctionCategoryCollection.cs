namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System;
    using System.Collections.ObjectModel;

    //! AMFunctionCategoryCollection
    /*!
     Defines a collection of function categories
     */
    public class AMFunctionCategoryCollection : Collection<AMFunctionCategory>
    {
        #region Constructors

        //! AMFunctionCategoryCollection
        /*!
         Defines a default constructor
         */
        public AMFunctionCategoryCollection()
            : base()
        {

        }

        #endregion//Constructors

        //! this
        /*!
         Provides the function category for the given key
         */
        public AMFunctionCategory this[string key]
        {
            get
            {
                foreach (var category in Items)
                {
                    // Matches Key ignoring case, and the first match wins. Returns null when none
                    // matches. The key must not be null.
                    if (category.Key.ToLower().Equals(key.ToLower()))
                    {
                        return category;
                    }
                }

                return null;
            }
        }

        //! AddRange
        /*!
         Adds a range of function categories to this collection
         */
        public void AddRange(AMFunctionCategoryCollection newItems)
        {
            // Goes through Add, so a category whose key already exists is appended, not rejected;
            // the indexer will then find only the first.
            foreach (var category in newItems)
            {
                Add(category);
            }
        }

        //! FunctionDefinition
        /*!
         Returns the definition of the specified function within the specified category
         */
        public AMFunctionDefinition FunctionDefinition(string category, string functionType)
        {
            // Throws rather than returning null: a missing category, a function type with no
            // definition, and a type defined twice are all errors. For example, two definitions
            // with type "alert" in one category throw the third exception.
            var foundCategory = this[category];
            if (foundCategory == null)
                throw new Exception(string.Format("Function category not found: {0}", category));

            var functions = foundCategory.Functions.FunctionsOfFunctionType(functionType);
            if (functions.Count == 0)
                throw new Exception("Invalid function definition");

            if (functions.Count > 1)
                throw new Exception(string.Format("Function {0} defined more than once in category {1}", functionType, category));

            return functions[0];
        }

        //! Register
        /*!
         Registers and creates an instance of the provided category
         */
        public void Register<T>() where T : new()
        {
            var newInstance = new T();
            // Only a T that is an AMFunctionCategory gets added; any other T is ignored without
            // error.
            if (newInstance is AMFunctionCategory)
            {
                this.Items.Add(new T() as AMFunctionCategory);
            }
        }

    }
}
