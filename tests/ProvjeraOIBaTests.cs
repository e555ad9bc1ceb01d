/*
 * Checks OIB validation by its result and error text: a correct number, wrong lengths, a wrong
 * check digit or a non-digit.
 */
using Common;
using Xunit;

namespace Tests
{
    public class ProvjeraOIBaTests
    {
        [Fact]
        public void ValidOIBHasNoError()
        {
            string error;
            Assert.True(ProvjeraOIBa.OIB_Validacija("12345678903", out error));
            // On success the error is an empty string, not null.
            Assert.Equal("", error);
        }

        [Theory]
        [InlineData("1234567890")]
        [InlineData(null)]
        public void WrongLengthIsReportedFirst(string oib)
        {
            string error;
            Assert.False(ProvjeraOIBa.OIB_Validacija(oib, out error));
            // null and ten digits both fail the length test before any digit check.
            Assert.Equal("OIB mora imati 11 znamenki", error);
        }

        [Theory]
        [InlineData("12345678904")]
        [InlineData("1234567890A")]
        public void WrongCheckDigitOrNonDigitIsNotFormallyValid(string oib)
        {
            string error;
            Assert.False(ProvjeraOIBa.OIB_Validacija(oib, out error));
            // A bad check digit and a letter give the same message.
            Assert.Equal("OIB nije formalno ispravan!", error);
        }

        [Fact]
        public void RemainderOneGivesCheckDigitZero()
        {
            string error;
            // Only the result is checked here, not the error text.
            Assert.True(ProvjeraOIBa.OIB_Validacija("51454752770", out error));
        }
    }
}
