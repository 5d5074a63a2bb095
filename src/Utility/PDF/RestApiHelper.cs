/*
 * Downloads a URL's whole body into a new memory stream, returning null when the helper reports no
 * internet or any step throws.
 */
using LordaNo.Helpers;

namespace LordaNo.Utility.PDF
{
    public static class RestApiHelper
    {
        public static async Task<MemoryStream?> DownloadFileAsync(string url)
        {
            if(LordaNo.Helpers.Utility.IsInternet() == false)
                return null;

            try
            {
                var stream = new MemoryStream();
                using var client = new HttpClient();
                var httpStream = await client.GetStreamAsync(new Uri(url));

                if (httpStream != null)
                    await httpStream.CopyToAsync(stream);

                // The copy leaves Position at the end, so set it to 0 before reading.
                return stream;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
