using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BRASATEC.Data.IO
{
    /// <summary>
    /// This class parses an overly simple token based text file, breaking each line into tokens separated by spaces or tabs.
    /// Tokens are read in sequence and may be typed to throw an exception if the data is invalid.  This can be used to
    /// create a simple, forgiving data file loading system or serve as the base for a more complex data file parsing system.
    /// </summary>
    public class TokenFileReader : IDisposable
    {
        /// <summary>
        /// The file name of the opened file
        /// </summary>
        public string FileName {get;private set;}
        /// <summary>
        /// The last line read (will be 0 after the file is opened, before the first token is read).
        /// </summary>
        public int Line { get; private set; }
        /// <summary>
        /// The column or token on the current line
        /// </summary>
        public int Token { get; private set; }

        /// <summary>
        /// Holds the tokens of the current line still waiting to be read; GetNextLine relies on
        /// this being empty.
        /// </summary>
        Queue<string> que = new Queue<string>();
        StreamReader reader = null;

        /// <summary>
        /// This class can only be instantiated via the static 'Open' method
        /// </summary>
        private TokenFileReader() { }

        /// <summary>
        /// This static method is the factory method to create a TokenFileReader.
        /// </summary>
        /// <param name="strFile">The file to open</param>
        /// <returns>A token reader for the specified file</returns>
        public static TokenFileReader Open(string strFile)
        {
            // Checks the file first so a missing file gives a message naming it; the reader is
            // closed by Close or Dispose.
            if (!File.Exists(strFile))
                throw new FileNotFoundException(string.Format("The file '{0}' could not be located.", strFile));
            TokenFileReader tokrdr = new TokenFileReader();
            tokrdr.FileName = strFile;
            tokrdr.reader = new StreamReader(strFile);
            return tokrdr;
        }

        /// <summary>
        /// Retrieves the next token in the file as s string.  If necessary, this method will read the next
        /// line and then return the first string.  Null is returned when the end of the file is reached.
        /// </summary>
        /// <returns>The next token read from the file, empty lines are ignored, null is returned when the end of the file is reached</returns>
        public string GetNextToken()
        {
            if (this.que.Count == 0)
            {
                string strLine = reader.ReadLine();
                // Blank or whitespace-only lines are skipped but still advance Line, so Line
                // counts physical lines.
                while (strLine != null && strLine.Trim().Length == 0)
                {
                    Line++;
                    strLine = reader.ReadLine();
                }
                if (strLine == null)
                    return null;

                // Line and Token are 1-based once a token is read, matching positions in the error
                // messages.
                Line++;
                Token = 0;

                // Runs of spaces or tabs count as one separator, because empty entries are
                // removed.
                string[] astr = strLine.Split(new char[] { ' ', '\t' },StringSplitOptions.RemoveEmptyEntries);
                foreach (string str in astr)
                    this.que.Enqueue(str);
            }

            Token++;
            return this.que.Dequeue();
        }

        /// <summary>
        /// This method reads the next whole line from the file.
        /// This can only be invoked if <b>all</b> tokens on the current line have been read.
        /// </summary>
        /// <returns>The next line, or null when the end of the file is reached; an exception is thrown if an unread token exists</returns>
        public string GetNextLine()
        {
            if (this.que.Count == 0)
            {
                string strLine = reader.ReadLine();
                if (strLine != null)
                    Line++;
                return strLine;
            }
            else
                throw new Exception("The token queue is not empty.  You cannot read part of a line.");
        }

        /// <summary>
        /// Seek to the beginning of the file
        /// </summary>
        public void SeekToBegin()
        {
            reader.BaseStream.Seek(0, SeekOrigin.Begin);
            // The buffer has to be discarded after seeking, or the reader would keep returning
            // text read ahead from the old position.
            reader.DiscardBufferedData();
            this.Line = 0;
            this.Token = 0;
            this.que.Clear();
        }

        /// <summary>
        /// Close the file
        /// </summary>
        public void Close()
        {
            // Safe to call more than once; after closing, the reader is null and any further read
            // throws.
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }
        }

        /// <summary>
        /// Close the file
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// This static class provides convenient token readers for reading into various data types without any additional type conversions.
    /// </summary>
    public static class TokenFileReaderExtensions
    {
        /// <summary>
        /// Reads the next token as a positive integer
        /// </summary>
        /// <param name="reader">The token reader</param>
        /// <param name="strErrorField">A error field identifier (for use in errors)</param>
        /// <returns>A positive integer value, -1 is returned if the end of the file is reached</returns>
        public static int GetPositiveInteger(this TokenFileReader reader, string strErrorField)
        {
            string str = reader.GetNextToken();
            // End of file is signalled by -1 rather than by an exception, which is why the value
            // must be checked before use.
            if (str == null) return -1;
            if (!str.IsPositiveInteger())
                throw new Exception(string.Format("The {3} ({0}) on line {1}, position {2} is not valid.", str, reader.Line, reader.Token, strErrorField));
            // Convert uses the current culture; a token that passes the check but is outside the
            // Int32 range still throws.
            return Convert.ToInt32(str);
        }

        /// <summary>
        /// Reads the next token as an integer
        /// </summary>
        /// <param name="reader">The token reader</param>
        /// <param name="strErrorField">A error field identifier (for use in errors)</param>
        /// <returns>An integer value, <c>iEOFCode</c> is returned if the end of the file is reached</returns>
        public static int GetInteger(this TokenFileReader reader, string strErrorField, int iEOFCode)
        {
            string str = reader.GetNextToken();
            // The caller picks the end-of-file sentinel, because any integer, negative ones
            // included, is a valid result.
            if (str == null) return iEOFCode;
            if (!str.IsInteger())
                throw new Exception(string.Format("The {3} ({0}) on line {1}, position {2} is not valid.", str, reader.Line, reader.Token, strErrorField));
            return Convert.ToInt32(str);
        }

        /// <summary>
        /// Reads the next token as a number
        /// </summary>
        /// <param name="reader">The token reader</param>
        /// <param name="strErrorField">A error field identifier (for use in errors)</param>
        /// <returns>A double-precision value, or <b>double.NaN</b> if the end of the file is reached.</returns>
        public static double GetNumber(this TokenFileReader reader, string strErrorField)
        {
            string str = reader.GetNextToken();
            // End of file is signalled by NaN; test it with double.IsNaN, since NaN never equals
            // itself.
            if (str == null) return double.NaN;
            if (!str.IsNumber())
                throw new Exception(string.Format("The {3} ({0}) on line {1}, position {2} is not valid.", str, reader.Line, reader.Token, strErrorField));
            // Parsing uses the current culture, so the decimal separator follows the machine's
            // settings.
            return Convert.ToDouble(str);
        }
    }
}
