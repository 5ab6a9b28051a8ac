/*
 * Declares internal support types used alongside native code: exceptions for module-load failures,
 * a per-AppDomain uninitializer that runs registered handlers at shutdown, marker attributes, and
 * fixed-size opaque structs. ModuleUninitializer builds its single instance in its static
 * constructor, which subscribes it to AppDomain.DomainUnload and ProcessExit. AddHandler pushes
 * handlers onto the Stack the class inherits, and the shutdown callback runs them in reverse order
 * of registration under a shared lock. ModuleLoadExceptionHandlerException carries a second,
 * nested exception through both ToString and serialization. The structs expose no members, and
 * their StructLayout Size fixes how many bytes each occupies.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Threading;

namespace b
{
    /// <summary>
    /// Shares the simple name Exception with System.Exception, so in this namespace the base must
    /// be spelled System.Exception; with no parameterless constructor a message is always required.
    /// </summary>
    [SerializableAttribute]
    internal class Exception : System.Exception
    {
        protected Exception(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    
        public Exception(string message, System.Exception innerException) : 
                base(message, innerException)
        {
        }
    
        public Exception(string message) : 
                base(message)
        {
        }
    }

    /// <summary>
    /// Like b.Exception it has no parameterless constructor; Nested is a public constant carrying
    /// the text for a second failure that follows the primary one.
    /// </summary>
    [SerializableAttribute]
    internal class ModuleLoadException : System.Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public ModuleLoadException(string message, System.Exception innerException) : 
                base(message, innerException)
        {
        }

        public ModuleLoadException(string message) : 
                base(message)
        {
        }
    }

    [SerializableAttribute]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholder 0 is the runtime type, 1 the Message, 2 the inner exception text and 3 the
        /// nested exception text, each of the last two framed by start and end marker lines.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";

        /// <summary>
        /// Reads back what GetObjectData stores under "NestedException"; both sides must use the
        /// same key, or GetValue throws SerializationException.
        /// </summary>
        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The primary failure becomes InnerException and the later one NestedException.
        /// </summary>
        public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException) : 
                base(message, innerException)
        {
            NestedException = nestedException;
        }

        /// <summary>
        /// Can be replaced after construction; null is allowed and prints as empty text.
        /// </summary>
        public System.Exception NestedException { get; set; }

        /// <summary>
        /// Unlike Exception.ToString it prints no stack trace of this exception, only type, message
        /// and the full text of both inner and nested exceptions; a missing one leaves an empty
        /// line between its markers.
        /// </summary>
        public override string ToString()
        {
            string inner = InnerException != null ? InnerException.ToString() : string.Empty;
            string nested = NestedException != null ? NestedException.ToString() : string.Empty;

            string text = string.Format(formatString,
                GetType(),
                Message ?? string.Empty,
                inner ?? string.Empty,
                nested ?? string.Empty);
            GC.KeepAlive(this);
            return text;
        }

        /// <summary>
        /// Adds NestedException after the base data, so the protected constructor can restore both.
        /// </summary>
        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(System.Exception));
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Registered handlers live in the inherited Stack; the one instance is held in
    /// _ModuleUninitializer and the private constructor prevents others.
    /// </summary>
    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Guards the stack in both AddHandler and SingletonDomainUnload; shared by all code in
        /// this class.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter sets lockTaken only once the lock is held, and the finally block exits
            // only then, so a failure before acquisition never releases a lock this thread does
            // not own.
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                // Prepares the handler at registration so it can run inside the constrained region
                // at shutdown.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        /// <summary>
        /// Runs once before first use of the class; the lock is created before the instance,
        /// because the instance subscribes a callback that locks on it.
        /// </summary>
        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            // One delegate serves both events, so the handlers run each time either event is
            // raised; they stay on the stack after running.
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        /// <summary>
        /// foreach over a Stack yields the most recently pushed first, so handlers added as A then
        /// B run B then A. An exception from a handler skips the rest, and the finally block still
        /// releases the lock. Handlers must not call AddHandler: Monitor is reentrant, so the push
        /// succeeds and the enumerator then throws InvalidOperationException.
        /// </summary>
        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref lockTaken);
                foreach (EventHandler handler in this)
                {
                    handler(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }

    /// <summary>
    /// Carries no message of its own; only the parameterless and serialization constructors exist.
    /// </summary>
    [SerializableAttribute]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public OpenMPWithMultipleAppdomainsException()
        {
        }
    }
}

namespace vc.cppcli.attributes.c
{
    /// <summary>
    /// No field keeps nspace, so an instance built by reflection exposes nothing of it;
    /// AllowMultiple lets one assembly apply it several times.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

namespace vc.cppcli.attributes.e
{
    /// <summary>
    /// Same shape as the attribute in vc.cppcli.attributes.c; its own namespace makes it a distinct
    /// type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

namespace vc.cppcli.attributes.f
{
    /// <summary>
    /// Same shape again; each of these seven namespaces declares its own separate attribute type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

namespace vc.cppcli.attributes.g
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

namespace vc.cppcli.attributes.h
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

namespace vc.cppcli.attributes.i
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

namespace vc.cppcli.attributes.j
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(String nspace)
        {
        }
    }
}

/// <summary>
/// The declared Size, not the single Int64 field, sets the byte count; UnsafeValueType marks the
/// type for buffer-overrun checks when it is on the stack.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 47)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord47
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClassAttribute()]
[UnsafeValueType]
internal unsafe struct OpaqueRecord36A
{
    private Int64 storage;
}

/// <summary>
/// Same 20-byte size as OpaqueRecord20B but a separate type, so pointers to one do not convert to
/// the other without a cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord20A
{
    private Int32 storage;
}

/// <summary>
/// Matches OpaqueRecord28B in size while staying a distinct type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord28A
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord20B
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 43)]
[NativeCppClassAttribute()]
[UnsafeValueType]
internal unsafe struct OpaqueRecord43
{
    private Int64 storage;
}

/// <summary>
/// Twelve bytes, of which the field covers four.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord12
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord28B
{
    private Int32 storage;
}

/// <summary>
/// Opaque 8-byte native object behind PelvotorApplication. It is allocated and freed with exactly 8
/// bytes, so this size must match those calls.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct Bridge
{
    private Int64 storage;
}

/// <summary>
/// These three 4-byte handle types are kept distinct, so HDC__*, HINSTANCE__* and HWND__* cannot be
/// mixed without a cast.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClassAttribute()]
internal unsafe struct HDC__
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClassAttribute()]
internal unsafe struct HINSTANCE__
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClassAttribute()]
internal unsafe struct HWND__
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct ICLRRuntimeHost
{
    private Int64 storage;
}

/// <summary>
/// Size 8 with only an Int32 field; the layout attribute, not the field, supplies the 8 bytes, as
/// it does for the 16 of _lldiv_t.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct _ldiv_t
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct IUnknown
{
    private Int64 storage;
}

/// <summary>
/// Sixteen bytes, like __s_GUID, yet a separate type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct _GUID
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct ICorRuntimeHost
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueHandle8
{
    private Int64 storage;
}

/// <summary>
/// Sixteen bytes overall; each nested union uses Explicit layout with one Int32 at offset 0 in 4
/// bytes and declares a further 4-byte struct inside it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct _EVENT_DATA_DESCRIPTOR
{
    private Int64 storage;

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [NativeCppClassAttribute()]
    internal struct EventDataIntUnionOne
    {
        [FieldOffset(0)]
        private Int32 storage;

        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClassAttribute()]
        internal struct EventDataShortPadOne
        {
            private Int16 storage;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [NativeCppClassAttribute()]
    internal struct EventDataIntUnionTwo
    {
        [FieldOffset(0)]
        private Int32 storage;

        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClassAttribute()]
        internal struct EventDataShortPadTwo
        {
            private Int16 storage;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [NativeCppClassAttribute()]
    internal struct EventDataIntUnionThree
    {
        [FieldOffset(0)]
        private Int32 storage;

        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClassAttribute()]
        internal struct EventDataShortPadThree
        {
            private Int16 storage;
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 4)]
    [NativeCppClassAttribute()]
    internal struct EventDataIntUnionFour
    {
        [FieldOffset(0)]
        private Int32 storage;

        [StructLayout(LayoutKind.Sequential, Size = 4)]
        [NativeCppClassAttribute()]
        internal struct EventDataShortPadFour
        {
            private Int16 storage;
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct _EVENT_DESCRIPTOR
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
internal unsafe struct _CUSTOM_SYSTEM_EVENT_TRIGGER_CONFIG
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct _Mbstatet
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClassAttribute()]
internal unsafe struct _s__RTTIClassHierarchyDescriptor
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct _s__RTTIBaseClassDescriptor
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct _s__CatchableType
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClassAttribute()]
internal unsafe struct _s__RTTICompleteObjectLocator2
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClassAttribute()]
internal unsafe struct _s__ThrowInfo
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct __s_GUID
{
    private Int32 storage;
}

/// <summary>
/// At 56 bytes the largest of the Int32-field structs here; all but four bytes come from Size.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 56)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct tagTEXTMETRICA
{
    private Int32 storage;
}

/// <summary>
/// Same 48 bytes as stat, kept as a separate type.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct _stat64i32
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct stat
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct tagRECT
{
    private Int32 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClassAttribute()]
internal unsafe struct tagMSG
{
    private Int64 storage;
}

/// <summary>
/// Twenty-four bytes; each nested union is itself 24 bytes with a 24-byte payload that holds a
/// 16-byte block, all with fields at offset 0.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClassAttribute()]
internal unsafe struct tagPROPVARIANT
{
    private Int64 storage;

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [UnsafeValueType()]
    [NativeCppClassAttribute()]
    internal struct PropVariantValueUnion
    {
        [FieldOffset(0)]
        private Int64 storage;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClassAttribute()]
        internal struct PropVariantPayload
        {
            private Int64 storage;

            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClassAttribute()]
            internal struct PropVariantPayloadBlock
            {
                [FieldOffset(0)]
                private Int64 storage;
            }
        }
    }

    [StructLayout(LayoutKind.Explicit, Size = 24)]
    [UnsafeValueType()]
    [NativeCppClassAttribute()]
    internal struct PropVariantUnionTwo
    {
        [FieldOffset(0)]
        private Int64 storage;

        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClassAttribute()]
        internal struct PropVariantPayloadTwo
        {
            private Int64 storage;

            [StructLayout(LayoutKind.Explicit, Size = 16)]
            [NativeCppClassAttribute()]
            internal struct PropVariantPayloadBlockTwo
            {
                [FieldOffset(0)]
                private Int64 storage;
            }
        }
    }
}

[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClassAttribute()]
internal unsafe struct _SECURITY_ATTRIBUTES
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 40)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct OpaqueRecord40
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 45)]
[NativeCppClassAttribute()]
[UnsafeValueType()]
internal unsafe struct OpaqueRecord45
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
internal unsafe struct _EXCEPTION_POINTERS
{
    private Int64 storage;
}

/// <summary>
/// At 72 bytes the largest struct declared here.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 72)]
[NativeCppClassAttribute()]
internal unsafe struct _TP_CALLBACK_ENVIRON_V3
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
internal unsafe struct __crt_locale_pointers
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
internal unsafe struct __crt_locale_data_public
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClassAttribute()]
internal unsafe struct _iobuf
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClassAttribute()]
internal unsafe struct __std_exception_data
{
    private Int64 storage;
}

[StructLayout(LayoutKind.Sequential, Size = 16)]
[UnsafeValueType]
[NativeCppClassAttribute()]
internal unsafe struct _lldiv_t
{
    private Int64 storage;
}
