/*
 * Acts as a SOAP client for the file service. Each method passes its arguments, in order, to
 * Invoke under the operation's name. GetFileList casts the first element of the result array to
 * its return type, while the other two methods return nothing.
 */
namespace Melvaria.File
{
    /// <summary>
    /// FileServer.asmx 的客户端代理（wsdl.exe 的写法）
    /// </summary>
    [System.Web.Services.WebServiceBinding(Name = "FileServerSoap", Namespace = "http://tempuri.org/")]
    public class FileServer : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/GetFileList")]
        public string[] GetFileList(string path)
        {
            object[] results = this.Invoke("GetFileList", new object[] { path });
            return ((string[])(results[0]));
        }
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/UploadBlockBytes")]
        public void UploadBlockBytes(string fileName, byte[] data, bool isFirst)
        {
            this.Invoke("UploadBlockBytes", new object[] { fileName, data, isFirst });
        }
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/DeleteFile")]
        public void DeleteFile(string fileName)
        {
            this.Invoke("DeleteFile", new object[] { fileName });
        }
    }
}
