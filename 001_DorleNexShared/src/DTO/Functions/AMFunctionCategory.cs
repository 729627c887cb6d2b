namespace DorleNex.Shared.DTO.Functions
{
    using System.Linq;
    using DorleNex.Shared.DTO.Functions.Collections;

    //! AMFunctionCategory
    /*!
     Defines a function category that contains a collection of related functions
     */
    public class AMFunctionCategory
    {
        /// <summary>
        /// kNamespace is the root of Namespace, and kCallBacksNamespace is the root of
        /// CallBacksNamespace.
        /// </summary>
        public const string kNamespace = "DorleNex.Native";
        public const string kInternalNamespace = "_DorleNex.Native";
        public const string kExtrasNamespace = "DorleNex.Native.Extras";
        public const string kCallBacksNamespace = "_DorleNex.Native.CallBacks";

        #region Constructors

        //! AMFunctionCategory
        /*!
         Default constructor
         */
        public AMFunctionCategory()
        {
            // init fields
            this.Functions = new AMFunctionDefinitionCollection();
        }

        //! AMFunctionCategory
        /*!
         Provides the category name, key and description during implementation
         */
        public AMFunctionCategory(string name, string key, string description)
        {
            // init fields
            this.Functions = new AMFunctionDefinitionCollection();

            // set up
            this.Name = name;
            this.Description = description;
            // Register stamps Key, not Name, onto each definition as its Category.
            this.Key = key;
        }

        #endregion//Constructors

        //! Name
        /*!
         Defines the name of the function category
         */
        public string Name { get; set; }

        //! Description
        /*!
         Describes what this function category does
         */
        public string Description { get; set; }

        //! Key
        /*!
         Defines the key related to this category, used to match function definitions for this cateogry
         */
        public string Key { get; set; }

        //! Functions
        /*!
         The Function definition list that is supported in this category
         */
        public AMFunctionDefinitionCollection Functions { get; set; }

        //! Namespace
        /*!
         Provides the function category namespace that is used when constructing the required callable function name
         */
        public string Namespace
        {
            get
            {
                // Only spaces are removed: Name "File System" gives "DorleNex.Native.FileSystem".
                // A null Name throws.
                return string.Format("{0}.{1}", kNamespace, Name.Replace(" ", ""));
            }
        }

        //! OverrideNamespace
        /*!
         Provides the function for overriding this namespace
         */
        public string OverrideNamespace
        {
            get
            {
                // Example: Name "File System" gives "DorleNex.Native.FileSystem.Overrideable".
                return string.Format("{0}.{1}", Namespace, "Overrideable");
            }
        }

        //! CallBacksNamespace
        /*!
         Provides the namespace used to hold any class files that represent call back processors for this function namespace
        */
        public string CallBacksNamespace { get { return string.Format("{0}.{1}", kCallBacksNamespace, Name.Replace(" ", "")); } }

        //! OverridableFunctions
        /*!
         Returns the subset of all function definitions of this category that can be overridden by the web app
         */
        public AMFunctionDefinitionCollection OverridableFunctions
        {
            get
            {
                // A new collection is built on each read, so adding to it does not change
                // Functions. The definitions inside are the same instances.
                var overridables = new AMFunctionDefinitionCollection();

                // Together with NonOverridableFunctions this splits Functions into two disjoint
                // sets that cover every definition.
                foreach (var function in Functions.Where(function => function.IsOverridable))
                {
                    overridables.Add(function);
                }

                return overridables;
            }
        }

        //! NonOverridableFunctions
        /*!
         Returns the susbset of function definitions for this category that can't be overridable by the web app
         */
        public AMFunctionDefinitionCollection NonOverridableFunctions
        {
            get
            {
                var nonOverridables = new AMFunctionDefinitionCollection();

                foreach (var function in Functions.Where(function => function.IsOverridable.Equals(false)))
                {
                    nonOverridables.Add(function);
                }

                return nonOverridables;
            }
        }

        //! Register
        /*!
         Registers the definition, with the category set to the related key
         */
        public void Register<TFunctionDefinition>() where TFunctionDefinition : AMFunctionDefinition, new()
        {
            // Needs a parameterless constructor, so definitions registered this way start from the
            // defaults set by AMFunctionDefinition().
            var definition = new TFunctionDefinition();
            // Overwrites any Category the definition set itself, so every registered definition
            // carries this category's Key.
            definition.Category = Key;
            Functions.Add(definition);
        }
    }
}
