/*
 * Wraps a Pelvotor application in a managed handle and turns tagged error text into .NET
 * exceptions. Each PelvotorApplication constructor goes through Init. Init allocates a native
 * 8-byte Bridge, stores it in m_bridge and calls one of two native start routines. A non-zero
 * status from that routine releases the Bridge and raises AutomationException. Visible and
 * StayOpen reject use after release with ObjectDisposedException and turn a non-zero status into
 * InvalidOperationException, while Dispose clears m_bridge through ReleaseBridge.
 * Marshaller.ThrowAnyException reads a message made of <tag>value</tag> pairs and throws the
 * matching exception type, and CODE_ANALYSIS keeps the conditional SuppressMessage attribute in
 * the build.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

[assembly:AssemblyVersion("23.0.0.0")]

namespace Autodesk.Pelvotor.Api.Automation
{
    /// <summary>
    /// Raised by Init when a native start routine returns non-zero, and caught by
    /// TryGetRunningInstance; each constructor only forwards to Exception, the protected one for
    /// serialization.
    /// </summary>
    [SerializableAttribute]
    public class AutomationException : Exception
    {
        protected AutomationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    
        public AutomationException(string message, Exception innerException) : 
                base(message, innerException)
        {
        }
    
        public AutomationException(string message) : 
                base(message)
        {
        }
    
        public AutomationException()
        {
        }
    }

    /// <summary>
    /// Thrown by Marshaller.ThrowAnyException when the type tag reads DocumentFileException; it
    /// derives from Exception directly, so catching AutomationException does not catch it.
    /// </summary>
    [SerializableAttribute]
    public class AutomationDocumentFileException : Exception
    {
        protected AutomationDocumentFileException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    
        public AutomationDocumentFileException(string message, Exception innerException) : 
                base(message, innerException)
        {
        }
    
        public AutomationDocumentFileException(string message) : 
                base(message)
        {
        }
    
        public AutomationDocumentFileException()
        {
        }
    }

    public class PelvotorApplication : IDisposable
    {
        /// <summary>
        /// Null before Init stores a value and after ReleaseBridge; Visible and StayOpen test it
        /// for null to detect a released object.
        /// </summary>
        private unsafe Bridge* m_bridge;
        
        private void ReleaseInstance()
        {
            ReleaseBridge();
        }
        
        /// <summary>
        /// Hands a non-null Bridge to Module1.xi and then to Module1.delete with size 8, but clears
        /// m_bridge and calls Module1.xj even when the pointer was already null, so every call
        /// reaches xj.
        /// </summary>
        private unsafe void ReleaseBridge()
        {
            Bridge* bridge = m_bridge;
            
            if(bridge != null)
            {
                Module1.xi(bridge);
                Module1.delete(bridge, 8);
            }
            
            m_bridge = null;
            Module1.xj();
            // Keeps this object reachable until the native calls above have returned, so it is not
            // collected while they still use its Bridge.
            GC.KeepAlive(this);
        }
        
        /// <summary>
        /// Reached only from GetRunningInstance with true; the public constructor passes false.
        /// </summary>
        private PelvotorApplication(
            [MarshalAs(UnmanagedType.U1)]
            bool runningInstance)
        {
            Init(runningInstance);
        }
        
        public PelvotorApplication() 
        {
            Init(false);
        }
        
        public unsafe bool Visible
        {
            // Write-only; any non-zero return from Module1.xd is reported with its code, e.g. 5
            // gives "Error calling method: 5".
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                int result;
                Bridge* bridge = m_bridge;
                if (bridge == null)
                {
                    throw new ObjectDisposedException("PelvotorApplication");
                }
                
                result = Module1.xd(bridge, value);
                
                if(result != 0)
                {
                    throw new InvalidOperationException("Error calling method: " + result);
                }
                
                GC.KeepAlive(this);
            }
        }
        
        /// <summary>
        /// Follows the same check, call and status pattern as the Visible setter, using Module1.xa.
        /// </summary>
        public unsafe void StayOpen()
        {
            int result;
            Bridge* bridge = m_bridge;
            if (bridge == null)
            {
                throw new ObjectDisposedException("PelvotorApplication");
            }
            
            result = Module1.xa(bridge);
            
            if(result != 0)
            {
                throw new InvalidOperationException("Error calling method: " + result);
            }
            
            GC.KeepAlive(this);
        }
        
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public static PelvotorApplication GetRunningInstance()
        {
            return new PelvotorApplication(true);
        }
        
        /// <summary>
        /// Only AutomationException, which Init raises on a non-zero status, becomes null here;
        /// ObjectDisposedException or any other exception still propagates.
        /// </summary>
        public static PelvotorApplication TryGetRunningInstance()
        {
            try
            {
                return GetRunningInstance();
            }
            catch(AutomationException)
            {
                return null;
            }
        }
        
        private unsafe void Init(
            [MarshalAs(UnmanagedType.U1)]
            bool runningInstance)
        {
            int result;
            string msg;
            
            m_bridge = null;
            Module1.xh();
            // texception is set only after Module1.xg returns normally, so the finally block
            // passes the block to Module1.delete only when xg threw, and the allocation is not
            // lost.
            Bridge* p = (Bridge*)Module1.@new(8);
            Bridge* b;
            bool texception = false;
            try
            {
                if(p != null)
                {
                    b = Module1.xg(p);
                    texception = true;
                }
                else
                {
                    b = null;
                    texception = true;
                }
            }
            finally
            {
                if(!texception)
                {
                    Module1.delete(p, 8);
                }
            }
            
            m_bridge = b;
            // runningInstance picks both the native routine and the message prefix used if it
            // fails.
            if (runningInstance)
            {
                msg = "Cannot get running instance of Application";
                result = Module1.xf(b);
            }
            else
            {
                msg = "Failed to startup Pelvotor";
                result = Module1.xe(b);
            }
            
            // On failure the Bridge goes to Module1.ra with 1 instead of through ReleaseBridge,
            // then m_bridge is cleared and Module1.xj runs, so the object is already released when
            // the exception leaves the constructor.
            if(result != 0)
            {
                Bridge* bridge = m_bridge;
                if(bridge != null)
                {
                    Module1.ra(bridge, 1);
                }
                m_bridge = null;
                Module1.xj();
                // For example "Failed to startup Pelvotor: 3".
                msg = msg + ": " + result;
                
                throw new AutomationException(msg);
            }
            
            GC.KeepAlive(this);
        }
        
        /// <summary>
        /// The disposing flag is not consulted; both paths release the Bridge.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected virtual void Dispose(
            [MarshalAs(UnmanagedType.U1)]
            bool disposing)
        {
            ReleaseBridge();
        }
        
        /// <summary>
        /// Calling Dispose a second time only reaches Module1.xj again, since ReleaseBridge skips
        /// the native release for a null pointer.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Static helpers only; the private constructor keeps instances from being created.
    /// </summary>
    internal class Marshaller
    {
        private Marshaller() 
        {
        }
        
        /// <summary>
        /// Returns without throwing when the type tag is missing or empty, and msg must not be null
        /// because FindElement calls IndexOf on it. For example
        /// "&lt;nwAPI.ExceptionType&gt;NotSupportedException&lt;/nwAPI.ExceptionType&gt;&lt;nwAPI.ExceptionBaseMessage&gt;x&lt;/nwAPI.ExceptionBaseMessage&gt;"
        /// throws NotSupportedException("x").
        /// </summary>
        public static void ThrowAnyException(string msg)
        {
            String baseMsg;
            String type = FindElement(EXCEPTION_TYPE, msg);
            string fullMsg = FindElement(EXCEPTION_MESSAGE, msg);
            baseMsg = FindElement(EXCEPTION_BASE_MESSAGE, msg);
            String toString = FindElement(EXCEPTION_STRING, msg);
            string iterator = FindElement(EXCEPTION_PARAM_NAME, msg);
            String stringBase;
            String stringFull;
            if ( !String.IsNullOrEmpty( type ) )
            {
                // With the verbose marker present, both messages gain the exception-string tag,
                // e.g. base "x" and string "s" give "x [ ToString: s]".
                if ( msg.Contains( VERBOSE_TAG ) )
                {
                    stringFull = "{0} [ ToString: {1}]";
                    fullMsg = String.Format( CultureInfo.InvariantCulture,
                      stringFull, fullMsg, toString );
                    stringBase = "{0} [ ToString: {1}]";
                    baseMsg = String.Format( CultureInfo.InvariantCulture,
                      stringBase, baseMsg, toString );
                }
                // Types are matched against the simple Name without namespace, and the
                // parameter-name tag becomes ParamName; any other non-empty type falls through to
                // InvalidOperationException carrying the full message rather than the base one.
                if ( typeof( ArgumentException ).Name == type )
                    throw new ArgumentException( baseMsg, iterator );
                if ( typeof( InvalidOperationException ).Name == type )
                    throw new InvalidOperationException( baseMsg );
                if ( typeof( NotSupportedException ).Name == type )
                    throw new NotSupportedException( baseMsg );
                if ( "DocumentFileException" == type )
                    throw new AutomationDocumentFileException( baseMsg );

                throw new InvalidOperationException( fullMsg );
            }
        }
        
        /// <summary>
        /// Takes the first opening and first closing tag. For tag "T" and msg
        /// "a&lt;T&gt;hi&lt;/T&gt;", the opening "&lt;T&gt;" (length 3) is at 1 and the closing tag
        /// at 6, so length is 6-1-3=2 and the substring from 4 is "hi".
        /// </summary>
        private static String FindElement(String tag, String msg)
        {
            int startIndex;
            string strX;
            int indexOf;
            int length;
            string strY;
            string strXs = ">";
            strX = "<" + tag + strXs;
            strY = ">";
            strY = "</" + tag + strY;
            startIndex = msg.IndexOf( strX, StringComparison.Ordinal );
            indexOf = msg.IndexOf( strY, StringComparison.Ordinal );

            // Gives an empty string when either tag is absent; if the closing tag comes before the
            // opening one, length is negative and Substring throws ArgumentOutOfRangeException.
            if ( startIndex > -1 && indexOf > -1 )
            {
                length = indexOf - startIndex - strX.Length;
                indexOf = strX.Length + startIndex;
                return msg.Substring( indexOf, length );
            }
            return "";
        }
        
        private static String EXCEPTION_TYPE = "nwAPI.ExceptionType";
        private static String EXCEPTION_MESSAGE = "nwAPI.ExceptionMessage";
        private static String EXCEPTION_BASE_MESSAGE = "nwAPI.ExceptionBaseMessage";
        private static String EXCEPTION_PARAM_NAME = "nwAPI.ExceptionParamName";
        private static String EXCEPTION_STRING = "nwAPI.ExceptionString";
        /// <summary>
        /// Unlike the other constants, the verbose marker is matched whole as a self-closing
        /// element, not as a tag name.
        /// </summary>
        private static String VERBOSE_TAG = "<nwAPI.Verbose/>";
    }
}

namespace std
{
    /// <summary>
    /// Occupies 16 bytes; Destroy, its only member, hands its address to
    /// Module1.__ExceptionPtrDestroy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct exception_ptr
    {
        private long storage;

        [SpecialName]
        public static void Destroy(exception_ptr* ptr)
        {
            Module1.__ExceptionPtrDestroy(ptr);
        }
    }
}
