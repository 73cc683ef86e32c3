using System;
using System.IO;
using ErrorLogger;
using Xunit;

namespace Tests.Shared
{
    public class ErrorLogTests
    {
        [Fact]
        public void ErrorsGoToDXLogDebugLog()
        {
            ErrorLog.Initialize(log4net.LogManager.GetLogger(typeof(ErrorLogTests)));
            string marker = Guid.NewGuid().ToString("N");
            ErrorLog.Error("Failed set spectrum parameters " + marker, new InvalidOperationException("boom"));
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DXLog-debug.log");
            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.Contains("ERROR", text);
            Assert.Contains(marker, text);
            Assert.Contains("boom", text);
        }
    }
}
