/*
 * Checks LicenseKey's non-public nested codecs, which turn bytes into text codes and back: each
 * codec's symbols must come from its own character set, a code must parse back to the same bytes,
 * and a symbol outside the set must fail.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Xunit;
using ZaltaVex.Licensing.Management.v4;

namespace Security.Tests
{
    public class LicenseKeyTests
    {
        /// <summary>
        /// Finds a non-public nested type of LicenseKey by name and calls its non-public
        /// constructor, so each codec is used only through ILicenseCodeSupport.
        /// </summary>
        private static ILicenseCodeSupport Codec(string name)
        {
            Type type = typeof(LicenseKey).GetNestedType(name, BindingFlags.NonPublic);
            return (ILicenseCodeSupport)Activator.CreateInstance(type, true);
        }

        [Theory]
        [InlineData("Base16CodeSupport", 16)]
        [InlineData("Base32CodeSupport", 32)]
        [InlineData("Base10CodeSupport", 10)]
        [InlineData("UnambiguousBase32CodeSupport", 32)]
        [InlineData("Base64CodeSupport", 64)]
        public void CodeRoundTripsWithLeadingZerosInItsCharacterSet(string name, int symbols)
        {
            ILicenseCodeSupport codec = Codec(name);
            // The zero bytes at both ends test whether zeros are kept; the two-zero round trip
            // checks this when the data holds nothing else.
            byte[] data = { 0, 0, 1, 255, 128, 7, 0 };

            byte[] code = codec.MakeCode(data);

            // The count of distinct symbols must equal the base in the theory data; for example,
            // both base-32 codecs need 32.
            Assert.Equal(symbols, codec.CharacterSet.Distinct().Count());
            Assert.All(Encoding.ASCII.GetString(code), symbol => Assert.Contains(symbol, codec.CharacterSet));
            Assert.Equal(data, codec.ParseCode(code));
            Assert.Equal(new byte[] { 0, 0 }, codec.ParseCode(codec.MakeCode(new byte[] { 0, 0 })));
        }

        [Fact]
        public void ParseCodeRejectsASymbolOutsideTheCharacterSet()
        {
            // The test expects the 0 in "AB0" to be outside the unambiguous base-32 set.
            Assert.Throws<FormatException>(() => Codec("UnambiguousBase32CodeSupport").ParseCode(Encoding.ASCII.GetBytes("AB0")));
        }
    }
}
