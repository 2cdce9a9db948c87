/*
 * Reads and sets a task's gallery quota through the gallery web API, passing the task ID in the
 * query string. GetQuantity returns the limit and the amount used, and UpdateUsedGallery posts a
 * new used amount. Both log exceptions and return a neutral value instead of throwing.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WindowsFormsApp.API
{
    internal class GetQuantityGallery
    {



        /// <summary>
        /// Returns (limitGallery, usedGallery) from the response's result object, where a missing
        /// or null field counts as 0. A failed status, a missing result, a non-object result or any
        /// exception gives (0, 0). Callers cannot tell that from a real zero quota.
        /// </summary>
        public async static Task<(int, int)> GetQuantity(string taskID)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["GalleryApiBaseUrl"] + "FMGalleryConfig/GetQuantityGallery?taskID=" + taskID;
            using (var client = new HttpClient())
            {
                try
                {
                    var response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        var result = await response.Content.ReadAsStringAsync();


                        var jsonObject = JObject.Parse(result);

                        // Lấy giá trị của trường "result"
                        if (jsonObject["result"] != null)
                        {
                            // Nếu "result" là một đối tượng JSON, bạn có thể chuyển đổi nó thành JObject và lấy giá trị của các trường mong muốn
                            JObject resultObj = (JObject)jsonObject["result"];
                            int limitGallery = resultObj["limitGallery"]?.Value<int?>() ?? 0;
                            int usedGallery = resultObj["usedGallery"]?.Value<int?>() ?? 0;
                            return (limitGallery, usedGallery);
                        }
                    }
                }
                catch (Exception ex)
                {
                   LOG.Log.Error(ex.ToString());

                }
            }
            return (0, 0);
        }


        /// <summary>
        /// Sends the values as query parameters with an empty POST body. The result only reports
        /// whether the status code was a success, and the response body is read but not used.
        /// Exceptions are logged and give false.
        /// </summary>
        public async static Task<bool> UpdateUsedGallery(string taskID, int usedGallery)
        {
            // API endpoint
            string url = System.Configuration.ConfigurationManager.AppSettings["GalleryApiBaseUrl"] + $"FMGalleryConfig/UpdateUsedGallery?taskID={taskID}&usedGallery={usedGallery}";
            // Tạo HttpClient
            using (var client = new HttpClient())
            {
                try
                {
                    // Gửi request API
                    var response = await client.PostAsync(url, null);

                    // Đọc phản hồi từ API
                    var responseBody = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode;

                }
                catch (Exception ex)
                {
                   LOG.Log.Error(ex.ToString());

                }
            }
            return false;
        }
    }
}
