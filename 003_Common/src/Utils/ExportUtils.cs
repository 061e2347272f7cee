/*
 * Copies a template file to a location the user picks in a save dialog.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Windows;

namespace Common.Utils
{
    public class ExportUtils
    {
        /// <summary>
        /// 让用户选择保存位置，把模板文件复制过去
        /// </summary>
        /// <param name="name">默认文件名</param>
        /// <param name="path">模板文件</param>
        public static void DownloadTemplate(string name, string path)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = name;
            // The filter takes the template's extension, so a template ending in .xlsx offers
            // 'Excel|*.xlsx'.
            dialog.Filter = "Excel|*" + Path.GetExtension(path);
            if (dialog.ShowDialog() != true)
            {
                return;
            }
            try
            {
                // Overwrites any existing file at the chosen path; a copy error is shown in a
                // message box instead of being thrown.
                File.Copy(path, dialog.FileName, true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
