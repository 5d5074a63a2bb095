/*
 * Holds a file name and a URL as two settable strings, with no validation or logic.
 */
namespace LordaNo.Utility.PDF
{
    public class PdfDocEntity
    {
        public string FileName { get; set; }
        public string Url { get; set; }

    }
}
