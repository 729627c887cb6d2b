/*
 * Carries the outcome of an action as an error code and message, plus an optional JavaScript
 * callback name and string arguments that JSFunctionCall renders into a call expression.
 * Constructors without a code leave ErrorID at the enum's default value and set the message to OK.
 * Dispose empties the argument list, which is the same list object a caller passed to a
 * constructor.
 */
using DorleNex.Shared.DTO.Enums;
using System.Collections.Generic;

namespace DorleNex.Shared.DTO.Results
{
    public class ActionResult: System.IDisposable
    {
        #region Public Variables
        public ErrorCode ErrorID;
        public string ErrorMessage;
        public string Category;
        public string Function;
        #endregion

        #region Private fields
        string m_JSCallBackName;
        List<string> m_JSCallBackDataItems;
        #endregion

        #region Public Properties
        public string JSCallBackName
        {
            get { return m_JSCallBackName; }
            set { m_JSCallBackName = value; }
        }

        public List<string> JSCallBackDataItems
        {
            get
            {
                // Created lazily so readers never see null, even when a constructor was given a
                // null list.
                if (m_JSCallBackDataItems == null)
                    m_JSCallBackDataItems = new List<string>();
                return m_JSCallBackDataItems;
            }
        }

        public string JSFunctionCall
        {
            get
            {
                //  construct a string of the JSCallBackData
                string arguments = string.Empty;
                foreach (string Item in JSCallBackDataItems)
                {
                    string WorkingItem = Item;
                    // A single trailing comma is stripped before quoting, so abc, becomes 'abc'.
                    if (WorkingItem.EndsWith(","))
                        WorkingItem = WorkingItem.Remove(WorkingItem.LastIndexOf(","));
                    // Backslashes are doubled first so that the escapes added afterwards for
                    // quotes and line breaks are not doubled again; it's becomes 'it\'s'.
                    arguments += "'" + WorkingItem.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n") + "'";
                    // IndexOf finds the first equal string, so a duplicate of the last item also
                    // gets a comma. The trim after the loop removes that extra trailing comma.
                    if (m_JSCallBackDataItems.IndexOf(Item) != m_JSCallBackDataItems.Count - 1)
                        arguments = arguments + ",";
                }
                if (arguments.EndsWith(","))
                    arguments = arguments.Remove(arguments.LastIndexOf(","));
                // With name done and items a and b this yields done('a','b'); with no items it
                // yields done().
                return string.Format("{0}({1})", JSCallBackName, arguments);
            }
        }
        #endregion

        #region Public Constructors
        public ActionResult()
        {
            ErrorMessage = "OK";
        }

        public ActionResult(ErrorCode code, string message)
        {
            ErrorID = code;
            ErrorMessage = message;
        }

        public ActionResult(string callBackName)
        {
            ErrorMessage = "OK";
            m_JSCallBackName = callBackName;
        }

        public ActionResult(ErrorCode code, string message, string callBackName, List<string> dataItems)
        {
            ErrorID = code;
            ErrorMessage = message;
            m_JSCallBackName = callBackName;
            m_JSCallBackDataItems = dataItems;
        }
        
        public ActionResult(string callBackName, List<string> dataItems):this(callBackName)
        {
            m_JSCallBackDataItems = dataItems;
        }
        #endregion

        public void Dispose()
        {
            m_JSCallBackDataItems?.Clear();
        }
    }
}
