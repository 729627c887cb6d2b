namespace DorleNex.Shared.DTO.Core.Collections
{
    using System;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    //! KeyValueItemCollection
    /*!
     Defines a collection of KeyValue items
     */
    public class KeyValueItemCollection : Collection<KeyValueItem>
    {
        //! Properties

        //! this
        /*!
         Returns the value of the item with the specified key
         */
        [XmlIgnore]
        public KeyValueItem this[string Key]
        {
            get
            {
                foreach (var valueItem in Items)
                {
                    // The match ignores case by lowering both sides, so "Name" finds "name". The
                    // first match in insertion order wins. Neither the key passed in nor any
                    // stored key may be null.
                    if (valueItem.Key.ToLower().Equals(Key.ToLower()))
                    {
                        return valueItem;
                    }
                }

                // Returns null rather than throwing when no key matches.
                return null;
            }
        }

        //! ContainsKey
        /*!
         Defines whether this collection holds one or more items with the given key
         */
        public bool ContainsKey(string Key)
        {
            foreach (var valueItem in Items)
            {
                if (valueItem.Key.ToLower().Equals(Key.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }

        //! AddOrUpdate
        /*!
         Adds or updates a keyvalue item with the given information
         */
        public void AddOrUpdate(string Key, string Value)
        {
            // An existing item keeps its original key casing and position, and only its value
            // changes. With duplicate keys, only the first one is updated.
            if (ContainsKey(Key))
            {
                this[Key].Value = Value;
            }
            else
            {
                Add(new KeyValueItem(Key, Value));
            }
        }
    }
}
