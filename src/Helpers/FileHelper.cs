/*
 * File and JSON helpers that turn failures into quiet results. A failed copy is logged and returns
 * false, delete and read failures are swallowed, and unreadable JSON yields default(T).
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace AlnoRel.Helpers
{
    internal static class FileHelper
    {
        public static bool CopyFile(string source, string destination)
        {
            // File.Copy is called without the overwrite flag, so an existing destination file
            // makes the copy fail and return false.
            try { File.Copy(source, destination); }
            catch (Exception ex)
            {
                Logger.LogMessage("Failed to copy " + source + " to " + destination +" . Ex:"+ex.Message, LogType.LogFile);
                return false;
            }
            return true; }

        public static void DeleteFile(string folder, string file)
        {
            // A backslash is inserted between the folder and the file, whereas ReadFile joins its
            // parts with no separator.
            DeleteFile(folder + "\\" + file);
        }

        public static void DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path)) { File.Delete(path); }
            }
            catch { }
        }

        public static void DeleteFolder(string path)
        {
            try
            {
                // DirectoryInfo.Delete without the recursive flag only removes an empty folder, so
                // the contents are cleared first. Failures go to the console, not to the log file.
                ClearFolder(path);//delete files

                //delete folder
                DirectoryInfo folder = new DirectoryInfo(path);
                folder.Delete();
            }
            catch (Exception ex) { Console.WriteLine(ex.ToString()); }
        }
        /// <summary>
        /// Works depth first: each subfolder is emptied before it is deleted.
        /// </summary>
        private static void ClearFolder(string FolderName)
        {
            DirectoryInfo dir = new DirectoryInfo(FolderName);

            foreach (FileInfo fi in dir.GetFiles())
            {
                fi.Delete();
            }
            foreach (DirectoryInfo di in dir.GetDirectories())
            {
                ClearFolder(di.FullName);
                di.Delete();
            }
        }

        public static string ReadFile(string folder, string file)
        {
            string content = string.Empty;
            try
            {
                // Folder and file are concatenated directly, so the folder must end with a
                // separator.
                content = File.ReadAllText(folder + file);
            }
            catch { }

            return content;
        }

        /// <summary>
        /// Malformed JSON returns default(T), which is null for reference types, so callers cannot
        /// tell it apart from a JSON null.
        /// </summary>
        public static T DeserializeJsonResult<T>(string json)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch { }
            return default(T);
        }
    }
}
