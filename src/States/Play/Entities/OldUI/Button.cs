/*
 * Clickable menu image with an optional centered label. Mouse handlers hit-test against the
 * position where the button was last drawn and swap the sprite between normal, pressed and hover
 * textures. A release inside the bounds plays the menu click sound and calls Execute, which is
 * empty here so subclasses can override it.
 */
using SFML.Graphics;
using SFML.Window;
using KinectTetris;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    class Button : MenuEntity
    {
        public Game game;
        public Texture imageNormal;
        public Texture imageDown;
        public Texture imageHover;
        public Sprite sprite;
        public int posX;
        public int posY;

        public TextEntity textEntity;

        /// <summary>
        /// sprite is not set here; a subclass must assign it before any mouse event or draw, since
        /// all of them read it.
        /// </summary>
        public Button(bool isVisible)
        {
            this.isVisible = isVisible;
        }

        public override bool OnMousePressed(int posX, int posY)
        {
            if(!isVisible)
            {
                return false;
            }

            // Strict comparisons leave the edge pixels outside, and the bounds use posX and posY
            // from the last DrawAt.
            if (posX > this.posX && posX < this.posX + sprite.ScaledWidth() &&
                posY > this.posY && posY < this.posY + sprite.ScaledHeight())
            {
                // A missing texture keeps the current sprite; a new Sprite starts at the origin
                // until DrawAt moves it.
                sprite = (imageDown != null) ? new Sprite(imageDown) : sprite;
                return true;
            }

            return false;
        }

        public override bool OnMouseReleased(int posX, int posY)
        {
            if(!isVisible)
            {
                return false;
            }

            if (posX > this.posX && posX < this.posX + sprite.ScaledWidth() &&
                posY > this.posY && posY < this.posY + sprite.ScaledHeight())
            {
                sprite = (imageNormal != null) ? new Sprite(imageNormal) : sprite;
                SoundManager.Instance.PlaySound(SoundEvent.MenuClick);
                Execute();
                return true;
            }

            return false;
        }

        public override bool OnMouseMoved(int posX, int posY)
        {
            if (!isVisible)
            {
                return false;
            }

            if (posX > this.posX && posX < this.posX + sprite.ScaledWidth() &&
                posY > this.posY && posY < this.posY + sprite.ScaledHeight())
            {
                sprite = (imageHover != null) ? new Sprite(imageHover) : sprite;
            }
            else
            {
                sprite = (imageNormal != null) ? new Sprite(imageNormal) : sprite;
            }
            // Returning false lets other entities react to the same move.
            return false;
        }

        public override void DrawAt(RenderTarget renderTarget, int posX, int posY)
        {
            if(isVisible)
            {
                // Storing the drawn position is what the hit tests compare against.
                this.posX = posX;
                this.posY = posY;

                sprite.Position = new Vector2f(posX, posY);

                renderTarget.Draw(sprite);

                if(textEntity != null)
                {
                    // A 200x50 sprite with an 80x20 label drawn at (0,0) puts the text at x = 100
                    // - 40 = 60 and y = (int)(25 - 14.3) = 10.
                    textEntity.Text.Position = new Vector2f((int)(posX + sprite.ScaledWidth() / 2f - textEntity.Text.GetRect().Width / 2f),
                        (int)(posY + sprite.ScaledHeight() / 2f - textEntity.Text.GetRect().Height / 1.4f));
                    textEntity.Draw(renderTarget);
                }
            }
        }

        public override void Execute()
        {
            
        }

        public override void Update(float elapsedTime)
        {
        }

        public override void Draw(RenderTarget renderTarget)
        {
            DrawAt(renderTarget, posX, posY);
        }
    }
}
