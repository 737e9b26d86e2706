/*
 * Runs the MilaTo program's entry point on a semicolon-separated source file and a lookup file of
 * key;value rows, then compares the output text. Without -C each key in the Org column is replaced
 * by its looked-up value. With -C the key stays and the value goes into Ziel, and the file begins
 * with a UTF-8 byte order mark. A key with no lookup row, such as C3, is left as it is, and a
 * value quoted because it holds a semicolon keeps its quotes.
 */
using System.IO;
using Xunit;

namespace deBrileTia.Tests
{
    public class MilaToTests
    {
        [Fact]
        public void ReplacesColumnInPlaceAndIntoOtherColumn()
        {
            var dir = TestUtil.NewTempDir();
            File.WriteAllText(Path.Combine(dir, "Org.csv"), "A1;Alpha\nB2;\"Beta; GmbH\"\n");
            var source = Path.Combine(dir, "source.csv");
            File.WriteAllText(source, "Name;Org;Ziel\nx;A1;\ny;B2;\nz;C3;alt\n");

            var inPlace = Path.Combine(dir, "out", "inplace.csv");
            TestUtil.RunMain("MilaTo.Program, MilaTo", source, inPlace, Path.Combine(dir, "Org.csv"));
            Assert.Equal("Name;Org;Ziel\nx;Alpha;\ny;\"Beta; GmbH\";\nz;C3;alt\n", File.ReadAllText(inPlace).Replace("\r\n", "\n"));

            // The output name bare.csv has no directory, so it lands in the current directory,
            // which is why that file is then read from dir. The finally block restores the old
            // directory so later tests are not affected.
            var old = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(dir);
            try
            {
                TestUtil.RunMain("MilaTo.Program, MilaTo", source, "bare.csv", Path.Combine(dir, "Org.csv"), "-C");
            }
            finally
            {
                Directory.SetCurrentDirectory(old);
            }
            var bytes = File.ReadAllBytes(Path.Combine(dir, "bare.csv"));
            Assert.Equal(new byte[] { 0xEF, 0xBB, 0xBF }, new[] { bytes[0], bytes[1], bytes[2] });
            Assert.Equal("Name;Org;Ziel\nx;A1;Alpha\ny;B2;\"Beta; GmbH\"\nz;C3;alt\n", File.ReadAllText(Path.Combine(dir, "bare.csv")).Replace("\r\n", "\n"));
        }
    }
}
