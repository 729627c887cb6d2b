/*
 * Holds web content instances keyed by their Identity and looked up case-insensitively.
 * FindOrCreate reuses or adds an instance, Reset clears each instance down before emptying the
 * list, and UpdateMenuState forwards a menu visibility state to every instance.
 */
using DorleNex.Shared.DTO.Enums;
using DorleNex.Shared.Interfaces.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DorleNex.Shared
{
    public class WebContentCollection : Collection<IAMFWebContent>
    {
        /// <summary>
        /// Returns the first item whose Identity equals InstanceKey ignoring case, or null when
        /// none matches; for example, "Home" finds "home".
        /// </summary>
        public IAMFWebContent this[string InstanceKey]
        {
            get
            {
                foreach (var instance in Items)
                {
                    if (instance.Identity.ToLower().Equals(InstanceKey.ToLower()))
                    {
                        return instance;
                    }
                }

                return null;
            }
        }

        public T FindOrCreate<T>(string InstanceKey)
            where T : IAMFWebContent, new()
        {
            var existingItem = this[InstanceKey];

            if (existingItem != null)
            {
                // An existing item of a type other than T makes this cast throw
                // InvalidCastException.
                return (T)existingItem;
            }

            var newInstance = new T();
            newInstance.Identity = InstanceKey;

            Add(newInstance);

            return newInstance;
        }

        public void Reset()
        {
            // Each instance gets ClearDown before the list is emptied.
            foreach (var instance in Items)
            {
                instance.ClearDown();
            }

            Items.Clear();
        }

        public void UpdateMenuState(MenuVisibility State)
        {
            foreach (var instance in Items)
            {
                instance.UpdateMenuState(State);
            }
        }

        public List<T> FindAll<T>()
        {
            List<T> result = new List<T>();

            foreach (var instance in Items)
            {
                // Only an exact type match counts; instances of subclasses of T are not returned.
                if (instance.GetType().Equals(typeof(T)))
                {
                    result.Add((T)instance);
                }
            }

            return result;
        }
    }
}
