// Stand-in for the Windows Task Scheduler COM interop types (namespace TaskScheduler), with only
// the members the batch tool calls. Registered tasks are kept as one text file per task
// (action, working folder, arguments, user) in <local app data>/TaskScheduler, so they survive
// the process like the real service's task library. Tasks are kept, never run.
using System;
using System.IO;

namespace TaskScheduler
{
    /// <summary>
    /// TaskScheduler.Connect sets the root folder that GetFolder then hands to every TaskFolder, so
    /// Connect must come first; NewTask gives a TaskDefinition that is also its own action
    /// collection; RegisterTaskDefinition writes the user, the run level and each exec action
    /// created through Actions.
    /// </summary>
    public enum _TASK_RUNLEVEL { TASK_RUNLEVEL_LUA = 0, TASK_RUNLEVEL_HIGHEST = 1 }

    public enum _TASK_ACTION_TYPE { TASK_ACTION_EXEC = 0 }

    public enum _TASK_CREATION { TASK_CREATE = 2, TASK_UPDATE = 4, TASK_CREATE_OR_UPDATE = 6 }

    public enum _TASK_LOGON_TYPE { TASK_LOGON_PASSWORD = 1 }

    public interface IPrincipal { _TASK_RUNLEVEL RunLevel { get; set; } }

    public interface IAction { }

    public interface IExecAction2 : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }

    public interface IActionCollection { IAction Create(_TASK_ACTION_TYPE type); }

    public interface ITaskDefinition
    {
        IPrincipal Principal { get; }
        IActionCollection Actions { get; }
    }

    public interface IRegisteredTask { string Name { get; } }

    public interface ITaskFolder
    {
        IRegisteredTask GetTask(string path);
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
    }

    public interface ITaskService
    {
        void Connect();
        ITaskFolder GetFolder(string path);
        ITaskDefinition NewTask(uint flags);
    }

    public class TaskScheduler : ITaskService
    {
        private string m_root;

        public void Connect()
        {
            m_root = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TaskScheduler");
            Directory.CreateDirectory(m_root);
        }

        /// <summary>
        /// The real service returns the folder named by path and fails for one that does not exist;
        /// this stub ignores path and always gives the one root folder.
        /// </summary>
        public ITaskFolder GetFolder(string path)
        {
            if (m_root == null)
            {
                throw new InvalidOperationException("The task service is not connected.");
            }
            return new TaskFolder(m_root);
        }

        public ITaskDefinition NewTask(uint flags)
        {
            return new TaskDefinition();
        }
    }

    class TaskFolder : ITaskFolder
    {
        private readonly string m_dir;

        public TaskFolder(string dir) { m_dir = dir; }

        public IRegisteredTask GetTask(string path)
        {
            if (!File.Exists(FileOf(path)))
            {
                throw new FileNotFoundException("The task does not exist.", path);
            }
            return new RegisteredTask(path);
        }

        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            bool exists = File.Exists(FileOf(path));
            if (exists && (flags & (int)_TASK_CREATION.TASK_UPDATE) == 0)
            {
                throw new IOException("The task already exists: " + path);
            }
            if (!exists && (flags & (int)_TASK_CREATION.TASK_CREATE) == 0)
            {
                throw new FileNotFoundException("The task does not exist.", path);
            }
            if (logonType == _TASK_LOGON_TYPE.TASK_LOGON_PASSWORD && string.IsNullOrEmpty(userId as string))
            {
                throw new ArgumentException("A password logon needs a user.");
            }
            using (StreamWriter writer = File.CreateText(FileOf(path)))
            {
                writer.WriteLine("User=" + userId);
                writer.WriteLine("RunLevel=" + definition.Principal.RunLevel);
                foreach (ExecAction action in ((TaskDefinition)definition).ActionList)
                {
                    writer.WriteLine("Exec=" + action.Path);
                    writer.WriteLine("Arguments=" + action.Arguments);
                    writer.WriteLine("WorkingDirectory=" + action.WorkingDirectory);
                }
            }
            return new RegisteredTask(path);
        }

        private string FileOf(string name)
        {
            // The real service accepts backslash-separated task paths inside folders, while this
            // stub refuses any name containing a slash or backslash.
            if (string.IsNullOrEmpty(name) || name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 || name.IndexOfAny(new[] { '\\', '/' }) >= 0)
            {
                throw new ArgumentException("Invalid task name: " + name);
            }
            return System.IO.Path.Combine(m_dir, name + ".task");
        }
    }

    class RegisteredTask : IRegisteredTask
    {
        public RegisteredTask(string name) { Name = name; }
        public string Name { get; private set; }
    }

    class Principal : IPrincipal { public _TASK_RUNLEVEL RunLevel { get; set; } }

    class ExecAction : IExecAction2
    {
        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
    }

    class TaskDefinition : ITaskDefinition, IActionCollection
    {
        public readonly System.Collections.Generic.List<ExecAction> ActionList = new System.Collections.Generic.List<ExecAction>();
        private readonly Principal m_principal = new Principal();

        public IPrincipal Principal { get { return m_principal; } }
        public IActionCollection Actions { get { return this; } }

        public IAction Create(_TASK_ACTION_TYPE type)
        {
            ExecAction action = new ExecAction();
            ActionList.Add(action);
            return action;
        }
    }
}
