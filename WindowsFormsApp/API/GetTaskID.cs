/*
 * Exchanges a username and token for the user's task ID and roles by calling the credential
 * endpoint with both values in the query string.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WindowsFormsApp.API
{
    internal class GetTaskID
    {


        /// <summary>
        /// Returns the result object's taskId and roles as text. An absent field gives null, and a
        /// non-string value such as an array comes back as its JSON text. A non-success status or a
        /// missing result returns (null, null). Exceptions, including a result that is not an
        /// object, are logged first and then also return (null, null).
        /// </summary>
        public async static Task<(string, string)> GetTaskId(String username, String token)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["GalleryApiBaseUrl"] + "APICredential/GetApicredential?username=" + username + "&token=" + token;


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
                            string taskID = resultObj["taskId"]?.ToString();
                            string roles = resultObj["roles"]?.ToString();
                            return (taskID, roles);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LOG.Log.Error(ex.ToString());
                }

            }
            return (null, null);
        }


    }
}
