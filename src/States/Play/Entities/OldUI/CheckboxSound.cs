/*
 * A checkbox bound to game.Options.SoundActive. It starts from the option's value and writes the
 * toggled state back when clicked.
 */
using KinectArtillery.Main;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using KinectTetris.Main.States.Menu.Entities;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    /// <summary>
    /// Checkbox to (de-)activate sound played on interaction
    /// </summary>
    public class CheckboxSound : Checkbox
    {
        public CheckboxSound(Game game, Texture imageNormal, Texture imageChecked, Texture imageNormalHover, Texture imageCheckedHover)
            : base(imageNormal, imageChecked, imageNormalHover, imageCheckedHover, game.Options.SoundActive, true)
        {
             this.game = game;
             // The label is fetched from Locale once, here, so a later SwitchLanguage does not
             // change it. With checkboxRight false, the box sits to the left of the label.
             this.textEntity = new TextEntity(game, Locale.Get(Locale.MENU_SOUND_CHECKBOX), game.LoadFont(Constants.STANDARD_FONT), Constants.STANDARD_FONT_NORMAL, 0, 0, Color.White);
             this.checkboxRight = false;
        }


        public override void Execute()
        {
            // Checkbox flips check before it calls Execute, so this stores the new state.
            game.Options.SoundActive = this.check;
        }

        public override void Draw(RenderTarget renderTarget)
        {
            base.DrawAt(renderTarget, posX, posY);
        }
    }
}
