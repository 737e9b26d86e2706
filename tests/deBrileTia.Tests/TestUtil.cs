using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace deBrileTia.Tests
{
    static class TestUtil
    {
        public static string NewTempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "deBrileTiaTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Calls a program's non-public static Main, the way its start does.</summary>
        public static void RunMain(string typeName, params string[] args)
        {
            var main = Type.GetType(typeName, true).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            try
            {
                main.Invoke(null, main.GetParameters().Length == 0 ? null : new object[] { args });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}
