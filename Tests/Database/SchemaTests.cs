using DBFactory;
using Model;
using Xunit;

namespace Tests.Database
{
    public class SchemaTests
    {
        // Every program starts by loading the status codes, devices and fault codes into Model's caches.
        [Fact]
        public void StartupCachesLoad()
        {
            CGetInfo.AddIOControlStatus();
            CGetInfo.AddDeviceInfo();
            CGetInfo.AddDeviceErrors();
            Assert.Equal(25, CGetInfo.IOControlStatus.Count);
        }
    }
}
