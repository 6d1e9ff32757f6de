/*
 * These tests check how IniFile reads text into sections and keys and writes values back with
 * ToString. Most build an IniFile from a string and parse ToString's output again, so they check
 * that a value survives the round trip. They also cover SaveKeyToFile, which writes one key into a
 * file on disk, and the encode/decode pair for values that would break the line format.
 */
using System;
using System.IO;
using FentaTro.Resources;
using Xunit;

namespace FentaTro.Tests
{
    public class IniFileTests
    {
        [Fact]
        public void SectionsAndKeysAreReadAndWrittenBack()
        {
            // The input mixes \r\n and \n line endings, a blank line and spaces around '='. "
            // 27020" is expected back as "27020", so keys and values are trimmed.
            var ini = new IniFile("[ServerSettings]\r\nRCONPort = 27020\r\nServerAdminPassword=secret\n\n[SessionSettings]\nSessionName=My Server\n");

            Assert.Equal("27020", ini.GetValue("ServerSettings", "RCONPort"));
            Assert.Null(ini.GetValue("ServerSettings", "Missing"));
            Assert.Null(ini.GetValue("NoSuchSection", "RCONPort"));

            // Adding a key that did not exist to an existing section must keep the other keys and
            // sections through ToString.
            ini.SetValue("ServerSettings", "RCONEnabled", "True");
            var reread = new IniFile(ini.ToString());
            Assert.Equal("secret", reread.GetValue("ServerSettings", "ServerAdminPassword"));
            Assert.Equal("True", reread.GetValue("ServerSettings", "RCONEnabled"));
            Assert.Equal("My Server", reread.GetValue("SessionSettings", "SessionName"));
        }

        [Fact]
        public void LinesWithTwoEqualsAndKeysBeforeAnySectionAreSkippedAndARepeatedSectionStartsAfresh()
        {
            // "Orphan=1" comes before any section, so no "" section is made. "Url=a=b" has two '='
            // and is dropped. The second [A] replaces the first, losing First, while B keeps X.
            var ini = new IniFile("Orphan=1\n[A]\nFirst=1\n[B]\nUrl=a=b\nX=1\n[A]\nSecond=2\n");

            Assert.False(ini.TryGetSection("", out _));
            Assert.Null(ini.GetValue("B", "Url"));
            Assert.Null(ini.GetValue("A", "First"));
            Assert.Equal("2", ini.GetValue("A", "Second"));
            Assert.Equal("1", ini.GetValue("B", "X"));
        }

        [Fact]
        public void SaveKeyToFileChangesOnlyThatKeyOnDisk()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            File.WriteAllText(path, "[ClientSettings]\nBattlEye=False\nAutoStartServer=True\n");
            try
            {
                var edited = new IniFile(File.ReadAllText(path));
                edited.SetValue("ClientSettings", "BattlEye", "True");
                edited.SetValue("ClientSettings", "AutoStartServer", "False");

                // Only BattlEye is copied to disk: AutoStartServer stays True in the file although
                // it is False in memory. A section that doesn't exist writes nothing and adds no
                // section.
                edited.SaveKeyToFile("ClientSettings", "BattlEye", path, edited);
                edited.SaveKeyToFile("Missing", "BattlEye", path, edited);

                var onDisk = new IniFile(File.ReadAllText(path));
                Assert.Equal("True", onDisk.GetValue("ClientSettings", "BattlEye"));
                Assert.Equal("True", onDisk.GetValue("ClientSettings", "AutoStartServer"));
                Assert.False(onDisk.TryGetSection("Missing", out _));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void EncodedValuesSurviveEqualsAndLineBreaks()
        {
            var ini = new IniFile("");
            // The value contains '=' and a line break. Stored raw, it would either split into two
            // lines or be dropped as a line with two '='.
            string args = "-mods=123,456 -log\n-NoBattlEye";
            ini.SetValue("CustomCommandArgs", "CommandLineArgs", ini.EncodeSpecialCharacters(args));

            var reread = new IniFile(ini.ToString());
            // Decoding gives back the exact original string, and a missing key still gives null.
            Assert.Equal(args, reread.GetValueWithSpecialHandling("CustomCommandArgs", "CommandLineArgs"));
            Assert.Null(reread.GetValueWithSpecialHandling("CustomCommandArgs", "Missing"));
        }
    }
}
