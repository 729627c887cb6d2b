namespace DorleNex.Shared.DTO.Imaging
{
    using DorleNex.Shared.DTO.Enums;

    //! ImageSize
    /*!
     Defines an image width and height
     */
    public struct ImageSize
    {
        //! Width
        /*!
         Holds the images width
         */
        public float Width { get; set; }

        //! Height
        /*!
         Holds teh images height
         */
        public float Height { get; set; }
    }
}
