/*
 * Reads a layout file as UTF-8 in 1024-character chunks into a StringBuilder and cuts it into
 * tokens at each "}". Callers must call openFile first, then alternate nextRead with parseBuilder
 * until nextRead returns false.
 */
using System;
using System.IO;
using System.Text;
using Android.Content;
using lanvalia.dorvirio.@base;

namespace lanvalia.dorvirio.util
{
    public class GridTextParser : Disposable
    {
        private bool mDisposed = false;
        private char[] mBuffer = new char[1024];
        private StringBuilder mBuilder;
        private FileStream mFileStream;
        private string mPath;
        private StreamReader mInputStream;

        public GridTextParser(String mPath) : base()
        {
            this.mDisposed = false;

            this.mPath = mPath;
            mBuilder = new StringBuilder();
        }

        /// <summary>
        /// Only drops references; the file stream is closed by nextRead when the end of the file is
        /// reached.
        /// </summary>
        public virtual void  dispose()
        {
            if (mDisposed)
                return;

            mPath = null;
            mFileStream = null;
            mInputStream = null;
            mBuffer = null;
            mBuilder = null;

            mDisposed = true;
        }

        /// <summary>
        /// Appends up to one buffer of characters. At the end of the stream it closes the file
        /// stream and returns false, so it must not be called again afterwards.
        /// </summary>
        public virtual bool nextRead()
        {
            int count = mInputStream.Read(mBuffer, 0, mBuffer.Length);

            if (count <= 0)
            {
                mFileStream.Close();
				
                return false;
            }
			
            mBuilder.Append(mBuffer, 0, count);
	
            return true;
        }

        public virtual void openFile()
        {
            String s = mPath ?? "";
			
            // A null or missing path throws "file not found." before any stream is opened.
            if (!File.Exists(mPath))
            {
                throw new Exception("file not found.");
            }
			
            mFileStream = new FileStream(s, FileMode.Open, FileAccess.Read);
            mInputStream = new StreamReader(mFileStream, System.Text.Encoding.UTF8);
        }

        /// <summary>
        /// Returns the text before the first "}" with braces and commas removed, or null while no
        /// "}" is buffered.
        /// </summary>
        public virtual String parseBuilder()
        {
            int index = mBuilder.ToString().IndexOf("}");
		
            if (index == -1)
            {
                return null;
            }

            // Every "{" and "," in the token is removed, including any inside a value.
            String p = mBuilder.ToString().Substring(0, index).Trim().Replace("{", "").Replace(",", "");			
			
            // Drops the token, its "}" and one following character. Example: for
            // "{Report}\n{Items", index is 7, the token is "Report" and 9 characters are removed,
            // leaving "{Items"; any extra whitespace left behind is trimmed with the next token.
            mBuilder.Remove(0, Math.Min(index + 2, mBuilder.Length));

            return p;
        }
    }
}
