using KinectArtillery.Main;
using KinectArtillery.Main.States.Play.Entities.OldUI;
using SFML.Graphics;
using SFML.Window;

namespace KinectTetris.Main.States.Menu.Entities
{
    /// <summary>
    /// Toggle with four textures for unchecked and checked, each in a normal and a hover state. It
    /// has an optional label, and the box can sit right or left of the label.
    /// </summary>
    public class Checkbox : KinectArtillery.Main.States.Play.Entities.OldUI.MenuEntity
    {
        /// <summary>
        /// Gap in pixels between the box and the label when the box sits left of the label.
        /// </summary>
        private const int DISTANCE_CHECKBOX_LEFT = 10;
        public Game game;
        public Texture imageNormal, imageChecked, imageNormalHover, imageCheckedHover;
        public Sprite sprite;

        public bool check;

        /// <summary>
        /// Last position given to DrawAt. The mouse handlers test against it, so a checkbox gets no
        /// hits until it has been drawn once.
        /// </summary>
        public int posX, posY;
        public bool checkboxRight = true;

        public TextEntity textEntity;
        
        /// <summary>
        /// The sprite is only created when the matching initial texture is non-null; with a null
        /// texture it stays null and the mouse handlers throw when they read its size.
        /// </summary>
        public Checkbox(Texture imageNormal, Texture imageChecked, Texture imageNormalHover, Texture imageCheckedHover, bool initialCheck, bool isVisible)
        {
            this.imageNormal = imageNormal;
            this.imageChecked = imageChecked;
            this.imageNormalHover = imageNormalHover;
            this.imageCheckedHover = imageCheckedHover;
            this.isVisible = isVisible;
            this.check = initialCheck;
            if (check)
                sprite = imageChecked != null ? new Sprite(imageChecked) : sprite;
            else
                sprite = imageNormal != null ? new Sprite(imageNormal) : sprite;
        }
        

        /// <summary>
        /// Tests against the box with the label offset that DrawAt uses. Bounds are exclusive, so
        /// the edge pixels do not count as a hit.
        /// </summary>
        public override bool OnMousePressed(int posX, int posY)
        {
            // check if this class is visible/active
            if (!isVisible)
                return false;
            int calcPosX = textEntity == null ? this.posX : (int)(checkboxRight ? this.posX + textEntity.Text.GetRect().Width : this.posX - sprite.ScaledWidth() - DISTANCE_CHECKBOX_LEFT);
            int calcPosY = textEntity != null ? (int)(this.posY - textEntity.Text.GetRect().Height / 2) : this.posY;
            
            // check if the mouse has been pressed on the checkbox
            if (posX > calcPosX && posX < (calcPosX + sprite.ScaledWidth())  && posY > calcPosY && posY < (calcPosY + sprite.ScaledHeight()))
                return true;
            else
                return false;
            
        }

        public override bool OnMouseReleased(int posX, int posY)
        {
            // check if this class is visible/active
            if (!isVisible)
                return false;
            // With a label, the box is raised by half the label height so it lines up with the
            // text; this matches the offset DrawAt uses.
            int calcPosX, calcPosY = textEntity != null ? (int)(this.posY - textEntity.Text.GetRect().Height / 2) : this.posY;
            
            // check if there is a textEntity and calculate its position/translate it
            if (textEntity != null)
            {
                // Box right of the label: e.g. posX 100 with label width 80 puts the box at x 180.
                // Box left of the label: posX minus box width minus 10.
                if(checkboxRight)
                    calcPosX = (int)(this.posX + textEntity.Text.GetRect().Width);
                else
                    calcPosX = (int)(this.posX - sprite.ScaledWidth() - DISTANCE_CHECKBOX_LEFT);
            }
            else
                calcPosX = this.posX;

            // check if the mouse has been released on the checkbox and change its state
            if (posX > calcPosX && posX < (calcPosX + sprite.ScaledWidth()) && posY > calcPosY && posY < (calcPosY + sprite.ScaledHeight()))
            {
                // The sprite switches to the hover image of the new state, because the mouse is
                // still over the box when it is released.
                if (check)
                {
                    sprite = imageNormalHover != null ? new Sprite(imageNormalHover) : sprite;
                }
                else sprite = imageCheckedHover != null ? new Sprite(imageCheckedHover) : sprite;
                // The state flips before Execute, so subclasses read the new value of check.
                check = !check;
                SoundManager.Instance.PlaySound(KinectArtillery.Main.SoundEvent.MenuClick);
                this.Execute();
                return true;
            }
            else
                return false;
        }

        public override bool OnMouseMoved(int posX, int posY)
        {
            // check if this class is visible/active
            if (!isVisible)
                return false;
            // Must use the same offset as OnMouseReleased and DrawAt, or the hover area and the
            // click area drift apart from the drawn box.
            int calcPosX, calcPosY = textEntity != null ? (int)(this.posY - textEntity.Text.GetRect().Height / 2) : this.posY;
            
            // check if there is a textEntity and calculate its position/translate it
            if (textEntity != null)
            {
                if(checkboxRight)
                    calcPosX = (int)(this.posX + textEntity.Text.GetRect().Width);
                else
                    calcPosX = (int)(this.posX - sprite.ScaledWidth() - DISTANCE_CHECKBOX_LEFT);
            }
            else
                calcPosX = this.posX;

            // check if the mouse is over the checkbox and show the matching hover state
            if (posX > calcPosX && posX < (calcPosX + sprite.ScaledWidth()) && posY > calcPosY && posY < (calcPosY + sprite.ScaledHeight()))
                sprite.Texture = check ? imageCheckedHover : imageNormalHover;
            else
                sprite.Texture = check ? imageChecked : imageNormal;

            // Always returns false, so a mouse move is never consumed and other entities still
            // receive it.
            return false;
        }

        /// <summary>
        /// Draws the checkbox, or the checkbox with its attached textEntity, at the given position
        /// and remembers that position for the mouse handling.
        /// </summary>
        /// <param name="renderTarget">The RenderTarget that sfml set.</param>
        /// <param name="posX">The X coordinate that is used to draw the checkbox.</param>
        /// <param name="posY">The Y coordinate that is used to draw the checkbox.</param>
        public override void DrawAt(RenderTarget renderTarget, int posX, int posY)
        {
            // check if class is visible, set shared posX and posY and then translate the coordinates
            if (isVisible)
            {
                // Stored before drawing so that the next mouse events test against where the box
                // actually appears.
                this.posX = posX;
                this.posY = posY;
                // check if a textEntity is attached to the class
                if (textEntity != null)
                {
                    // translate the textEntity to the given position
                    textEntity.Text.Position = new Vector2f(posX, posY);

                    // translate the checkbox to be right or left of the textEntity
                    if (checkboxRight) 
                        sprite.Position = new Vector2f(posX + textEntity.Text.GetRect().Width, (int)(posY - textEntity.Text.GetRect().Height / 2));
                    else
                        sprite.Position = new Vector2f(posX - sprite.ScaledWidth() - DISTANCE_CHECKBOX_LEFT, (int)(posY - textEntity.Text.GetRect().Height / 2));
                    
                    // draw the textEntity on the RenderTarget
                    textEntity.Draw(renderTarget);
                }
                else
                    sprite.Position = new Vector2f(posX, posY);
                // The box is drawn after the label, so it stays on top if the two overlap.
                renderTarget.Draw(sprite);
            }
        }
        // empty methods, only used bc its a menuEntity
        public override void Execute()
        {
        }

        /// <summary>
        /// Empty because a checkbox is drawn through DrawAt and has nothing to advance per frame.
        /// </summary>
        public override void Update(float elapsedTime)
        {
        }

        public override void Draw(RenderTarget renderTarget)
        {
        }
    }
}
