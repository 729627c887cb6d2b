namespace DorleNex.Shared.DTO.Functions.Collections
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Net;

    //! AMFParameterValueCollection
    /*!
     Defines a collection of function parameter values
     */
    public class AMFParameterValueCollection : Collection<AMFParameterValue>
    {
        public AMFParameterValueCollection()
            : base()
        {

        }

        public AMFParameterValueCollection(string QueryStringEscaped) : base()
        {
            // array of '<name>=<value>' pairs: name=value&name=value
            if (!string.IsNullOrWhiteSpace(QueryStringEscaped))
            {
                var queryComponents = QueryStringEscaped.Split('&');
                foreach (var component in queryComponents)
                {
                    // The split stops at two parts, so a value containing '=' stays whole: "a=b=c"
                    // gives name "a" and value "b=c". A component with no '=' gets an empty value.
                    var pair = component.Split(new[] { '=' }, 2);

                    // Decoding comes after both splits, so an encoded '&' or '=' (%26, %3D) inside
                    // a name or value cannot break the pairing.
                    var DecodedValue = WebUtility.UrlDecode(pair.Length > 1 ? pair[1] : string.Empty);
                    var DecodedKey = WebUtility.UrlDecode(pair[0]);
                    Add(new AMFParameterValue(DecodedKey, DecodedValue));
                }
            }
        }

        //! ValueForParameter
        /*!
         Returns the parameter for the specified definition, null if not found
         */
        public string ValueForParameter(string ParameterName)
        {
            foreach (var parameter in Items)
            {
                // Names are matched case-insensitively, and when a name repeats the first pair
                // wins.
                if (parameter.Name.ToLower().Equals(ParameterName.ToLower()))
                {
                    // The text "undefined", in any case, comes back as an empty string. Null is
                    // kept to mean the parameter was not found.
                    if (parameter.Value.ToLower().Equals("undefined"))
                        return string.Empty;
                    return parameter.Value;
                }
            }

            // not found, so return null
            return null;
        }

        //! ValueForParameter
        /*!
         Returns the parameter value for the provided parameter definition
         @NOTE use this overload in preference to teh one above for type safety when trying to get values for known parameters
         */
        public string ValueForParameter(AMFParameterDefinition Parameter)
        {
            return ValueForParameter(Parameter.Name);
        }

        //! JSCallBackName
        /*!
         Defines the JSParameterName of the function parameter callback name. Just invokes ValueForParameter with the standard callback parameter
         */
        public string JSCallBackName
        {
            get
            {
                return ValueForParameter(AMFunctionDefinition.StandardParameters.CallBackParameter.Name);
            }
        }

        //! JSSuccessDataItem
        /*!
         Returns the data item to use when calling a JSCallBack. This string is a success identifier based on the available AcceppteValue keys for the success parameter.
         */
        public string JSSuccessDataItem(bool success)
        {
            // Failure maps to "0" and success to "1".
            if (!success)
            {
                return "0";
            }
            return "1";
        }

        //! JSSuccessDataItems
        /*!
         Returns a list of values for the success indicator to be used when executing a JSCallBack
         */
        public List<string> JSSuccessDataItems(bool success)
        {
            return new List<string> { JSSuccessDataItem(success) };
        }
    }
}
