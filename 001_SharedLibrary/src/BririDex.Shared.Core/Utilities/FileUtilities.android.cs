/*
 * Writes a byte array, or a string encoded as UTF-8, to a named file that by default sits in the
 * app's external files directory. The string overload encodes and passes its bytes to the byte
 * overload, which passes the directory on to CreateFile, and CreateFile reports the outcome as a
 * bool.
 */
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Utilities
{
    public class FileUtilities
    {
        public static bool CreateExternalFile(string filename, string data)
        {
            // Encoding.UTF8.GetBytes emits no byte-order mark, so the file holds only the text's
            // bytes, for example two bytes for "é".
            return CreateExternalFile(filename, Encoding.UTF8.GetBytes(data));
        }

        public static bool CreateExternalFile(string filename, byte[] bytes)
        {
            // Passing null asks Android for the root of the app-specific external files directory
            // rather than a typed subfolder.
            return CreateFile(Android.App.Application.Context.GetExternalFilesDir(null), filename, bytes);
        }

        public static bool CreateFile(Java.IO.File path, string filename, byte[] bytes)
        {
            // https://xamarinhelp.com/xamarin-android-save-file/
            var file = new Java.IO.File(path, filename);
            BririDex.Shared.Core.Diagnostics.Logger.Trace("[FileUtilities:CreateFile] file.AbsolutePath=" + file.AbsolutePath);
            // The stream is opened before the try block, so an exception while opening it reaches
            // the caller instead of returning false.
            using (var stream = new Java.IO.FileOutputStream(file))
            {
                try
                {
                    stream.Write(bytes);
                }
                catch (Java.IO.IOException ex)
                {
                    Logger.Trace(string.Format("[FileUtilities:CreateFile] EXCEPTION E={0}", ex));
                    // Only an IOException from the write becomes false, and the finally block
                    // still flushes and closes the stream before this returns.
                    return false;
                }
                finally
                {
                    stream.Flush();
                    stream.Close();
                }
            }
            return true;
        }
    }
}
