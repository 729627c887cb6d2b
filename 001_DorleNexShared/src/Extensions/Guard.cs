/*
 * Throws ArgumentNullException carrying the given parameter name when a value is null; any other
 * value passes unchecked.
 */
using System;

namespace DorleNex.Shared.Extensions
{
    public static class Guard
    {
        #region Public Static Methods
        public static void ThrowIfNull(
            object argumentValue,
            string argumentName)
        {
            if (argumentValue == null)
                throw new ArgumentNullException(argumentName);
        }
        #endregion
    }
}
