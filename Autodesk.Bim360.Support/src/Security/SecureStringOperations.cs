using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Autodesk.Bim360.Support.Security
{
    /// <summary>
    ///     Encapsulates operations that can only occur with marshalling a Secure string into memory
    /// </summary>
    public static class SecureStringOperations
    {
        /// <summary>
        ///     Copies a secure string to a byte array, passes it to an operation and zeroes out the copy afterwards
        /// </summary>
        /// <remarks>
        ///     <seealso cref="https://msdn.microsoft.com/en-us/library/system.security.securestring(v=vs.110).aspx"/> for
        ///     why this dodgy process is disregarded as UNSAFE - although whether or not the 0_2 seconds the plaintext
        ///     exists in memory during runtime during normal operation is beyond the scope of this function to investigate.
        ///     All obvious intermediate copies of the data are ZEROED before function exit.
        /// </remarks>
        /// <param name="input">Secure string to copy into Unicode format</param>
        /// <param name="op">
        ///      Operation receiving the byte array with the input string in (non-null terminated) encoded in UTF16 format, which is the default WIN32 string encoding.
        /// </param>
        /// <returns>
        ///     Result of the operation or the default value if the Secure String could not be marshalled.
        /// </returns>
        public static TResult ProcessBytes<TResult>(SecureString input, Func<byte[],TResult> op)
        {
            // The unmanaged copy must always be freed with ZeroFreeGlobalAllocUnicode, which the
            // outer finally guarantees.
            IntPtr inStringPtr = Marshal.SecureStringToGlobalAllocUnicode(input);

            if (inStringPtr == IntPtr.Zero)
                return default(TResult);

            try
            {
                // The marshalling pinned input buffer is zeroed by the .NET GC
                // We can still try to keep the memory exposure down by allocating it in a scope
                // and forcing zero programmatically as well afterwards.
                byte[] result = new byte[input.Length * 2];
                try
                {
                    Marshal.Copy(inStringPtr, result, 0, result.Length);
                    // The array is zeroed as soon as op returns. op must copy anything it needs to
                    // keep and must not hold on to the array.
                    return op(result);
                }
                finally
                {
                    // Don't let the memory linger any longer than it needs to
                    for (int i = 0; i < result.Length; i++)
                    {
                        result[i] = (byte) 0;
                    }
                }
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(inStringPtr);
            }
        }

        /// <summary>
        ///     Marshal copies a byte array in UTF16 format into a secure string
        /// </summary>
        /// <remarks>
        ///     The byte array must be a UTF16 string ( with neither leading or trailing null characters to be safe )
        ///     <seealso cref="https://msdn.microsoft.com/en-us/library/system.security.securestring(v=vs.110).aspx"/> for
        ///     why this dodgy process is disregarded as UNSAFE - although whether or not the 0_2 seconds the plaintext
        ///     exists in memory during runtime during normal operation is beyond the scope of this function to investigate.
        /// </remarks>
        /// <param name="input">Byte array in UTF16 encoded format</param>
        /// <returns>Secure String</returns>
        public static SecureString FromUtf16Bytes(Byte[] input)
        {
            try
            {
                SecureString securePlainTextValue = new SecureString();
                // Each character is read from a pair of bytes in little-endian order. An
                // odd-length input makes the last ToUInt16 call throw, and the array is still
                // zeroed by the finally block.
                for (int charIndex = 0; charIndex < input.Length; charIndex += 2)
                {
                    securePlainTextValue.AppendChar(Convert.ToChar(BitConverter.ToUInt16(input, charIndex)));
                }

                securePlainTextValue.MakeReadOnly();
                return securePlainTextValue;
            }
            finally
            {
                // The caller's array is zeroed in place, so its contents are gone after this call.
                for (int i = 0; i < input.Length; i++)
                {
                    input[i] = 0;
                }
            }
        }

        /// <summary>
        ///     Reads a line from the Console in and returns a SecureString containing the characters.
        /// </summary>
        /// <remarks>
        ///     This function is the secure and synchronous equivalent of the <see cref="Console.ReadLine" /> function.
        /// </remarks>
        /// <returns>
        ///     A SecureString containing the characters read from the console.
        /// </returns>
        public static SecureString ConsoleReadLine()
        {
            SecureString secureStringPin = new SecureString();
            char[] newline = Environment.NewLine.ToCharArray();
            ConsoleKeyInfo cki;

            do
            {
                cki = Console.ReadKey(true);
                // Reading stops at the first character of Environment.NewLine or at either line
                // break character, and that terminating key is not added.
                if ((cki.KeyChar == newline[0]) || (cki.KeyChar == '\r') || (cki.KeyChar == '\n'))
                {
                    break;
                }
                secureStringPin.AppendChar(cki.KeyChar);
            } while (true);

            // On a multi-character newline such as CR LF, the rest of the sequence is consumed so
            // the next read does not see it.
            if (cki.KeyChar == newline[0])
            {
                for (int i = 1; i < newline.Length; i++)
                {
                    if (Console.KeyAvailable && Console.ReadKey(true).KeyChar != newline[i])
                        break;
                }
            }

            secureStringPin.MakeReadOnly();
            return secureStringPin;
        }
    }
}
