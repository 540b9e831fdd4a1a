/*
 * Page helpers for reading and writing cookies, redirecting to the error page, cleaning form text
 * and saving uploaded images. Also a profile whose UserId is looked up in the database on every
 * read.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Profile;
using System.Web.UI.WebControls;

namespace TuanStu.Web
{
    public static class WebUtility
    {
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".gif", ".png", ".bmp" };

        public static string GetCookies(HttpContext context, string name)
        {
            HttpCookie cookie = context.Request.Cookies[name];
            return cookie == null ? null : cookie.Value;
        }

        public static void SetCookies(HttpContext context, string name, string value, int days)
        {
            HttpCookie cookie = new HttpCookie(name, value);
            cookie.Expires = DateTime.Now.AddDays(days);
            context.Response.Cookies.Add(cookie);
        }

        public static void ReDirectToErrorOperate(HttpContext context)
        {
            // Response.Redirect(string) ends the response, so page code after this call does not
            // run.
            context.Response.Redirect("~/ErrorOperate.htm");
        }

        // Trimmed, without HTML tags, at most maxLength characters.
        public static string InputText(string text, int maxLength)
        {
            // Tags are removed before the length cut. Example: "<b>abc</b>" with maxLength 2 gives
            // "ab". A null text throws at Trim.
            text = Regex.Replace(text.Trim(), "<[^>]*>", "");
            return text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        // Saves an image under folderUrl with a new name; fileUrl is then its URL.
        public static bool UploadFile(ref FileUpload fileUpload, string folderUrl, ref string fileUrl, ref string errMsg)
        {
            // Only the file name's extension is checked, without regard to case, so a .GIF file
            // passes.
            string extension = Path.GetExtension(fileUpload.FileName).ToLowerInvariant();
            if (Array.IndexOf(ImageExtensions, extension) < 0)
            {
                errMsg = "只能上传 jpg、jpeg、gif、png、bmp 格式的图片";
                return false;
            }
            string folder = HttpContext.Current.Server.MapPath(folderUrl);
            Directory.CreateDirectory(folder);
            // The new name is a GUID in "N" form (32 hex digits) plus the extension, so uploads do
            // not overwrite each other and the client's file name is dropped.
            string name = Guid.NewGuid().ToString("N") + extension;
            fileUpload.SaveAs(Path.Combine(folder, name));
            // The name is appended directly, so folderUrl must end with a slash, as in
            // "~/Images/Item/".
            fileUrl = folderUrl + name;
            return true;
        }
    }

    public class UserProfile : ProfileBase
    {
        public int UserId
        {
            // Queries the database on every read and gives 0 when the user name has no row.
            get { return new TuanStu.SQLServerDAL.User().GetUserId(UserName); }
        }
    }
}
