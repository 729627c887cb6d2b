namespace DorleNex.Shared.DTO.Functions
{
    using System;
    using System.Collections.Generic;
    using DorleNex.Shared.DTO.Functions.Collections;
    using DorleNex.Shared.DTO.Interfaces;
    using DorleNex.Shared.Providers;

    //! AMFunctionDefinition
    /*!
     Defines a core API DorleNex Functino
     */
    public class AMFunctionDefinition
    {
        #region Constants
        public const string kAMSAPISCHEMA = "amsapi://";
        #endregion// Constants

        #region Constructor

        /// <summary>
        /// Every definition starts with empty parameter lists, a callback expected, and an
        /// ExecutionBlock that wraps Action.
        /// </summary>
        public AMFunctionDefinition()
        {
            this.Parameters = new List<AMFParameterDefinition>();
            this.JSCallBackParameters = new List<AMFParameterDefinition>();
            // On by default; a definition that never calls back must set this to false.
            HasCallBack = true;
            // Default block. A null Action does nothing and reports nothing; any exception from
            // Action becomes an Error result sent to the handler under the request's callback
            // name.
            ExecutionBlock = (IIocContainer container, IAMFFunctionDelegate handler, AMFParameterValueCollection requestParams) =>
            {
                try
                {
                    Action?.Invoke(container,handler,requestParams);
                }
                catch (Exception ex)
                {
                    // handler and requestParams must be non-null, or reporting the error throws
                    // out of ExecutionBlock.
                    handler.DidCompleteFunction(new DorleNex.Shared.DTO.Results.ActionResult(Enums.ErrorCode.Error, ex.Message, requestParams.JSCallBackName, requestParams.JSSuccessDataItems(false)));
                }
            };
        }

        public AMFunctionDefinition(string name, string description, string functionCategory, string functionType)
            : this()
        {
            JSName = name;
            Category = functionCategory;
            Description = description;
            FunctionType = functionType;
        }

        /// <summary>
        /// FunctionType defaults to the lower-cased name, so "Download" gives "download". A null
        /// name throws before the chained constructor runs.
        /// </summary>
        public AMFunctionDefinition(string name, string description, string functionCategory)
            : this(name, description, functionCategory, name.ToLower())
        {
        }

        /// <summary>
        /// Only Category is set; JSName, Description and FunctionType stay null until assigned.
        /// </summary>
        public AMFunctionDefinition(string functionCategory)
            : this()
        {
            Category = functionCategory;
        }

        #endregion// Constructor

        #region Properties

        //! JsName
        /*!
         Defines the name of the javascript function
         */
        public string JSName;

        //! Description
        /*!
         Defines what this function does
         */
        public string Description;

        //! Category
        /*!
         Defines the category for this functon
         */
        public string Category;

        //! FunctionType
        /*!
         Defines the type of function. This has an effect on what the actual js version of the function does. @see JSTemplates
         */
        public string FunctionType;

        //! Parameters
        /*!
         Defines the parameters that will be sent with the client side version of the function
         */
        public List<AMFParameterDefinition> Parameters;

        //! JSCallBackParameters
        /*!
         Defines the parameters that are sent when the call back function is invoked
         */
        public List<AMFParameterDefinition> JSCallBackParameters;

        //! ExecutionBlock
        /*!
         The code executed when the function is invoked. this can be overridden by subclasses. the default invokes Action and reports any error to the handler
         */
        public FunctionCallBack ExecutionBlock;

        //! Action
        /*!
         Custom code hard coded into the app for this function
         */
        public System.Action<IIocContainer, IAMFFunctionDelegate, AMFParameterValueCollection> Action
        {
            get; set;
        }

        //! ApiCallString
        /*!
         Defines the string 
         "amsapi://{Category}/{FunctionType}?{Parameter}={{value}}
         */
        public string ApiCallString
        {
            get
            {
                // amsapi://file/download?url={url}&callback=
                return kAMSAPISCHEMA + Category + "/" + FunctionType;
            }
        }

        //! JSSignature
        /*!
         Provides the javascript function signature to send to the core API for scripting when calling a javascript function using DorleNex.Native.{functionCategory}.{JSName}(function(success){})
         */
        public string JSSignature
        {
            // Parameter names in list order, joined by commas. JSName "alert" with title, message
            // and callBack gives "alert(title,message,callBack)"; no parameters give "alert()".
            get
            {
                // Write js method signature
                var paramsString = string.Empty;
                foreach (var parameter in Parameters)
                {
                    paramsString += parameter.Name + ",";
                }

                // The EndsWith check also guards the empty list: Substring with a length of -1
                // would throw.
                if (paramsString.EndsWith(","))
                {
                    paramsString = paramsString.Substring(0, paramsString.Length - 1); // trim last comma
                }
                // enclose as a method to allow dynamic method creation within javascript, so we can pass in CallBack params
                return string.Format("{0}({1})", JSName, paramsString);
            }
        }

        //! FunctionSignature
        /*!
         Defines the javascript signature of the JS code that will be executed for this function. This signature includes the call back function method containing the call back body
         DorleNex.Native.{functionCategory}.{JSName} = function(params) ....
         */
        public string FunctionSignature
        {
            // Same list as JSSignature but under the name "function": title and message give
            // "function(title,message)".
            get
            {
                // Write js method signature
                var paramsString = string.Empty;
                foreach (var parameter in Parameters)
                {
                    paramsString += parameter.Name + ",";
                }

                if (paramsString.EndsWith(","))
                {
                    paramsString = paramsString.Substring(0, paramsString.Length - 1); // trim last comma
                }
                // enclose as a method to allow dynamic method creation within javascript, so we can pass in CallBack params
                return string.Format("{0}({1})", "function", paramsString);
            }
        }

        //! JSCallBackSignature
        /*!
         Defines the javascript signature for the call back parameter portion of the expected callback
         */
        public string JSCallBackSignature
        {
            // Built from JSCallBackParameters, not Parameters. JSName "alert" with success gives
            // "alertCallBack(success)".
            get
            {
                // Write js method signature
                var paramsString = string.Empty;
                foreach (var parameter in JSCallBackParameters)
                {
                    paramsString += parameter.Name + ",";
                }

                if (paramsString.EndsWith(","))
                {
                    paramsString = paramsString.Substring(0, paramsString.Length - 1); // trim last comma
                }
                // enclose as a method to allow dynamic method creation within javascript, so we can pass in CallBack params
                return string.Format("{0}{1}({2})", JSName, "CallBack", paramsString);
            }
        }

        //! JSCallBackName
        /*!
         Defines the name of the callback function
         */
        public string JSCallBackName
        {
            get
            {
                // Must stay in step with JSCallBackSignature; both append "CallBack" to JSName.
                return string.Format("{0}CallBack", JSName);
            }
        }

        //! JSCallBackFunction
        /*!
         Provides the entire callback function signature
         */
        public string JSCallBackFunction
        {
            // Anonymous callback with an empty body: success and data give "function(success,data)
            // {}".
            get
            {
                // Write js method signature
                var paramsString = string.Empty;
                foreach (var parameter in JSCallBackParameters)
                {
                    paramsString += parameter.Name + ",";
                }

                if (paramsString.EndsWith(","))
                {
                    paramsString = paramsString.Substring(0, paramsString.Length - 1); // trim last comma
                }
                // enclose as a method to allow dynamic method creation within javascript, so we can pass in CallBack params
                return string.Format("function({0}) {1}", paramsString, "{}");
            }
        }

        //! IsOverridable
        /*!
         A bool value determining if the functino can be overridden
         */
        public bool IsOverridable { get; set; }

        private string m_DefaultFunction;

        //! DefaultFunction
        /*!
         holds the function definition when a function executes and the hardware doesnt support it.
         Default to: "{ };"
         */
        public string DefaultFunction
        {
            // A null or whitespace value is replaced by "{ };" and stored on read, so setting null
            // or blank restores the default.
            get
            {
                // if null return prerequisite default 
                if (string.IsNullOrWhiteSpace(m_DefaultFunction))
                {
                    m_DefaultFunction = "{ };";
                }

                return m_DefaultFunction;
            }
            set { m_DefaultFunction = value; }
        }

        //! HasCallBack
        /*!
         Identifies whether this function invokes a valid call back to the request
         */
        public bool HasCallBack { get; set; }

        //! FirstCallBackParam
        /*!
         Returns the first parameter containing the callBack flag, used to specify the function to call as a call back
         */
        public AMFParameterDefinition FirstCallBackParam
        {
            get
            {
                // Returns the first flagged parameter in list order, or null when none is flagged.
                foreach (var parameter in Parameters)
                {
                    if (parameter.IsCallBack)
                    {
                        return parameter;
                    }
                }

                return null;
            }
        }

        //! ExampleParameters
        /*!
         Defines the example JSON for parameters that will be used to document what parameters are accepted in and returned when this function is invoked
         */
        public Dictionary<string, string> ExampleParameters { get; set; }
        #endregion// Properties

        #region Methods

        //! CallWithParameters
        /*!
         Provides the code for calling this function from c#
         @param JSParameters, parameter string formatted as JS ('with',"quotes") to populate callbackParams to use when executing the function call
         */
        public string CallWithParameters(string JSParameters, string Namespace)
        {
            // JSParameters is inserted verbatim, so it must already be valid script. Namespace
            // "DorleNex.Native.Dialog", JSName "alert" and "'Hi','There'" give
            // "DorleNex.Native.Dialog.alert('Hi','There')".
            return string.Format("{0}.{1}({2})", Namespace, JSName, JSParameters);
        }

        #endregion// Methods


        #region Support structs

        /// <summary>
        /// Each getter builds a new instance, so changing a returned definition does not affect
        /// later reads.
        /// </summary>
        public class StandardParameters
        {
            //! CallBackParameter
            /*!
             Defines the standard javascript callBack parameter that should be used when calling back a javascript function to complete the calling of the intial native javascript bridge function
             */
            public static AMFParameterDefinition CallBackParameter
            {
                get
                {
                    var callBackParameter = new AMFParameterDefinition("callBack", "The function to call when the processing is finished");
                    // Flagged so that FirstCallBackParam picks this parameter out of a
                    // definition's list.
                    callBackParameter.IsCallBack = true;
                    return callBackParameter;
                }
            }

            //! JSSuccessParameter
            /*!
             Defines the AMFParameterDefinition used when signifying whether the function call was successful, failed, or terminated early using a cancel action.
             */
            public static AMFParameterDefinition JSSuccessParameter
            {
                get
                {
                    var param = new AMFParameterDefinition("success", "whether the function request was successful or not");
                    // The accepted values are the strings "0" and "1", not numbers.
                    param.AcceptedValues = new AMFParameterValueDefinitionCollection()
                    {
                        new AMFParameterValueDefinition("0","Fail"),
                        new AMFParameterValueDefinition("1","Success")
                    };
                    return param;
                }
            }

            //! TitleParameter
            /*!
             Defines the title string value for the 'alert' function for example and other UI functions with declared titles
             */
            public static AMFParameterDefinition TitleParameter
            {

                get
                {
                    return new AMFParameterDefinition("title", "The title to display");
                }
            }

            //! MessageParameter
            /*!
             Defines the message string value for the 'alert' function for example and other UI functions with declared messages
             */
            public static AMFParameterDefinition MessageParameter
            {
                get
                {
                    return new AMFParameterDefinition("message", "The message to display");
                }
            }

            //! InitialValueParameter
            /*!
             Defines the comma seperated initial values for fields in an entry alert
             */
            public static AMFParameterDefinition InitialValueParameter
            {
                get
                {
                    return new AMFParameterDefinition("initValues", "Comma seperated list of initial values for fields in the entry alert");
                }
            }

            public static AMFParameterDefinition DataParameter
            {
                get
                {
                    return new AMFParameterDefinition("data", "Base64 string representation of the data byte array");
                }
            }

            public static AMFParameterDefinition UrlParameter
            {
                get
                {
                    return new AMFParameterDefinition("url", "URL of the request");
                }
            }

            public static AMFParameterDefinition FunctionIDParameter
            {
                get
                {
                    return new AMFParameterDefinition("functionID", "Identity of the function");
                }
            }

            public static AMFParameterDefinition InstanceParameter
            {
                get
                {
                    return new AMFParameterDefinition("instance", "Unique Instance identity");
                }
            }

            public static AMFParameterDefinition ValueParameter
            {
                get
                {
                    return new AMFParameterDefinition("value", "Value to pass through");
                }
            }
            /// <summary>
            /// The property is QueryString, but the parameter name sent to script is "qstring".
            /// </summary>
            public static AMFParameterDefinition QueryString
            {
                get
                {
                    return new AMFParameterDefinition("qstring", "Entry Point query string");
                }
            }
        }

        #endregion
    }
}
