/*
 * Tests a reader that splits a text file into whitespace-separated tokens, converts them on
 * request and tracks line and token positions. The file also tests string extension checks. xUnit
 * makes a new instance for each test, so the constructor gives each test its own random temp
 * folder and Dispose deletes it recursively.
 */
using System;
using System.IO;
using BRASATEC.Data;
using BRASATEC.Data.IO;
using Xunit;

namespace BRASATEC.Tests
{
    public class TokenFileReaderTests : IDisposable
    {
        readonly string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TokenFileReaderTests()
        {
            Directory.CreateDirectory(strFolder);
        }

        public void Dispose()
        {
            Directory.Delete(strFolder, true);
        }

        /// <summary>
        /// Each test calls this once, so reusing the name data.txt inside the per-test folder
        /// cannot clash.
        /// </summary>
        TokenFileReader Open(string strText)
        {
            string strFile = Path.Combine(strFolder, "data.txt");
            File.WriteAllText(strFile, strText);
            return TokenFileReader.Open(strFile);
        }

        [Fact]
        public void ReadsTypedTokensAcrossLinesThenEndOfFileValues()
        {
            // 2.5 is formatted through the current culture, not written as a literal, so the file
            // holds the running culture's decimal separator.
            using (TokenFileReader reader = Open("3  \t-7\n" + 2.5 + "\t\tword\n"))
            {
                Assert.Equal(3, reader.GetPositiveInteger("count"));
                Assert.Equal(-7, reader.GetInteger("offset", 99));
                Assert.Equal(2.5, reader.GetNumber("value"));
                Assert.Equal("word", reader.GetNextToken());
                Assert.Equal(2, reader.Line);
                Assert.Equal(2, reader.Token);
                // Past the end, each getter returns a marker instead of throwing: -1, the given
                // default 99, or NaN, and Line stays at the last line read.
                Assert.Equal(-1, reader.GetPositiveInteger("count"));
                Assert.Equal(99, reader.GetInteger("offset", 99));
                Assert.True(double.IsNaN(reader.GetNumber("value")));
                Assert.Equal(2, reader.Line);
            }
        }

        [Fact]
        public void InvalidTokenMessageNamesPhysicalLineAfterBlankLineAndGetNextLine()
        {
            // Blank and whitespace-only lines yield no tokens but still count toward line numbers.
            using (TokenFileReader reader = Open("1\n\n  \n2 x\nheader line\n3 4.5\n"))
            {
                Assert.Equal(1, reader.GetPositiveInteger("count"));
                Assert.Equal(2, reader.GetPositiveInteger("count"));
                Exception ex = Assert.Throws<Exception>(() => reader.GetNumber("value"));
                Assert.Equal("The value (x) on line 4, position 2 is not valid.", ex.Message);

                // The rejected "x" counts as consumed; otherwise GetNextLine would throw, as the
                // next test shows.
                Assert.Equal("header line", reader.GetNextLine());
                Assert.Equal(5, reader.Line);
                Assert.Equal(3, reader.GetInteger("offset", 0));
                // 4.5 is a valid number but not a positive integer, so the count check rejects it.
                ex = Assert.Throws<Exception>(() => reader.GetPositiveInteger("count"));
                Assert.Equal("The count (4.5) on line 6, position 2 is not valid.", ex.Message);
            }
        }

        [Fact]
        public void GetNextLineRefusesPendingTokensAndSeekToBeginStartsOver()
        {
            using (TokenFileReader reader = Open("a b\nc\n"))
            {
                Assert.Equal("a", reader.GetNextToken());
                Assert.Throws<Exception>(() => reader.GetNextLine());

                reader.SeekToBegin();
                Assert.Equal(0, reader.Line);
                Assert.Equal("a b", reader.GetNextLine());
                Assert.Equal("c", reader.GetNextToken());
                Assert.Equal(2, reader.Line);
            }
        }

        [Fact]
        public void MissingFileIsNamed()
        {
            string strFile = Path.Combine(strFolder, "missing.txt");
            FileNotFoundException ex = Assert.Throws<FileNotFoundException>(() => TokenFileReader.Open(strFile));
            Assert.Contains(strFile, ex.Message);
        }

        [Fact]
        public void StringChecksEdges()
        {
            // Leading zeros and values beyond int range pass, so the check is on digits only; a
            // sign or a decimal point fails.
            Assert.True("0123".IsPositiveInteger());
            Assert.True("99999999999".IsPositiveInteger());
            Assert.False("".IsPositiveInteger());
            Assert.False("+1".IsPositiveInteger());
            Assert.False("1.0".IsPositiveInteger());

            // One optional leading sign followed by at least one digit is accepted.
            Assert.True("-12".IsInteger());
            Assert.True("+12".IsInteger());
            Assert.False("-".IsInteger());
            Assert.False("1-2".IsInteger());
            Assert.False("--1".IsInteger());

            Assert.True((-1.5e3).ToString().IsNumber());
            Assert.False("1x".IsNumber());
            Assert.False("".IsNumber());
        }
    }
}
