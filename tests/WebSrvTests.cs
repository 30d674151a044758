using System.Data;
using System.Linq;
using Xunit;

namespace Melvaria
{
    // Runs against the stand-in services (stubs/), reached through http_proxy.
    public class WebSrvTests
    {
        /// <summary>
        /// Names keeps row order, so each expected array also fixes the order the service returns.
        /// </summary>
        static string[] Names(DataSet ds)
        {
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToArray();
        }

        [Fact]
        public void ListCompanyGroupGivesTheCompanysGroups()
        {
            Assert.Equal(new[] { "Sales", "Works" }, Names(WebSrv.ListCompanyGroup("Acme")));
        }

        [Fact]
        public void ListCompanyManGivesAllOrOnlyPublicPeople()
        {
            Assert.Equal(new[] { "Li Lei", "Han Meimei" }, Names(WebSrv.ListCompanyMan("Acme", false)));
            Assert.Equal(new[] { "Li Lei" }, Names(WebSrv.ListCompanyMan("Acme", true)));
        }

        [Fact]
        public void RemoveCacheMakesTheNextCallAskAgain()
        {
            DataSet first = WebSrv.ListCompanyGroup("Borealis");
            Assert.Same(first, WebSrv.ListCompanyGroup("Borealis"));
            // Once the entry is removed, the next lookup must build a new DataSet that still holds
            // the same single group.
            WebSrv.RemoveCache("A_Borealis");
            DataSet again = WebSrv.ListCompanyGroup("Borealis");
            Assert.NotSame(first, again);
            Assert.Equal(new[] { "Board" }, Names(again));
        }

        [Fact]
        public void AttachmentIsUploadedInBlocksListedServedAndDeleted()
        {
            WebSrv.file.UploadBlockBytes("Test7/a.txt", new byte[] { 65, 66 }, true);
            WebSrv.file.UploadBlockBytes("Test7/a.txt", new byte[] { 67 }, false);
            Assert.Equal(new[] { "a.txt" }, WebSrv.file.GetFileList("Test7/"));
            // The bytes 65, 66 and 67 read as ABC, so the download proves the second block was
            // appended after the first.
            Assert.Equal("ABC", new System.Net.WebClient().DownloadString(WebUrl.FileServer + "Test7/a.txt"));
            WebSrv.file.DeleteFile("Test7/a.txt");
            Assert.Empty(WebSrv.file.GetFileList("Test7/"));
        }
    }
}
