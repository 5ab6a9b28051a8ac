/*
 * Exposes static managed entry points that forward to native Module1 functions, plus a help object
 * and a few small types. Several Bridge methods start from the pointer Module1.niz returns, cast
 * to Doc or DocState. EditViewer and GetPartitionLinearUnitsSafe check each pointer in turn and
 * return a null pointer or false at the first null. Bridge also holds process-wide static state:
 * the Closing flag and the GlobalOptionsHook instance. MFCHelp runs two separate handler lists on
 * one shared args object and calls NWHelp.ShowHelp only when no handler marked the request
 * handled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Windows.Forms;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Gui;
using Autodesk.Pelvotor.Gui.Interface;
using g;

namespace Autodesk.Pelvotor.OdViewDll
{
    public unsafe class Bridge
    {
        /// <summary>
        /// Command ids as fixed integers. Some names share a value: RoamerGUI_FILE_PRINTMENU and
        /// RoamerGUI_FILE_PRINT are both 57607, and RoamerGUI_FILE_OPENMENU and RoamerGUI_FILE_OPEN
        /// are both 57601. Converting 57607 back to a name can therefore yield either name of the
        /// pair.
        /// </summary>
        public enum ECmdId
        {
            /// <summary>
            /// Zero is the default of any uninitialised ECmdId, so an unset field reads as
            /// CommandId_None.
            /// </summary>
            CommandId_None = 0,
            RoamerGUI_FILE_PRINTMENU = 57607,
            RoamerGUI_FILE_PRINT = 57607,
            RoamerGUI_FILE_PRINT_PREVIEW = 57609,
            RoamerGUI_FILE_PRINT_SETUP = 57606,
            RoamerGUI_FILE_NEW = 57600,
            RoamerGUI_FILE_OPENMENU = 57601,
            RoamerGUI_FILE_OPEN = 57601,
            RoamerGUI_FILE_OPENSAMPLEFILES = 32899,
            RoamerGUI_FILE_SEND_MAIL = 57612,
            RoamerGUI_FILE_SAVE = 57603,
            RoamerGUI_FILE_SAVE_AS = 57604,
            RoamerGUI_FILE_REFRESH = 43557,
            RoamerGUI_FILE_APPEND = 32788,
            RoamerGUI_FILE_MERGE = 43558,
            RoamerGUI_APP_EXIT = 57665,
            RoamerGUI_EDIT_DELETE = 32797,
            RoamerGUI_EDIT_UNDO = 57643,
            RoamerGUI_EDIT_REDO = 57644,
            RoamerGUI_EDIT_HIDE = 32794,
            RoamerGUI_EDIT_FORCE = 32791,
            RoamerGUI_EDIT_HIDE_UNSELECTED = 43288,
            RoamerGUI_EDIT_UNFORCE = 32796,
            RoamerGUI_EDIT_UNHIDE = 32795,
            RoamerGUI_EDIT_SELECT_ALL = 57642,
            RoamerGUI_EDIT_SELECT_NONE = 32800,
            RoamerGUI_EDIT_SELECT_INVERT = 43208,
            RoamerGUI_EDIT_SELECT_INSTANCES = 43209,
            RoamerGUI_EDIT_SELECT_USER_NAME = 43210,
            RoamerGUI_EDIT_SELECT_CLASS_NAME = 43211,
            RoamerGUI_EDIT_SORT = 43576,
            RoamerGUI_EDIT_COPY_NAME = 61451,
            RoamerGUI_CONTEXT_SELECT = 43320,
            RoamerGUI_CONTEXT_FOCUS = 43568,
            RoamerGUI_SET_SELECTION_RESOLUTION_FILE = 43400,
            RoamerGUI_SET_SELECTION_RESOLUTION_LAYER = 43401,
            RoamerGUI_SET_SELECTION_RESOLUTION_FIRST_OBJECT = 43405,
            RoamerGUI_SET_SELECTION_RESOLUTION_LAST_OBJECT = 43407,
            RoamerGUI_SET_SELECTION_RESOLUTION_GEOMETRY = 43404,
            RoamerGUI_SET_SELECTION_RESOLUTION_LAST_UNIQUE = 43402,
            RoamerGUI_EDIT_OVERRIDE_COLOUR = 32832,
            RoamerGUI_EDIT_RESET_COLOUR = 32833,
            RoamerGUI_EDIT_RESET_HYPERLINKS = 32897,
            RoamerGUI_EDIT_RESET_MOVED = 43218,
            RoamerGUI_EDIT_RESET_ALL_COLOURS = 32834,
            RoamerGUI_EDIT_RESET_ALL_HYPERLINKS = 32898,
            RoamerGUI_EDIT_RESET_ALL_MOVED = 43217,
            RoamerGUI_OM_MODE_WALK = 43012,
            RoamerGUI_OM_MODE_EXAMINE = 43011,
            RoamerGUI_OM_MODE_PAN = 43125,
            RoamerGUI_OM_MODE_FLY = 43031,
            RoamerGUI_OM_MODE_SWIVEL = 43029,
            RoamerGUI_OM_MODE_TURNTABLE = 43034,
            RoamerGUI_OM_MODE_ORBIT = 43127,
            RoamerGUI_OM_MODE_ZOOM = 43126,
            RoamerGUI_OM_MODE_ZOOM_BOX = 43128,
            RoamerGUI_MODE_SELECT = 32790,
            RoamerGUI_MODE_SELECT_BOX = 43408,
            RoamerGUI_LOOK_FROM_BACK = 32807,
            RoamerGUI_LOOK_FROM_BOTTOM = 32803,
            RoamerGUI_LOOK_FROM_FRONT = 32806,
            RoamerGUI_LOOK_FROM_LEFT = 32804,
            RoamerGUI_LOOK_FROM_RIGHT = 32805,
            RoamerGUI_LOOK_FROM_TOP = 32802,
            RoamerGUI_OM_VIEW_ALL = 43000,
            RoamerGUI_VIEW_SELECTED = 32798,
            RoamerGUI_OM_FOCUS = 43116,
            RoamerGUI_OM_HOLD_OBJECT = 43215,
            RoamerGUI_OM_CAMERA_PERSPECTIVE = 43025,
            RoamerGUI_OM_CAMERA_ORTHOGRAPHIC = 43026,
            RoamerGUI_VIEW_FULLSCREEN = 43571,
            RoamerGUI_OM_SET_UP = 43036,
            RoamerGUI_SET_UP_MINUS_X = 32810,
            RoamerGUI_SET_UP_MINUS_Y = 32812,
            RoamerGUI_SET_UP_MINUS_Z = 32814,
            RoamerGUI_SET_UP_PLUS_X = 32809,
            RoamerGUI_SET_UP_PLUS_Y = 32811,
            RoamerGUI_SET_UP_PLUS_Z = 32813,
            RoamerGUI_OM_LIGHT_NO = 43019,
            RoamerGUI_OM_LIGHT_HEAD = 43020,
            RoamerGUI_OM_LIGHT_USER = 43021,
            RoamerGUI_OM_LIGHT_FULL = 43467,
            RoamerGUI_OM_RENDER_FULL = 43015,
            RoamerGUI_OM_RENDER_HLINE = 43013,
            RoamerGUI_OM_RENDER_SHADED = 43017,
            RoamerGUI_OM_RENDER_WIRE = 43018,
            RoamerGUI_OM_PRIMITIVE_TRIANGLES = 43428,
            RoamerGUI_OM_PRIMITIVE_LINES = 43429,
            RoamerGUI_OM_PRIMITIVE_POINTS = 43430,
            RoamerGUI_OM_PRIMITIVE_SNAP_POINTS = 43444,
            RoamerGUI_OM_PRIMITIVE_TEXT = 43605,
            RoamerGUI_OM_COLLISION_DETECTION = 43483,
            RoamerGUI_OM_AUTO_CROUCH = 43556,
            RoamerGUI_OM_GRAVITY = 43484,
            RoamerGUI_OM_THIRD_PERSON = 43485,
            RoamerGUI_OM_STRAIGHTEN = 43023,
            RoamerGUI_OM_ALIGN_X = 43001,
            RoamerGUI_OM_ALIGN_Y = 43002,
            RoamerGUI_OM_ALIGN_Z = 43004,
            RoamerGUI_OM_ANIM_REVERSE_PLAY = 43186,
            RoamerGUI_OM_ANIM_STEP_BACK = 43202,
            RoamerGUI_OM_ANIM_REWIND = 43185,
            RoamerGUI_OM_ANIM_STOP = 43195,
            RoamerGUI_OM_ANIM_PAUSE = 43187,
            RoamerGUI_OM_ANIM_RECORD = 43193,
            RoamerGUI_OM_ANIM_PLAY = 43188,
            RoamerGUI_OM_ANIM_FFORWARD = 43196,
            RoamerGUI_OM_ANIM_STEP_FORWARD = 43201,
            RoamerGUI_OM_ANIM_DROPDOWN = 43325,
            RoamerGUI_OM_VP_ORG_EDIT = 43167,
            RoamerGUI_REVIEW_RENUMBER_IDS = 43569,
            RoamerGUI_REVIEW_RENUMBER_TAG_IDS = 43574,
            RoamerGUI_OM_TRACKBACK = 43575,
            RoamerGUI_MSG_ADD_COMMENT = 43245,
            RoamerGUI_MSG_EDIT_COMMENT = 43502,
            RoamerGUI_MSG_DELETE_COMMENT = 43246,
            RoamerGUI_MODE_DIMENSION = 43157,
            RoamerGUI_OM_HYPERLINK = 43256,
            RoamerGUI_EDIT_LIGHTING = 32835,
            RoamerGUI_DataTools = 43601,
            RoamerGUI_HELP = 57670,
            RoamerGUI_HELP_FINDER = 57667,
            RoamerGUI_CONTEXT_HELP = 57669,
            RoamerGUI_HELP_WEB = 43463,
            RoamerGUI_HELP_LICENSE = 43145,
            RoamerGUI_SPEED_SYSTEM_INFO = 43226,
            RoamerGUI_SPEED_BENCHMARK = 43224,
            RoamerGUI_SPEED_TIME_ANIM = 43225,
            RoamerGUI_APP_ABOUT = 57664,
            RoamerGUI_OM_VIEW_TILT = 43083,
            RoamerGUI_OM_VIEW_SECTION_BAR = 43105,
            RoamerGUI_OM_VIEW_PLAN_THUMBNAIL = 43162,
            RoamerGUI_OM_VIEW_XSECT_THUMBNAIL = 43163,
            RoamerGUI_OM_VP_ORG = 43038,
            RoamerGUI_OM_MESSAGE_BOARD = 43227,
            RoamerGUI_OM_ATTRIB_BAR = 43301,
            RoamerGUI_OM_VIEW_TREE = 43168,
            RoamerGUI_OM_FIND_BAR = 43232,
            RoamerGUI_FRAME_SPLIT_VERT = 43180,
            RoamerGUI_FRAME_SPLIT_HORIZ = 43179,
            RoamerGUI_WINDOW_SPLIT = 57653,
            RoamerGUI_OM_STATS_FRAME_AVG = 43094,
            RoamerGUI_OM_STATS_TIME_AVG = 43088,
            RoamerGUI_OM_STATS_RATE_AVG = 43092,
            RoamerGUI_OM_STATS_TIME_GRAPH = 43086,
            RoamerGUI_OM_STATS_RATE_GRAPH = 43087,
            RoamerGUI_OM_STATS_MEM_ALLOC_CALC = 43473,
            RoamerGUI_OM_STATS_MEM_ALLOC_GRAPH = 43474,
            RoamerGUI_OM_STATS_MEM_USAGE_CALC = 43475,
            RoamerGUI_OM_STATS_MEM_USAGE_GRAPH = 43476
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsAutomated()
        {
            return Module1.nrw();
        }

        public static void RemoveSplashScreen()
        {
            // When Module1.nha returns a null App pointer, Module1.nnt is not called and the
            // method just returns.
            App* a = Module1.nha();
            if (a != (App*)0L)
            {
                Module1.nnt(a);
            }
        }

        public static void EnableProgressWhenAutomated()
        {
            Module1.nrx();
        }

        public static void DisableProgressWhenAutomated()
        {
            Module1.nry();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsCOMAutomationAction()
        {
            return Module1.nti();
        }

        public static void SetCOMAutomationAction([MarshalAs(UnmanagedType.U1)] bool b)
        {
            Module1.nht(b);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsSplashScreenDisplayed()
        {
            // With no App pointer, reports false without calling Module1.nsa.
            App* a = Module1.nha();
            if (a != (App*)0L)
            {
                return Module1.nsa(a);
            }
            return false;
        }

        public static void DisplayDADialog()
        {
            Frame* w = (Frame*)Module1.msv();
            Module1.kyl(w, false);
        }

        public static void DoAppend()
        {
            DocState* p = (DocState*)Module1.niz();
            Module1.kcn(p);
        }

        /// <summary>
        /// Two-step lookup: the document comes from Module1.niz, then the view from Module1.nlt. A
        /// null at either step returns a null LcOmViewer pointer, so callers must test the result
        /// before using it.
        /// </summary>
        public unsafe static LcOmViewer* EditViewer()
        {
            Doc* d = (Doc*)Module1.niz();
            if (d == (Doc*)0L)
            {
                return (LcOmViewer*)0L;
            }

            View* v = (View*)Module1.nlt((LcOmDoc*)d);
            if (v == (View*)0L)
            {
                return (LcOmViewer*)0L;
            }

            // Only reached with a non-null view, which Module1.ntk turns into the returned viewer
            // pointer.
            return Module1.ntk((LcOmView*)v);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool CanCloseDoc()
        {
            return Module1.kcl((DocState*)Module1.niz());
        }

        /// <summary>
        /// Backed by the static field s_closing, so one value is shared process-wide. Setting it
        /// triggers no other action.
        /// </summary>
        public static bool Closing
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => s_closing;
            [param: MarshalAs(UnmanagedType.U1)]
            set => s_closing = value;
        }

        public static void OnActivateApp([MarshalAs(UnmanagedType.U1)] bool active)
        {

            Module1.ntb(Module1.nsz(), active);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsInAppEnableWindowCode()
        {
            return Module1.nrf();
        }

        /// <summary>
        /// Takes the partition straight from Module1.kcs and the units from Module1.mzs, with
        /// neither pointer tested for null. GetPartitionLinearUnitsSafe is the form that checks
        /// both.
        /// </summary>
        public static Autodesk.Pelvotor.Api.Units GetPartitionLinearUnits()
        {
            LcOaPartition* p_Part = Module1.kcs((DocState*)Module1.niz());
            return Module1.mzs(p_Part);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool GetPartitionLinearUnitsSafe(out Autodesk.Pelvotor.Api.Units into)
        {
            // Assigned first so the out parameter has a value on every return path. When the
            // method returns false, into stays 0.
            into = 0;
            Doc* d = (Doc*)Module1.niz();
            if (d == (Doc*)0L)
            {
                return false;
            }

            LcOaPartition* p_Part = Module1.kcs((DocState*)d);
            // Example: a document exists but Module1.kcs yields a null partition. The method
            // returns false here and into is still 0.
            if (p_Part == (LcOaPartition*)0L)
            {
                return false;
            }

            // Reached only when both pointers are non-null, so true always comes with units read
            // from a real partition.
            into = Module1.mzs(p_Part);
            return true;
        }

        /// <summary>
        /// Static, so one hook is shared process-wide. It stays null until something assigns it.
        /// </summary>
        public static GlobalOptionsHook GlobalOptionsHookFunc
        {
            get => s_globalopts_hook;
            set => s_globalopts_hook = value;
        }

        private static bool s_closing;

        private static ITooltipCB s_tooltip_cb;

        private static long s_last_tooltip_time;

        private unsafe static AtlValue* s_last_string;

        private static GlobalOptionsHook s_globalopts_hook;
    }

    /// <summary>
    /// Help object whose ShowHelp first offers the request to subscribers and falls back to
    /// NWHelp.ShowHelp.
    /// </summary>
    public class MFCHelp : IHelp
    {
        public virtual event OverrideHelpHandler OverrideHelpEvent
        {
            // Synchronized makes add and remove lock on the instance, so concurrent subscriptions
            // cannot lose an update to the combined delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_overrideHelpEvent = (OverrideHelpHandler)Delegate.Combine(m_overrideHelpEvent, value);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_overrideHelpEvent = (OverrideHelpHandler)Delegate.Remove(m_overrideHelpEvent, value);
            }
        }

        [SpecialName]
        protected virtual void raise_OverrideHelpEvent(IHelp value0, OverrideHelpArgs value1)
        {
            // Copying the field to a local first means a remove between the null test and the call
            // cannot lead to invoking null.
            OverrideHelpHandler handler = m_overrideHelpEvent;
            if (handler != null)
            {
                handler.Invoke(value0, value1);
            }
        }

        /// <summary>
        /// This list is separate from OverrideHelpEvent; ShowHelp runs both.
        /// </summary>
        public void add(OverrideHelpHandler handler)
        {
            // Delegate.Combine treats a null list as empty, so the first handler added becomes the
            // whole list.
            m_overrideHelpHandler = (OverrideHelpHandler)Delegate.Combine(m_overrideHelpHandler, handler);
        }

        public void remove(OverrideHelpHandler handler)
        {
            // Delegate.Remove drops the last matching occurrence, and the list becomes null once
            // nothing is left.
            m_overrideHelpHandler = (OverrideHelpHandler)Delegate.Remove(m_overrideHelpHandler, handler);
        }

        public virtual string HelpID
        {
            get => m_id; set
            {
                m_id = value;
            }
        }

        public virtual void ShowHelp()
        {
            // Handlers from add run first, then OverrideHelpEvent subscribers. All of them receive
            // the same args object, and none can prevent the later ones from running.
            OverrideHelpHandler overrideHelpHandler = m_overrideHelpHandler;
            OverrideHelpArgs overrideHelpArgs = new OverrideHelpArgs();
            if (overrideHelpHandler != null)
            {
                overrideHelpHandler.Invoke(this, overrideHelpArgs);
            }
            raise_OverrideHelpEvent(this, overrideHelpArgs);

            // Only a Handled flag still false after both lists makes NWHelp.ShowHelp get this
            // object.
            if (!overrideHelpArgs.Handled)
            {
                NWHelp.ShowHelp(this);
            }
        }

        /// <summary>
        /// Always returns false here. Overrides can report that help was shown.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryShowHelpForHighlight()
        {
            return false;
        }

        /// <summary>
        /// Always returns false here, whatever screenPos is. Overrides can report success.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TryShowHelpAtScreenPoint(Point screenPos)
        {
            return false;
        }

        /// <summary>
        /// Reads and writes NWHelp.IgnoreHelpRequest directly. MFCHelp keeps no copy, so the value
        /// is shared across all instances.
        /// </summary>
        public static bool IgnoreHelpRequest
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => NWHelp.IgnoreHelpRequest; [param: MarshalAs(UnmanagedType.U1)]
            set => NWHelp.IgnoreHelpRequest = value;
        }

        public virtual string HelpFile
        {
            get => m_helpfile; set
            {
                m_helpfile = value;
            }
        }

        /// <summary>
        /// Starts with an empty help id and the class-wide default help file.
        /// </summary>
        public MFCHelp()
        {
            m_overrideHelpHandler = null;
            m_id = string.Empty;
            m_helpfile = ms_default_helpfile;
        }

        public MFCHelp(string help_id)
        {
            m_overrideHelpHandler = null;
            // Stored as given, with no check for null or empty.
            m_id = help_id;
            m_helpfile = ms_default_helpfile;
        }

        /// <summary>
        /// Static and writable; each constructor copies the value current at that moment into
        /// m_helpfile.
        /// </summary>
        private static string ms_default_helpfile = "placeholder.hlp";

        private OverrideHelpHandler m_overrideHelpEvent;

        private OverrideHelpHandler m_overrideHelpHandler;

        private string m_id;

        private string m_helpfile;
    }

    public partial class MakeFrameModal : IDisposable
    {
        public void Dispose()
        {
            // Dispose(true) is called here, then SuppressFinalize tells the runtime not to run
            // this object's finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Subclasses supply Run. The public static m_startup field is a single slot that holds one
    /// instance.
    /// </summary>
    public abstract class StackOverflowProtectedStartup
    {
        public abstract void Run();

        public static StackOverflowProtectedStartup m_startup;
    }

    public class SessionSettings
    {
    }
}
