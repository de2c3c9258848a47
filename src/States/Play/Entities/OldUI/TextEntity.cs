/*
 * Draws an SFML Text, optionally over a WindowDisplay background, and can remove itself from an
 * entity list after a countdown.
 */
using System.Collections.Generic;
using SFML.Window;
using KinectTetris;
using SFML.Graphics;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    public class TextEntity : Entity
    {
        public Text Text;

        protected EntityList<Entity> entityList;
        /// <summary>
        /// Null means no countdown; StartTimedRemoval sets it.
        /// </summary>
        protected float? removeItselfInSeconds;

        public WindowDisplay WindowDisplay;

        public TextEntity(Game game, Text text)
            : base(game)
        {
            this.Text = text;
            removeItselfInSeconds = null;
        }

        public TextEntity(Game game, string str, Font font, uint size, float x, float y, Color color)
            : this(game, new Text(str, font, size))
        {
            Text.Position = new Vector2f(x, y);
            Text.Color = color;
        }

        public override void Update(float elapsedTime)
        {
            if(removeItselfInSeconds != null)
            {
                // A 2-second removal with 0.5-second frames reaches 0 on the fourth Update, and
                // the entity is removed then.
                removeItselfInSeconds = removeItselfInSeconds - elapsedTime;
                if(removeItselfInSeconds <= 0)
                {
                    entityList.Remove(this);
                }
            }
        }

        public override void Draw(RenderTarget renderTarget)
        {
            if (WindowDisplay != null)
            {
                // Drawn first so the text appears on top of the window.
                WindowDisplay.Draw(renderTarget);
            }

            renderTarget.Draw(Text);
        }

        public void StartTimedRemoval(float time, EntityList<Entity> list)
        {
            // The list is kept because Update, not the caller, performs the removal.
            this.entityList = list;
            removeItselfInSeconds = time;
        }
    }
}
