// Stand-in for Melvaria's MelvariaServer.asmx and FileServer.asmx, for the tests and the example:
// not the real services. Answers from data.xml and keeps files in files/, both in the working folder (stubs/).
using System.Data;
using System.ServiceModel;
using System.Xml.Serialization;
using SoapCore;

// Serves both SoapCore endpoints from singletons and adds a GET route for stored files.
// MelvariaServer filters data.xml by company with a DataView expression, and FileServer resolves
// names under the files folder.
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSoapCore();
builder.Services.AddSingleton<MelvariaServer>();
builder.Services.AddSingleton<FileServer>();
var app = builder.Build();
((IEndpointRouteBuilder)app).UseSoapEndpoint<MelvariaServer>("/melvaria2/MelvariaServer.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
((IEndpointRouteBuilder)app).UseSoapEndpoint<FileServer>("/file/FileServer.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.MapGet("/file/{**path}", (string path) => Results.File(Path.GetFullPath(Path.Combine(FileServer.Root, path))));
app.Run();

[ServiceContract(Namespace = "http://tempuri.org/")]
public class MelvariaServer
{
    [OperationContract]
    [return: XmlElement("ListCompanyGroupResult")]
    public DataSet ListCompanyGroup(string companyMelvaria) => Rows("Group", companyMelvaria, "");

    [OperationContract]
    [return: XmlElement("ListCompanyManResult")]
    public DataSet ListCompanyMan(string companyMelvaria, bool onlyreadpublic) =>
        Rows("Man", companyMelvaria, onlyreadpublic ? " AND Public = 'true'" : "");

    // The rows of one table of data.xml that belong to the company, read anew at each call.
    static DataSet Rows(string table, string company, string filter)
    {
        var data = new DataSet();
        data.ReadXml("data.xml");
        var result = new DataSet("Melvaria");
        result.Tables.Add(new DataView(data.Tables[table], "Company = '" + company.Replace("'", "''") + "'" + filter, "", DataViewRowState.CurrentRows).ToTable());
        return result;
    }
}

[ServiceContract(Namespace = "http://tempuri.org/")]
public class FileServer
{
    public const string Root = "files";

    [OperationContract]
    [return: XmlArray("GetFileListResult")]
    public string[] GetFileList(string path)
    {
        var folder = Path.Combine(Root, path);
        return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).ToArray() : [];
    }

    [OperationContract]
    public void UploadBlockBytes(string fileName, byte[] data, bool isFirst)
    {
        var path = Path.Combine(Root, fileName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        using var stream = new FileStream(path, isFirst ? FileMode.Create : FileMode.Append);
        stream.Write(data);
    }

    [OperationContract]
    public void DeleteFile(string fileName) => File.Delete(Path.Combine(Root, fileName));
}
