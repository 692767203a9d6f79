/*
 * Extracts a zip archive with DotNetZip into a folder under dstpath named after the archive
 * without its last extension, and returns that folder's path. Errors are not thrown: they go into
 * the static ErrorMessage and an empty string is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ionic.Zip;

namespace VeltaTo
{
    public class UnZip
    {
        public static Exception ErrorMessage { get; set; }
        /// <summary>
        /// 解壓縮到當前檔名路徑下
        /// </summary>
        public static string ExtractToHere(string dstpath, string srcfile,String password)
        {
            string destinationDirectory = string.Empty;
            try
            {
                #region 將檔名移除副檔名,作為目的地目錄
                FileInfo f = new FileInfo(srcfile);
                // For "logs.2020.zip" the last dot leaves "logs.2020"; a name without a dot is
                // used whole.
                int index = f.Name.LastIndexOf(".");
                var fileNameTrim = index >= 0 ? f.Name.Remove(index) : f.Name;
                var destinationPath = dstpath;
                // An empty dstpath makes Last() throw, which ends in the catch below.
                if (dstpath.Last() != '\\')
                {
                    destinationPath = destinationPath + "\\";
                }
                destinationPath = destinationPath + fileNameTrim;
                #endregion

                #region 解壓縮檔案
                
                using (ZipFile zip = ZipFile.Read(srcfile))
                {
                    if (!string.IsNullOrEmpty(password))
                    {
                        zip.Password = password;
                    }
                  
                    // Files already in the target folder are replaced without prompting.
                    zip.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;
                    zip.ExtractAll(destinationPath);//解壓縮到目的地目錄
                  
                }
                // Set only after extraction finishes, so any failure returns the empty string.
                destinationDirectory = destinationPath;
                #endregion

            }
            catch (Exception e)
            {
                ErrorMessage = e;
            }
           
            return destinationDirectory;
        }
    }
}
