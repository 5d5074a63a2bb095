/*
 * Sends the app's HTTP requests and hands results back as strings or a small result object. Each
 * call creates and disposes its own HttpClient; the GET and JSON POST methods first check that the
 * device reports internet access, while the two multipart senders go straight to the network.
 * Exceptions are caught rather than thrown, so callers see a status of 0, an empty string or a
 * null body instead. An MD5 helper turns text into a lowercase hex digest.
 */
using Microsoft.Maui.Networking;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace LordaNo.Services
{
    public class ApiCall
    {
        /// <summary>
        /// Only the full Internet state counts; constrained, local-only, none and unknown access
        /// all give false.
        /// </summary>
        public static bool IsInternet()
        {
            var access = Connectivity.NetworkAccess;

            if (access == NetworkAccess.Internet)
                return true;
            else
                return false;
        }

        #region WebService Call

        public static async Task<WebServiceResult> GetDataHttpWebRequest(string url)
        {
            var res = new WebServiceResult();

            if (IsInternet())
            {

                try
                {
                    using (var client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        try
                        {
                            // Throws for a relative or malformed address before the
                            // well-formedness test runs; the inner catch logs it and the method
                            // returns status 0 with a null Result.
                            Uri requestUri = new Uri(url);

                            if (Uri.IsWellFormedUriString(url, UriKind.RelativeOrAbsolute))
                            {
                                // An error status does not throw here, so for a 404 Result holds
                                // the error body and status holds 404.
                                HttpResponseMessage response = await client.GetAsync(requestUri);
                                var result = response.Content.ReadAsStringAsync().Result;

                                res.Result = result;
                                res.status = Convert.ToInt32(response.StatusCode);
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Nurl" + url + "  " + ex.StackTrace);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Nurl" + url + "  " + ex.StackTrace);
                }
            }
            else
            {
                // 0 is also what a caught exception leaves behind, so callers cannot tell being
                // offline from a failed request.
                res.status = 0;
            }

            return res;
        }
        #endregion

        #region COMMON


        public string ComputeMD5(string str)
        {
            string returnValue = String.Empty;

            using (MD5 mdigest = MD5.Create())
            {
                // The 16 hash bytes come out as pairs such as "AB-01-…"; removing the dashes and
                // lowering gives a 32-character lowercase hex string. A null input throws from
                // GetBytes.
                returnValue = BitConverter.ToString(
                mdigest.ComputeHash(Encoding.UTF8.GetBytes(str))).Replace("-", string.Empty);
            }

            return returnValue.ToLower();
        }


        public static async Task<string> PostMethod(string url, object postData)
        {
            if (IsInternet())
            {
                try
                {
                    // Newtonsoft serialization with default settings, sent as UTF-8 JSON.
                    var jsonContent = new StringContent(JsonConvert.SerializeObject(postData), Encoding.UTF8, "application/json");

                    using HttpClient httpClient = new HttpClient
                    {
                        Timeout = new TimeSpan(0, 0, 30),
                        DefaultRequestHeaders =
                        {
                            Accept =
                            {
                                new MediaTypeWithQualityHeaderValue("application/json")
                            },

                            Authorization = new AuthenticationHeaderValue("ContentType", "application/json")
                        }
                    };


                    // The body is returned whatever the status code; being offline, the 30-second
                    // timeout or any other exception yields an empty string instead.
                    using var result = await httpClient.PostAsync(new Uri(url), jsonContent);
                    return
                        result.Content.ReadAsStringAsync()
                            .Result;
                }
                catch (Exception ex)
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public static async Task<string> SendMultipartData(string uri, Dictionary<string, object> keys)
        {
            string reponse = string.Empty;
            try
            {
                using (var client = new HttpClient())
                {
                    MultipartFormDataContent httpContent = new MultipartFormDataContent();

                    // 500 seconds, about eight minutes twenty, far longer than the 30 seconds
                    // PostMethod allows.
                    client.Timeout = new TimeSpan(0, 0, 500);


                    foreach (KeyValuePair<string, object> keyValuePair in keys)
                    {
                        // Every value is sent as text via ToString; a null value throws here and
                        // the catch turns it into an empty result.
                        httpContent.Add(new StringContent(keyValuePair.Value.ToString()), keyValuePair.Key);

                    }


                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
                    request.Content = httpContent;

                    var response = await client.SendAsync(request);

                    // A non-2xx status throws and ends in the catch with an empty string, so the
                    // check below only sees success.
                    response.EnsureSuccessStatusCode();
                    Console.WriteLine(await response.Content.ReadAsStringAsync());

                    if (response.IsSuccessStatusCode)
                    {
                        reponse = await response.Content.ReadAsStringAsync();
                    }
                }
            }
            catch (Exception ex)
            {
            }



            return reponse;
        }

        public static async Task<string> SendMultipartData1(string uri, Dictionary<string, string> keys)
        {
            string reponse = string.Empty;
            try
            {
                using (var client = new HttpClient())
                {
                    client.Timeout = new TimeSpan(0, 0, 500);

                    using MultipartFormDataContent httpContent = new MultipartFormDataContent();

                    foreach (KeyValuePair<string, string> keyValuePair in keys)
                    {
                        // Only these two keys, when non-empty, are read as local file paths and
                        // uploaded as file parts named by the full path; a missing file throws and
                        // returns an empty string.
                        if ((keyValuePair.Key == "NewProductImg" && keyValuePair.Value != "") || (keyValuePair.Key == "CatalogUpload" && keyValuePair.Value != ""))
                        {
                            httpContent.Add(new StreamContent(File.OpenRead(keyValuePair.Value)), keyValuePair.Key, keyValuePair.Value);
                        }
                        else
                        {
                            // A null value throws in StringContent and also ends as an empty
                            // result.
                            httpContent.Add(new StringContent(keyValuePair.Value), keyValuePair.Key);

                        }
                    }


                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
                    request.Content = httpContent;

                    var response = await client.SendAsync(request);

                    response.EnsureSuccessStatusCode();
                    Console.WriteLine(await response.Content.ReadAsStringAsync());

                    if (response.IsSuccessStatusCode)
                    {
                        reponse = await response.Content.ReadAsStringAsync();
                    }
                }

            }
            catch (Exception ex)
            {
            }

            return reponse;
        }
        #endregion




        #region Result Model
        public class WebServiceResult
        {
            /// <summary>
            /// Raw response body; stays null when the request fails before a response is read.
            /// </summary>
            public string Result { get; set; }
            public int status { get; set; }
            /// <summary>
            /// No method here assigns it.
            /// </summary>
            public string message { get; set; }
        }
        #endregion


    }
}
