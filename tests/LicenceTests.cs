using ImageAdapt;
using Xunit;

namespace Tests
{
    public class LicenceTests
    {
        // Only refusals: no valid code is made or sought here.
        [Theory]
        [InlineData("SecurityKey", "ABCDEFGH", "12-3456-78")]            // GameManager65's checkCipher secret: "ey" is no exponent
        [InlineData("1002|1230|2230|3230|4000|1002", "ABCDEFGH", "5-1111-5")] // 5^2 mod 10 = 5, but the code's first number is 12
        [InlineData("1002|1230|2230|3230|4000|1002", "AB", "5-1111-5")]       // code too short
        public void ValidateCodeRefusesWrongCode(string info, string code, string pattern)
        {
            Assert.False(CodeUtil.ValidateCode(info, code, pattern));
        }
    }
}
