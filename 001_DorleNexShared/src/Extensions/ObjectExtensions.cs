using System;

namespace DorleNex.Shared.Extensions
{
    public static class ObjectExtensions
    {
        #region Public Static Methods
        /// <summary>
        /// Extension Method to convert an object to an int
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static int ToInt(this object item)
        {
            // Parses the object's text with int.Parse. Null throws NullReferenceException, and
            // non-numeric or out-of-range text throws, so callers must catch.
            return int.Parse(item.ToString());
        }

        /// <summary>
        /// Cast the value as the requested type, if allowed.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="U"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static T CastAs<T, U>(U value)
        {
            // Convert.ChangeType throws InvalidCastException when the value cannot be converted to
            // T.
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>
        /// Runs the action on the item, if there is one.
        /// </summary>
        public static void Do<T>(this T item, Action<T> action) where T : class
        {
            if (item != null)
                action(item);
        }
        #endregion
    }
}
