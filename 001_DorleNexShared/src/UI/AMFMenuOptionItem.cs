/*
 * Defines a menu item that edits a per-user option. Its value lives in the current user's
 * DataStore under OptionKey, falls back to DefaultValue, and can be displayed through Labels, a
 * list parallel to SelectableValues. The generic subclass only adds a cast view of that value.
 */
using System;
using System.Collections.Generic;
using DorleNex.Shared.Logging;
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Providers;
using DorleNex.Shared.Models;

namespace DorleNex.Shared.UI
{
    public class AMFMenuOptionItem<T> : AMFMenuOptionItem
    {
        public AMFMenuOptionItem (ILogProvider log) : base(log)
        {
        }

        public T TypedValue {
            // Throws when the stored value is not a T; for a value-type T, a null value throws as
            // well.
            get { return (T)this.Value; }
            set { Value = value; }
        }

  
    }

    public class AMFMenuOptionItem : AMFMenuItem
    {
        public string OptionKey { get; set; }
        public OptionMode Mode { get; set; }
        public object DefaultValue { get; set; }

        /// <summary>
        /// OptionKey must be set before reading. When the store has no entry, the read itself
        /// writes DefaultValue into the store.
        /// </summary>
        public object Value
        {
            get
            {
                if (IocContainer.Current.SecurityControl.CurrentUser.DataStore[this.OptionKey] == null)
                {
                    Value = DefaultValue;
                    return DefaultValue;
                }

                return IocContainer.Current.SecurityControl.CurrentUser.DataStore[this.OptionKey];
            }
            set
            {
                IocContainer.Current.SecurityControl.CurrentUser.DataStore[this.OptionKey] = value;
            }
        }

        /// <summary>
        /// Shows the label at the value's index, for example SelectableValues [10, 20] with Labels
        /// ["Low", "High"] and value 20 gives "High". Without a match or a label it falls back to
        /// ToString(), and a null value gives an empty string.
        /// </summary>
        public string ValueString
        {
            get
            {
                if (this.Value == null)
                {
                    return string.Empty;
                }
                if (this.SelectableValues != null)
                {                

                    // IndexOf uses Equals, so a boxed int matches an equal boxed int, but a boxed
                    // long 20 does not match an int 20.
                    int anIndex = SelectableValues.IndexOf(this.Value);
                    if (anIndex != -1)
                    {
                        if (Labels != null)
                        {
                            if (Labels.Count > anIndex)
                            {
                                return Labels[anIndex];
                            }
                        }
                    }
                }
                return this.Value.ToString();
            }
            
        }
        public List<object> SelectableValues { get; set; }

        public List<string> Labels { get; set; }

        public AMFMenuOptionItem(ILogProvider log) : base(log)
        {
            ItemType = AMFMenuItemType.Option;	
        }

        /// <summary>
        /// Casts that fail are swallowed, so elements that are not T are dropped: [1, "a", 2] read
        /// as int gives [1, 2]. A null SelectableValues throws.
        /// </summary>
        public List<T> GetTypedValues<T>(){
            var aResult = new List<T>();
            foreach (var aValue in SelectableValues)
            {
                try 
                {
                    aResult.Add((T)aValue);
                }
                catch{
                }
            }
            return aResult;
        }

        public string ValueChangedEventId{get;set;}
    }
}
