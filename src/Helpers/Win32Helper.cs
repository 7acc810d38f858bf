/*
 * Records every plug-and-play device Windows reports, with all of its properties, as one JSON-like
 * text block in the session log. LogDevicesAsync runs the WMI query on a thread-pool task and
 * catches any exception, so a failed query only produces a log line. LogDevices builds the text by
 * concatenation and logs it in a single LogMessage call.
 */
using AlnoRel.Helpers;
using System;
using System.Linq;
using System.Management;
using System.Text;
using System.Threading.Tasks;

namespace AlnoRel.Helpers
{
    class Win32Helper
    {
        public static void LogDevicesAsync()
        {
            Task.Run(() => {
                try
                {
                    LogDevices();
                }
                catch (Exception e)
                {
                    Logger.LogMessage("Failed to log devices info. Ex: " + e.ToString(), LogType.LogFile);
                }
            });
        }

        /*  prints out win32 PNP devices all this info can be used for device reconigination 
             check "https://docs.microsoft.com/en-us/windows/desktop/API/setupapi/nf-setupapi-setupdigetdevicepropertyw" for more info */

        private static void LogDevices()
        {
            ManagementObjectCollection queryCollection;
            // The searcher is disposed right after Get. The returned collection is enumerated
            // afterwards and disposed at the end of the method.
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PNPEntity"))
            {
                queryCollection = searcher.Get();
            }
            string log = "";
            log += "----------------------------------------------------------";
            log += "Win32 device info is: [";
            foreach (ManagementBaseObject obj in queryCollection)
            {
                log += "{";
                foreach (PropertyData property in obj.Properties)
                {
                    string propertyValue = "";
                    // A null property value is logged as an empty string. String arrays, such as
                    // lists of hardware IDs, are flattened by ConvertStringArrayToString, and
                    // other values use ToString.
                    if (property.Value != null)
                    {
                        if (property.Value.GetType() == typeof(string[]))
                            propertyValue = ConvertStringArrayToString((string[])property.Value);
                        else
                            propertyValue = property.Value.ToString();
                    }
                    log += "\"" + property.Name + "\": \"" + propertyValue + "\",";
                }
                // Removes the comma left after the last property. For example {"A": "x","B": "y",
                // becomes {"A": "x","B": "y" before the closing brace is added.
                log = log.TrimEnd(',');
                log += "},";
            }
            log = log.TrimEnd(',');
            // Applied to the finished text, so every backslash in device IDs and paths is doubled.
            // For example USB\VID becomes USB\\VID.
            log = log.Replace(@"\", @"\\");
            log += "] ---------";
            log += "Win32 device info end\n";
            log += "----------------------------------------------------------";
            Logger.LogMessage(log, LogType.LogFile);
            queryCollection.Dispose();
        }

        /// <summary>
        /// Appends a dot after every element, including the last: ["a","b"] gives "a.b." and an
        /// empty array gives "".
        /// </summary>
        private static string ConvertStringArrayToString(string[] array)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string value in array)
            {
                builder.Append(value);
                builder.Append('.');
            }
            return builder.ToString();
        }

    }
}
