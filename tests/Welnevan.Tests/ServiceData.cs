using System.Reflection;
using Amazon;
using Xunit.Sdk;

[assembly: Welnevan.Tests.ServiceData]

namespace Welnevan.Tests
{
    // Each test has its own service data (the AWS stand-in's cloud, Branch's links and credits), which the stand-ins
    // otherwise keep in a folder shared by runs.
    public sealed class ServiceDataAttribute : BeforeAfterTestAttribute
    {
        public override void Before(MethodInfo methodUnderTest)
        {
            AwsStandIn.DataPath = Game.NewFolder();
        }

        public override void After(MethodInfo methodUnderTest)
        {
            Game.DeleteFolder(AwsStandIn.DataPath);
            AwsStandIn.DataPath = null;
        }
    }
}
