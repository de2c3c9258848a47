using System.IO;
using System.Linq;
using KinectArtillery.Main;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using Xunit;

namespace Tests
{
    public class OptionsTests
    {
        private readonly GameFixture fixture = GameFixture.Instance;

        /// <summary>
        /// A click on the pause menu's Sound checkbox saves the option at once, and the
        /// next start loads it; a missing or corrupt options file gives the defaults.
        /// </summary>
        [Fact]
        public void SoundCheckboxIsSavedAndLoadedAtTheNextStart()
        {
            var state = fixture.NewMatch();
            var pauseMenu = (EntityList<Entity>)GameFixture.Get(state, "pauseMenuEntities");
            var checkbox = pauseMenu.CreateCopy().OfType<CheckboxSound>().Single();
            fixture.Frame(0);
            pauseMenu.Draw(fixture.Game.Window);
            Assert.True(fixture.Game.Options.SoundActive);

            checkbox.OnMouseReleased(checkbox.posX - 26, checkbox.posY);

            Assert.False(fixture.Game.Options.SoundActive);
            Assert.False(Game.OptionsData.Load().SoundActive);
            Assert.True(Game.OptionsData.Load().MusicActive);

            File.WriteAllText("OptionsData2", "not an options file");
            Assert.True(Game.OptionsData.Load().SoundActive);
            File.Delete("OptionsData2");
            Assert.True(Game.OptionsData.Load().SoundActive);

            checkbox.OnMouseReleased(checkbox.posX - 26, checkbox.posY);
            Assert.True(fixture.Game.Options.SoundActive);
        }
    }
}
