using WindowUCLibrary;
using WindowUCLibrary.SNMPWizzard;
using Xunit;

namespace RepeaterPlugins.Tests.Helpers
{
    public class SetupWizzardHelperTests
    {
        static SetupWizzardArgs Args(object template = null, int templateIndex = 0, string oldAuth = "oldauth1", string auth = "authkey1",
            string confAuth = "authkey1", string oldPriv = "oldpriv1", string priv = "privkey1", string confPriv = "privkey1",
            object privLevel = null, int privLevelIndex = 0)
        {
            return new SetupWizzardArgs(template ?? "template", templateIndex, "user", oldAuth, auth, confAuth, oldPriv, priv, confPriv,
                privLevel ?? "level", privLevelIndex);
        }

        [Fact]
        public void IsSetupValid_AcceptsCompleteInput()
        {
            string message;
            Assert.True(SetupWizzardHelper.IsSetupValid(Args(), out message));
            Assert.Equal("", message);
        }

        public static TheoryData<SetupWizzardArgs, string> Failures => new TheoryData<SetupWizzardArgs, string>
        {
            { Args(templateIndex: -1), "Selected Template User missing!" },
            { Args(oldAuth: "short"), "Old Authentication key must be at least 8 charachters!" },
            { Args(auth: null), "Authentication key and Confirm Authentication key must be at least 8 charachters!" },
            { Args(confAuth: "1234567"), "Authentication key and Confirm Authentication key must be at least 8 charachters!" },
            { Args(confAuth: "AUTHKEY1"), "Authentication key and Confirm Authentication key must be equal!" },
            { Args(oldPriv: ""), "Old Privacy key must be at least 8 charachters!" },
            { Args(priv: "1234567"), "Privacy key and Confirm Privacy key must be at least 8 charachters!" },
            { Args(confPriv: "privkey2"), "Privacy key and Confirm Privacy key must be equal!" },
            { Args(privLevelIndex: -1), "Selected Privilage Level missing!" },
        };

        [Theory]
        [MemberData(nameof(Failures))]
        public void IsSetupValid_ReportsTheFirstFailedCheck(SetupWizzardArgs args, string expected)
        {
            string message;
            Assert.False(SetupWizzardHelper.IsSetupValid(args, out message));
            Assert.Equal(expected, message);
        }
    }
}
