/*
 * Shows a record's attachments as rows in a WrapPanel and uploads the local ones to the file
 * service in blocks. Each row is a StackPanel whose Uid holds a local path or a server URL, and
 * whose second child, a TextBlock, carries a state in its Uid: "0" for a server file, "1" for a
 * chosen local file not yet sent, and "2" for a file sent by Upload. Select adds "1" rows, the
 * public FillControl rebuilds the panel with "0" rows, and Upload sends the "1" rows and turns
 * them into "2" rows. The click handlers read the same Uid values to open, report or delete a
 * row's file.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Melvaria
{
    public class WebFile
    {
        /// <summary>
        /// 204800 bytes is 200 KiB, so a 500,000-byte file goes up as blocks of 204800, 204800 and
        /// 90400 bytes.
        /// </summary>
        const int EveryBlockLength=204800;//每次发送数据的大小
        /// <summary>
        /// Upload adds every pending local file's size to this shared total and divides the running
        /// byte count by it to get the percentage.
        /// </summary>
        public static int FileTotalLength = 0;
        ///<summary>
        ///填充附件图标
        ///</summary>
        ///<param name="cPanel">容器</param>
        ///<param name="fileKind">文件的类别</param>
        ///<param name="fileId">文件的编号</param>
        ///<param name="canDel">是否可以删除</param>
        public static void FillControl(WrapPanel cPanel, string fileKind, string fileId, bool canDel)
        {
            // The server folder is fileKind followed by fileId and a slash, so kind "doc" and id
            // "12" list "doc12/".
            string[] fileName = WebSrv.file.GetFileList(fileKind + fileId + "/");
            // Clearing first means calling it again replaces the rows instead of adding
            // duplicates.
            cPanel.Children.Clear();
            foreach (string s in fileName)
            {
                string fn = WebUrl.FileServer + fileKind + fileId + "/" + s;
                // The full URL becomes the row's Uid, and islocal false gives state "0", so
                // clicking the link opens the URL.
                FillControl(cPanel, fn, canDel, false);
            }
        }
        ///<summary>
        ///选择文件
        ///</summary>
        ///<param name="cPanel">容器</param>
        public static void Select(WrapPanel cPanel)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter="所有文件(*.*)|*.*";
            // Each chosen path is appended as a deletable local row with a red link; rows already
            // in the panel are kept.
            ofd.Multiselect = true;
            if (ofd.ShowDialog() == true)
            {
                foreach (string s in ofd.FileNames)
                {
                    FillControl(cPanel, s, true, true);
                }
            }
        }
        ///<summary>
        ///上传文件
        ///</summary>
        ///<param name="cPanel">容器</param>
        ///<param name="cProcess">进度显示文本框</param>
        ///<param name="fileKind">文件的类别</param>
        ///<param name="fileId">文件的编号</param>
        public static bool Upload(WrapPanel cPanel, Label cProcess, string fileKind, string fileId)
        {
            //求总的文件大小
            foreach (var v in cPanel.Children)
            {
                StackPanel sp = v as StackPanel;
                // Only rows whose second child is a TextBlock in state "1" are counted, which
                // skips server rows and files already uploaded.
                if (sp == null || sp.Children.Count < 2)
                    continue;
                TextBlock tb = sp.Children[1] as TextBlock;
                if (tb == null || tb.Uid != "1")
                    continue;
                if (System.IO.File.Exists(sp.Uid))//如果是本地文件
                {
                    FileTotalLength+= (int)new System.IO.FileInfo(sp.Uid).Length;
                }

            }
            // Counts bytes across all files, so the label shows one overall percentage rather than
            // one per file.
            int uploaded = 0;
            foreach (var v in cPanel.Children)
            {
                StackPanel sp = v as StackPanel;
                if (sp == null || sp.Children.Count < 2)
                    continue;
                TextBlock tb = sp.Children[1] as TextBlock;
                if (tb == null || tb.Uid != "1")
                    continue;
                if (!System.IO.File.Exists(sp.Uid))//如果不是本地文件
                    continue;
                int i = 0;
                string newFileName = System.IO.Path.GetFileName(sp.Uid);
                try
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(sp.Uid, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        while (i < fs.Length)
                        {
                            byte[] data;
                            // The last block is cut to the remaining length, so no trailing zero
                            // bytes are sent.
                            if (i + EveryBlockLength > fs.Length)
                                data = new byte[(int)fs.Length - i];
                            else
                                data = new byte[EveryBlockLength];
                            fs.Read(data, 0, data.Length);
                            // The third argument is true only for the first block of each file.
                            WebSrv.file.UploadBlockBytes(fileKind + fileId + "/" + newFileName, data,(i==0));
                            i += data.Length;
                            uploaded += data.Length;
                            // For example, 409600 bytes sent of 819200 gives "50%".
                            cProcess.Content = (uploaded * 100f / FileTotalLength).ToString("0") +"%";
                            // The loop runs on the UI thread, so pumping messages lets the label
                            // repaint between blocks.
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }
                    // State "2" and the server URL make later Upload passes skip this row and let
                    // the delete handler remove it from the server.
                    tb.Uid = "2";
                    sp.Uid = WebUrl.FileServer + fileKind + fileId + "/" + newFileName;
                    (tb.Inlines.FirstInline as Hyperlink).Foreground=Brushes.Black;
                    System.Windows.Forms.Application.DoEvents();
                }
                catch
                {
                    System.Windows.MessageBox.Show("文件“"+newFileName+"”上传失败！", "文件上传", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    // The first failure stops the pass: later files are not tried, and files
                    // already sent stay marked as uploaded.
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Child order matters: image at index 0 and TextBlock at index 1, which Upload and the
        /// delete handler read by position, then the optional delete button.
        /// </summary>
        static void FillControl(WrapPanel cPanel, string fileName, bool canDel, bool islocal)
        {//islocal是否为本地文件
            StackPanel sp = new StackPanel() { Orientation = Orientation.Horizontal, Margin = new System.Windows.Thickness(2), Uid = fileName };
            Image img = new Image() { Width = 20, Height = 20, Source = BmpConvert.FromFile("images/attachment.png") };
            Hyperlink link = new Hyperlink();
            link.Inlines.Add(System.IO.Path.GetFileName(fileName));
            link.Click += new System.Windows.RoutedEventHandler(link_Click);
            TextBlock tb = new TextBlock() { Padding = new System.Windows.Thickness(2), Uid = islocal ? "1" : "0" };
            tb.Inlines.Add(link);
            if (islocal)
                link.Foreground = Brushes.Red;
            sp.Children.Add(img);
            sp.Children.Add(tb);
            if (canDel)
            {
                Button btn = new Button() { BorderBrush = System.Windows.Media.Brushes.AliceBlue, Width = 18, Height = 16, Content = "×", ToolTip = "删除附件" };
                btn.Click += new System.Windows.RoutedEventHandler(btnDelFile_Click);
                sp.Children.Add(btn);
            }
            cPanel.Children.Add(sp);
        }
        static void link_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Walks up from the hyperlink to its TextBlock and row; any exception is swallowed
                // by the empty catch.
                TextBlock tb = (TextBlock)((Hyperlink)sender).Parent;
                StackPanel sp = (StackPanel)tb.Parent;
                string fileName = sp.Uid;
                // Only server rows open their URL through Process.Start; local and uploaded rows
                // show the stored Uid in a message box instead.
                if (tb.Uid == "0")
                    System.Diagnostics.Process.Start(fileName);
                else
                    System.Windows.MessageBox.Show("本地文件地址\"" + fileName + "\"！","下载附件",System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            catch { }
        }
        static void btnDelFile_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                System.Windows.MessageBoxResult result = System.Windows.MessageBox.Show("确认要删除该附件吗？", "确认删除", System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question);
                if (result == System.Windows.MessageBoxResult.OK)
                {
                    StackPanel sp = (StackPanel)((Button)sender).Parent;
                    TextBlock tb = (TextBlock)sp.Children[1];
                    string fileName = sp.Uid;
                    // Rows in state "0" or "2" are deleted on the server using the URL minus the
                    // FileServer prefix, such as "doc12/a.txt"; local rows are only removed from
                    // the panel.
                    if (tb.Uid != "1")
                        WebSrv.file.DeleteFile(fileName.Replace(WebUrl.FileServer, ""));
                    ((WrapPanel)sp.Parent).Children.Remove(sp);
                }
            }
            catch { }
        }
    }
}
