namespace DorleNex.Shared.DTO.Imaging
{
    using System;

    //! ImageResult
    /*!
     Defines an image result from when an image is taken from the device gallery or camera
     */
    public class ImageResult : IDisposable
    {
        //! Data
        /*!
         Holds the raw byte data for the returned image
         */
        public byte[] Data { get; set; }

        //! MimeType
        /*!
         Holds the mimetype for the returned image
         */
        public string MimeType { get; set; }

        //! Length
        /*!
         Holds the lenght of the raw byte image data
         */
        public int Length { get; set; }

        //! Name
        /*!
         Holds the file name of the returned image
         */
        public string Name { get; set; }

        #region IDisposable Implementation

        //! Dispose
        /*!
         Called to teardown the image data
         */
        public void Dispose()
        {
            // Only drops the reference so the bytes can be collected. Length is a separate value,
            // not derived from Data, and is left as it was. Calling Dispose twice is harmless.
            Data = null;
        }

        #endregion
    }
}
