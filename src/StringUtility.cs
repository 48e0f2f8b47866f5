using System;
using System.Text;

/// <summary>
/// Converts between strings and the zero-terminated UTF-8 byte arrays of the protocol and the
/// config tables.
/// </summary>
public class StringUtility
{
    /// <summary>
    /// The text up to the first 0 byte (or the whole array); empty for null.
    /// </summary>
    public static string UTF8BytesToString(ref byte[] bytes)
    {
        if (bytes == null)
        {
            return string.Empty;
        }

        int len = Array.IndexOf(bytes, (byte)0);
        if (len < 0)
        {
            len = bytes.Length;
        }
        return Encoding.UTF8.GetString(bytes, 0, len);
    }

    /// <summary>
    /// The UTF-8 bytes of the string followed by a terminating 0.
    /// </summary>
    public static byte[] StringToUTF8Bytes(string str)
    {
        if (str == null)
        {
            str = string.Empty;
        }

        byte[] data = Encoding.UTF8.GetBytes(str);
        byte[] result = new byte[data.Length + 1];
        Array.Copy(data, result, data.Length);
        return result;
    }

    /// <summary>
    /// Writes the string into the fixed buffer, zero-terminated. Text that does not fit is cut at
    /// a character boundary; the rest of the buffer is cleared.
    /// </summary>
    public static void StringToUTF8Bytes(string str, ref byte[] buffer)
    {
        if (buffer == null || buffer.Length == 0)
        {
            return;
        }

        byte[] data = Encoding.UTF8.GetBytes(str == null ? string.Empty : str);
        int len = Math.Min(data.Length, buffer.Length - 1);
        // Do not end inside a multi-byte character.
        while (len > 0 && len < data.Length && (data[len] & 0xC0) == 0x80)
        {
            len--;
        }

        Array.Clear(buffer, 0, buffer.Length);
        Array.Copy(data, buffer, len);
    }
}
