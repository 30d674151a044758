/*
 * Base addresses; other code appends relative paths, so each needs its trailing slash.
 */
namespace Melvaria
{
    public class WebUrl
    {
        public const string Media="http://www.sample-host.example/";
        public const string WebServer = "http://www.sample-host.example/melvaria2/";
        public const string FileServer = "http://www.sample-host.example/file/";
    }
}
