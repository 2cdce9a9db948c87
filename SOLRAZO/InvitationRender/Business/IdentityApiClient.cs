/*
 * Wraps three calls to an HTTP identity service: finding a user by phone number, checking a
 * phone-and-PIN login, and listing the task ids shared with a membership for one service. Each
 * public method builds its own HttpClient through CreateClient and reads the JSON reply into a
 * loose dictionary with JavaScriptSerializer. Fields are then read through GetValue, which matches
 * keys regardless of case. A membership id obtained from the lookup or the PIN login is what
 * GetSharedTaskIdsAsync expects. The lookup and access calls throw on a non-success HTTP status,
 * while the PIN login turns a failure into a result object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace SOLRAZO.InvitationRender.Business
{
    // Tích hợp với API xác thực. Xác thực SĐT + PIN và lấy danh sách
    // sự kiện (task) được chia sẻ.
    internal class IdentityApiClient
    {
        /// <summary>
        /// Only shared resources whose service field equals this value, ignoring case, are returned
        /// as task ids by GetSharedTaskIdsAsync.
        /// </summary>
        private const string SharableService = "face-matching";
        /// <summary>
        /// Read once when the class is first used; CreateClient passes it to new Uri, so a missing
        /// setting makes every call fail there. Relative paths such as "api/v1/users" resolve
        /// against it, so any path it carries must end with a slash to be kept.
        /// </summary>
        private static readonly string BaseUrl = System.Configuration.ConfigurationManager.AppSettings["IdentityApiBaseUrl"];
        private const string ApiKey = "YOUR_API_KEY";
        /// <summary>
        /// A request that runs longer than this is cancelled and the await throws.
        /// </summary>
        private const int TimeoutSeconds = 15;

        /// <summary>
        /// Every call gets a fresh client with base address, timeout and key header, and the
        /// caller's using block disposes it.
        /// </summary>
        private static HttpClient CreateClient()
        {
            HttpClient client = new HttpClient();
            client.BaseAddress = new Uri(BaseUrl);
            client.Timeout = TimeSpan.FromSeconds(TimeoutSeconds);
            client.DefaultRequestHeaders.TryAddWithoutValidation("X-Api-Key", ApiKey);
            return client;
        }

        public class PhoneLookupResult
        {
            public string MembershipId { get; set; }
            public bool HasPin { get; set; }
        }

        public class PinLoginResult
        {
            public bool Success { get; set; }
            public string MembershipId { get; set; }
            public string ErrorCode { get; set; }
            public string Message { get; set; }
        }

        public static async Task<PhoneLookupResult> FindUserByPhoneAsync(string phone)
        {
            using (HttpClient client = CreateClient())
            {
                // Only the first page of ten search hits is examined, so a matching user ranked
                // beyond it is reported as not found.
                string url = string.Format("api/v1/users?Page=1&PageSize=10&Query={0}", Uri.EscapeDataString(phone));
                HttpResponseMessage response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string json = await response.Content.ReadAsStringAsync();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Dictionary<string, object> result = serializer.Deserialize<Dictionary<string, object>>(json);

                List<object> items = GetList(result, "items");
                // A reply without an items array gives null, the same result as no exact match.
                if (items == null) return null;

                foreach (object raw in items)
                {
                    Dictionary<string, object> item = raw as Dictionary<string, object>;
                    if (item == null) continue;
                    // The search may match loosely, so only an item whose phone equals the input
                    // exactly is accepted; for example "0901 234" does not match "0901234".
                    if (string.Equals(GetString(item, "phone"), phone, StringComparison.Ordinal))
                    {
                        return new PhoneLookupResult
                        {
                            MembershipId = GetString(item, "membershipId"),
                            HasPin = GetBool(item, "hasPin")
                        };
                    }
                }
            }
            return null;
        }

        public static async Task<PinLoginResult> VerifyPinAsync(string phone, string pin)
        {
            using (HttpClient client = CreateClient())
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                string body = serializer.Serialize(new { phone = phone, pin = pin });

                using (StringContent content = new StringContent(body, System.Text.Encoding.UTF8, "application/json"))
                {
                    // The body is read whatever the status, so error details from a failed login
                    // can be returned instead of throwing.
                    HttpResponseMessage response = await client.PostAsync("api/v1/auth/pin/login", content);
                    string json = await response.Content.ReadAsStringAsync();

                    // An empty body leaves result null, and every GetString then gives null, so a
                    // success can carry a null MembershipId.
                    Dictionary<string, object> result = string.IsNullOrWhiteSpace(json) ? null : serializer.Deserialize<Dictionary<string, object>>(json);

                    if (response.IsSuccessStatusCode)
                    {
                        return new PinLoginResult
                        {
                            Success = true,
                            MembershipId = GetString(result, "membershipId")
                        };
                    }

                    return new PinLoginResult
                    {
                        Success = false,
                        ErrorCode = GetString(result, "code"),
                        Message = GetString(result, "detail") ?? GetString(result, "title")
                    };
                }
            }
        }

        // Trả về danh sách taskId (sự kiện) mà user được chia sẻ truy cập app này.
        public static async Task<List<string>> GetSharedTaskIdsAsync(string membershipId)
        {
            // Created before the request so that a reply without sharedResources returns an empty
            // list rather than null.
            List<string> sharedTaskIds = new List<string>();
            using (HttpClient client = CreateClient())
            {
                string url = string.Format("api/v1/users/{0}/access", Uri.EscapeDataString(membershipId));
                HttpResponseMessage response = await client.GetAsync(url);
                response.EnsureSuccessStatusCode();
                string json = await response.Content.ReadAsStringAsync();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                Dictionary<string, object> result = serializer.Deserialize<Dictionary<string, object>>(json);

                List<object> resources = GetList(result, "sharedResources");
                if (resources == null) return sharedTaskIds;

                foreach (object raw in resources)
                {
                    Dictionary<string, object> item = raw as Dictionary<string, object>;
                    if (item == null) continue;
                    if (!string.Equals(GetString(item, "service"), SharableService, StringComparison.OrdinalIgnoreCase)) continue;
                    string resourceId = GetString(item, "resourceId");
                    // Entries with an empty resourceId are skipped, but repeated ids are kept as
                    // they appear.
                    if (!string.IsNullOrEmpty(resourceId)) sharedTaskIds.Add(resourceId);
                }
            }
            return sharedTaskIds;
        }

        /// <summary>
        /// Accepts an array deserialized as List&lt;object&gt;, object[] or ArrayList and returns
        /// it as a List&lt;object&gt;; a missing key or any other value type gives null.
        /// </summary>
        private static List<object> GetList(Dictionary<string, object> dict, string key)
        {
            object value = GetValue(dict, key);
            List<object> list = value as List<object>;
            if (list != null) return list;
            object[] arr = value as object[];
            if (arr != null) return arr.ToList();
            ArrayList arrList = value as ArrayList;
            if (arrList != null) return arrList.Cast<object>().ToList();
            return null;
        }

        private static string GetString(Dictionary<string, object> dict, string key)
        {
            // Non-string values come back through ToString, so a JSON true becomes "True" and a
            // number its text.
            return GetValue(dict, key) == null ? null : GetValue(dict, key).ToString();
        }

        private static bool GetBool(Dictionary<string, object> dict, string key)
        {
            object value = GetValue(dict, key);
            // Only a real JSON boolean counts; a string "true" or the number 1 gives false, as
            // does a missing key.
            return value is bool && (bool)value;
        }

        // Tra giá trị theo key không phân biệt hoa thường.
        private static object GetValue(Dictionary<string, object> dict, string key)
        {
            if (dict == null) return null;
            foreach (KeyValuePair<string, object> kv in dict)
            {
                // If the reply holds keys differing only by case, such as "Phone" and "phone", the
                // first one met while enumerating the dictionary wins.
                if (string.Equals(kv.Key, key, StringComparison.OrdinalIgnoreCase)) return kv.Value;
            }
            return null;
        }
    }
}
