/*
 * Calls WriteFiles from Lua: the shared WritFile logs a warning, then a frame file and the log
 * file are written, and the binding's argument checks are tested. LogType.Warning is passed from
 * C# as the snippet's argument because the Log binding accepts only the enum, as the later error
 * check shows.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>WriteFiles as scripts reach it: the shared writer, its log and the files under Log.</summary>
public class LogWrapTests
{
    [Fact]
    public void ScriptLogsThroughWritFileAndWritesTheLogAndAFrame()
    {
        using (var lua = new LuaScript())
        {
            var r = lua.Run(@"local w = WriteFiles.WritFile
                w:Log(..., 'from lua')
                local frame = WriteFiles.WriteFrameToFile('lua frame')
                WriteFiles.WriteStringToFile()
                return frame, w == WriteFiles.WritFile, WriteFiles.New() ~= w", LogType.Warning);
            string frame = (string)r[0], dir = Path.GetDirectoryName(frame);
            // WriteFiles.New makes a writer separate from the shared WritFile.
            Assert.Equal(new object[] { true, true }, r[1..]);
            Assert.Equal("lua frame", File.ReadAllText(frame).TrimEnd());
            Assert.Matches(@"Warning \[[^\]]+\]:from lua\n", File.ReadAllText(Directory.GetFiles(dir, "PushLog_*.txt").Single()));
            // The Log folder is removed so that other tests' lookups of PushLog_ files find only
            // their own file.
            Directory.Delete(dir, true);

            // A number is rejected where a LogType is expected.
            Assert.Contains("LogType expected, got number", lua.Error("WriteFiles.WritFile:Log(2, 'x')"));
            Assert.Contains("wrong number of arguments", lua.Error("WriteFiles.WriteStringToFile(1)"));
            Assert.Contains("string expected, got table", lua.Error("WriteFiles.WriteFrameToFile({})"));
            Assert.Contains("invalid arguments to ctor method: WriteFiles.New", lua.Error("WriteFiles.New(1)"));
        }
    }
}
