/*
 * Loads a WPF BitmapImage from a path combined with the application base directory; Path.Combine
 * keeps an absolute fileName unchanged.
 */
namespace Melvaria
{
    public class BmpConvert
    {
        ///<summary>
        ///从文件读取图片，相对路径以程序目录为准
        ///</summary>
        public static System.Windows.Media.Imaging.BitmapImage FromFile(string fileName)
        {
            return new System.Windows.Media.Imaging.BitmapImage(new System.Uri(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, fileName)));
        }
    }
}
