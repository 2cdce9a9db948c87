/*
 * Offers the same event, template, customer and slug queries as QueryPostgreSQL, but against SQL
 * Server. It goes through the Application Block's SqlHelper.ExecuteDataset and ExecuteScalar, with
 * the connection string read from SqlHelper.SQLConnectionString. Each query method returns the
 * first table of the resulting DataSet, or null after logging any exception. Unlike the PostgreSQL
 * class, events are found by the owner's phone number and ordered by ID rather than creation date,
 * and TaskID is compared without a cast.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;

namespace SOLRAZO.InvitationRender.Business
{
    class QuerySQL
    {
        /// <summary>
        /// Finds FME tasks whose MembershipID belongs to any Users row with this phone, so several
        /// accounts sharing one phone all contribute. There is no shared-task list here.
        /// </summary>
        public static DataTable GetAllEvent(string phone)
        {
            try
            {
                // Tables[0] is the result set of the single SELECT; a null phone is sent as an
                // empty string.
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM Task WHERE TaskType LIKE 'FME_%' AND MembershipID IN( SELECT MembershipID FROM Users WHERE Phone = @Phone) ORDER BY ID DESC", new SqlParameter("@Phone", phone ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetAllEmailTemp(string taskID)
        {
            try
            {
                // Templates for one task, highest ID first, i.e. the same ordering as the
                // PostgreSQL lookup.
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM FMEmailTemplate WHERE TaskID = @TaskID ORDER BY ID DESC", new SqlParameter("@TaskID", taskID ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetAllInvitationTemp(string taskID)
        {
            try
            {
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM FMInvitation WHERE TaskID = @TaskID ORDER BY ID DESC", new SqlParameter("@TaskID", taskID ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByMemberGroup(string taskID, string memberGroup)
        {
            try
            {
                // Both filters are bound parameters; a null group is sent as an empty string.
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM FMCustomers WHERE TaskID = @TaskID AND MemberGroup = @MemberGroup ORDER BY ID DESC", new SqlParameter("@TaskID", taskID ?? string.Empty), new SqlParameter("@MemberGroup", memberGroup ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static List<string> GetMemberGroupListByTaskId(string taskID)
        {
            try
            {
                // ExecuteScalar returns the MemberGroup value from the first returned row only;
                // with no row it yields null, and a NULL column yields DBNull.Value, which both
                // return null.
                object obj = Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteScalar(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT membergroup FROM fmcustomersmembergroup WHERE TaskID = @TaskID", new SqlParameter("@TaskID", taskID ?? string.Empty));
                if (obj == null || obj == DBNull.Value)
                    return null;
                var json = obj.ToString();
                if (string.IsNullOrWhiteSpace(json))
                    return null;
                // The value is a JSON string array, e.g. ["VIP","Family"] gives two items.
                // Unparseable text throws into the catch, and an empty array becomes null below.
                var list = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<string>>(json);
                if (list == null || list.Count == 0)
                    return null;
                return list;
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByEmailTemplate(string taskID, int id)
        {
            try
            {
                // The integer id is appended as text, e.g. id 7 gives EmailTemplateID = 7, while
                // TaskID stays a bound parameter.
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM FMCustomers WHERE TaskID = @TaskID AND EmailTemplateID = " + id + " ORDER BY ID DESC", new SqlParameter("@TaskID", taskID ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByInvitationTemplate(string taskID, int id)
        {
            try
            {
                // Same shape as the email-template lookup, filtered on InvitationTemplateID
                // instead.
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM FMCustomers WHERE TaskID = @TaskID AND InvitationTemplateID = " + id + " ORDER BY ID DESC", new SqlParameter("@TaskID", taskID ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByAll(string taskID)
        {
            try
            {
                // Every customer of the task, with no group or template filter.
                return Microsoft.ApplicationBlocks.Data.SqlHelper.ExecuteDataset(SqlHelper.SQLConnectionString, CommandType.Text, "SELECT * FROM FMCustomers WHERE TaskID = @TaskID ORDER BY ID DESC", new SqlParameter("@TaskID", taskID ?? string.Empty)).Tables[0];
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        /// <summary>
        /// Same slug rules as QueryPostgreSQL.ToUrlSlug. Example: "Tiệc Cưới" becomes "tiệc cưới",
        /// then "tiec cuoi", then "tiec-cuoi".
        /// </summary>
        public static string ToUrlSlug(string name)
        {
            // Null gives an empty slug rather than throwing. Input made only of symbols also ends
            // empty, e.g. "!!!".
            if (name == null) return string.Empty;

            string str = name.ToLower();
            str = str.Replace("đ", "d"); // "đ" không tách dấu khi chuẩn hoá bên dưới

            // Loại bỏ dấu tiếng Việt
            str = str.Normalize(System.Text.NormalizationForm.FormD);
            var sb = new StringBuilder();
            foreach (var ch in str)
            {
                var uc = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(ch);
                // Only non-spacing marks are dropped here; every other character is kept and left
                // to the regex filters below.
                if (uc != System.Globalization.UnicodeCategory.NonSpacingMark)
                    sb.Append(ch);
            }
            str = sb.ToString().Normalize(System.Text.NormalizationForm.FormC);

            // Đổi khoảng trắng thành gạch ngang
            str = Regex.Replace(str, @"[^a-z0-9\s-]", ""); // xóa ký tự đặc biệt
            // Each run of whitespace, including tabs and newlines, becomes a single hyphen, e.g.
            // "a \t b" gives "a-b".
            str = Regex.Replace(str, @"\s+", "-");         // thay khoảng trắng bằng "-"
            str = str.Trim('-');                            // cắt gạch dư

            return str;
        }
    }
}
