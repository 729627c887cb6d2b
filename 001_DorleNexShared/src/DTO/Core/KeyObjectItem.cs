namespace DorleNex.Shared.DTO.Core
{
    //! KeyObjectItem
    /*!
     Defines a key and value item
     */
    public class KeyObjectItem
    {
        #region Constructors

        /// <summary>
        /// Leaves Key and Value null. XmlSerializer needs a public parameterless constructor to
        /// create items.
        /// </summary>
        public KeyObjectItem()
        {

        }

        public KeyObjectItem(string Key, object Value)
        {
            this.Key = Key;
            this.Value = Value;
        }

        #endregion// Constructors

        //! Key
        /*!
         Defines the key for the item
         */
        public string Key { get; set; }

        //! Value
        /*!
         Defines the value of the item
         */
        public object Value { get; set; }
    }
}
