namespace DorleNex.Shared.DTO.Core
{
    //! KeyValueItem
    /*!
     Defines a key and value item
     */
    public class KeyValueItem
    {
        #region Constructors

        /// <summary>
        /// Leaves Key and Value null. XmlSerializer needs a public parameterless constructor to
        /// create items.
        /// </summary>
        public KeyValueItem()
        {

        }

        public KeyValueItem(string Key, string Value)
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
        public string Value { get; set; }
    }
}
