using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LormeNix.Foundation.Utilities.Files
{
    /// <summary>
    ///     This class provides a simple CSV file reader. The general rules for CSV format
    ///     from the RFC4180 specification are followed:
    ///     http://www.ietf.org/rfc/rfc4180.txt
    /// </summary>
    public class CsvFileReader : IDisposable
    {
        #region Private Constants

        private const Char CommaMarker = ',';
        private const Char DoubleQuoteMarker = '"';

        private const String CommaMarkerName = "comma";
        private const String DoubleQuoteMarkerName = "double quote";

        #endregion

        #region Private Fields

        private StreamReader _reader;

        private String _currLine;
        private Int32 _currPos;

        #endregion

        #region Constructors

        public CsvFileReader(Stream stream)
        {
            _reader = new StreamReader(stream);
        }

        public CsvFileReader(String path)
        {
            _reader = new StreamReader(path);
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Read a row from the CSV file, populating the specified list with the
        ///     columns from the current row.
        /// </summary>
        /// <param name="columns">
        ///     This list will be overwritten with the columns from the row read.
        /// </param>
        /// <returns>
        ///     Returns true if reading succeeded, or false if the end of the file
        ///     has been reached.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     Thrown when <paramref name="columns"/>
        ///     argument is null.
        /// </exception>
        /// <exception cref="FileFormatException">
        ///     Thrown on any syntax error in the contents of the file.
        /// </exception>
        public Boolean ReadRow(List<String> columns)
        {
            if (columns == null)
            {
                throw new ArgumentNullException("columns");
            }

            // Loop over all lines until one has non empty content. This skips blank lines in
            // the file.
            do
            {
                _currLine = _reader.ReadLine();
                _currPos = 0;
                if (_currLine == null)
                {
                    return false;
                }
            } while (_currLine.Length == 0);

            String column;
            Int32 count = 0;

            while (true)
            {
                if (_currPos < _currLine.Length
                    && _currLine[_currPos] == DoubleQuoteMarker)
                {
                    column = ReadQuotedColumn();
                }
                else
                {
                    column = ReadUnquotedColumn();
                }

                if (count < columns.Count)
                {
                    columns[count] = column;
                }
                else
                {
                    columns.Add(column);
                }
                count++;

                if (_currLine == null
                    || _currPos == _currLine.Length)
                {
                    break;
                }

                if (_currLine[_currPos] != CommaMarker)
                {
                    throw new FileFormatException(
                        String.Format(
                            "Invalid CSV file format: Character at position {0} of Line ::{1}:: is not a {2}.",
                            _currPos, _currLine, CommaMarkerName));
                }

                _currPos++;
            }

            if (count < columns.Count)
            {
                columns.RemoveRange(count, columns.Count - count);
            }

            return true;
        }

        /// <summary>
        ///     Release all resources used by this object.
        /// </summary>
        public void Dispose()
        {
            _reader.Dispose();
        }

        #endregion

        #region Private Methods

        /// <summary>
        ///     Read and return a quoted column from the CSV file, reading across
        ///     line boundaries until the column has been fully read. The current
        ///     position must be on the first double-quote character of the column.
        /// </summary>
        private String ReadQuotedColumn()
        {
            if (_currPos >= _currLine.Length
                || _currLine[_currPos] != DoubleQuoteMarker)
            {
                throw new FileFormatException(
                    String.Format(
                        "Invalid CSV file format: Character at position {0} of Line ::{1}:: is past the end of the line or is not a {2}.",
                        _currPos, _currLine, DoubleQuoteMarkerName));
            }

            _currPos++;
            StringBuilder builder = new StringBuilder();

            while (true)
            {
                // If the previous read read consumed the entire line, advance to the
                // next line, appending a newline character to the column data (since
                // note that a column can span multiple lines).
                while (_currPos == _currLine.Length)
                {
                    _currLine = _reader.ReadLine();
                    _currPos = 0;
                    if (_currLine == null)
                    {
                        return builder.ToString();
                    }
                    builder.Append(Environment.NewLine);
                }

                Char current = _currLine[_currPos];
                if (current == DoubleQuoteMarker
                    && ((_currPos + 1) >= _currLine.Length
                        || _currLine[_currPos + 1] != DoubleQuoteMarker))
                {
                    // Read to the start of the next column
                    break;
                }
                if (current == DoubleQuoteMarker)
                {
                    // Skip the repeated double-quote character and accumulate just a single
                    // double-quote character.
                    _currPos++;
                }

                builder.Append(_currLine[_currPos++]);
            }

            if (_currPos < _currLine.Length)
            {
                if (_currLine[_currPos] != DoubleQuoteMarker)
                {
                    throw new FileFormatException(
                        String.Format(
                            "Invalid CSV file format: Character at position {0} of Line ::{1}:: is not a {2}.",
                            _currPos, _currLine, DoubleQuoteMarkerName));
                }
                _currPos++;

                builder.Append(ReadUnquotedColumn());
            }

            return builder.ToString();
        }

        /// <summary>
        ///     Read and return an unquoted column from the CSV file. The current
        ///     position must be on the first character of the column. This method
        ///     will not read past the end of the current line.
        /// </summary>
        private String ReadUnquotedColumn()
        {
            Int32 pos = _currPos;

            _currPos = _currLine.IndexOf(CommaMarker, _currPos);
            if (_currPos == -1)
            {
                _currPos = _currLine.Length;
            }

            if (_currPos > pos)
            {
                return _currLine.Substring(pos, (_currPos - pos));
            }

            return String.Empty;
        }

        #endregion
    }
}
