/*
 * Reads invitation events, their email and invitation templates, and customer lists from
 * PostgreSQL through PostgreSQLHelper, and turns names into URL slugs. Every query method wraps
 * its call in try/catch, logs any exception and returns null, so callers must treat null as
 * failure, distinct from an empty DataTable. Task ids arrive as strings and are matched against
 * taskid::text, so the column is cast instead of the argument being parsed. A null task id is sent
 * as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace SOLRAZO.InvitationRender.Business
{
    class QueryPostgreSQL
    {
        /// <summary>
        /// Returns the FME tasks owned by membershipId plus any tasks whose ids are listed in
        /// sharedTaskIds, newest createdate first.
        /// </summary>
        public static DataTable GetAllEvent(string membershipId, List<string> sharedTaskIds)
        {
            try
            {
                var pars = new List<Npgsql.NpgsqlParameter>
                {
                    new Npgsql.NpgsqlParameter("membershipId", membershipId)
                };

                string sharedWhere = "";
                // Only a non-empty list adds the OR clause, so with no shared ids the filter is
                // membership alone; the string array is bound as one array parameter for ANY.
                if (sharedTaskIds != null && sharedTaskIds.Count > 0)
                {
                    pars.Add(new Npgsql.NpgsqlParameter("sharedTaskIds", sharedTaskIds.ToArray()));
                    // The leading space matters because this text is spliced into the query. The
                    // surrounding parentheses keep the tasktype filter applying to shared ids too.
                    // Example: sharedTaskIds ["10","12"] returns the member's FME tasks plus FME
                    // tasks with id 10 or 12.
                    sharedWhere = " OR id::text = ANY(@sharedTaskIds)";
                }

                // In LIKE, '_' is itself a one-character wildcard, so the pattern matches any
                // tasktype that starts with FME followed by at least one more character.
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM task WHERE tasktype LIKE 'FME_%' AND (membershipid = @membershipId" + sharedWhere + ") ORDER BY createdate DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, pars.ToArray());
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetAllEmailTemp(string taskID)
        {
            try
            {
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM email_template WHERE taskid::text = @taskId ORDER BY id DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty));
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetAllInvitationTemp(string taskID)
        {
            try
            {
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM invitation_template WHERE taskid::text = @taskId ORDER BY id DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty));
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByMemberGroup(string taskID, string memberGroup)
        {
            try
            {
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM customers WHERE taskid::text = @taskId AND membergroup = @memberGroup ORDER BY id DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty), new Npgsql.NpgsqlParameter("memberGroup", memberGroup ?? string.Empty));
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static List<string> GetMemberGroupListByTaskId(string taskID)
        {
            try
            {
                // ExecuteScalar yields membergroup from the first returned row only; the query has
                // no ORDER BY, so if several rows share the task id, which one comes first is not
                // fixed.
                object obj = Business.PostgreSQLHelper.ExecuteScalar("SELECT membergroup FROM customers_member_group WHERE taskid::text = @taskId", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty));
                if (obj == null || obj == DBNull.Value)
                    return null;
                var json = obj.ToString();
                if (string.IsNullOrWhiteSpace(json))
                    return null;
                // The column holds a JSON array of strings, e.g. ["VIP","Family"] becomes a
                // two-item list. Text that does not parse as such an array throws and ends in the
                // catch, returning null.
                var list = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<List<string>>(json);
                // An empty array is reported as null, like a missing row or a blank value, so
                // callers see one value for "no groups".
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
                // The integer id is written into the SQL text as its decimal string, e.g. id 7
                // gives emailtemplateid = 7; only the task id is a bound parameter.
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM customers WHERE taskid::text = @taskId AND emailtemplateid = " + id + " ORDER BY id DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty));
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByInvitationTemplate(string taskID, int id)
        {
            try
            {
                // Same as the email-template lookup above, but filtered on invitationtemplateid;
                // e.g. id 3 gives invitationtemplateid = 3.
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM customers WHERE taskid::text = @taskId AND invitationtemplateid = " + id + " ORDER BY id DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty));
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static DataTable GetCustomerByAll(string taskID)
        {
            try
            {
                // Returns every customer of the task, regardless of group or template.
                return Business.PostgreSQLHelper.ExecuteDataTable("SELECT * FROM customers WHERE taskid::text = @taskId ORDER BY id DESC", Business.PostgreSQLHelper.PostgreSQLConnectionString, new Npgsql.NpgsqlParameter("taskId", taskID ?? string.Empty));
            }
            catch (Exception ex) { Log.Error(ex.ToString()); }
            return null;
        }

        public static string ToUrlSlug(string name)
        {
            if (name == null) return string.Empty;

            // ToLower uses the current culture's casing rules.
            string str = name.ToLower();
            str = str.Replace("đ", "d"); // "đ" không tách dấu khi chuẩn hoá bên dưới

            // Loại bỏ dấu tiếng Việt
            str = str.Normalize(System.Text.NormalizationForm.FormD);
            var sb = new StringBuilder();
            foreach (var ch in str)
            {
                // FormD splits each accented letter into a base letter plus combining marks; those
                // marks are in the NonSpacingMark category and are dropped here, e.g. "ễ" becomes
                // "e".
                var uc = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(ch);
                if (uc != System.Globalization.UnicodeCategory.NonSpacingMark)
                    sb.Append(ch);
            }
            str = sb.ToString().Normalize(System.Text.NormalizationForm.FormC);

            // Đổi khoảng trắng thành gạch ngang
            str = Regex.Replace(str, @"[^a-z0-9\s-]", ""); // xóa ký tự đặc biệt
            str = Regex.Replace(str, @"\s+", "-");         // thay khoảng trắng bằng "-"
            str = str.Trim('-');                            // cắt gạch dư

            // Example: "Lễ Đính Hôn!" becomes "le dinh hon!", loses the "!" and ends as
            // "le-dinh-hon". Hyphens already in the text are kept and not merged, so "a - b" gives
            // "a---b". Letters still outside a-z after stripping, such as Cyrillic, are removed.
            return str;
        }
    }
}
