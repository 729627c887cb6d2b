/*
 * Holds an image's file name together with its raw bytes.
 */
namespace DorleNex.Shared.DTO.Imaging
{
    public class ImageObject
    {  
        public string Filename { get; set; }
        public byte[] Data { get; set; }
    }
}
