using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SquawkBox;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SquawkBox.Tests
{
    /// Starts SquawkForm as Program.Main does, in a temporary working folder
    static class Harness
    {
        /// The working folder of the whole run: the program's finalizers write offline pages
        /// into it at exit, after the runner has changed the current directory
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "squawkbox-test-" + Guid.NewGuid().ToString("N"));

        static Harness()
        {
            AppDomain.CurrentDomain.ProcessExit += delegate { Directory.SetCurrentDirectory(Folder); };
        }

        public static SquawkForm Start()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "GoogleEarth"));
            Directory.CreateDirectory(Path.Combine(Folder, "NavAids"));
            Directory.SetCurrentDirectory(Folder);
            return new SquawkForm();
        }

        /// Reads a private field of the form
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }
    }
}
