/*
 * Growable character buffer: appends write at Position and allocate twice the needed room when
 * space runs out, and ToString reads the first Position characters. Position can be set directly,
 * so callers can rewind or discard text, but it must stay within the array length for ToString to
 * work.
 */
using System;

namespace JalneTec
{
    // Represents a mutable string of characters.
    internal class StringBuffer
    {
        /// <summary>
        /// Shared zero-length array; any append replaces it before writing, so it is never written
        /// to.
        /// </summary>
        private static readonly char[] EmptyBuffer = new char[0];
        private char[] _buffer;
        private int _position;

        public int Position
        {
            get { return _position; }
            set { _position = value; }
        }

        public StringBuffer()
        {
            _buffer = EmptyBuffer;
        }

        public StringBuffer(int initialSize)
        {
            _buffer = new char[initialSize];
        }

        public void Append(char value)
        {
            // test if the buffer array is large enough to take the value
            if (_position == _buffer.Length)
            {
                EnsureSize(1);
            }

            // set value and increment position
            _buffer[_position++] = value;
        }

        public void Append(char[] buffer, int startIndex, int count)
        {
            // Also grows when the data would fill the array exactly, so after this append at least
            // one slot is free.
            if (_position + count >= _buffer.Length)
            {
                EnsureSize(count);
            }

            Array.Copy(buffer, startIndex, _buffer, _position, count);

            _position += count;
        }

        public void Clear()
        {
            _buffer = EmptyBuffer;
            _position = 0;
        }

        private void EnsureSize(int appendLength)
        {
            // Capacity becomes twice the needed length. From an empty buffer, appending 3 chars
            // gives 6; at position 6, appending 1 gives 14.
            char[] newBuffer = new char[(_position + appendLength)*2];

            Array.Copy(_buffer, newBuffer, _position);

            _buffer = newBuffer;
        }

        public override string ToString()
        {
            return ToString(0, _position);
        }

        public string ToString(int start, int length)
        {
            return new string(_buffer, start, length);
        }

        /// <summary>
        /// Returns the live array, which usually has unused slots past Position.
        /// </summary>
        public char[] GetInternalBuffer()
        {
            return _buffer;
        }
    }
}
