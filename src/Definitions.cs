/*
 * Static default folder and file names for the local database, images and XML download; the
 * database folder's trailing backslash lets a file name be appended directly.
 */
namespace Fenvilia
{
    class Definitions
    {
        public Definitions()
        {
        }

        public static string defDatabaseFolder = @"c:\ProgramData\Meson Data\";
        public static string defImagesFolder = @"c:\ProgramData\Meson Data\images";
        public static string defDatabaseName = @"Meson.sdf";
        public static string defXMLDownloadFileName = @"Meson.xml";

    }
}
