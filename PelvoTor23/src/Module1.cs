/*
 * Bridges Revit data into the native LiNwc scene API and supports the native runtime's load and
 * unload cycle. Most methods read the native handle stored in the first 8 bytes of a wrapper
 * struct and pass it to one LiNwc call: building groups, attributes, properties, materials,
 * geometry streams, grids, lights, sheets and views. Other helpers size, allocate and copy raw
 * blocks for native containers, and convert Revit values such as section boxes, asset schema names
 * and element ids. The lifecycle part keeps shared static state: a GCHandle that holds the current
 * load-failure message, the Interlocked counter adx, a scope depth around one managed object, and
 * at-exit tables of 32 slots. Initialize increments adx before awi runs and calls Cleanup if a
 * later step throws; OnDomainUnload swaps unloadStarted so its body runs at most once.
 */
using std;
using ModuleLoading;
using g;
using h;
using System;
using System.Configuration.Assemblies;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.Exceptions;
using PelvoTor23;
using autodesk.platform.assets;
using autodesk.platform.core;
using autodesk.platform.core.@string;
using protein;
using System.Security;
using System.Threading;

internal partial class Module1
{
    /// <summary>
    /// Set to 1 with Interlocked.Exchange by OnDomainUnload, so only the first caller that sees 0
    /// runs the unload body. ResetUnloadStarted sets it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int unloadStarted;

    /// <summary>
    /// Only reset here, to default(Progress), by ResetStartupProgress.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress startupProgress;

    [FixedAddressValueType]
    internal static Progress shutdownProgress;

    /// <summary>
    /// OnDomainUnload does nothing while this is 0. ResetUnloadHandlerState clears it.
    /// </summary>
    [FixedAddressValueType]
    internal static int unloadHandlerState;

    /// <summary>
    /// Cleared by ResetIsInitialised.
    /// </summary>
    [FixedAddressValueType]
    internal static bool isInitialised;

    [FixedAddressValueType]
    internal static Progress loadProgress;

    [FixedAddressValueType]
    internal static Progress unloadProgress;

    /// <summary>
    /// End of the app-domain exit table. _initatexit_app_domain sets it equal to the begin pointer,
    /// so a new table starts with no entries.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw GCHandle value that GetManagedHandle turns back into a handle. Null means there is no
    /// handle, and SetManagedHandle clears it before awx runs.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* managedHandleSlot;

    /// <summary>
    /// Nesting count for EnterScope and ExitScope. It goes back to 0 whenever a new managed object
    /// is created, and awz runs when it drops back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int scopeDepth;

    /// <summary>
    /// Slot capacity of the app-domain exit table. 256 allocated bytes divided by 8 bytes per
    /// function pointer gives 32.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;

    /// <summary>
    /// Start of the app-domain exit table, stored after EncodePointer rather than as the raw
    /// address.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Has no body, so calling it releases nothing.
    /// </summary>
    internal unsafe static void DestroyAllocatorBase(bd* _Left)
    {
    }

    internal unsafe static void DestroyAllocatorBlock(be._Bxty* _This)
    {
    }

    /// <summary>
    /// Returns a block one byte larger than the capacity the caller passes. *_Capacity is raised by
    /// one for the allocation and lowered again before returning, so the caller's value is
    /// unchanged. Example: capacity 15 gives a 16-byte block and leaves 15 in place.
    /// </summary>
    internal unsafe static sbyte* AllocateCountedBlock(ba* _Al, ulong* _Capacity)
    {
        ulong* num = (ulong*)_Capacity;
        long num2 = *(long*)num;
        *(long*)num = num2 + 1;
        // AllocateBytes picks the allocator by size and returns null for 0 bytes.
        void* ptr = AllocateBytes((ulong)(*(long*)num));
        ulong* num3 = (ulong*)_Capacity;
        num2 = *(long*)num3;
        *(long*)num3 = num2 - 1;
        return (sbyte*)ptr;
    }

    /// <summary>
    /// Copies the 8-byte pointer value from _Uninit into _Obj. The same pattern appears in the
    /// other Assign*Pointer and Assign*Iterator helpers below.
    /// </summary>
    internal unsafe static void AssignBlockPointer(sbyte** _Obj, sbyte** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    /// <summary>
    /// Returns long.MaxValue no matter what _This points to.
    /// </summary>
    internal unsafe static ulong GetMaxPathSize(ax* _This)
    {
        return 9223372036854775807UL;
    }

    /// <summary>
    /// Splits requests by size. 0 bytes returns null without calling either allocator. 4096 bytes
    /// and above go to afr, and smaller sizes go to AllocateMemory. Example: 4095 uses
    /// AllocateMemory, 4096 uses afr.
    /// </summary>
    internal unsafe static void* AllocateBytes(ulong _Bytes)
    {
        if (_Bytes == 0UL)
        {
            return null;
        }
        if (_Bytes >= 4096UL)
        {
            return afr(_Bytes);
        }
        return AllocateMemory(_Bytes);
    }

    /// <summary>
    /// A self-assignment returns at once. Without that check agb would act on _Right, since it is
    /// the same object as _Left, before afx reads from it.
    /// </summary>
    internal unsafe static ay* AssignPathMove(ay* _Left, ay* _Right)
    {
        if (_Left == _Right)
        {
            return _Left;
        }
        agb(_Left);
        afx(_Left, _Right);
        return _Left;
    }

    /// <summary>
    /// Same self-assignment guard as AssignPathMove, with afj run on the target before afk copies
    /// from _Right.
    /// </summary>
    internal unsafe static ax* AssignPathCopy(ax* _Left, ax* _Right)
    {
        if (_Left == _Right)
        {
            return _Left;
        }
        afj(_Left);
        afk(_Left, _Right);
        return _Left;
    }

    /// <summary>
    /// Has no body, so calling it releases nothing.
    /// </summary>
    internal unsafe static void DestroyCharBlock(bc._Bxty* _This)
    {
    }

    internal unsafe static void DestroyCharAllocator(bb* _Other)
    {
    }

    /// <summary>
    /// One less than long.MaxValue, unlike GetMaxPathSize.
    /// </summary>
    internal unsafe static ulong GetMaxStringSize(ay* _This)
    {
        return 9223372036854775806UL;
    }

    /// <summary>
    /// Allocates capacity + 1 wide characters at 2 bytes each, then restores *_Capacity. If the
    /// raised count exceeds long.MaxValue, afa is called before the allocation. Example: capacity 7
    /// gives 8 chars, which is 16 bytes.
    /// </summary>
    internal unsafe static char* AllocateWideBlock(bg* _Al, ulong* _Capacity)
    {
        ulong* num = (ulong*)_Capacity;
        long num2 = *(long*)num;
        *(long*)num = num2 + 1;
        ulong num3 = (ulong)(*(long*)num);
        if (num3 > 9223372036854775807UL)
        {
            afa();
        }
        // The multiply by 2 turns a char count into a byte count, because char is 2 bytes.
        void* ptr = AllocateBytes(num3 * 2UL);
        ulong* num4 = (ulong*)_Capacity;
        num2 = *(long*)num4;
        *(long*)num4 = num2 - 1;
        return (char*)ptr;
    }

    internal unsafe static void AssignWideBlockPointer(char** _Obj, char** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    /// <summary>
    /// Each Destroy* wrapper below reads the native handle from the first 8 bytes of the struct and
    /// passes it to the matching LiNwc destroy call. The struct itself is not freed.
    /// </summary>
    internal unsafe static void DestroyPropertyAttribute(LcNwcPropertyAttribute* curAttrib)
    {
        LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)curAttrib);
    }

    /// <summary>
    /// Each geometry-stream wrapper passes the handle read from the stream struct and the arguments
    /// to the LiNwc call unchanged.
    /// </summary>
    internal unsafe static void AddLineStripVertex(LcNwcGeometryStream* geom, double x, double y, double z)
    {
        LiNwcGeometryStreamLineStripVertex(*(LcNwcGeomStream__Handle**)geom, x, y, z);
    }

    /// <summary>
    /// Returns the same stream pointer so log writes can be chained. The text goes to
    /// WriteNarrowToErrorLog and never through stream.
    /// </summary>
    internal unsafe static LcUErrorLogStream* WriteNarrowLog(LcUErrorLogStream* stream, sbyte* text)
    {
        WriteNarrowToErrorLog(text);
        return stream;
    }

    internal unsafe static LcUErrorLogStream* WriteWideLog(LcUErrorLogStream* stream, char* text)
    {
        WriteWideToErrorLog(text);
        return stream;
    }

    /// <summary>
    /// Widens the sbyte to int, so the value is passed to WriteIntToErrorLog as a number.
    /// </summary>
    internal unsafe static LcUErrorLogStream* WriteCharLog(LcUErrorLogStream* stream, sbyte value)
    {
        WriteIntToErrorLog((int)value);
        return stream;
    }

    internal unsafe static void AddLineVertex(LcNwcGeometryStream* geom, double x, double y, double z)
    {
        LiNwcGeometryStreamLineVertex(*(LcNwcGeomStream__Handle**)geom, x, y, z);
    }

    internal unsafe static void SetStreamColor(LcNwcGeometryStream* geom, double r, double g, double b, double a)
    {
        LiNwcGeometryStreamColor(*(LcNwcGeomStream__Handle**)geom, r, g, b, a);
    }

    internal unsafe static void EndGeometryStream(LcNwcGeometryStream* geom)
    {
        LiNwcGeometryStreamEnd(*(LcNwcGeomStream__Handle**)geom);
    }

    /// <summary>
    /// Passes back the int that LiNwcGeometryStreamIndexedVertex returns.
    /// </summary>
    internal unsafe static int AddIndexedVertex(LcNwcGeometryStream* geom, double x, double y, double z)
    {
        return LiNwcGeometryStreamIndexedVertex(*(LcNwcGeomStream__Handle**)geom, x, y, z);
    }

    /// <summary>
    /// vertex_properties is passed through as a flag word and is not checked here.
    /// </summary>
    internal unsafe static void BeginGeometryStream(LcNwcGeometryStream* geom, uint vertex_properties)
    {
        LiNwcGeometryStreamBegin(*(LcNwcGeomStream__Handle**)geom, vertex_properties);
    }

    /// <summary>
    /// Reads the same memory as a cs and hands it to DestroyNodeStorage.
    /// </summary>
    internal unsafe static void DestroyNodeBase(cq* _This)
    {
        DestroyNodeStorage((cs*)_This);
    }

    internal unsafe static void DestroyNodeStorage(cs* _This)
    {
        // Passes one address reinterpreted as two types, because ahj takes both views of the same
        // object.
        ahj((cw*)_This, (cy*)_This);
    }

    /// <summary>
    /// Overwrites the first 8 bytes of the storage with the value ahw returns.
    /// </summary>
    internal unsafe static void ResetNodeStorage(cs* _This)
    {
        *(long*)_This = ahw((cy*)_This);
    }

    internal unsafe static void AssignNodePointer(cv** _Obj, cv** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    internal unsafe static void DeallocateNode(cy* _Al, cv* _Ptr)
    {
        // The allocator argument is not used, and the size passed to afp is always 48 bytes.
        afp(_Ptr, 48UL);
    }

    internal unsafe static ulong GetMaxNodeCount(cs* _This)
    {
        return 384307168202282325UL;
    }

    internal unsafe static void AssignNodeIterator(cv** _Obj, cv** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    /// <summary>
    /// Attaches the property attribute only when both wrappers are non-null and valid and the
    /// attribute holds at least one property. An empty property set is skipped. The group's node
    /// handle and the attribute handle are each read from the first 8 bytes of their native
    /// structs.
    /// </summary>
    internal unsafe static void AttachAttributeToGroup(PropertyAttribute from, NwcGroupHandle to)
    {
        if (from != null && from.IsValid() && LiNwcPropertyAttributeSize(*(LcNwcPropertyAttribute__Handle**)from.Instance()) != 0 && to != null && to.IsValid())
        {
            LcNwcGroup* pInstanceValue = to.Instance();
            LcNwcAttribute* pAttribValue = (LcNwcAttribute*)from.Instance();
            LiNwcNodeAddAttribute(*(LcNwcNode__Handle**)pInstanceValue, *(LcNwcAttribute__Handle**)pAttribValue);
        }
    }

    /// <summary>
    /// Joins two labels with ": " and drops an empty side. ("Wall", "Basic") gives "Wall: Basic",
    /// and ("", "Basic") gives "Basic". If first is null or empty, second is returned as is, even
    /// when it is also null.
    /// </summary>
    internal static string JoinWithColon(string first, string second)
    {
        if (string.IsNullOrEmpty(first))
        {
            return second;
        }
        if (string.IsNullOrEmpty(second))
        {
            return first;
        }
        return first + ": " + second;
    }

    internal unsafe static void DestroyTransform(LcNwcTransform* curAttrib)
    {
        LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)curAttrib);
    }

    internal unsafe static void DestroyUrlAttribute(LcNwcURLAttribute* curAttrib)
    {
        LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)curAttrib);
    }

    internal unsafe static void DestroyAutodeskMaterial(LcNwcAutodeskMaterial* curAttrib)
    {
        LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)curAttrib);
    }

    internal unsafe static void DestroyMaterial(LcNwcMaterial* curAttrib)
    {
        LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)curAttrib);
    }

    internal unsafe static void DestroyGroup(LcNwcGroup* curNode)
    {
        LiNwcNodeDestroy(*(LcNwcNode__Handle**)curNode);
    }

    internal unsafe static void DestroyNat64Attribute(LcNwcNat64Attribute* curAttrib)
    {
        LiNwcAttributeDestroy(*(LcNwcAttribute__Handle**)curAttrib);
    }

    /// <summary>
    /// Same as AttachAttributeToGroup but without the empty-property check, because a transform has
    /// no property count. Each Attach*AttributeToGroup overload below follows this pattern.
    /// </summary>
    internal unsafe static void AttachSecondAttributeToGroup(NwcTransformHandle from, NwcGroupHandle to)
    {
        if (from != null && from.IsValid() && to != null && to.IsValid())
        {
            LcNwcGroup* pInstanceValue = to.Instance();
            LcNwcAttribute* pAttribValue = (LcNwcAttribute*)from.Instance();
            LiNwcNodeAddAttribute(*(LcNwcNode__Handle**)pInstanceValue, *(LcNwcAttribute__Handle**)pAttribValue);
        }
    }

    internal unsafe static void AttachThirdAttributeToGroup(NwcMaterialHandle from, NwcGroupHandle to)
    {
        if (from != null && from.IsValid() && to != null && to.IsValid())
        {
            LcNwcGroup* pInstanceValue = to.Instance();
            LcNwcAttribute* pAttribValue = (LcNwcAttribute*)from.Instance();
            LiNwcNodeAddAttribute(*(LcNwcNode__Handle**)pInstanceValue, *(LcNwcAttribute__Handle**)pAttribValue);
        }
    }

    internal unsafe static void AttachFourthAttributeToGroup(NwcAutodeskMaterialHandle from, NwcGroupHandle to)
    {
        if (from != null && from.IsValid() && to != null && to.IsValid())
        {
            LcNwcGroup* pInstanceValue = to.Instance();
            LcNwcAttribute* pAttribValue = (LcNwcAttribute*)from.Instance();
            LiNwcNodeAddAttribute(*(LcNwcNode__Handle**)pInstanceValue, *(LcNwcAttribute__Handle**)pAttribValue);
        }
    }

    internal unsafe static void AttachFifthAttributeToGroup(NwcUrlAttributeHandle from, NwcGroupHandle to)
    {
        if (from != null && from.IsValid() && to != null && to.IsValid())
        {
            LcNwcGroup* pInstanceValue = to.Instance();
            LcNwcAttribute* pAttribValue = (LcNwcAttribute*)from.Instance();
            LiNwcNodeAddAttribute(*(LcNwcNode__Handle**)pInstanceValue, *(LcNwcAttribute__Handle**)pAttribValue);
        }
    }

    /// <summary>
    /// Forwards the whole list object to aiw.
    /// </summary>
    internal unsafe static void DeallocateVector(NativePropertyList* _This)
    {
        aiw(_This);
    }

    /// <summary>
    /// Reads the owned pointer from the first 8 bytes and calls aiw only when it is non-zero, so an
    /// empty block frees nothing.
    /// </summary>
    internal unsafe static void DeallocateOwnedBlock(ee* _This)
    {
        ulong num = (ulong)(*(long*)_This);
        if (num != 0UL)
        {
            aiw(num);
        }
    }

    internal unsafe static ulong GetMaxVectorSize(NativePropertyList* _This)
    {
        return 2305843009213693951UL;
    }

    /// <summary>
    /// _Count is in wide characters, so it is doubled into bytes. memmove copies correctly even
    /// when the ranges overlap. Example: 5 chars move 10 bytes.
    /// </summary>
    internal unsafe static char* MoveWideChars(char* _First1, char* _First2, ulong _Count)
    {
        memmove(_First1, _First2, _Count * 2UL);
        return _First1;
    }

    /// <summary>
    /// Each Create* wrapper stores the new native handle in the first 8 bytes of the caller's
    /// struct and returns the same pointer so calls can be chained.
    /// </summary>
    internal unsafe static LcNwcPropertyAttribute* CreatePropertyAttribute(LcNwcPropertyAttribute* _This)
    {
        *(LcNwcPropertyAttribute__Handle**)_This = LiNwcPropertyAttributeCreate();
        return _This;
    }

    internal unsafe static LcNwcGroup* CreateGroup(LcNwcGroup* _This)
    {
        *(LcNwcGroup__Handle**)_This = LiNwcGroupCreate();
        return _This;
    }

    internal unsafe static void SetNodeName(LcNwcNode* _This, char* name)
    {
        LiNwcNodeSetName(*(LcNwcNode__Handle**)_This, name);
    }

    /// <summary>
    /// The user-visible name is a wide string and the internal name is a narrow one. Both are
    /// passed through without change.
    /// </summary>
    internal unsafe static void SetNodeClassName(LcNwcNode* _This, char* user_name, sbyte* internal_name)
    {
        LiNwcNodeSetClassName(*(LcNwcNode__Handle**)_This, user_name, internal_name);
    }

    internal unsafe static void SetMaterialDiffuseColor(LcNwcMaterial* _This, double r, double g, double b)
    {
        LiNwcMaterialSetDiffuseColor(*(LcNwcMaterial__Handle**)_This, r, g, b);
    }

    internal unsafe static void SetMaterialTransparency(LcNwcMaterial* _This, double t)
    {
        LiNwcMaterialSetTransparency(*(LcNwcMaterial__Handle**)_This, t);
    }

    /// <summary>
    /// Sets a name and an enum value together. type_name is the narrow identifier of the enum type.
    /// </summary>
    internal unsafe static void SetDataNameEnum(LcNwcData* _This, char* user_name, sbyte* type_name, int value)
    {
        LiNwcDataSetNameEnum(*(LcNwcData__Handle**)_This, user_name, type_name, value);
    }

    internal unsafe static void AddPropertyToAttribute(LcNwcPropertyAttribute* _This, char* user_name, sbyte* internal_name, LcNwcData__Handle* property)
    {
        LiNwcPropertyAttributeAddProperty(*(LcNwcPropertyAttribute__Handle**)_This, user_name, internal_name, property);
    }

    internal unsafe static void SetDataWideString(LcNwcData* _This, char* value)
    {
        LiNwcDataSetWideString(*(LcNwcData__Handle**)_This, value);
    }

    /// <summary>
    /// MarshalAs U1 passes the bool as a single byte to the native call.
    /// </summary>
    internal unsafe static void SetDataBoolean(LcNwcData* _This, [MarshalAs(UnmanagedType.U1)] bool value)
    {
        LiNwcDataSetBoolean(*(LcNwcData__Handle**)_This, value);
    }

    internal unsafe static void SetDataInt32(LcNwcData* _This, int value)
    {
        LiNwcDataSetInt32(*(LcNwcData__Handle**)_This, value);
    }

    internal unsafe static void SetDataFloat(LcNwcData* _This, double value)
    {
        LiNwcDataSetFloat(*(LcNwcData__Handle**)_This, value);
    }

    internal unsafe static void SetAttributeClassName(LcNwcAttribute* _This, char* user_name, sbyte* internal_name)
    {
        LiNwcAttributeSetClassName(*(LcNwcAttribute__Handle**)_This, user_name, internal_name);
    }

    internal unsafe static void DestroyGuid(LcNwcGuid* curGuid)
    {
        LiNwcGuidDestroy(*(LcNwcGuid__Handle**)curGuid);
    }

    /// <summary>
    /// matrix is passed as a raw double pointer. Its length and layout are whatever
    /// LiNwcTransformCreateAffine expects, and reverses is forwarded as one byte.
    /// </summary>
    internal unsafe static LcNwcTransform* CreateAffineTransform(LcNwcTransform* _This, double* matrix, [MarshalAs(UnmanagedType.U1)] bool reverses)
    {
        *(LcNwcTransform__Handle**)_This = LiNwcTransformCreateAffine(matrix, reverses);
        return _This;
    }

    internal unsafe static void AddAttributeToNode(LcNwcNode* _This, LcNwcAttribute__Handle* attrib)
    {
        LiNwcNodeAddAttribute(*(LcNwcNode__Handle**)_This, attrib);
    }

    /// <summary>
    /// Used in the same way as the size test in AttachAttributeToGroup, which skips attributes that
    /// report 0.
    /// </summary>
    internal unsafe static int GetPropertyCount(LcNwcPropertyAttribute* _This)
    {
        return LiNwcPropertyAttributeSize(*(LcNwcPropertyAttribute__Handle**)_This);
    }

    internal unsafe static void AddNodeToScene(LcNwcScene* _This, LcNwcNode__Handle* node)
    {
        LiNwcSceneAddNode(*(LcNwcScene__Handle**)_This, node);
    }

    internal unsafe static void AddGridLine(LcNwcGridSystem* _This, LcNwcGridLine__Handle* line)
    {
        LiNwcGridSystemAddGridLine(*(LcNwcGridSystem__Handle**)_This, line);
    }

    internal unsafe static void AddLinearSegment(LcNwcGridLine* _This, double* start, double* end)
    {
        LiNwcGridLineAddLinearSegment(*(LcNwcGridLine__Handle**)_This, start, end);
    }

    internal unsafe static void AddArcSegment(LcNwcGridLine* _This, double* centre, double* start, double* end)
    {
        LiNwcGridLineAddArcSegment(*(LcNwcGridLine__Handle**)_This, centre, start, end);
    }

    internal unsafe static void SetVerticalExtents(LcNwcGridLine* _This, double min_elevation, double max_elevation)
    {
        LiNwcGridLineSetVerticalExtents(*(LcNwcGridLine__Handle**)_This, min_elevation, max_elevation);
    }

    internal unsafe static void DestroyGridLine(LcNwcGridLine* _This)
    {
        LiNwcGridLineDestroy(*(LcNwcGridLine__Handle**)_This);
    }

    internal unsafe static LcNwcGridLine* CreateGridLine(LcNwcGridLine* _This, char* label)
    {
        *(LcNwcGridLine__Handle**)_This = LiNwcGridLineCreate(label);
        return _This;
    }

    internal unsafe static void AddGridLevel(LcNwcGridSystem* _This, LcNwcGridLevel__Handle* level)
    {
        LiNwcGridSystemAddGridLevel(*(LcNwcGridSystem__Handle**)_This, level);
    }

    internal unsafe static void DestroyGridLevel(LcNwcGridLevel* _This)
    {
        LiNwcGridLevelDestroy(*(LcNwcGridLevel__Handle**)_This);
    }

    internal unsafe static LcNwcGridLevel* CreateGridLevel(LcNwcGridLevel* _This, char* label, double elevation)
    {
        *(LcNwcGridLevel__Handle**)_This = LiNwcGridLevelCreate(label, elevation);
        return _This;
    }

    internal unsafe static void DestroyGridSystem(LcNwcGridSystem* _This)
    {
        LiNwcGridSystemDestroy(*(LcNwcGridSystem__Handle**)_This);
    }

    internal unsafe static void SetDataLinearFloat(LcNwcData* _This, double value)
    {
        LiNwcDataSetLinearFloat(*(LcNwcData__Handle**)_This, value);
    }

    internal unsafe static void SetAttributeName(LcNwcAttribute* _This, char* name)
    {
        LiNwcAttributeSetName(*(LcNwcAttribute__Handle**)_This, name);
    }

    internal unsafe static void DescribeXRef(LcNwcScene* _This, char* xref_name, char* resolved_name)
    {
        LiNwcSceneDescribeXRef(*(LcNwcScene__Handle**)_This, xref_name, resolved_name);
    }

    internal unsafe static void SetGroupCollection(LcNwcGroup* _This, [MarshalAs(UnmanagedType.U1)] bool b)
    {
        LiNwcGroupSetCollection(*(LcNwcGroup__Handle**)_This, b);
    }

    /// <summary>
    /// Returns stream unchanged so writes can be chained; the value goes to SetExitCode.
    /// </summary>
    internal unsafe static LcUErrorLogStream* WriteInt64Log(LcUErrorLogStream* stream, long value)
    {
        SetExitCode(value);
        return stream;
    }

    internal unsafe static void SetSceneWorldFrontVector(LcNwcScene* _This, double x, double y, double z)
    {
        LiNwcSceneSetWorldFrontVector(*(LcNwcScene__Handle**)_This, x, y, z);
    }

    internal unsafe static void ApplySceneTransform(LcNwcScene* _This, LcNwcTransform__Handle* transform)
    {
        LiNwcSceneApplyTransform(*(LcNwcScene__Handle**)_This, transform);
    }

    internal unsafe static void SetSceneCurrentView(LcNwcScene* _This, LcNwcView__Handle* view)
    {
        LiNwcSceneSetCurrentView(*(LcNwcScene__Handle**)_This, view);
    }

    internal unsafe static void SetViewRenderStyle(LcNwcView* _This, LtNwcRenderStyle__tag style)
    {
        LiNwcViewSetRenderStyle(*(LcNwcView__Handle**)_This, style);
    }

    internal unsafe static void SetViewWorldUpVector(LcNwcView* _This, double x, double y, double z)
    {
        LiNwcViewSetWorldUpVector(*(LcNwcView__Handle**)_This, x, y, z);
    }

    internal unsafe static void SetSceneLinearUnits(LcNwcScene* _This, LtNwcLinearUnits__tag units)
    {
        LiNwcSceneSetLinearUnits(*(LcNwcScene__Handle**)_This, units);
    }

    internal unsafe static void SetSceneWorldUpVector(LcNwcScene* _This, double x, double y, double z)
    {
        LiNwcSceneSetWorldUpVector(*(LcNwcScene__Handle**)_This, x, y, z);
    }

    /// <summary>
    /// sbyte is 1 byte, so _Count is already a byte count, unlike MoveWideChars.
    /// </summary>
    internal unsafe static sbyte* MoveNarrowChars(sbyte* _First1, sbyte* _First2, ulong _Count)
    {
        memmove(_First1, _First2, _Count);
        return _First1;
    }

    internal unsafe static void SetMaterialShininess(LcNwcMaterial* _This, double t)
    {
        LiNwcMaterialSetShininess(*(LcNwcMaterial__Handle**)_This, t);
    }

    internal unsafe static void SetMaterialAmbientColor(LcNwcMaterial* _This, double r, double g, double b)
    {
        LiNwcMaterialSetAmbientColor(*(LcNwcMaterial__Handle**)_This, r, g, b);
    }

    internal unsafe static void SetDataName(LcNwcData* _This, char* user_name, sbyte* internal_name)
    {
        LiNwcDataSetName(*(LcNwcData__Handle**)_This, user_name, internal_name);
    }

    internal unsafe static void SetDataVolumeFloat(LcNwcData* _This, double value)
    {
        LiNwcDataSetVolumeFloat(*(LcNwcData__Handle**)_This, value);
    }

    internal unsafe static void SetDataAreaFloat(LcNwcData* _This, double value)
    {
        LiNwcDataSetAreaFloat(*(LcNwcData__Handle**)_This, value);
    }

    /// <summary>
    /// Destroys the geometry through the node destroy call, using the first 8 bytes as a node
    /// handle.
    /// </summary>
    internal unsafe static void DestroyGeometry(LcNwcGeometry* geom)
    {
        LiNwcNodeDestroy(*(LcNwcNode__Handle**)geom);
    }

    /// <summary>
    /// A plain pointer reinterpretation with no offset, so the geometry struct must sit at the
    /// start of NwGeom.
    /// </summary>
    internal unsafe static LcNwcGeometry* GetGeometry(NwGeom* _This)
    {
        return (LcNwcGeometry*)_This;
    }

    /// <summary>
    /// Chooses the name passed to amh. It starts as asset.Name and is replaced by the asset's
    /// BaseSchema string property when the asset has properties and that property exists as a
    /// string. Example: an asset named "A" whose BaseSchema is "S" gives amh(asset, "S"). A
    /// NullReferenceException or Revit InternalException during the lookup leaves asset.Name in
    /// use.
    /// </summary>
    internal unsafe static LcOglProteinAsset* CreateProteinAsset(Autodesk.Revit.DB.Visual.Asset asset)
    {
        string name = asset.Name;
        // An asset with Size 0 skips the property lookup entirely.
        if (asset.Size != 0)
        {
            try
            {
                AssetPropertyString assetPropertyString = asset.FindByName("BaseSchema") as AssetPropertyString;
                bool flag = assetPropertyString != null;
                if (flag)
                {
                    name = assetPropertyString.Value;
                }
            }
            catch (NullReferenceException)
            {
            }
            catch (InternalException)
            {
            }
        }
        return amh(asset, name);
    }

    /// <summary>
    /// Lights always use this fixed schema name and never read BaseSchema.
    /// </summary>
    internal unsafe static LcOglProteinAsset* CreateLightAsset(Autodesk.Revit.DB.Visual.Asset asset)
    {
        return amh(asset, "GenericPhotometricLightSchema");
    }

    /// <summary>
    /// Point, spot and distant lights all release through the common-light destroy call.
    /// </summary>
    internal unsafe static void DestroyPointLight(LcNwcPointLight* _This)
    {
        LiNwcCommonLightDestroy(*(LcNwcCommonLight__Handle**)_This);
    }

    internal unsafe static void DestroySpotLight(LcNwcSpotLight* _This)
    {
        LiNwcCommonLightDestroy(*(LcNwcCommonLight__Handle**)_This);
    }

    internal unsafe static void DestroyDistantLight(LcNwcDistantLight* _This)
    {
        LiNwcCommonLightDestroy(*(LcNwcCommonLight__Handle**)_This);
    }

    internal static long GetElementIdValue(ElementId id)
    {
        return id.Value;
    }

    /// <summary>
    /// A null element gives InvalidElementId.Value instead of throwing.
    /// </summary>
    internal static long GetElementIdValue(Element ele)
    {
        if (ele != null)
        {
            return ele.Id.Value;
        }
        return ElementId.InvalidElementId.Value;
    }

    /// <summary>
    /// Turns the view's section box into six clipping planes. The box corners are given in the
    /// box's own frame, so each one is mapped through sectionBox.Transform into model space. Each
    /// plane is passed as its normal (x, y, z) and d = origin·normal, which describes n·p = d.
    /// </summary>
    internal unsafe static void AddSectionBoxPlanes(View3D view_3d, LcNwcView__Handle* nw_view)
    {
        XYZ xyz;
        XYZ min;
        BoundingBoxXYZ sectionBox = view_3d.GetSectionBox();
        min = sectionBox.Min;
        xyz = sectionBox.Max;
        // xyz2 is the min corner and xyz15 the max corner in model space. Each other corner takes
        // its X, Y and Z from either min or max.
        XYZ xyz2 = sectionBox.Transform.OfPoint(min);
        Transform transform = sectionBox.Transform;
        XYZ xyz3 = new XYZ(min.X, xyz.Y, min.Z);
        XYZ xyz4 = transform.OfPoint(xyz3);
        Transform transform2 = sectionBox.Transform;
        XYZ xyz5 = new XYZ(min.X, min.Y, xyz.Z);
        XYZ xyz6 = transform2.OfPoint(xyz5);
        Transform transform3 = sectionBox.Transform;
        XYZ xyz7 = new XYZ(min.X, xyz.Y, xyz.Z);
        XYZ xyz8 = transform3.OfPoint(xyz7);
        Transform transform4 = sectionBox.Transform;
        XYZ xyz9 = new XYZ(xyz.X, min.Y, min.Z);
        XYZ xyz10 = transform4.OfPoint(xyz9);
        Transform transform5 = sectionBox.Transform;
        XYZ xyz11 = new XYZ(xyz.X, xyz.Y, min.Z);
        XYZ xyz12 = transform5.OfPoint(xyz11);
        Transform transform6 = sectionBox.Transform;
        XYZ xyz13 = new XYZ(xyz.X, min.Y, xyz.Z);
        XYZ xyz14 = transform6.OfPoint(xyz13);
        XYZ xyz15 = sectionBox.Transform.OfPoint(xyz);
        // Planes come in pairs per axis: x-min and x-max, then y-min and y-max, then z-min and
        // z-max. The first of each pair goes through the min corner and the second through the max
        // corner.
        Plane plane = Plane.CreateByThreePoints(xyz2, xyz4, xyz6);
        XYZ normal = plane.Normal;
        // Example for a unit box at the origin with identity transform, taking the normal as
        // (p2−p1)×(p3−p1): this plane gets normal (1,0,0) and d 0, and the x-max plane gets
        // (−1,0,0) and d −1. Both normals point into the box.
        double num = plane.Origin.DotProduct(normal);
        double z = normal.Z;
        double y = normal.Y;
        double x = normal.X;
        LiNwcViewAddSectionPlane(nw_view, x, y, z, num);
        Plane plane2 = Plane.CreateByThreePoints(xyz15, xyz12, xyz14);
        XYZ normal2 = plane2.Normal;
        double num2 = plane2.Origin.DotProduct(normal2);
        double z2 = normal2.Z;
        double y2 = normal2.Y;
        double x2 = normal2.X;
        LiNwcViewAddSectionPlane(nw_view, x2, y2, z2, num2);
        Plane plane3 = Plane.CreateByThreePoints(xyz2, xyz6, xyz10);
        XYZ normal3 = plane3.Normal;
        double num3 = plane3.Origin.DotProduct(normal3);
        double z3 = normal3.Z;
        double y3 = normal3.Y;
        double x3 = normal3.X;
        LiNwcViewAddSectionPlane(nw_view, x3, y3, z3, num3);
        Plane plane4 = Plane.CreateByThreePoints(xyz15, xyz8, xyz12);
        XYZ normal4 = plane4.Normal;
        double num4 = plane4.Origin.DotProduct(normal4);
        double z4 = normal4.Z;
        double y4 = normal4.Y;
        double x4 = normal4.X;
        LiNwcViewAddSectionPlane(nw_view, x4, y4, z4, num4);
        Plane plane5 = Plane.CreateByThreePoints(xyz2, xyz10, xyz4);
        XYZ normal5 = plane5.Normal;
        double num5 = plane5.Origin.DotProduct(normal5);
        double z5 = normal5.Z;
        double y5 = normal5.Y;
        double x5 = normal5.X;
        LiNwcViewAddSectionPlane(nw_view, x5, y5, z5, num5);
        Plane plane6 = Plane.CreateByThreePoints(xyz15, xyz14, xyz8);
        XYZ normal6 = plane6.Normal;
        double num6 = plane6.Origin.DotProduct(normal6);
        double z6 = normal6.Z;
        double y6 = normal6.Y;
        double x6 = normal6.X;
        LiNwcViewAddSectionPlane(nw_view, x6, y6, z6, num6);
    }

    /// <summary>
    /// Passes one address as two types to ang. TidyViewListStorage does the same with ani.
    /// </summary>
    internal unsafe static void TidyListStorage(fq* _This)
    {
        ang((fy*)_This, (gb*)_This);
    }

    internal unsafe static void TidyViewListStorage(fo* _This)
    {
        ani((fw*)_This, (gc*)_This);
    }

    /// <summary>
    /// Stores only the node pointer. _Plist is accepted but not recorded.
    /// </summary>
    internal unsafe static fu* InitListIterator(fu* _This, fv* _Pnode, fw* _Plist)
    {
        *(fv**)_This = _Pnode;
        return _This;
    }

    /// <summary>
    /// Writes the value from aok into the first 8 bytes of the list. ResetViewListHead uses aol the
    /// same way.
    /// </summary>
    internal unsafe static void ResetListHead(fq* _This)
    {
        *(long*)_This = aok((gb*)_This);
    }

    internal unsafe static void ResetViewListHead(fo* _This)
    {
        *(long*)_This = aol((gc*)_This);
    }

    internal unsafe static void AssignListNodePointer(fv** _Obj, fv** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    internal unsafe static void AssignListEntryPointer(fx** _Obj, fx** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    internal unsafe static void AssignViewHandlePointer(LcNwcView__Handle** _Obj, LcNwcView__Handle** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    internal unsafe static ulong GetMaxListSize(fq* _This)
    {
        return 256204778801521550UL;
    }

    internal unsafe static ulong GetMaxViewListSize(fo* _This)
    {
        return 384307168202282325UL;
    }

    internal unsafe static ulong GetMaxViewCount(NativeViewList* _This)
    {
        return 2305843009213693951UL;
    }

    internal unsafe static void AssignListEntryIterator(fx** _Obj, fx** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    internal unsafe static void AssignListNodeIterator(fv** _Obj, fv** _Uninit)
    {
        *(long*)_Obj = *(long*)_Uninit;
    }

    /// <summary>
    /// Compares _Count wide characters with wmemcmp. The result is negative, zero or positive,
    /// depending on which range orders first.
    /// </summary>
    internal unsafe static int CompareWideChars(char* _First1, char* _First2, ulong _Count)
    {
        return wmemcmp(_First1, _First2, _Count);
    }

    internal unsafe static void AddUrl(LcNwcURLAttribute* _This, char* name, char* url)
    {
        LiNwcURLAttributeAddURL(*(LcNwcURLAttribute__Handle**)_This, name, url);
    }

    /// <summary>
    /// Placement delete with no body. Nothing is freed, because placement new allocated nothing.
    /// </summary>
    internal unsafe static void delete(void* block, void* place, __clr_placement_new_t tag)
    {
    }

    /// <summary>
    /// Copies the null-terminated message into a managed string before starting TimingReporter. It
    /// must be paired with StopTiming, which stops the reporter without taking a message.
    /// </summary>
    internal unsafe static TimingTracker* StartTiming(TimingTracker* _This, char* message)
    {
        TimingReporter.Start(new string(message));
        return _This;
    }

    internal unsafe static void StopTiming(TimingTracker* _This)
    {
        TimingReporter.Stop();
    }

    /// <summary>
    /// Handles only assembly names that begin with "RevitAssemblyResolver". It loads
    /// "&lt;name&gt;.dll" from the folder of the executing assembly and passes the requested public
    /// key bytes and hash algorithm to Assembly.LoadFrom. Example: "RevitAssemblyResolverX,
    /// Version=…" maps to &lt;folder&gt;\RevitAssemblyResolverX.dll. Any other name, and any
    /// exception while parsing or loading, returns null.
    /// </summary>
    internal static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
    {
        Assembly result;
        try
        {
            AssemblyName assemblyName = new AssemblyName(args.Name);
            string name = assemblyName.Name;
            string a = "RevitAssemblyResolver";
            bool flag = name.StartsWith(a);
            if (flag)
            {
                string location = Assembly.GetExecutingAssembly().Location;
                string text = ".dll";
                string text2 = assemblyName.Name + text;
                string path = global::System.IO.Path.Combine(global::System.IO.Path.GetDirectoryName(location), text2);
                AssemblyHashAlgorithm hashAlgorithm = assemblyName.HashAlgorithm;
                byte[] publicKey = assemblyName.GetPublicKey();
                result = Assembly.LoadFrom(path, publicKey, hashAlgorithm);
                return result;
            }
        }
        catch (Exception)
        {
        }
        result = null;
        return result;
    }

    /// <summary>
    /// Both arguments are ignored. Unloading the loader always routes to uninitialise_revit.
    /// </summary>
    internal unsafe static void OnLoaderUnload(LcNwcLoader__Handle* loader, void* userData)
    {
        uninitialise_revit();
    }

    internal unsafe static std.filesystem.path* InitPath(std.filesystem.path* path)
    {
        aga((ay*)path);
        return path;
    }

    /// <summary>
    /// Makes three calls in order, each result passed to aql with 0: aqm on the wrapper, aqn with
    /// the narrow file name that afi reads from sFileName, then aqb. Returns the same wrapper
    /// pointer.
    /// </summary>
    internal unsafe static AdskHiveSDK.CWrapper* InitHiveWrapper(AdskHiveSDK.CWrapper* _This, ax* sFileName)
    {
        aql(_This, 0L, aqm(_This, (sAdskHiveSDKDynamicWrapperTable*)_This));
        sbyte* fileName = afi((be*)sFileName);
        aql(_This, 0L, aqn(_This, (sAdskHiveSDKDynamicWrapperTable*)_This, fileName));
        aql(_This, 0L, aqb(_This));
        return _This;
    }

    internal unsafe static void DestroyNativeBuffer(NativeBuffer* _This)
    {
        asg((hc*)_This);
    }

    /// <summary>
    /// Does nothing unless xq is set. Even then, the null-conditional call skips
    /// UninitializeProduct when LcRevitLoad.Current is null.
    /// </summary>
    internal static void uninitialise_revit()
    {
        bool flag = Module1.xq;
        if (flag)
        {
            LcRevitLoad.Current?.UninitializeProduct();
        }
    }

    internal unsafe static void DestroyBufferStorage(hc* _This)
    {
        asg(_This);
    }

    internal unsafe static void ReleasePrimaryStorage(he* _This)
    {
        asi(_This);
    }

    internal unsafe static void ReleaseSecondaryStorage(hf* _This)
    {
        asj(_This);
    }

    internal unsafe static void LoadHiveWrapper(AdskHiveSDK.CWrapper* wrapper, ax* infilepath)
    {
        InitHiveWrapper(wrapper, infilepath);
    }

    /// <summary>
    /// Frees the 40-byte object only when _Dealloc is true. Otherwise the call leaves the memory
    /// alone.
    /// </summary>
    internal unsafe static void DisposeOwnedObject(hm* _This, [MarshalAs(UnmanagedType.U1)] bool _Dealloc)
    {
        if (_Dealloc)
        {
            delete(_This, 40UL);
        }
    }

    /// <summary>
    /// A zero handle is skipped, so releasing an empty holder is a no-op. ReleaseSecondaryHandle
    /// does the same with asj.
    /// </summary>
    internal unsafe static void ReleasePrimaryHandle(hn* _This)
    {
        ulong num = (ulong)(*(long*)_This);
        if (num != 0UL)
        {
            asi(num);
        }
    }

    internal unsafe static void ReleaseSecondaryHandle(ho* _This)
    {
        ulong num = (ulong)(*(long*)_This);
        if (num != 0UL)
        {
            asj(num);
        }
    }

    /// <summary>
    /// If the wrapper is non-null and its first 8 bytes hold a library handle, that library is
    /// freed with FreeLibrary and aqm is run on the table. Bit 0 of flags decides whether the
    /// 152-byte wrapper is deleted as well. Example: flags 1 releases the library and deletes;
    /// flags 0 only releases.
    /// </summary>
    internal unsafe static void* DestroyHiveWrapper(AdskHiveSDK.CWrapper* _This, uint flags)
    {
        bool flag = _This != null;
        if (flag)
        {
            ulong num = (ulong)(*(long*)_This);
            bool flag2 = num != 0UL;
            if (flag2)
            {
                FreeLibrary((HINSTANCE__*)num);
                aqm(_This, (sAdskHiveSDKDynamicWrapperTable*)_This);
            }
        }
        bool flag3 = (flags & 1U) != 0U;
        if (flag3)
        {
            delete(_This, 152UL);
        }
        return _This;
    }

    internal unsafe static ulong GetMaxPrimarySize(he* _This)
    {
        return 9223372036854775807UL;
    }

    internal unsafe static ulong GetMaxSecondarySize(hf* _This)
    {
        return 9223372036854775807UL;
    }

    /// <summary>
    /// Always returns null, whatever type is asked for.
    /// </summary>
    internal unsafe static void* GetDeleter(_Ref_count_base* _This, type_info* type)
    {
        return null;
    }

    internal unsafe static void DestroyRefCount(_Ref_count_base* _This)
    {
    }

    internal unsafe static void SetSceneIsPlot(LcNwcScene* _This, [MarshalAs(UnmanagedType.U1)] bool b)
    {
        LiNwcSceneSetIsPlot(*(LcNwcScene__Handle**)_This, b);
    }

    internal unsafe static void AddSheetInfo(LcNwcFileInfo* _This, LcNwcSheetInfo_Handle* sheet)
    {
        LiNwcFileInfoAddSheetInfo(*(LcNwcFileInfo_Handle**)_This, sheet);
    }

    internal unsafe static void SetCurrentSheetId(LcNwcFileInfo* _This, char* sheet_id)
    {
        LiNwcFileInfoSetCurrentSheetId(*(LcNwcFileInfo_Handle**)_This, sheet_id);
    }

    internal unsafe static void SetSheetType(LcNwcSheetInfo* _This, LtNwcSheetType__tag type)
    {
        LiNwcSheetInfoSetType(*(LcNwcSheetInfo_Handle**)_This, type);
    }

    internal unsafe static void SetSheetId(LcNwcSheetInfo* _This, char* id)
    {
        LiNwcSheetInfoSetId(*(LcNwcSheetInfo_Handle**)_This, id);
    }

    internal unsafe static void SetSheetUserName(LcNwcSheetInfo* _This, char* name)
    {
        LiNwcSheetInfoSetUserName(*(LcNwcSheetInfo_Handle**)_This, name);
    }

    internal unsafe static void SetSheetGuid(LcNwcSheetInfo* _This, LcNwcGuid__Handle* guid)
    {
        LiNwcSheetInfoSetGuid(*(LcNwcSheetInfo_Handle**)_This, guid);
    }

    /// <summary>
    /// Allocates 16 bytes and builds the parameters in place with auj. The flag is set only after
    /// auj returns, so if auj throws, the finally block deletes the 16 bytes and the exception
    /// propagates. A null allocation returns null without calling auj.
    /// </summary>
    internal unsafe static LcIRevitParameters* CreateLoadParameters(LcNwcOptionSet__Handle* options)
    {
        RevitLoadParameters* ptr = (RevitLoadParameters*)AllocateMemory(16UL);
        bool flag = false;
        RevitLoadParameters* result;
        try
        {
            bool flag2 = ptr != null;
            if (flag2)
            {
                result = auj(ptr, options);
                flag = true;
            }
            else
            {
                result = null;
                flag = true;
            }
        }
        finally
        {
            bool flag4 = !flag;
            if (flag4)
            {
                delete(ptr, 16UL);
            }
        }
        return (LcIRevitParameters*)result;
    }

    internal unsafe static void DestroyOptionSet(LcNwcOptionSet* _This)
    {
        LiNwcOptionSetDestroy(*(LcNwcOptionSet__Handle**)_This);
    }

    internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
    {
        // Keeps both the original load failure and the later failure that happened while cleaning
        // up after it.
        throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
    {
        throw new ModuleLoadException(errorMessage, innerException);
    }

    internal static void RegisterModuleUninitializer(EventHandler handler)
    {
        ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }

    /// <summary>
    /// Returns false when __scrt_native_dllmain_reason is 0 or 1 and true for any larger value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool @__scrt_is_safe_for_managed_code()
    {
        uint native_dllmain_reason = @__scrt_native_dllmain_reason;
        if (native_dllmain_reason <= 1U)
        {
            return false;
        }
        return true;
    }

    [SecuritySafeCritical]
    internal unsafe static int DefaultDomainCallback(void* cookie)
    {
        // Returns 0; GC.KeepAlive here has no other observable effect.
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool NeedsInitialization()
    {
        // True in two cases. The first is when avq() holds and adw is clear. The second is when
        // avr() holds, aec is clear and native startup has not begun.
        return (avq() && !Module1.adw) || (avr() && !Module1.aec && Module1.__scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GetStartupFlag()
    {
        return Module1.adu;
    }

    internal static void ResetUnloadHandlerState()
    {
        Module1.unloadHandlerState = 0;
    }

    internal static void ResetUnloadStarted()
    {
        Module1.unloadStarted = 0;
    }

    internal static void ResetIsInitialised()
    {
        Module1.isInitialised = false;
    }

    internal static void ResetLoadProgress()
    {
        Module1.loadProgress = default(Progress);
    }

    internal static void ResetStartupProgress()
    {
        Module1.startupProgress = default(Progress);
    }

    internal static void ResetUnloadProgress()
    {
        Module1.unloadProgress = default(Progress);
    }

    internal static void ResetShutdownProgress()
    {
        Module1.shutdownProgress = default(Progress);
    }

    [SecuritySafeCritical]
    internal unsafe static void InitializeDefaultAppDomain(LanguageSupport* _This)
    {
        // The message is stored before avu runs. If avu throws, the handle still holds this text
        // for any caller that reads it with GetHandleString, as Initialize's catch does.
        SetHandleString((hw*)_This, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        avu();
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void InitializeUninitializer(LanguageSupport* _This)
    {
        // Same ordering as above: the unload-registration message is set first, then
        // OnDomainUnload is added as the module uninitializer.
        SetHandleString((hw*)_This, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(OnDomainUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }

    [SecurityCritical]
    internal unsafe static int DomainUnloadCallback(void* cookie)
    {
        // Exit callbacks run before the startup flags are cleared.
        _exit_callback();
        Module1.adw = false;
        bool flag = Module1.adz;
        // _cexit runs only when adz is set. The native startup state is reset to uninitialized
        // only after _cexit, and adz is then cleared so this branch cannot run twice.
        if (flag)
        {
            _cexit();
            Module1.__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
            Module1.adz = false;
        }
        Module1.aec = false;
        return 0;
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [PrePrepareMethod]
    [SecurityCritical]
    internal static void OnDomainUnload(object sender, EventArgs e)
    {
        // Requires unloadHandlerState to be non-zero and this call to be the first to swap
        // unloadStarted from 0 to 1. A second unload event, or one on another thread, sees 1 and
        // skips the body.
        bool flag = Module1.unloadHandlerState != 0 && Interlocked.Exchange(ref Module1.unloadStarted, 1) == 0;
        if (flag)
        {
            // The decrement result is captured before the callbacks run. awl runs only when adx
            // reaches 0. Example: adx 2 becomes 1, so callbacks run but awl does not; adx 1
            // becomes 0, so both run.
            bool flag2 = Interlocked.Decrement(ref Module1.adx) == 0;
            RunAppExitCallbacks();
            bool flag3 = flag2;
            if (flag3)
            {
                awl();
            }
        }
    }

    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal unsafe static void Cleanup(LanguageSupport* _This, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref Module1.adx) == 0;
            RunAppExitCallbacks();
            bool flag2 = flag;
            if (flag2)
            {
                awl();
            }
        }
        catch (Exception ex)
        {
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [SecurityCritical]
    internal unsafe static LanguageSupport* CreateLanguageSupport(LanguageSupport* _This)
    {
        // The handle starts with no target and later holds the current failure message.
        AllocHandle((hw*)_This);
        return _This;
    }

    [SecurityCritical]
    internal unsafe static void DestroyLanguageSupport(LanguageSupport* _This)
    {
        FreeHandle((hw*)_This);
    }

    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal unsafe static void Initialize(LanguageSupport* _This)
    {
        bool flag = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // A general message is stored first. Steps inside awi may overwrite it with a more
            // specific one before they fail.
            SetHandleString((hw*)_This, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref Module1.adx);
                flag = true;
            }
            awi(_This);
        }
        catch (Exception ex)
        {
            if (flag)
            {
                Cleanup(_This, ex);
            }
            ThrowModuleLoadException(GetHandleString((hw*)_This), ex);
        }
        catch
        {
            if (flag)
            {
                Cleanup(_This, null);
            }
            ThrowModuleLoadException(GetHandleString((hw*)_This), null);
        }
    }

    [SecuritySafeCritical]
    internal unsafe static string GetHandleString(hw* _This)
    {
        // The first 8 bytes hold a GCHandle converted to IntPtr. Its target is cast to string, so
        // a target that is not a string would throw here.
        IntPtr intPtr = new IntPtr(*(long*)_This);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        return (string)gchandle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static hw* SetHandleString(hw* _This, string t)
    {
        IntPtr intPtr = new IntPtr(*(long*)_This);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        // Replaces only the handle's target; the stored handle value stays the same.
        gchandle.Target = t;
        return _This;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static void FreeHandle(hw* _This)
    {
        IntPtr intPtr = new IntPtr(*(long*)_This);
        GCHandle gchandle = GCHandle.FromIntPtr(intPtr);
        // Frees the handle and zeroes the slot. After this, GetHandleString on the same slot
        // fails, because GCHandle.FromIntPtr rejects zero.
        gchandle.Free();
        *(long*)_This = 0L;
    }

    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal unsafe static hw* AllocHandle(hw* _This)
    {
        // Allocates a normal handle with a null target and stores it as a 64-bit value in the
        // caller's slot.
        GCHandle gchandle = GCHandle.Alloc(null);
        IntPtr intPtr = (IntPtr)gchandle;
        *(long*)_This = (long)intPtr;
        return _This;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static ValueType GetManagedHandle()
    {
        bool flag = Module1.managedHandleSlot != null;
        ValueType result;
        if (flag)
        {
            IntPtr ptr = new IntPtr(Module1.managedHandleSlot);
            // Returns the GCHandle boxed as ValueType, or null when the slot is empty.
            result = (ValueType)GCHandle.FromIntPtr(ptr);
        }
        else
        {
            result = null;
        }
        return result;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static void SetManagedHandle(object value)
    {
        // The slot is cleared before awx runs, so GetManagedHandle returns null until the slot is
        // filled again.
        Module1.managedHandleSlot = null;
        awx(value);
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasManagedObject()
    {
        return awy() != null;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterScope()
    {
        // On the first entry no managed object exists yet, so one is created and the depth starts
        // at 0 before the increment. Example: the first call leaves depth 1, and a nested call
        // raises it to 2.
        bool flag = !HasManagedObject();
        if (flag)
        {
            SetManagedHandle(new object());
            Module1.scopeDepth = 0;
        }
        Module1.scopeDepth++;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitScope()
    {
        // Each exit lowers the depth. awz runs only when it returns to 0, for example on the
        // second exit after two enters.
        Module1.scopeDepth--;
        bool flag = Module1.scopeDepth == 0;
        if (flag)
        {
            awz();
        }
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterScope()
    {
        EnterScope();
        // Reports whether a managed object exists after entering.
        return HasManagedObject();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void LeaveScope()
    {
        ExitScope();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        bool flag = true;
        int result = 0;
        bool flag2 = TryEnterScope() == flag;
        if (flag2)
        {
            // 256 bytes hold 32 eight-byte function pointers, which is why the size is set to 32.
            // The begin pointer is stored encoded and the end starts equal to it.
            // Marshal.AllocHGlobal throws on failure rather than returning zero.
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            Module1.aeo = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            Module1.aes = Module1.aeo;
            Module1.aep = 32UL;
            result = 1;
        }
        // Returns 1 only when the scope was entered with a managed object present, and 0
        // otherwise.
        return result;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal unsafe static int _initatexit_app_domain()
    {
        bool flag = true;
        bool flag2 = TryEnterScope() == flag;
        if (flag2)
        {
            IntPtr intPtr = Marshal.AllocHGlobal(256);
            Module1.__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(intPtr.ToPointer());
            Module1.__onexitend_app_domain = Module1.__onexitbegin_app_domain;
            Module1.__exit_list_size_app_domain = 32UL;
        }
        // Returns 1 even when TryEnterScope fails and no table is allocated.
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        // Uses the ThisModule type only to reach the module that contains this code.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        ModuleHandle moduleHandle = GetThisModuleHandle();
        // The pointer value is read as a metadata token, truncated to int, and resolved inside
        // this module. The method's native entry point is returned as a function pointer.
        RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        IntPtr intPtr = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)intPtr.ToPointer();
    }
}
