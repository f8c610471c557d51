namespace XtuUiLauncher.Tests
{
    using Xunit;

    public class LauncherTests
    {
        [Fact]
        public void OnlyOneLauncherAtATime()
        {
            Assert.True(Launcher.TryCreateLauncher(out Launcher first));
            using (first)
            {
                Assert.False(Launcher.TryCreateLauncher(out Launcher second));
                Assert.Null(second);
            }
        }
    }
}
