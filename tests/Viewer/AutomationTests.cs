/*
 * Checks the automation client in two ways: the Marshaller must turn tagged native error text into
 * the matching managed exceptions, and a PelvotorApplication must count as running only while it
 * exists and is not disposed.
 */
using System;
using System.Reflection;
using Autodesk.Pelvotor.Api.Automation;
using Xunit;

namespace Tests.Viewer
{
    // Job J: the automation client of 008.
    public class AutomationTests
    {
        /// <summary>
        /// Finds the Marshaller by reflection and calls ThrowAnyException with msg; reflection
        /// wraps whatever is thrown in TargetInvocationException, so the inner exception is
        /// returned, or null when nothing is thrown.
        /// </summary>
        static Exception Thrown(string msg)
        {
            var method = typeof(PelvotorApplication).Assembly.GetType("Autodesk.Pelvotor.Api.Automation.Marshaller")
                .GetMethod("ThrowAnyException", BindingFlags.Public | BindingFlags.Static);
            try
            {
                method.Invoke(null, new object[] { msg });
                return null;
            }
            catch (TargetInvocationException exc)
            {
                return exc.InnerException;
            }
        }

        /// <summary>
        /// Wraps value in nwAPI.name tags, the form the Marshaller reads.
        /// </summary>
        static string Tag(string name, string value) { return "<nwAPI." + name + ">" + value + "</nwAPI." + name + ">"; }

        [Fact]
        public void Marshaller_MapsTaggedNativeErrors()
        {
            var arg = Assert.IsType<ArgumentException>(Thrown(Tag("ExceptionType", "ArgumentException") + Tag("ExceptionBaseMessage", "bad") + Tag("ExceptionParamName", "p")));
            Assert.Equal("p", arg.ParamName);
            Assert.StartsWith("bad", arg.Message);
            Assert.IsType<NotSupportedException>(Thrown(Tag("ExceptionType", "NotSupportedException")));
            Assert.IsType<AutomationDocumentFileException>(Thrown(Tag("ExceptionType", "DocumentFileException")));
            // other types give the full message, with the native text when verbose
            var other = Assert.IsType<InvalidOperationException>(Thrown("<nwAPI.Verbose/>" + Tag("ExceptionType", "Odd") + Tag("ExceptionMessage", "full") + Tag("ExceptionString", "native")));
            Assert.Equal("full [ ToString: native]", other.Message);
            // Without an ExceptionType tag, nothing is thrown.
            Assert.Null(Thrown(Tag("ExceptionMessage", "no type")));
        }

        [Fact]
        public void Application_AttachesOnlyWhileStarted()
        {
            Assert.Null(PelvotorApplication.TryGetRunningInstance());
            // The using block disposes app a second time after the explicit Dispose, so the test
            // also requires a repeated Dispose to pass quietly; afterwards no running instance may
            // remain.
            using (var app = new PelvotorApplication())
            {
                app.Visible = true;
                using (PelvotorApplication.GetRunningInstance()) { }
                app.Dispose();
                Assert.Throws<ObjectDisposedException>(() => app.Visible = false);
            }
            Assert.Null(PelvotorApplication.TryGetRunningInstance());
        }
    }
}
