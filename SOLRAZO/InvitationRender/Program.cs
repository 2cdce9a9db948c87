/*
 * Interactive console tool that signs a user in by phone and PIN, lists their events, and
 * downloads each guest's invitation image (as PNG, PDF or both) or QR code image from the event's
 * domain into folders beside the executable. Main blocks on the async Process loop, which
 * authenticates the user and stores the chosen event in the static taskID and Domain. ChoiceMode,
 * ChoiceExportFormat and ChoiceType then walk through menus and call DownloadTicket, which fetches
 * guest rows, downloads a file for each one and calls ProcessEnd. ProcessEnd either re-enters
 * ChoiceMode for the same event or exits the process, so further exports nest deeper on the call
 * stack instead of returning to the loop. Each method catches and logs its own exceptions through
 * Log.Error.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using SOLRAZO.InvitationRender.Business;

namespace SOLRAZO.InvitationRender
{
    internal class Program
    {
        /// <summary>
        /// Event ID chosen in Process. ChoiceType reads it and passes it to DownloadTicket, and it
        /// keeps its value across later export rounds through ProcessEnd.
        /// </summary>
        public static string taskID = string.Empty;
        /// <summary>
        /// Host name taken from the chosen event's Package column. DownloadTicket builds every
        /// https URL from it, so Process refuses to continue when it is empty.
        /// </summary>
        public static string Domain = string.Empty;
        /// <summary>
        /// Sets UTF-8 for console input and output first so that the Vietnamese prompts and typed
        /// names display and read correctly.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                Console.OutputEncoding = System.Text.Encoding.UTF8;
                Console.InputEncoding = System.Text.Encoding.UTF8;
                // Process only returns after its own catch has logged an exception, because its
                // outer loop never breaks. Normal termination happens through Environment.Exit in
                // ChoiceMode or ProcessEnd.
                Process().GetAwaiter().GetResult();
                Console.WriteLine("Done");
                Console.ReadLine();
            }
            catch (Exception ex)
            {
                // Reached only by exceptions thrown outside Process's own handler, such as while
                // setting the console encoding.
                Log.Error(ex.ToString());
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Each pass of the outer loop handles one sign-in: phone lookup, PIN check, shared-task
        /// lookup, then event selection. Any failure prints a message and restarts at the phone
        /// prompt.
        /// </summary>
        static async Task Process()
        {
            try
            {
                Console.WriteLine("Chào mừng bạn đến với hệ thống SOLRAZO.TicketRender");

                while (true)
                {
                    Console.WriteLine("Vui lòng nhập số điện thoại đã đăng ký dịch vụ:");
                    // ReadLine returns null when input ends, so phone can be null and is passed on
                    // unchanged to the lookup.
                    string phone = Console.ReadLine()?.Trim();

                    IdentityApiClient.PhoneLookupResult user;
                    try
                    {
                        // Network or service failures are logged and the loop starts over. A null
                        // result, checked below, means no account matched.
                        user = await IdentityApiClient.FindUserByPhoneAsync(phone);
                    }
                    catch (Exception exApi)
                    {
                        Log.Error(exApi.ToString());
                        Console.WriteLine("");
                        Console.WriteLine("Không thể kết nối đến hệ thống xác thực. Vui lòng kiểm tra kết nối mạng và thử lại.");
                        Console.WriteLine("");
                        continue;
                    }

                    if (user == null)
                    {
                        Console.WriteLine("Không tìm thấy tài khoản đăng ký với số điện thoại " + phone);
                        Console.WriteLine("");
                        continue;
                    }

                    // Accounts without a PIN cannot go further, so the user is sent back to the
                    // phone prompt.
                    if (!user.HasPin)
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Tài khoản của bạn chưa thiết lập mã PIN. Vui lòng truy cập trang chủ để tạo mã PIN, sau đó quay lại thử lại.");
                        Console.WriteLine("");
                        continue;
                    }

                    // The membership ID from the phone lookup is the default. A non-empty ID
                    // returned by the PIN check replaces it.
                    string membershipId = user.MembershipId;
                    bool pinVerified = false;

                    // Wrong PINs repeat this inner loop. A failed call or a PIN_LOCKED error
                    // breaks out with pinVerified still false, and the check below then restarts
                    // at the phone prompt.
                    while (!pinVerified)
                    {
                        Console.WriteLine("Vui lòng nhập mã PIN để xác thực thao tác:");
                        string pin = Console.ReadLine()?.Trim();

                        IdentityApiClient.PinLoginResult pinResult;
                        try
                        {
                            pinResult = await IdentityApiClient.VerifyPinAsync(phone, pin);
                        }
                        catch (Exception exApi)
                        {
                            Log.Error(exApi.ToString());
                            Console.WriteLine("");
                            Console.WriteLine("Không thể xác thực mã PIN. Vui lòng kiểm tra kết nối mạng và thử lại.");
                            Console.WriteLine("");
                            break;
                        }

                        // Only the PIN_LOCKED error code ends PIN entry; any other failure counts
                        // as a wrong PIN and prompts again.
                        if (!pinResult.Success)
                        {
                            if (pinResult.ErrorCode == "PIN_LOCKED")
                            {
                                Console.WriteLine("");
                                Console.WriteLine("Tài khoản đã bị tạm khoá do nhập sai mã PIN quá nhiều lần. Vui lòng thử lại sau.");
                                Console.WriteLine("");
                                break;
                            }

                            Console.WriteLine("");
                            Console.WriteLine("Mã PIN không đúng. Vui lòng thử lại.");
                            Console.WriteLine("");
                            continue;
                        }

                        pinVerified = true;
                        if (!string.IsNullOrEmpty(pinResult.MembershipId)) membershipId = pinResult.MembershipId;
                    }

                    if (!pinVerified) continue;

                    List<string> sharedTaskIds;
                    try
                    {
                        // The membership ID and these shared task IDs together select the events
                        // listed below.
                        sharedTaskIds = await IdentityApiClient.GetSharedTaskIdsAsync(membershipId);
                    }
                    catch (Exception exApi)
                    {
                        Log.Error(exApi.ToString());
                        Console.WriteLine("");
                        Console.WriteLine("Không thể lấy danh sách sự kiện được chia sẻ. Vui lòng thử lại.");
                        Console.WriteLine("");
                        continue;
                    }

                    // Each row must carry Name, ID and Package columns, which are read below.
                    DataTable tb = QueryPostgreSQL.GetAllEvent(membershipId, sharedTaskIds);

                    if (tb != null && tb.Rows.Count > 0)
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Danh sách sự kiện của số điện thoại " + phone + ":");
                        // stt finishes one past the last number shown, so valid choices run from 1
                        // to stt-1. With 3 events, stt ends at 4 and x must be 1, 2 or 3.
                        int stt = 1;
                        foreach (DataRow row in tb.Rows)
                        {
                            Console.WriteLine(stt + ". " + row["Name"].ToString());
                            stt++;
                        }
                        Console.WriteLine("");

                        Console.WriteLine("Vui lòng chọn sự kiện:");
                        string choiceEvent = Console.ReadLine()?.Trim();

                        // Keeps re-prompting until a number in range is entered.
                        while (true)
                        {
                            int x;
                            if (int.TryParse(choiceEvent, out x) && x >= 1 && x < stt)
                            {
                                // Nếu lựa chọn hợp lệ, hiển thị thông tin sự kiện đã chọn
                                DataRow selectedRow = tb.Rows[x - 1];
                                Console.WriteLine("");
                                Console.WriteLine("Bạn đã chọn sự kiện: " + selectedRow["Name"].ToString());
                                // These are kept in statics because ChoiceType reads taskID and
                                // DownloadTicket reads Domain from them instead of receiving them
                                // from this method.
                                taskID = selectedRow["ID"].ToString();
                                Domain = selectedRow["Package"].ToString();
                                // No URL can be built without a domain, so the selection is
                                // dropped and the outer loop asks for a phone number again.
                                if (string.IsNullOrEmpty(Domain))
                                {
                                    Console.WriteLine("");
                                    Console.WriteLine("Không tìm thấy tên miền (Domain) cho sự kiện trên");
                                    Console.WriteLine("");
                                    break;
                                }

                                // ChoiceMode may run several exports through ProcessEnd. When it
                                // returns, the outer loop starts over at the phone prompt.
                                ChoiceMode();
                                break;
                            }

                            Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại sự kiện:");
                            choiceEvent = Console.ReadLine()?.Trim();
                        }
                    }
                    else
                    {
                        Console.WriteLine("Không tìm thấy sự kiện nào cho số điện thoại " + phone);
                        Console.WriteLine("");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Chooses between invitation images and QR codes, or exits. The mode text passed to
        /// ChoiceType is compared literally in DownloadTicket to pick the ticket or QR branch, so
        /// these strings must match there exactly.
        /// </summary>
        static void ChoiceMode()
        {
            try
            {
                Console.WriteLine("1. Xuất hình ảnh thiệp - thư mời");
                Console.WriteLine("2. Xuất hình ảnh QR Code");
                Console.WriteLine("3. Thoát");
                Console.WriteLine("");

                Console.WriteLine("Vui lòng chọn thao tác bạn muốn thực hiện:");
                string choice = Console.ReadLine()?.Trim();

                while (true)
                {
                    if (choice == "1")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Xuất hình ảnh thiệp - thư mời");
                        // Only invitation images ask for a file format. The returned value is
                        // passed through ChoiceType to DownloadTicket.
                        string exportFormat = ChoiceExportFormat();
                        ChoiceType("hình ảnh thiệp", exportFormat);
                        break;
                    }
                    else if (choice == "2")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Xuất hình ảnh QR Code");
                        // QR codes skip the format menu. DownloadTicket's QR branch never reads
                        // exportFormat and always saves PNG.
                        ChoiceType("hình ảnh QR Code", "PNG");
                        break;
                    }
                    else if (choice == "3")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Thoát");
                        // Exit ends the process at this point, so the return that follows is never
                        // reached.
                        System.Environment.Exit(0);
                        return;
                    }
                    else
                    {
                        Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại thao tác:");
                        choice = Console.ReadLine()?.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Returns "PNG", "PDF" or "BOTH", the three values DownloadTicket tests. If an exception
        /// occurs, it logs it and falls back to "BOTH".
        /// </summary>
        static string ChoiceExportFormat()
        {
            try
            {
                Console.WriteLine("1. Xuất file PNG");
                Console.WriteLine("2. Xuất file PDF");
                Console.WriteLine("3. Xuất cả PNG và PDF");
                Console.WriteLine("");

                Console.WriteLine("Vui lòng chọn định dạng xuất:");
                string choice = Console.ReadLine()?.Trim();

                while (true)
                {
                    if (choice == "1")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Xuất file PNG");
                        return "PNG";
                    }
                    else if (choice == "2")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Xuất file PDF");
                        return "PDF";
                    }
                    else if (choice == "3")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Xuất cả PNG và PDF");
                        return "BOTH";
                    }
                    else
                    {
                        Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại định dạng xuất:");
                        choice = Console.ReadLine()?.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
                return "BOTH";
            }
        }
        /// <summary>
        /// Chooses which guests to export: by member-group name, by invitation template, or all of
        /// them. It then passes a type key ("MemberGroup", "InvitationTemplate" or "All") and a
        /// filter string to DownloadTicket, which switches on that key.
        /// </summary>
        static void ChoiceType(string mode, string exportFormat)
        {
            try
            {
                Console.WriteLine("1. Nhóm Khách mời - Member Group");
                Console.WriteLine("2. Nhóm Mẫu Thiệp - InvitationTemplateID");
                Console.WriteLine("3. Chọn tất cả");
                Console.WriteLine("");

                Console.WriteLine("Vui lòng chọn xuất " + mode + " theo nhóm:");
                string choice = Console.ReadLine()?.Trim();

                while (true)
                {
                    if (choice == "1")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Nhóm Khách mời - Member Group");

                        // If the event has no groups, the fixed default list is offered instead.
                        // The chosen name is passed on as-is to the guest query.
                        List<string> lstMemberGroup = QueryPostgreSQL.GetMemberGroupListByTaskId(taskID);
                        if (lstMemberGroup == null || lstMemberGroup.Count == 0)
                        {
                            lstMemberGroup = new List<string>
                           {
                               "Customer",
                               "Customer 2",
                               "Customer 3",
                               "VIP",
                               "VIP 2",
                               "VIP 3",
                               "Staff",
                               "Staff 2",
                               "Staff 3"
                           };
                        }

                        for (int i = 0; i < lstMemberGroup.Count; i++)
                            Console.WriteLine((i + 1) + ". " + lstMemberGroup[i]);
                        Console.WriteLine("");

                        Console.WriteLine("Vui lòng chọn nhóm Khách mời:");
                        string choiceMemberGroup = Console.ReadLine()?.Trim();

                        while (true)
                        {
                            int x;
                            // Range check against the list size. For nine groups, 1 through 9 are
                            // accepted and 0 or 10 re-prompt.
                            if (int.TryParse(choiceMemberGroup, out x) && x >= 1 && x <= lstMemberGroup.Count)
                            {
                                Console.WriteLine("");
                                string selectedMemberGroup = lstMemberGroup[x - 1];
                                Console.WriteLine("Bạn đã chọn nhóm Khách mời: " + selectedMemberGroup);
                                // For member groups, the filter is the group name itself.
                                DownloadTicket("MemberGroup", mode, selectedMemberGroup, taskID, exportFormat);
                                break;
                            }

                            Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại nhóm mẫu Thiệp:");
                            choiceMemberGroup = Console.ReadLine()?.Trim();
                        }
                        // Leaves the menu loop after the group choice has been handled.
                        break;
                    }
                    else if (choice == "2")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Nhóm Mẫu Thiệp - InvitationTemplateID");
                        // Template rows need InvitationName and ID columns. The ID is passed on as
                        // a string and later parsed with int.Parse in DownloadTicket.
                        DataTable tbTemplate = QueryPostgreSQL.GetAllInvitationTemp(taskID);
                        if (tbTemplate != null && tbTemplate.Rows.Count > 0)
                        {
                            int stt = 1;
                            foreach (DataRow row in tbTemplate.Rows)
                            {
                                Console.WriteLine(stt + ". " + row["InvitationName"].ToString());
                                stt++;
                            }
                            Console.WriteLine("");

                            Console.WriteLine("Vui lòng chọn nhóm mẫu Thiệp:");
                            string choiceTemplate = Console.ReadLine()?.Trim();

                            while (true)
                            {
                                int x;
                                if (int.TryParse(choiceTemplate, out x) && x >= 1 && x < stt)
                                {
                                    // Nếu lựa chọn hợp lệ, hiển thị thông tin mẫu thiếp đã chọn
                                    DataRow selectedRow = tbTemplate.Rows[x - 1];
                                    Console.WriteLine("");
                                    Console.WriteLine("Bạn đã chọn nhóm mẫu Thiệp: " + selectedRow["InvitationName"].ToString());
                                    // For templates, the filter is the template's ID rather than
                                    // its displayed name.
                                    DownloadTicket("InvitationTemplate", mode, selectedRow["ID"].ToString(), taskID, exportFormat);
                                    break;
                                }

                                Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại nhóm mẫu Thiệp:");
                                choiceTemplate = Console.ReadLine()?.Trim();
                            }
                            break;
                        }
                        else
                        {
                            // With no templates, nothing is exported and ProcessEnd is not called,
                            // so control unwinds back to the phone prompt in Process.
                            Console.WriteLine("Không tìm thấy mẫu Thiệp nào trong sự kiện này");
                            break;
                        }
                    }
                    else if (choice == "3")
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Bạn đã chọn: Chọn tất cả");
                        // The filter is empty because the All branch of DownloadTicket only uses
                        // taskID.
                        DownloadTicket("All", mode, string.Empty, taskID, exportFormat);
                        break;
                    }
                    else
                    {
                        Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại nhóm:");
                        choice = Console.ReadLine()?.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// PNG-only counterpart of DownloadTicket. It uses the same guest queries, file naming and
        /// URLs, but saves each ticket straight to a .png file with no format choice. It then calls
        /// ProcessEnd in the same way.
        /// </summary>
        static void DownloadTicketImage(string type, string mode, string filter, string taskID)
        {
            try
            {
                string folderDownload = System.Configuration.ConfigurationManager.AppSettings["Name_Folder_Image_Invitation"];
                string folderQRCode = System.Configuration.ConfigurationManager.AppSettings["Name_Folder_Image_QRCode"];
                string customFolderPath = Path.Combine(System.Windows.Forms.Application.StartupPath, folderDownload);
                string qrCodeFolderPath = Path.Combine(System.Windows.Forms.Application.StartupPath, folderQRCode);

                if (!Directory.Exists(customFolderPath)) Directory.CreateDirectory(customFolderPath);
                if (!Directory.Exists(qrCodeFolderPath)) Directory.CreateDirectory(qrCodeFolderPath);

                DataTable listUser = null;
                if (type == "MemberGroup")
                {
                    listUser = QueryPostgreSQL.GetCustomerByMemberGroup(taskID, filter);
                }
                else if (type == "EmailTemplate")
                {
                    // Template-based filters must be numeric strings. int.Parse throws otherwise,
                    // and the outer catch logs the error and skips ProcessEnd.
                    listUser = QueryPostgreSQL.GetCustomerByEmailTemplate(taskID, int.Parse(filter));
                }
                else if (type == "InvitationTemplate")
                {
                    listUser = QueryPostgreSQL.GetCustomerByInvitationTemplate(taskID, int.Parse(filter));
                }
                else if (type == "All")
                {
                    listUser = QueryPostgreSQL.GetCustomerByAll(taskID);
                }
                if (listUser != null && listUser.Rows.Count > 0)
                {
                    Console.WriteLine("");
                    Console.WriteLine("Tổng số khách hàng cần xuất " + mode + ": " + listUser.Rows.Count);
                    Console.WriteLine("Bắt đầu tiến trình");
                    foreach (DataRow row in listUser.Rows)
                    {
                        try
                        {
                            string name = row["FullName"].ToString().Replace(".", "").Replace("/", "").Replace(",", "").Replace("'", "");
                            name = string.Concat(name.Split(Path.GetInvalidFileNameChars()));
                            string nameslug = QueryPostgreSQL.ToUrlSlug(name);
                            string code = row["Code"].ToString();
                            string id = row["ID"].ToString();
                            string luckyDraw = row["LuckyDraw"].ToString();
                            if(mode == "hình ảnh thiệp")
                            {
                                string url = "https://" + Domain + "/Ticket/" + taskID + "/" + nameslug + "/" + id + "/1";
                                Console.WriteLine("Đang tải url " + url);

                                string filePath = Path.Combine(customFolderPath, luckyDraw + "_" + name + ".png");
                                if (File.Exists(filePath)) File.Delete(filePath);
                                using (System.Net.WebClient webClient = new System.Net.WebClient())
                                {
                                    webClient.DownloadFile(new Uri(url), filePath);
                                }
                            }
                            else if (mode == "hình ảnh QR Code")
                            {
                                string urlQRCode = "https://" + Domain + "/QRCode/" + taskID + "/" + nameslug + "/" + id + "/1";
                                Console.WriteLine("-> Đang tải url " + urlQRCode);

                                string qrCodeFilePath = Path.Combine(qrCodeFolderPath, luckyDraw + "_" + name + ".png");
                                if (File.Exists(qrCodeFilePath)) File.Delete(qrCodeFilePath);
                                using (System.Net.WebClient webClient = new System.Net.WebClient())
                                {
                                    webClient.DownloadFile(new Uri(urlQRCode), qrCodeFilePath);
                                }
                            }                            
                        }
                        catch (Exception ex)
                        {
                            // A failure for one guest is logged, and the loop continues with the
                            // next row.
                            Log.Error(ex.ToString());
                        }
                    }
                }
                if (mode == "hình ảnh QR Code")
                {
                    Console.WriteLine("Hoàn thành xuất " + mode + " vui lòng kiểm tra Folder: " + folderQRCode);
                }
                else
                {
                    Console.WriteLine("Hoàn thành xuất " + mode + " vui lòng kiểm tra Folder: " + folderDownload);
                }
                Console.WriteLine("");
                ProcessEnd();
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Fetches guest rows for the given type and filter, then downloads one image per guest
        /// from Domain. For tickets, it writes a PNG, a one-page PDF, or both, according to
        /// exportFormat. It then asks through ProcessEnd whether to continue.
        /// </summary>
        static void DownloadTicket(string type, string mode, string filter, string taskID, string exportFormat)
        {
            try
            {
                // Folder names come from appSettings and are resolved against the executable's
                // folder. Both folders are created whatever the mode. A missing key makes
                // Path.Combine throw, and the outer catch logs it and skips ProcessEnd.
                string folderDownload = System.Configuration.ConfigurationManager.AppSettings["Name_Folder_Image_Invitation"];
                string folderQRCode = System.Configuration.ConfigurationManager.AppSettings["Name_Folder_Image_QRCode"];
                string customFolderPath = Path.Combine(System.Windows.Forms.Application.StartupPath, folderDownload);
                string qrCodeFolderPath = Path.Combine(System.Windows.Forms.Application.StartupPath, folderQRCode);

                if (!Directory.Exists(customFolderPath)) Directory.CreateDirectory(customFolderPath);
                if (!Directory.Exists(qrCodeFolderPath)) Directory.CreateDirectory(qrCodeFolderPath);

                DataTable listUser = null;
                // An unknown type leaves listUser null. The loop is then skipped, but the
                // completion message and ProcessEnd still run.
                if (type == "MemberGroup")
                {
                    listUser = QueryPostgreSQL.GetCustomerByMemberGroup(taskID, filter);
                }
                else if (type == "EmailTemplate")
                {
                    // The filter must be numeric here. A FormatException reaches the outer catch,
                    // so nothing is exported and ProcessEnd is not called.
                    listUser = QueryPostgreSQL.GetCustomerByEmailTemplate(taskID, int.Parse(filter));
                }
                else if (type == "InvitationTemplate")
                {
                    listUser = QueryPostgreSQL.GetCustomerByInvitationTemplate(taskID, int.Parse(filter));
                }
                else if (type == "All")
                {
                    listUser = QueryPostgreSQL.GetCustomerByAll(taskID);
                }
                // An empty guest list prints no count and goes straight to the completion message.
                if (listUser != null && listUser.Rows.Count > 0)
                {
                    Console.WriteLine("");
                    Console.WriteLine("Tổng số khách hàng cần xuất " + mode + ": " + listUser.Rows.Count);
                    Console.WriteLine("Bắt đầu tiến trình");
                    foreach (DataRow row in listUser.Rows)
                    {
                        try
                        {
                            // Removes dots, slashes, commas and apostrophes, then every character
                            // invalid in file names, so the result can serve as both a file name
                            // and the slug source. For example, "A. B, C" becomes "A B C".
                            string name = row["FullName"].ToString().Replace(".", "").Replace("/", "").Replace(",", "").Replace("'", "");
                            name = string.Concat(name.Split(Path.GetInvalidFileNameChars()));
                            string nameslug = QueryPostgreSQL.ToUrlSlug(name);
                            string code = row["Code"].ToString();
                            string id = row["ID"].ToString();
                            // Files are named LuckyDraw_name, for example 12_A B C.png. Rows that
                            // share both values map to the same path, and the later row replaces
                            // the earlier file.
                            string luckyDraw = row["LuckyDraw"].ToString();
                            if (mode == "hình ảnh thiệp")
                            {
                                string url = "https://" + Domain + "/Ticket/" + taskID + "/" + nameslug + "/" + id + "/1";
                                Console.WriteLine("Đang tải url " + url);

                                bool exportPng = (exportFormat == "PNG" || exportFormat == "BOTH");
                                bool exportPdf = (exportFormat == "PDF" || exportFormat == "BOTH");

                                string filePath = Path.Combine(customFolderPath, luckyDraw + "_" + name + ".pdf");
                                string pngPath = Path.Combine(customFolderPath, luckyDraw + "_" + name + ".png");

                                // Only files for the chosen formats are deleted first, so a
                                // PDF-only run leaves any existing PNG untouched.
                                if (exportPdf && File.Exists(filePath)) File.Delete(filePath);
                                if (exportPng && File.Exists(pngPath)) File.Delete(pngPath);

                                byte[] imageBytes;
                                using (System.Net.WebClient webClient = new System.Net.WebClient())
                                {
                                    // With PNG selected, the image is saved to disk and read back
                                    // for the PDF step. Otherwise the bytes are downloaded into
                                    // memory only and never written as an image file.
                                    if (exportPng)
                                    {
                                        webClient.DownloadFile(new Uri(url), pngPath);
                                        imageBytes = File.ReadAllBytes(pngPath);
                                    }
                                    else
                                    {
                                        imageBytes = webClient.DownloadData(new Uri(url));
                                    }
                                }

                                if (exportPdf)
                                {
                                    // Create a PDF document.
                                    using (PdfDocument document = new PdfDocument())
                                    {
                                        // Load the image and calculate dimensions to fit the PDF page.
                                        using (MemoryStream ms = new MemoryStream(imageBytes))
                                        using (XImage image = XImage.FromStream(ms))
                                        {
                                            // Add a PDF page sized to match the image.
                                            PdfPage page = document.AddPage();

                                            // A reported resolution of zero or less falls back to
                                            // 96 DPI. Points are 1/72 inch, so a 960×1350 pixel
                                            // image at 96 DPI gives 720×1012.5 points, and the
                                            // page matches the image's physical size.
                                            double dpiX = image.HorizontalResolution > 0 ? image.HorizontalResolution : 96;
                                            double dpiY = image.VerticalResolution > 0 ? image.VerticalResolution : 96;
                                            double widthPoints = image.PixelWidth * 72d / dpiX;
                                            double heightPoints = image.PixelHeight * 72d / dpiY;

                                            page.Width = XUnit.FromPoint(widthPoints);
                                            page.Height = XUnit.FromPoint(heightPoints);
                                            // The image is drawn from the page origin at the
                                            // page's exact size, so the PDF has no margin around
                                            // it.
                                            XGraphics gfx = XGraphics.FromPdfPage(page);

                                            // Draw the image onto the PDF page.
                                            gfx.DrawImage(image, 0, 0, widthPoints, heightPoints);

                                            // Save the PDF document to a file
                                            document.Save(filePath);
                                        }
                                    }
                                }
                            }
                            else if (mode == "hình ảnh QR Code")
                            {
                                string urlQRCode = "https://" + Domain + "/QRCode/" + taskID + "/" + nameslug + "/" + id + "/1";
                                Console.WriteLine("-> Đang tải url " + urlQRCode);

                                // The QR branch always saves PNG and never creates a PDF, whatever
                                // exportFormat holds.
                                string qrCodeFilePath = Path.Combine(qrCodeFolderPath, luckyDraw + "_" + name + ".png");
                                if (File.Exists(qrCodeFilePath)) File.Delete(qrCodeFilePath);
                                using (System.Net.WebClient webClient = new System.Net.WebClient())
                                {
                                    webClient.DownloadFile(new Uri(urlQRCode), qrCodeFilePath);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A download or PDF failure for one guest is logged, and the export
                            // continues with the next row.
                            Log.Error(ex.ToString());
                        }
                    }
                }
                // The message shows the configured folder name, not the full path under the
                // executable's folder.
                if (mode == "hình ảnh QR Code")
                {
                    Console.WriteLine("Hoàn thành xuất " + mode + " vui lòng kiểm tra Folder: " + folderQRCode);
                }
                else
                {
                    Console.WriteLine("Hoàn thành xuất " + mode + " vui lòng kiểm tra Folder: " + folderDownload);
                }
                Console.WriteLine("");
                // Runs only if nothing above reached the outer catch. Because ProcessEnd can call
                // ChoiceMode again, each further export adds another level to the call stack.
                ProcessEnd();
            }
            catch (Exception ex)
            {
                // Exceptions from the guest query or folder setup end up here, which returns
                // without calling ProcessEnd.
                Log.Error(ex.ToString());
            }
        }
        /// <summary>
        /// A "Y" reply in either case reopens ChoiceMode for the same event, "N" exits the process,
        /// and anything else prompts again.
        /// </summary>
        static void ProcessEnd()
        {
            try
            {
                Console.WriteLine("Bạn có muốn tiếp tục xuất hình ảnh khác không? (Y/N)");
                string choiceclose = Console.ReadLine()?.Trim();

                while (true)
                {
                    // If ReadLine returned null at end of input, this Equals call throws
                    // NullReferenceException. The catch below logs it and ProcessEnd returns.
                    if (choiceclose.Equals("Y", StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine("");
                        // Re-enters the menus with the current taskID and Domain, so the same
                        // event is exported again without signing in.
                        ChoiceMode();
                        break;
                    }
                    else if (choiceclose.Equals("N", StringComparison.OrdinalIgnoreCase))
                    {
                        Console.WriteLine("");
                        Console.WriteLine("Cảm ơn bạn đã sử dụng dịch vụ SOLRAZO.TicketRender. Hẹn gặp lại!");
                        System.Environment.Exit(0); // Thoát chương trình nếu người dùng nhập N
                        return;
                    }
                    else
                    {
                        Console.WriteLine("Lựa chọn không hợp lệ! Vui lòng chọn lại (Y/N):");
                        choiceclose = Console.ReadLine()?.Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.ToString());
            }
        }
    }
}
