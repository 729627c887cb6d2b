namespace DorleNex.Shared.DTO.Imaging
{
    using System;
    using DorleNex.Shared.DTO.Enums;

    //! ImageRequest
    /*!
     Defines an image request
     */
    public struct ImageRequest
    {
        //! MimeTypes
        /*!
            The array of mimetypes that can be accepted as a retuned image. The image gallery or camera that is called will only return 1 of the mime types in the list
         */
        public string[] MimeTypes { get; set; }

        //! Compresssion
        /*!
            compression factor between 1-100
         */
        public int Compresssion { get; set; }

        //! Width
        /*!
            The requested width of the image
         */
        public float Width { get; set; }

        //! Height
        /*!
            The request height of the image
         */
        public float Height { get; set; }

        //! Longest
        /*!
            The size of the longest side of the image, ie if width is 200 and height is 400, then longest is 400
         */
        public float Longest { get; set; }

        //! Resize
        /*!
         Determines how the image should be resized. When > 0 the output image is either scaled to a fixed size, or the longest side is reduced in size to fit the resize
         to enable the image to be scaled in proportion on the client, set resize to 0.
         */
        public ImageResizeMode ResizeMode { get; set; }

        //! CalulateResizeMode
        /*!
         Computes the resize mode to use and assigns Width, Height and Longest properties
            ["{width},{height}"] == ImageResizeMode.FixedDimensions;
            ["{0},auto"] = ImageResizeMode.ScaleWidth;
            ["auto,{0}"] = ImageResizeMode.ScaleHeight;
            ["{0}"] = ImageResizeMode.ScaleLongestSide;
         */
        public void CalulateResizeMode(string SizeString)
        {
            if (string.IsNullOrEmpty(SizeString))
                SizeString = "";

            // Only one or two comma-separated parts are handled. Three or more leave every
            // property as it was.
            var parts = SizeString.Split(',');
            if (parts.Length == 0)
            {
                Width = 0;
                Height = 0;
                ResizeMode = ImageResizeMode.None;
                return;
            }
            else if (parts.Length == 1)
            {
                // An empty or whitespace-only size means no resize.
                if (string.IsNullOrWhiteSpace(parts[0]))
                {
                    Width = 0;
                    Height = 0;
                    ResizeMode = ImageResizeMode.None;
                    return;
                }
                float longest = -1;
                ResizeMode = ImageResizeMode.ScaleLongestSide;
                // On a failed parse TryParse leaves 0 in longest, so Longest is still written, as
                // 0, with mode None.
                if (!float.TryParse(parts[0], out longest))
                {
                    ResizeMode = ImageResizeMode.None;
                }
                Longest = longest;
            }
            else if (parts.Length == 2)
            {
                var first = parts[0];//"auto" or non number
                var second = parts[1];
                float width = 0;
                float height = 0;
                // "auto" is matched case-insensitively and the first part is checked first, so
                // "auto,auto" becomes ScaleHeight. It then drops to None because "auto" does not
                // parse.
                if (first.ToLower().Equals("auto"))
                {
                    ResizeMode = ImageResizeMode.ScaleHeight;
                    width = -1;
                    if (!float.TryParse(second, out height))
                    {
                        ResizeMode = ImageResizeMode.None;
                    }
                    width = height;
                }
                else if (second.ToLower().Equals("auto"))
                {
                    ResizeMode = ImageResizeMode.ScaleWidth;
                    height = -1;
                    if (!float.TryParse(first, out width))
                    {
                        ResizeMode = ImageResizeMode.None;
                    }
                    height = width;
                }
                else
                {
                    // If either side fails to parse, the mode drops to None and that side stays 0.
                    ResizeMode = ImageResizeMode.FixedDimensions;

                    if (!float.TryParse(second, out height))
                    {
                        ResizeMode = ImageResizeMode.None;
                    }
                    if (!float.TryParse(first, out width))
                    {
                        ResizeMode = ImageResizeMode.None;
                    }
                }
                Height = height;
                Width = width;
            }
        }

        //! CalculateNewSize
        /*!
         Calculates the new image size according to the current resize mode, longest, width and height specifified in this request
         */
        public ImageSize CalculateNewSize(float ImageWidth, float ImageHeight)
        {
            // Size starts as the image size, so mode None or an unlisted mode returns the image
            // unchanged.
            var size = new ImageSize();
            size.Width = ImageWidth;
            size.Height = ImageHeight;

            // Orientation 0 is landscape and 1 is portrait or square. A request with Width equal
            // to Height takes the image's orientation.
            var imageOrientation = ImageWidth > ImageHeight ? 0 : 1;
            var requestOrientation = Width > Height ? 0 : Width < Height ? 1 : imageOrientation;

            // When the orientations differ, the request's width and height are swapped, so the
            // output keeps the image's orientation. For example, a 400x200 image with a 50x100
            // FixedDimensions request gives 100x50.
            var imageLongest = (imageOrientation == requestOrientation) ? ImageWidth : ImageHeight;
            var imageShortest = (imageOrientation == requestOrientation) ? ImageHeight : ImageWidth;
            var requestLongest = (imageOrientation == requestOrientation) ? Width : Height;
            var requestShortest = (imageOrientation == requestOrientation) ? Height : Width;

            switch (ResizeMode)
            {
                case ImageResizeMode.None:
                    size.Width = ImageWidth;
                    size.Height = ImageHeight;
                    break;
                case ImageResizeMode.FixedDimensions:
                    size.Width = requestLongest;
                    size.Height = requestShortest;
                    break;
                case ImageResizeMode.ScaleHeight:
                    // ensure ratio is maintained
                    var proportion = imageShortest / requestShortest;
                    var proportionalWidth = imageLongest / proportion;
                    size.Width = proportionalWidth;
                    size.Height = requestShortest;
                    break;
                case ImageResizeMode.ScaleLongestSide:
                    // Example: 400x200 image with Longest 100 gives scale 4 and 100x50. A 200x400
                    // image goes to the else branch, where 400/100 = 4 and 200/4 = 50, giving
                    // 50x100.
                    if (imageLongest > imageShortest)
                    {
                        var proportionScale = imageLongest / this.Longest;
                        var proportionalShortest = imageShortest / proportionScale;
                        size.Width = this.Longest;
                        size.Height = proportionalShortest;
                    }
                    else
                    {
                        var proportionScale = imageShortest / this.Longest;
                        var proportionalLongest = imageLongest / proportionScale;
                        size.Width = proportionalLongest;
                        size.Height = this.Longest;
                    }
                    break;
                case ImageResizeMode.ScaleWidth:
                    {
                        // ensure ratio is maintained
                        var proportionWidth = imageLongest / requestLongest;
                        var proportionHeight = imageShortest / proportionWidth;
                        size.Width = requestLongest;
                        size.Height = proportionHeight;
                        break;
                    }
            }

            return size;
        }
    }
}
