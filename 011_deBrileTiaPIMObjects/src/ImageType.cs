/*
 * Image formats tagged with file extensions and MIME type; JPEG lists both .jpg and .jpeg.
 */
namespace de.BrileTia.PIM.Objects
{
    public enum ImageType
    {
        [FileExtension(".jpg")]
        [FileExtension(".jpeg")]
        [MimeType("image/jpeg")]
        JPEG,
        [FileExtension(".png")]
        [MimeType("image/png")]
        PNG
    }
}
