namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.CodeDom;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using System.Runtime.CompilerServices;
  using System.Runtime.ConstrainedExecution;       
  using System.Runtime.InteropServices;            
  using System.Security.Permissions;                 
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Api.Interop;
  using ApiColor = Api.Color;
  using Autodesk.Pelvotor.Internal.ApiImplementation;
  ///<summary>
  ///An instance of the LcReEnvironmentManager class maintains all variables related to 
  ///the environment engine i.e. sky, water, and protein object.
  ///</summary>
  ///<remarks>
  ///Note: You can't create LcReEnvironmentManager object since its protected constructor.  
  ///Please use Instance() method to get its single instance.
  ///</remarks>
  public unsafe partial class LcReEnvironmentManager : LcOpStateWatcher 
  {
#pragma warning disable 0809
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference"),
    EditorBrowsable(EditorBrowsableState.Never)]
    protected LcReEnvironmentManager(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never), 
    SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      // The constructor is protected, so this factory and Instance() are the only ways for callers
      // outside the hierarchy to get a wrapper.
      var ret = new LcReEnvironmentManager(ref reserved);
      // A wrapper made through the factory takes ownership of its native handle. That is the
      // reverse of Instance(), which only borrows.
      NativeHandleImpl.GetOwnership(ret);
      return ret;
    }

    public override bool IsReadOnly 
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get {return false;}
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public unsafe static LcReEnvironmentManager InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcReEnvironmentManager* ptr = (global::LcReEnvironmentManager*)handleIn.ToPointer();
      if (ptr == null)
      {
        return null;
      }
      NativeHandleInit init = new NativeHandleInit((void*)ptr, ownership, parent);
      return (LcReEnvironmentManager)InternalFactory(ref init);
    }

    #region Conversion to Native Type
    internal unsafe global::LcReEnvironmentManager * GetNativePtr()
    {
      // The handle is read on every call rather than cached, so each call sees the handle the
      // wrapper holds at that moment.
      void * h = (void *) NativeHandleImpl.GetHandle(this);
      // Without this call, the wrapper could be collected and finalized once the handle is read,
      // which would release the native object while the returned pointer is still in use.
      GC.KeepAlive(this);
      return (global::LcReEnvironmentManager *) h;
    }

    /// <summary>
    /// Converts a managed handle to a raw native pointer of type T. A null handle throws
    /// ArgumentNullException and a disposed handle throws ArgumentException, both naming the
    /// argument. The pointer is only valid while the handle stays alive, so callers keep the handle
    /// alive until the native call returns.
    /// </summary>
    private static T * MarshalNonNull<T>(NativeHandle handle, string name) where T : unmanaged
    {
      if (null == handle)
      {
        // The message repeats the argument name, so callers see which argument was null.
        throw new ArgumentNullException(name, "Argument '" + name + "' is null");
      }
      if (!ReferenceEquals(handle, null) && handle.IsDisposed)
      {
        throw new ArgumentException("Argument '" + name + "' has been Disposed", name);
      }
      // This cast is unchecked. T must match the native type the handle wraps, as LcLColor3f does
      // for the colour arguments here.
      return (T *) (void *) NativeHandleImpl.GetHandle(handle);
    }
    #endregion
    #region Instance
    public static unsafe LcReEnvironmentManager Instance()
    {
      // The handle is borrowed, so this wrapper never releases the native manager. Each call may
      // return a different wrapper over the same native object.
      return InternalCreator((IntPtr) (void *) Module1.ayl(), NativeHandleOwnership.Borrowed, null);
    }
    #endregion

    #region ShowProteinEnvironment
    ///<summary>
    ///Sets to whether to show protein environment.
    ///</summary>
    ///<remarks>
    ///User must call InitializeProteinEnvironment at least once before this.
    ///</remarks>
    ///<param name="show">
    ///true to show, false to hide
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void ShowProteinEnvironment([MarshalAs(UnmanagedType.U1)] bool show, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      // Each public member first runs the runtime checks on this wrapper with false, then reads
      // the native pointer, then makes the call. The checks must come before the pointer is read.
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Native code must have initialized the environment before it is shown or hidden. Call
      // InitializeProteinEnvironment at least once first.
      Module1.ayk(thisptr, show, record);
      GC.KeepAlive(show);
      GC.KeepAlive(record);
      // This keeps the wrapper reachable until the native call has returned, so the pointer in
      // thisptr stays valid for the whole call.
      GC.KeepAlive(this);
    }
    #endregion

    #region IsProteinEnvironmentShown
    ///<summary>
    ///Gets whether the protein environment is shown or hidden.
    ///</summary>
    ///<returns>
    ///true when protein environment is shown.
    ///</returns>
    ///<remarks>
    ///Invalid before initialized.
    ///</remarks>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool IsProteinEnvironmentShown()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The result means nothing until InitializeProteinEnvironment has run.
      bool _result_ = Module1.ayj(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region InitializeProteinEnvironment
    ///<summary>
    ///Initializes protein environment.
    ///</summary>
    public void InitializeProteinEnvironment()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // This must run at least once before ShowProteinEnvironment or UpdateProteinEnvironment is
      // called.
      Module1.ayi(thisptr);
      GC.KeepAlive(this);
    }
    #endregion

    #region UpdateProteinEnvironment
    ///<summary>
    ///Updates protein environment.
    ///</summary>
    ///<remarks>
    ///User must call InitializeProteinEnvironment at least once before this.
    ///</remarks>
    public void UpdateProteinEnvironment()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // This relies on InitializeProteinEnvironment having run earlier. Nothing in this wrapper
      // enforces that order.
      Module1.ayh(thisptr);
      GC.KeepAlive(this);
    }
    #endregion

    #region SetIntensity
    ///<overloads>
    ///<summary>
    ///Sets light coefficient for protein environment.
    ///</summary>
    ///</overloads>
    ///<param name="intensity">
    ///Positive value
    ///</param>
    public void SetIntensity(double intensity)
    {
      // The one-argument setters always record the operation. Call the two-argument overload with
      // false to change a value without recording it.
      SetIntensity(intensity, true);
    }

    ///<summary>
    ///Sets light coefficient for protein environment.
    ///</summary>
    ///<param name="intensity">
    ///Positive value
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetIntensity(double intensity, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The value goes to native code as it is. The documented positive range is not checked here.
      Module1.ayg(thisptr, intensity, record);
      GC.KeepAlive(intensity);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion
    
    #region GetIntensity
    ///<summary>
    ///Gets current light coefficient for protein environment.
    ///</summary>
    public double GetIntensity()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.ayf(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion    

    #region SetFilterColor
    ///<overloads>
    ///<summary>
    ///Sets filter color to filter protein environment.
    ///</summary>
    ///</overloads>
    ///<param name="color">
    ///Filter color
    ///</param>
    public void SetFilterColor(ApiColor color)
    {
      SetFilterColor(color, true);
    }

    ///<summary>
    ///Sets filter color to filter protein environment.
    ///</summary>
    ///<param name="color">
    ///Filter color
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetFilterColor(ApiColor  color, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The colour must not be null and must not be disposed, or this throws before any native
      // call is made. The pointer refers to the colour's own native data, so the colour has to
      // stay alive until the call returns.
      LcLColor3f* _convertcolor_ = (LcLColor3f*) MarshalNonNull<LcLColor3f>(color, "color");
      Module1.aye(thisptr, _convertcolor_, record);
      // This keeps the colour alive until the native call has read it through _convertcolor_.
      GC.KeepAlive(color);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region SetSkyIlluminationOn
    ///<overloads>
    ///<summary>
    ///Turns on light from the sky.
    ///</summary>
    ///</overloads>
    ///<param name="on">
    ///To turn on sky illumination, true. To turn off, false.
    ///</param>
    public void SetSkyIlluminationOn([MarshalAs(UnmanagedType.U1)] bool on)
    {
      SetSkyIlluminationOn(on, true);
    }

    ///<summary>
    ///Turns on light from the sky.
    ///</summary>
    ///<param name="on">
    ///To turn on sky illumination, true. To turn off, false.
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyIlluminationOn([MarshalAs(UnmanagedType.U1)] bool on, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Sky illumination is switched separately from sky intensity. Setting the intensity does not
      // turn the sky light on.
      Module1.ayc(thisptr, on, record);
      GC.KeepAlive(on);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSkyIlluminationOn
    ///<summary>
    ///Gets whether light from the sky is turned on or off.
    ///</summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetSkyIlluminationOn()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      bool _result_ = Module1.ayb(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region Sky

    #region SetSkyIntensity
    ///<overloads>
    ///<summary>
    ///Sets intensity of light from the sky.
    ///</summary>
    ///</overloads>
    ///<param name="intensity">
    ///Intensity scale (0.0 - 1.0)
    ///</param>
    public void SetSkyIntensity(double intensity)
    {
      SetSkyIntensity(intensity, true);
    }

    ///<summary>
    ///Sets intensity of light from the sky.
    ///</summary>
    ///<param name="intensity">
    ///Intensity scale (0.0 - 1.0)
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyIntensity(double intensity, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The documented range is 0.0 to 1.0, but values outside it are not clamped or rejected
      // here.
      Module1.aya(thisptr, intensity, record);
      GC.KeepAlive(intensity);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSkyIntensity

    ///<summary>
    ///Gets intensity of light from the sky.
    ///</summary>
    ///<returns>
    ///Value from (0.0 - 1.0)
    ///</returns>
    public double GetSkyIntensity()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axz(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetSkyHaze
    ///<overloads>
    ///<summary>
    ///Sets the degree of haziness.
    ///</summary>
    ///</overloads>
    ///<param name="haze">
    ///The degree of haziness (0.0 - 1.0)
    ///</param>
    public void SetSkyHaze(double haze)
    {
      SetSkyHaze(haze, true);
    }

    ///<summary>
    ///Sets the degree of haziness.
    ///</summary>
    ///<param name="haze">
    ///The degree of haziness (0.0 - 1.0)
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyHaze(double haze, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The haze value is passed on unchecked. The documented range is 0.0 to 1.0.
      Module1.axy(thisptr, haze, record);
      GC.KeepAlive(haze);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSkyHaze
    ///<summary>
    ///Gets the degree of haziness.
    ///</summary>
    public double GetSkyHaze()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axx(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetSkyHorizonHeight
    ///<overloads>
    ///<summary>
    ///Sets the height of the horizon.
    ///</summary>
    ///</overloads>
    ///<param name="height">
    ///Height in world units
    ///</param>
    public void SetSkyHorizonHeight(double height)
    {
      SetSkyHorizonHeight(height, true);
    }

    ///<summary>
    ///Sets the height of the horizon.
    ///</summary>
    ///<param name="height">
    ///Height in world units
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyHorizonHeight(double height, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The height is in world units, so the same number places the horizon differently in models
      // with different unit scales.
      Module1.axw(thisptr, height, record);
      GC.KeepAlive(height);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSkyHorizonHeight
    ///<summary>
    ///Gets the height of the horizon.
    ///</summary>
    ///<returns>
    ///Height in world units
    ///</returns>
    public double GetSkyHorizonHeight()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axv(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetSkyHorizonBlur
    ///<overloads>
    ///<summary>
    ///Sets radius of the blur applied to the sky horizon (must be nonnegative).
    ///</summary>
    ///</overloads>
    ///<param name="blur">
    ///The blur amount, or radius
    ///</param>
    public void SetSkyHorizonBlur(double blur)
    {
      SetSkyHorizonBlur(blur, true);
    }

    ///<summary>
    ///Sets radius of the blur applied to the sky horizon (must be nonnegative).
    ///</summary>
    ///<param name="blur">
    ///The blur amount, or radius
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyHorizonBlur(double blur, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The blur is documented as nonnegative, but this wrapper does not enforce that.
      Module1.axu(thisptr, blur, record);
      GC.KeepAlive(blur);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSkyHorizonBlur
    ///<summary>
    ///Gets radius of the blur applied to the sky horizon (must be nonnegative).
    ///</summary>
    public double GetSkyHorizonBlur()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axt(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetSkyGroundColor
    ///<overloads>
    ///<summary>
    ///Sets the color of the ground covered by sky.
    ///</summary>
    ///</overloads>
    ///<param name="color">
    ///Sky ground color
    ///</param>
    public void SetSkyGroundColor(ApiColor  color)
    {
      SetSkyGroundColor(color, true);
    }

    ///<summary>
    ///Sets the color of the ground covered by sky.
    ///</summary>
    ///<param name="color">
    ///Sky ground color
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyGroundColor(ApiColor  color, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Same null and disposed checks as SetFilterColor. The colour must stay alive until the
      // native call returns.
      LcLColor3f* _convertcolor_ = (LcLColor3f*) MarshalNonNull<LcLColor3f>(color, "color");
      Module1.axs(thisptr, _convertcolor_, record);
      GC.KeepAlive(color);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region SetSkyNightColor
    ///<overloads>
    ///<summary>
    ///Sets the color of the night sky.
    ///</summary>
    ///</overloads>
    ///<param name="color">
    ///Night sky color
    ///</param>
    public void SetSkyNightColor(ApiColor  color)
    {
      SetSkyNightColor(color, true);
    }

    ///<summary>
    ///Sets the color of the night sky.
    ///</summary>
    ///<param name="color">
    ///Night sky color
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSkyNightColor(ApiColor  color, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Same null and disposed checks as SetFilterColor. The colour must stay alive until the
      // native call returns.
      LcLColor3f* _convertcolor_ = (LcLColor3f*) MarshalNonNull<LcLColor3f>(color, "color");
      Module1.axq(thisptr, _convertcolor_, record);
      GC.KeepAlive(color);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion
    #region Sun
    ///<summary>
    ///Sets the size of the sun disk as seen from the Earth.
    ///</summary>
    ///<param name="scale">
    ///Sun Disk Scale should be in (0.08 - 10.0) degree range. Default Real Earth
    ///Value is 0.5.
    ///</param>
    public void SetSunDiskScale(double scale)
    {
      SetSunDiskScale(scale, true);
    }

    ///<summary>
    ///Sets the size of the sun disk as seen from the Earth.
    ///</summary>
    ///<param name="scale">
    ///Sun Disk Scale should be in (0.08 - 10.0) degree range. Default Real Earth
    ///Value is 0.5.
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSunDiskScale(double scale, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The scale is an angular size in degrees, documented for 0.08 to 10.0. A value of 0.5 is
      // the sun's size as seen from Earth, and 1.0 draws the disk twice that size.
      Module1.axo(thisptr, scale, record);
      GC.KeepAlive(scale);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSunDiskScale
    ///<summary>
    ///Gets current size of the sun disk.
    ///</summary>
    public double GetSunDiskScale()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axn(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetSunGlowIntensity
    ///<overloads>
    ///<summary>
    ///Sets the intensity of the sun corona.
    ///</summary>
    ///</overloads>
    ///<param name="intensity">
    ///Sun Glow Intensity should be in (0.0 - 1.0) range. Default Value is 0.33
    ///</param>
    public void SetSunGlowIntensity(double intensity)
    {
      SetSunGlowIntensity(intensity, true);
    }

    ///<summary>
    ///Sets the intensity of the sun corona.
    ///</summary>
    ///<param name="intensity">
    ///Sun Glow Intensity should be in (0.0 - 1.0) range. Default Value is 0.33
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSunGlowIntensity(double intensity, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The documented range is 0.0 to 1.0 with a default of 0.33. Values are not checked here.
      Module1.axm(thisptr, intensity, record);
      GC.KeepAlive(intensity);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSunGlowIntensity
    ///<summary>
    ///Gets current intensity of the sun corona.
    ///</summary>
    public double GetSunGlowIntensity()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axl(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetSunDiskIntensity
    ///<overloads>
    ///<summary>
    ///Sets the intensity of the sun image.
    ///</summary>
    ///</overloads>
    ///<param name="intensity">
    ///Sun Disk Intensity should be in (0.0 -1.0) range. Default Value is 0.9
    ///</param>
    public void SetSunDiskIntensity(double intensity)
    {
      SetSunDiskIntensity(intensity, true);
    }

    ///<summary>
    ///Sets the intensity of the sun image.
    ///</summary>
    ///<param name="intensity">
    ///Sun Disk Intensity should be in (0.0 -1.0) range. Default Value is 0.9
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetSunDiskIntensity(double intensity, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The documented range is 0.0 to 1.0 with a default of 0.9. Values are not checked here.
      Module1.axk(thisptr, intensity, record);
      GC.KeepAlive(intensity);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetSunDiskIntensity
    ///<summary>
    ///Gets current intensity of the sun image.
    ///</summary>
    public double GetSunDiskIntensity()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axj(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #endregion

    #region DateAndTime
    ///<summary>
    ///Sets day of the month.
    ///</summary>
    ///<param name="day">
    ///day between 1-31
    ///</param>
    public void SetDay(int day)
    {
      SetDay(day, true);
    }

    ///<summary>
    ///Sets day of the month.
    ///</summary>
    ///<param name="day">
    ///day between 1-31
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetDay(int day, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The day is sent unchecked, so a day such as 31 in a 30-day month reaches native code as
      // given.
      Module1.axi(thisptr, day, record);
      GC.KeepAlive(day);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetDay
    ///<summary>
    ///Gets current day of the month.
    ///</summary>
    public int GetDay()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      int _result_ = Module1.axh(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetMonth
    ///<summary>
    ///Sets month of year.
    ///</summary>
    ///<param name="month">
    ///month between 1-12
    ///</param>
    public void SetMonth(int month)
    {
      SetMonth(month, true);
    }

    ///<summary>
    ///Sets month of year.
    ///</summary>
    ///<param name="month">
    ///month between 1-12
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetMonth(int month, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The month runs from 1 to 12, not from 0, so January is 1.
      Module1.axg(thisptr, month, record);
      GC.KeepAlive(month);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetMonth
    ///<summary>
    ///Gets current month of year.
    ///</summary>
    public int GetMonth()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      int _result_ = Module1.axf(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetYear
    ///<summary>
    ///Sets the year.
    ///</summary>
    ///<param name="year">
    ///any year
    ///</param>
    public void SetYear(int year)
    {
      SetYear(year, true);
    }

    ///<summary>
    ///Sets the year.
    ///</summary>
    ///<param name="year">
    ///any year
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetYear(int year, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The year is passed through with no range check.
      Module1.axe(thisptr, year, record);
      GC.KeepAlive(year);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion
    #region GetYear
    ///<summary>
    ///Gets current year.
    ///</summary>
    public int GetYear()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      int _result_ = Module1.axd(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetTime
    ///<summary>
    ///Sets the hour of day.
    ///</summary>
    ///<param name="time">
    ///hour of day (12 hour clock)
    ///</param>
    public void SetTime(double time)
    {
      SetTime(time, true);
    }

    ///<summary>
    ///Sets the hour of day.
    ///</summary>
    ///<param name="time">
    ///hour of day (12 hour clock)
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetTime(double time, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The time is a fractional hour, so 2.5 means half past two.
      Module1.axc(thisptr, time, record);
      GC.KeepAlive(time);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetTime
    ///<summary>
    ///Gets current time in hours.
    ///</summary>
    ///<returns>
    ///current time of day in hours
    ///</returns>
    public double GetTime()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.axb(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetDaylightSaving
    ///<overloads>
    ///<summary>
    ///Sets whether to take account the daylight saving.
    ///</summary>
    ///</overloads>
    ///<param name="state">
    ///true to takes account the daylight saving, false for not.
    ///</param>
    public void SetDaylightSaving([MarshalAs(UnmanagedType.U1)] bool state)
    {
      SetDaylightSaving(state, true);
    }

    ///<summary>
    ///Sets whether to take account the daylight saving.
    ///</summary>
    ///<param name="state">
    ///true to takes account the daylight saving, false for not.
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetDaylightSaving([MarshalAs(UnmanagedType.U1)] bool state, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Daylight saving changes how the time of day is read when the sun position comes from the
      // date, time and site.
      Module1.axa(thisptr, state, record);
      GC.KeepAlive(state);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetDaylightSaving
    ///<summary>
    ///Gets whether to take account the daylight saving.
    ///</summary>
    ///<returns>
    ///return true if daylight saving is set otherwise false.
    ///</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetDaylightSaving()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      bool _result_ = Module1.awz(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SunPosition
    ///<overloads>
    ///<summary>
    ///Sets whether to use altitude and azimuth to define the position of the sun.
    ///</summary>
    ///</overloads>
    ///<param name="use">
    ///true to use altitude and azimuth, false for using month, day, year, time of day, and
    ///latitude/longitude.
    ///</param>
    public void SetUseAltitudeAndAzimuth([MarshalAs(UnmanagedType.U1)] bool use)
    {
      SetUseAltitudeAndAzimuth(use, true);
    }

    ///<summary>
    ///Sets whether to use altitude and azimuth to define the position of the sun.
    ///</summary>
    ///<param name="use">
    ///true to use altitude and azimuth, false for using month, day, year, time of day, and
    ///latitude/longitude.
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetUseAltitudeAndAzimuth(
      [MarshalAs(UnmanagedType.U1)] bool use, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // When use is true, the sun comes from altitude and azimuth. When it is false, the sun comes
      // from the date, time of day, latitude, longitude and time zone. Whichever group is not in
      // use has no effect on the sun's position.
      Module1.awy(thisptr, use, record);
      GC.KeepAlive(use);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetUseAltitudeAndAzimuth
    ///<summary>
    ///Gets whether to use altitude and azimuth to define the position of the sun.
    ///</summary>
    ///<returns>
    ///true if using altitude and azimuth, false for using day, month, year, time of day, and
    ///latitude/longitude.
    ///</returns>
    [return: MarshalAs(UnmanagedType.U1)]
    public bool GetUseAltitudeAndAzimuth()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      bool _result_ = Module1.awx(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetAzimuth
    ///<overloads>
    ///<summary>
    ///Sets azimuth of the sun.
    ///</summary>
    ///</overloads>
    ///<param name="azimuth">
    ///azimuth as degree
    ///</param>
    public void SetAzimuth(double azimuth)
    {
      SetAzimuth(azimuth, true);
    }

    ///<summary>
    ///Sets azimuth of the sun.
    ///</summary>
    ///<param name="azimuth">
    ///azimuth as degree
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetAzimuth(double azimuth, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The azimuth is in degrees. It only positions the sun while altitude and azimuth are in
      // use.
      Module1.aww(thisptr, azimuth, record);
      GC.KeepAlive(azimuth);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetAzimuth
    ///<summary>
    ///Gets azimuth of the sun.
    ///</summary>
    ///<returns>
    ///The azimuth as degree.
    ///</returns>
    public double GetAzimuth()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.awv(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetAltitude
    ///<overloads>
    ///<summary>
    ///Sets altitude of the sun.
    ///</summary>
    ///</overloads>
    ///<param name="altitute">
    ///altitude as degree
    ///</param>
    public void SetAltitude(double altitute)
    {
      SetAltitude(altitute, true);
    }

    ///<summary>
    ///Sets altitude of the sun.
    ///</summary>
    ///<param name="altitute">
    ///altitude as degree
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetAltitude(double altitute, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The altitude is in degrees and is sent as given.
      Module1.awu(thisptr, altitute, record);
      GC.KeepAlive(altitute);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetAltitude
    ///<summary>
    ///Gets altitude of the sun.
    ///</summary>
    ///<returns>
    ///The altitude as degree.
    ///</returns>
    public double GetAltitude()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.awt(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetLatitude
    ///<summary>
    ///Sets latitude of the sun based on a site location.
    ///</summary>
    ///<param name="latitude">
    ///Latitude between -90 and 90 degrees where north is positive
    ///</param>
    public void SetLatitude(double latitude)
    {
      SetLatitude(latitude, true);
    }

    ///<summary>
    ///Sets latitude of the sun based on a site location.
    ///</summary>
    ///<param name="latitude">
    ///Latitude between -90 and 90 degrees where north is positive
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetLatitude(double latitude, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Latitude runs from -90 to 90 degrees, with north positive. It only matters when altitude
      // and azimuth are not in use.
      Module1.aws(thisptr, latitude, record);
      GC.KeepAlive(latitude);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetLatitude
    ///<summary>
    ///Gets latitude of current sun position.
    ///</summary>
    ///<returns>
    ///The latitude.
    ///</returns>
    public double GetLatitude()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.awr(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetLongitude
    ///<summary>
    ///Sets longitude of the sun based on a site location.
    ///</summary>
    ///<param name="longitude">
    ///Longitude between -180 and 180 degrees where east is positive
    ///</param>
    public void SetLongitude(double longitude)
    {
      SetLongitude(longitude, true);
    }

    ///<summary>
    ///Sets longitude of the sun based on a site location.
    ///</summary>
    ///<param name="longitude">
    ///Longitude between -180 and 180 degrees where east is positive
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetLongitude(double longitude, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Longitude runs from -180 to 180 degrees, with east positive. It is used together with the
      // time zone offset to place the sun.
      Module1.awq(thisptr, longitude, record);
      GC.KeepAlive(longitude);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetLongitude
    ///<summary>
    ///Gets longitude of current sun position.
    ///</summary>
    ///<returns>
    ///The longitude.
    ///</returns>
    public double GetLongitude()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.awp(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
    #region SetTimeZoneOffSet
    ///<overloads>
    ///<summary>
    ///Sets Time Zone offset.
    ///</summary>
    ///</overloads>
    ///<param name="offset">
    ///offset in negative number of hours from Greenwich mean time.
    ///</param>
    public void SetTimeZoneOffSet(double offset)
    {
      SetTimeZoneOffSet(offset, true);
    }

    ///<summary>
    ///Sets Time Zone offset.
    ///</summary>
    ///<param name="offset">
    ///offset in negative number of hours from Greenwich mean time.
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetTimeZoneOffSet(double offset, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // The offset is given as negative hours from Greenwich mean time, so a zone five hours
      // behind Greenwich is entered as 5.0, not -5.0.
      Module1.awo(thisptr, offset, record);
      GC.KeepAlive(offset);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetTimeZoneOffSet
    ///<summary>
    ///Gets current Time Zone offset.
    ///</summary>
    ///<returns>
    ///return offset.
    ///</returns>
    public double GetTimeZoneOffSet()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      double _result_ = Module1.awn(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion

    #region SetNorthAngle
    ///<overloads>
    ///<summary>
    ///Sets the angle, in degrees, between true north and the model's north.
    ///</summary>
    ///</overloads>
    ///<param name="angle">
    ///Angle in degrees, where a positive angle means that North is along the (+Y)
    ///axis of the model, and a negative angle means that North is along the (-Y)
    ///axis of the model.
    ///</param>
    public void SetNorthAngle(double angle)
    {
      SetNorthAngle(angle, true);
    }

    ///<summary>
    ///Sets the angle, in degrees, between true north and the model's north.
    ///</summary>
    ///<param name="angle">
    ///Angle in degrees, where a positive angle means that North is along the (+Y)
    ///axis of the model, and a negative angle means that North is along the (-Y)
    ///axis of the model.
    ///</param>
    ///<maybe-record>
    ///<param name="record"><para>
    ///True to record this operation, otherwise false.
    ///</para></param>
    ///</maybe-record>
    public void SetNorthAngle(double angle, [MarshalAs(UnmanagedType.U1)] bool record)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // A positive angle puts north along the model's +Y axis and a negative angle puts it along
      // -Y. This turns every computed sun direction into model space.
      Module1.awm(thisptr, angle, record);
      GC.KeepAlive(angle);
      GC.KeepAlive(record);
      GC.KeepAlive(this);
    }
    #endregion

    #region GetNorthAngle
    ///<summary>
    ///Gets the angle, in degrees, between true north and the model's north.
    ///</summary>
    ///<returns>
    ///Angle in degrees, where a positive angle means that North along the +Y axis
    ///of the model, and a negative angle means that North is along -Y axis of the
    ///model.
    ///</returns>
    public double GetNorthAngle()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      var thisptr = GetNativePtr();
      // Uses the same sign rule as SetNorthAngle.
      double _result_ = Module1.awl(thisptr);
      GC.KeepAlive(this);
      
      return _result_;
    }
    #endregion
#pragma warning restore 0809
  }
}
