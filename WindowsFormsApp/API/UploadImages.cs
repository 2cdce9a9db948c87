/*
 * Sends gallery data to the web API: an image record as JSON, an image file as multipart form
 * data, and a request to delete all of a user's images. Each call uses its own HttpClient, logs
 * exceptions, and reports the outcome as a bool.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace WindowsFormsApp.API
{
    internal class UploadImages
    {
        /// <summary>
        /// Posts TaskId, Thumb and ImageFullPath as an indented JSON body, and writes that JSON to
        /// the log at error level before sending. Returns whether the status code was a success,
        /// and exceptions give false.
        /// </summary>
        public async static Task<bool> UpdateImageToDatabase(string task, string thumb, string img)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["GalleryApiBaseUrl"] + "FMGallery/UploadImage";

            var requestData = new { TaskId = task, Thumb = thumb, ImageFullPath = img };
            string json = JsonConvert.SerializeObject(requestData, Formatting.Indented);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            LOG.Log.Error(json);
            using (var client = new HttpClient())
            {
                try
                {
                    var response = await client.PostAsync(url, content);

                    var responseBody = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode;
                }
                catch (Exception ex)
                {
                    LOG.Log.Error(ex.ToString());
                    return false;
                }


            }
        }
        /// <summary>
        /// Uploads the file under the form field "image" with its file name and a content type
        /// chosen from the extension. When the path is empty or the file is missing, the form is
        /// still posted with no file part. Returns whether the status code was a success, and
        /// exceptions give false.
        /// </summary>
        public async static Task<bool> UpdateImageFileToServer(string task, string imagePath)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["GalleryApiBaseUrl"] + "FMGallery/UploadImageFile?taskID=" + task;
            using (var client = new HttpClient())
            using (var form = new MultipartFormDataContent())
            {
                try
                {
                    if (!string.IsNullOrEmpty(imagePath) && File.Exists(imagePath))
                    {
                        var fileStream = File.OpenRead(imagePath);
                        var imageContent = new StreamContent(fileStream);
                        string contentType = GetContentTypeFromFile(imagePath);
                        imageContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);
                        form.Add(imageContent, "image", Path.GetFileName(imagePath));
                    }
                    var response = await client.PostAsync(url, form);
                    // Đọc nội dung phản hồi
                    var responseBody = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode;
                }

                catch (Exception ex)
                {
                    LOG.Log.Error(ex.ToString());
                    return false;

                }
            }


        }
        /// <summary>
        /// Returns true only when the response succeeds and its result field is the JSON boolean
        /// true. A non-boolean result, a false value, a failed status or an exception gives false.
        /// </summary>
        public async static Task<bool> DeleteAllImagesFromDatabase(string username, string token)
        {
            string url = System.Configuration.ConfigurationManager.AppSettings["GalleryApiBaseUrl"] + "FMGallery/DeleteAllImages?user=" + username + "&token=" + token;
            using (var client = new HttpClient())
            {
                try
                {
                    var response = await client.GetAsync(url);
                    if (response.IsSuccessStatusCode)
                    {
                        var result = await response.Content.ReadAsStringAsync();

                        var jsonObject = JObject.Parse(result);

                        if (jsonObject["result"] != null && jsonObject["result"].Type == JTokenType.Boolean)
                        {
                            bool boolValue = jsonObject["result"].Value<bool>();
                            return boolValue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LOG.Log.Error(ex.ToString());
                }
            }
            return false;
        }
        /// <summary>
        /// Maps the extension case-insensitively: "Photo.JPG" gives ".jpg" and then "image/jpeg".
        /// Extensions not listed, such as ".tif" or ".webp", and paths with no extension fall to
        /// the default.
        /// </summary>
        private static string GetContentTypeFromFile(string filePath)
        {
            string extension = Path.GetExtension(filePath)?.ToLower();

            switch (extension)
            {
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                case ".png":
                    return "image/png";
                case ".gif":
                    return "image/gif";
                case ".bmp":
                    return "image/bmp";
                case ".tiff":
                    return "image/tiff";
                default:
                    return "application/octet-stream"; // Loại media mặc định nếu không nhận diện được
            }
        }
    }
}
