/*
 * Acts as a SOAP client for the company service. Each method passes its arguments, in order, to
 * Invoke under the operation's name and casts the first result to a DataSet.
 */
namespace Melvaria.Web
{
    /// <summary>
    /// MelvariaServer.asmx 的客户端代理（wsdl.exe 的写法）
    /// </summary>
    [System.Web.Services.WebServiceBinding(Name = "MelvariaServerSoap", Namespace = "http://tempuri.org/")]
    public class MelvariaServer : System.Web.Services.Protocols.SoapHttpClientProtocol
    {
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/ListCompanyGroup")]
        public System.Data.DataSet ListCompanyGroup(string companyMelvaria)
        {
            object[] results = this.Invoke("ListCompanyGroup", new object[] { companyMelvaria });
            return ((System.Data.DataSet)(results[0]));
        }
        [System.Web.Services.Protocols.SoapDocumentMethod("http://tempuri.org/ListCompanyMan")]
        public System.Data.DataSet ListCompanyMan(string companyMelvaria, bool onlyreadpublic)
        {
            object[] results = this.Invoke("ListCompanyMan", new object[] { companyMelvaria, onlyreadpublic });
            return ((System.Data.DataSet)(results[0]));
        }
    }
}
