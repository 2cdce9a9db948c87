/*
 * Drives InvitationRender.exe end to end under mono as a child process: each test types lines into
 * its standard input, then checks the printed Vietnamese messages and the files left in the
 * Invitation and QRCode folders beside the program. The EventRows fixture seeds the PostgreSQL
 * database from sample.sql once before the class's tests, using the connection string from the
 * program's own config. Run clears both output folders before every start, so Files sees only what
 * that run wrote. InOrder checks that the expected texts appear one after another, with each
 * search starting where the last match ended.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SOLRAZO.InvitationRender.Business;
using Xunit;

namespace BackEnd.Tests
{
    // Loads the sample events of InvitationRender once (see its sample.sql).
    public class EventRows
    {
        /// <summary>
        /// xUnit builds this once for the class; the assert needs the script to report more than
        /// zero affected rows, and if it fails, every test in the class fails with it.
        /// </summary>
        public EventRows()
        {
            string seed = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.sql"));
            // The connection string comes from InvitationRender.exe.config rather than from the
            // test's own config, so the seed lands in the database the program reads.
            string conn = ConfigurationManager.OpenExeConfiguration(InvitationRenderTests.Exe).ConnectionStrings.ConnectionStrings["PostgreSQL"].ConnectionString;
            Assert.True(PostgreSQLHelper.ExecuteNonQuery(seed, conn) > 0);
        }
    }

    public class InvitationRenderTests : IClassFixture<EventRows>
    {
        public static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InvitationRender.exe");
        static readonly string Cards = Path.Combine(Path.GetDirectoryName(Exe), "Invitation");
        static readonly string QRCodes = Path.Combine(Path.GetDirectoryName(Exe), "QRCode");
        /// <summary>
        /// A phone and a PIN, each ended by a newline because the program reads whole lines; the
        /// first test shows this pair reaching the event list.
        /// </summary>
        const string SignIn = "0901000001\n1234\n";

        // Runs the program as a user does, typing the lines given, and returns what it printed.
        static string Run(string input)
        {
            // Files throws on a missing folder, so QRCodesExportAsPng, which lists Cards after
            // exporting only QR codes, also expects the program to create the Invitation folder.
            if (Directory.Exists(Cards)) Directory.Delete(Cards, true);
            if (Directory.Exists(QRCodes)) Directory.Delete(QRCodes, true);
            using (Process process = Start(Exe))
            {
                // Reading starts before any input is written, so a program that prints more than
                // the pipe holds cannot stall both sides.
                var output = process.StandardOutput.ReadToEndAsync();
                process.StandardInput.Write(input);
                // Closing input gives the program end of input once the typed lines run out,
                // instead of leaving it waiting for more.
                process.StandardInput.Close();
                // Thirty seconds at most; a hung process is killed before the assert, and
                // output.Result then holds what it printed up to that point.
                bool ended = process.WaitForExit(30000);
                if (!ended) process.Kill();
                Assert.True(ended, "the program did not end:\n" + output.Result);
                return output.Result;
            }
        }

        static Process Start(string exe)
        {
            // The path is quoted for mono in case it has spaces, and output is decoded as UTF-8 so
            // the Vietnamese messages compare correctly.
            return Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8 });
        }

        static string[] Files(string folder)
        {
            // Names only, sorted, so comparisons against the expected arrays do not depend on the
            // order in which the file system lists them.
            return Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        static void InOrder(string output, params string[] lines)
        {
            // For output "a b a" and lines "b", "a": b is found at 2, the next search starts at 3
            // and finds a at 4; lines "a", "b", "a", "b" would fail on the last b.
            int at = 0;
            foreach (string line in lines)
            {
                int found = output.IndexOf(line, at, StringComparison.Ordinal);
                Assert.True(found >= 0, "missing in order: " + line + "\n" + output);
                at = found + line.Length;
            }
        }

        [Fact]
        public void SignInAsksAgainUntilAPhoneWithAPinIsVerified()
        {
            // The input tries an unknown phone, a phone without a PIN, and then wrong PINs on a
            // third phone until the lock message. It finishes with the known account, entering one
            // wrong PIN before 1234, then picks event 1 and 3, which the last expected line shows
            // as the exit.
            string output = Run("0999999999\n0901000002\n0901000003\n0000\n0000\n0000\n0000\n0000\n4321\n" + "0901000001\n9999\n1234\n1\n3\n");
            InOrder(output,
                "Không tìm thấy tài khoản đăng ký với số điện thoại 0999999999",
                "chưa thiết lập mã PIN",
                "Mã PIN không đúng",
                "Tài khoản đã bị tạm khoá",
                "Mã PIN không đúng",
                "Danh sách sự kiện của số điện thoại 0901000001",
                "Bạn đã chọn: Thoát");
        }

        [Fact]
        public void SignInSaysWhenTheIdentityApiCannotBeReached()
        {
            // A copy of the program whose settings point the identity API at a closed port.
            string offline = Path.Combine(Path.GetDirectoryName(Exe), "InvitationRenderOffline.exe");
            // The copy leaves the real config untouched; only the copy's own .config has the
            // localhost:8443 address moved to port 1.
            File.Copy(Exe, offline, true);
            File.WriteAllText(offline + ".config", File.ReadAllText(Exe + ".config").Replace("https://localhost:8443/", "https://localhost:1/"));
            using (Process process = Start(offline))
            {
                process.StandardInput.WriteLine("0901000001");
                process.StandardInput.Flush();
                // Only the phone is typed and input stays open, so the process is killed rather
                // than left to end; reading runs on a task so that the wait can time out.
                var said = Task.Run(() =>
                {
                    string line;
                    while ((line = process.StandardOutput.ReadLine()) != null)
                        if (line.Contains("Không thể kết nối đến hệ thống xác thực")) return true;
                    return false;
                });
                // False if thirty seconds pass or output ends without the message.
                bool answered = said.Wait(30000) && said.Result;
                process.Kill();
                Assert.True(answered);
            }
        }

        [Fact]
        public void EventPickListsOwnAndSharedFaceEventsAndRejectsBadChoices()
        {
            // 9 and abc are rejected, and 3 picks the event without a domain, which leads back to
            // the phone prompt. A second sign-in then picks event 1 (Gala) and exits.
            string output = Run(SignIn + "9\nabc\n3\n" + SignIn + "1\n3\n");
            InOrder(output, "1. Gala\n2. Expo\n3. No domain\n4. Shared\n\n",
                "Lựa chọn không hợp lệ! Vui lòng chọn lại sự kiện:", "Lựa chọn không hợp lệ!",
                "Không tìm thấy tên miền (Domain) cho sự kiện trên",
                "Vui lòng nhập số điện thoại", "Bạn đã chọn sự kiện: Gala", "Bạn đã chọn: Thoát");
            // Only four events are listed, so no fifth entry appears anywhere in the output.
            Assert.DoesNotContain("5. ", output);
        }

        [Theory]
        [InlineData("1", new[] { "001_Nguyễn Văn An.png", "002_Trần Thị Bình.png" })]
        [InlineData("2", new[] { "001_Nguyễn Văn An.pdf", "002_Trần Thị Bình.pdf" })]
        [InlineData("3", new[] { "001_Nguyễn Văn An.pdf", "001_Nguyễn Văn An.png", "002_Trần Thị Bình.pdf", "002_Trần Thị Bình.png" })]
        public void CardsExportInTheChosenFormat(string format, string[] expected)
        {
            // Event 1, menu item 1, the format under test, then 3 where the group tests answer 1
            // or 2. Here both guests' cards are written, and N answers the closing Y/N question.
            string output = Run(SignIn + "1\n1\n" + format + "\n3\nN\n");
            Assert.Contains("Hoàn thành xuất hình ảnh thiệp vui lòng kiểm tra Folder: Invitation", output);
            Assert.Equal(expected, Files(Cards));
            foreach (string png in Directory.GetFiles(Cards, "*.png"))
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
            foreach (string pdf in Directory.GetFiles(Cards, "*.pdf"))
            {
                // One page sized to the card: the stand-in's 400 x 240 pixel card at 96 dpi.
                string text = Encoding.ASCII.GetString(File.ReadAllBytes(pdf));
                Assert.StartsWith("%PDF-", text);
                // Splitting on "/Type/Page/" gives one piece more than there are matches, so after
                // Skip(1), Single demands exactly one page object; the trailing slash keeps
                // "/Type/Pages" from counting.
                Assert.Single(text.Split(new[] { "/Type/Page/" }, StringSplitOptions.None).Skip(1));
                // PDF points are 1/72 inch: 400 px * 72 / 96 = 300 and 240 px * 72 / 96 = 180.
                Assert.Contains("/MediaBox[0 0 300 180]", text);
            }
        }

        [Fact]
        public void QRCodesExportAsPng()
        {
            string output = Run(SignIn + "1\n2\n3\nN\n");
            // The logged address carries task 9001 and the guest's name in slug form.
            InOrder(output, "-> Đang tải url https://localhost:8443/QRCode/9001/tran-thi-binh/2/1", "Hoàn thành xuất hình ảnh QR Code vui lòng kiểm tra Folder: QRCode");
            Assert.Equal(new[] { "001_Nguyễn Văn An.png", "002_Trần Thị Bình.png" }, Files(QRCodes));
            // Exporting QR codes writes no cards.
            Assert.Empty(Files(Cards));
        }

        [Theory]
        [InlineData("1\n1\n1\n1\n2\n", "1. VIP\n2. Staff\n\n", "002_Trần Thị Bình.png")]
        [InlineData("2\n1\n1\n1\n2\n", "1. Customer\n2. Customer 2\n3. Customer 3\n4. VIP\n", "003_Lê Văn Cường.png")]
        [InlineData("1\n1\n1\n2\n1\n", "1. Gold card\n\n", "001_Nguyễn Văn An.png")]
        public void CardsExportForTheChosenGroup(string choices, string listed, string expected)
        {
            // Each choices string picks the event, the menu item, the format, then a kind of group
            // list and a group in it. The listed entries and the single file show which guest that
            // group holds.
            string output = Run(SignIn + choices + "N\n");
            Assert.Contains(listed, output);
            Assert.Equal(new[] { expected }, Files(Cards));
        }

        [Fact]
        public void AfterAnExportYesGoesBackToTheMenu()
        {
            // "maybe" is rejected at the Y/N question and lower-case y is accepted, which returns
            // to the menu, where 3 exits.
            string output = Run(SignIn + "1\n2\n3\nmaybe\ny\n3\n");
            InOrder(output, "Hoàn thành xuất", "Lựa chọn không hợp lệ! Vui lòng chọn lại (Y/N):",
                "Vui lòng chọn thao tác bạn muốn thực hiện:", "Bạn đã chọn: Thoát");
            // On this path the farewell text is never printed.
            Assert.DoesNotContain("Hẹn gặp lại", output);
        }
    }
}
