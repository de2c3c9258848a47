/*
 * Checks that Game.Close detaches the window's MouseMoved handlers, stops the sensor's thread and
 * closes the window. It runs in the collection "Close", which GameFixture orders last because it
 * ends the shared game.
 */
using Xunit;

namespace Tests
{
    [Collection("Close")]
    public class CloseTests
    {
        /// <summary>
        /// Closing the window unhooks the mouse, stops the sensor and closes the window.
        /// </summary>
        [Fact]
        public void ClosingTheWindowStopsTheSensorAndClosesTheWindow()
        {
            var fixture = GameFixture.Instance;
            // Restarts the thread that GameFixture stopped, so the asserts below show that Close
            // stops a running sensor.
            fixture.Sensor.Start();
            Assert.NotNull(GameFixture.Get(fixture.Game.Window, "MouseMoved"));

            fixture.Game.Close();

            Assert.False(fixture.Game.Window.IsOpen());
            Assert.Null(GameFixture.Get(fixture.Game.Window, "MouseMoved"));
            Assert.False((bool)GameFixture.Get(fixture.Sensor, "running"));
            Assert.False(((System.Threading.Thread)GameFixture.Get(fixture.Sensor, "thread")).IsAlive);
        }
    }
}
