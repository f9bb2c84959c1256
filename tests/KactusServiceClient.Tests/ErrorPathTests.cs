namespace KactusServiceClient.Tests
{
    using Xunit;

    /// <summary>The rules that the bridge's error paths rest on.</summary>
    public class ErrorPathTests : ServerTest
    {
        [Fact]
        public void DisposeBeforeSetAppserverReturns()
        {
            new ComServiceBridge().Dispose();
        }
    }
}
