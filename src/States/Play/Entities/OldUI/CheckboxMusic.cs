/*
 * A checkbox bound to game.Options.MusicActive. It starts with the option's value, and each click
 * that toggles it writes the new state back through Execute.
 */
using KinectArtillery.Main;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using KinectTetris.Main.States.Menu.Entities;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    /// <summary>
    /// Checkbox to (de-)activate the background music
    /// </summary>
    public class CheckboxMusic : Checkbox
    {
        public CheckboxMusic(Game game, Texture imageNormal, Texture imageChecked, Texture imageNormalHover, Texture imageCheckedHover)
            : base(imageNormal, imageChecked, imageNormalHover, imageCheckedHover, game.Options.MusicActive, true)
        {
            this.game = game;
            // The label is fixed text, not looked up in Locale, so it reads "Music" in either
            // language. With checkboxRight false, the box is placed to the left of it.
            this.textEntity = new TextEntity(game, "Music", game.LoadFont(Constants.STANDARD_FONT), Constants.STANDARD_FONT_NORMAL, 0, 0, Color.White);
            this.checkboxRight = false;
        }


        public override void Execute()
        {
            game.Options.MusicActive = this.check;
        }

        public override void Draw(RenderTarget renderTarget)
        {
            // Draws at the position DrawAt last stored; before any DrawAt call that position is
            // (0,0).
            base.DrawAt(renderTarget, posX, posY);
        }
    }
}
