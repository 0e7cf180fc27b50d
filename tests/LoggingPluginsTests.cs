/*
 * Runs the example's entry point with scripted console input, captures what it prints, and checks
 * with a regex backreference that create then modify, or create then delete, are logged in order
 * under one node id.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace GALREVAN.FileManagement.LoggingPlugins.Tests
{
    public class LoggingPluginsTests
    {
        private static string Run(string input)
        {
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            // Returns only after the program has drained its job queue, so every log line is
            // already in the output.
            Assembly.Load("example").EntryPoint.Invoke(null, new object[] { new string[0] });

            return output.ToString();
        }

        [Fact]
        public void SavedNodeIsLogged()
        {
            var output = Run("save a.txt\nsave a.txt\n");
            Assert.Matches(@"(?s) SAVE NodeEntity (\S+) CreateNode\[a\.txt\].* SAVE NodeEntity \1 ModifyNode\[a\.txt\]", output);
        }

        [Fact]
        public void DeletedNodeIsLogged()
        {
            var output = Run("save b.txt\ndelete b.txt\n");
            Assert.Matches(@"(?s) SAVE NodeEntity (\S+) CreateNode\[b\.txt\].* DELETE NodeEntity \1 DeleteNode\[b\.txt\]", output);
        }
    }
}
