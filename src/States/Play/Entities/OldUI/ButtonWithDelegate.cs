/*
 * Button whose Execute raises an event, so callers attach click handlers as delegates instead of
 * subclassing. The constructor stores the textures and position, starts on the normal image, and
 * makes a white label in the standard font that DrawAt later centers.
 */
using SFML.Graphics;
using SFML.Window;
using KinectTetris;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    class ButtonWithDelegate : Button
    {
        public delegate void ButtonPressedDelegate();

        public event ButtonPressedDelegate EventButtonPressed;

        public ButtonWithDelegate(Game game, Texture imageNormal, Texture imageDown, Texture imageHover, string text, 
            bool isVisible, ButtonPressedDelegate initialDelegate, int posX=0, int posY=0)
            : base(isVisible)
        {
            this.game = game;
            this.imageNormal = imageNormal;
            this.imageDown = imageDown;
            this.imageHover = imageHover;
            this.posX = posX;
            this.posY = posY;

            sprite = new Sprite(imageNormal);

            textEntity = new TextEntity(game, text, game.LoadFont(Constants.STANDARD_FONT), Constants.STANDARD_FONT_NORMAL, 0, 0, Color.White);

            // The initial handler is optional; more can be added to EventButtonPressed later.
            if(initialDelegate != null)
            {
                this.EventButtonPressed += initialDelegate;
            }
        }

        public override void Execute()
        {
            // Guards the no-subscriber case, where raising the event would throw.
            if(EventButtonPressed != null)
            {
                EventButtonPressed();
            }
        }
    }
}
