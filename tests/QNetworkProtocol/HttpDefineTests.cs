/*
 * Checks the HTTP authorization helpers against each other. CQAuthBuilder answers a Basic or
 * Digest challenge, and CQAuthChecker parses the resulting header and, for Digest, recomputes the
 * response from method and password. Digest field parsing, a Basic value without a colon and
 * Content-Type boundary parsing are checked too.
 */
using System;
using System.Text;
using QNetwork.Protocol.Http.Define;
using Xunit;

namespace Tests.QNetworkProtocol
{
    public class HttpDefineTests
    {
        [Theory]
        [InlineData("Basic realm=\"Server\"")]
        [InlineData("Digest realm=\"Server\", nonce=\"5e1f0c2a\"")]
        [InlineData("Digest realm=\"IP Camera\", nonce=\"5e1f0c2a\"")]
        public void AuthBuilder_AnswersChallenge_CheckerAcceptsItAndRefusesWrongPassword(string challenge)
        {
            CQAuthBuilder builder = new CQAuthBuilder { UserName = "admin", Password = "pa:ss", Method = "GET", Uri = "/live" };
            Assert.True(builder.Build(challenge, out string hr));
            string line = builder.ToString();
            // The header line keeps the challenge's scheme, the word before the first space.
            Assert.StartsWith("Authorization: " + challenge.Split(' ')[0] + " ", line);
            Assert.EndsWith("\r\n", line);

            CQAuthChecker checker = new CQAuthChecker();
            // Parse takes the value after the header name, with the trailing CRLF removed.
            Assert.True(checker.Parse(line.Substring("Authorization: ".Length).TrimEnd()));
            Assert.Equal("admin", checker.UserName);
            if (checker.Auth_Type == AuthTypes.Basic)
            {
                // The whole 'pa:ss' comes back, so only the first colon separates user from
                // password.
                Assert.Equal("pa:ss", checker.Password);
            }
            else
            {
                // Realm and nonce are echoed exactly, including a realm that contains a space.
                Assert.Contains(challenge.Substring("Digest ".Length), line);
                Assert.Equal("5e1f0c2a", checker.Nonce);
                checker.Method = "GET";
                checker.Password = "pa:ss";
                // BuildResponse recomputes from the parsed fields plus Method and Password, so
                // only the right password matches the response that was received.
                Assert.Equal(checker.Response, checker.BuildResponse());
                checker.Password = "pass";
                Assert.NotEqual(checker.Response, checker.BuildResponse());
            }
        }

        [Fact]
        public void AuthChecker_TakesNonceNotCnonce_AndRefusesBasicWithoutColon()
        {
            CQAuthChecker checker = new CQAuthChecker();
            // cnonce follows nonce and its name ends in 'nonce'; Nonce must still hold nonce's own
            // value.
            Assert.True(checker.Parse("Digest username=\"admin\", realm=\"Server\", nonce=\"5e1f\", uri=\"/live\", cnonce=\"0a4b\", nc=00000001, response=\"9d\""));
            Assert.Equal("5e1f", checker.Nonce);
            Assert.Equal("/live", checker.Uri);

            // Base64 of a user name with no colon is refused.
            Assert.False(new CQAuthChecker().Parse("Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("admin"))));
        }

        [Theory]
        [InlineData("multipart/x-mixed-replace;boundary=QBound")]
        [InlineData("multipart/x-mixed-replace; boundary=\"QBound\"")]
        public void ContentType_ParsesBoundaryWithOrWithoutSpace(string value)
        {
            CQContentType type = new CQContentType();
            Assert.True(type.Parse(value));
            Assert.Equal("multipart/x-mixed-replace", type.Type);
            Assert.Equal("QBound", type.Multipart);
            // The boundary is written back without the space and without quotes.
            Assert.Equal("multipart/x-mixed-replace;boundary=QBound", type.ToString());
        }
    }
}
