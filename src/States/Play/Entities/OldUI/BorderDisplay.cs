using SFML.Graphics;
using SFML.Window;
using KinectTetris;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    /// <summary>
    /// Nine-slice frame from a 59-pixel-wide texture: 28-pixel corners, with one-pixel edge strips
    /// at offset 29 that are repeated to fill the gap.
    /// </summary>
    class BorderDisplay : Display
    {
        Sprite topLeft;
        Sprite top;
        Sprite topRight;
        Sprite left;
        Sprite right;
        Sprite bottomLeft;
        Sprite bottom;
        Sprite bottomRight;

        public int ContentPosX { get; private set; }
        public int ContentPosY { get; private set; }

        public BorderDisplay(Game game, Texture graphic, int posX, int posY, int innerWidth, int innerHeight)
            : base(game, posX, posY)
        {
            // The frame overlaps the content by 18 pixels on each side. For example, a 100-wide
            // inner area gives 100 + 56 - 36 = 120.
            Width = innerWidth + 2 * 28 - 36;
            Height = innerHeight + 2 * 28 - 36;
            if (Width < (2 * 28)) Width = 2 * 28;
            // Clamping to 56 ensures the two 28-pixel corners always fit. Below that, the middle
            // loops would get negative counts.
            if (Height < (2 * 28)) Height = 2 * 28; // we need to be able draw the corners atleast
            ContentPosX = calcContentPosX(posX);
            ContentPosY = calcContentPosY(posY);

            topLeft = new Sprite(graphic);
            topLeft.TextureRect = new IntRect(0, 0, 28, 28);
            top = new Sprite(graphic);
            top.TextureRect = new IntRect(28 + 1, 0, 1, 28);
            topRight = new Sprite(graphic);
            topRight.TextureRect = new IntRect(28 + 2, 0, 28, 28);

            left = new Sprite(graphic);
            left.TextureRect = new IntRect(0, 28 + 1, 28, 1);
            right = new Sprite(graphic);
            right.TextureRect = new IntRect(28 + 2, 28 + 1, 28, 1);

            bottomLeft = new Sprite(graphic);
            bottomLeft.TextureRect = new IntRect(0, 28 + 2, 28, 28);
            bottom = new Sprite(graphic);
            bottom.TextureRect = new IntRect(28 + 1, 28 + 2, 1, 28);
            bottomRight = new Sprite(graphic);
            bottomRight.TextureRect = new IntRect(28 + 2, 28 + 2, 28, 28);
            
        }

        public static int calcContentPosX(int borderPosX)
        {
            // Content starts 10 pixels in from the frame edge (28 - 18), matching the overlap used
            // in the size calculation.
            return borderPosX + 28 - 18;
        }

        public static int calcContentPosY(int borderPosY)
        {
            return borderPosY + 28 - 18;
        }

        public override void Update(float elapsedTime)
        {
            
        }

        public override void Draw(RenderTarget renderTarget)
        {
            int curPosX = posX;
            int curPosY = posY;

            // 56 = 2*28 (2 altern. border pieces)
            int middleWidth = Width - 2 * 28;
            // One left and one right strip is drawn per pixel row, so the side loop runs once for
            // each pixel of height between the corners.
            int middleHeight = Height - 2 * 28;

            // TOPLEFT
            topLeft.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(topLeft);
            curPosX += (int)topLeft.ScaledWidth();

            // TOP
            for(int i=0; i < middleWidth; i++)
            {
                top.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(top);
                curPosX += (int)top.ScaledWidth();
            }

            // TOPRIGHT
            topRight.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(topRight);
            curPosX += (int)topRight.ScaledWidth();

            //--------------------------

            curPosY += (int)topRight.ScaledHeight();

            // MIDDLE
            for(int i=0; i < middleHeight; i++)
            {
                curPosX = posX;
                
                // LEFT
                left.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(left);
                curPosX += (int)left.ScaledWidth();

                // This skips the same number of pixels as the top strips, so the right strip lines
                // up with the top-right corner.
                curPosX += middleWidth;

                // RIGHT
                right.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(right);

                curPosY += (int)right.ScaledHeight();
            }

            // --------------------------

            // BOTTOMLEFT
            curPosX = posX;
            bottomLeft.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(bottomLeft);
            curPosX += (int)bottomLeft.ScaledWidth();

            // BOTTOM
            for(int i=0; i < middleWidth; i++)
            {
                bottom.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(bottom);
                curPosX += (int)bottom.ScaledWidth();
            }

            // BOTTOMRIGHT
            bottomRight.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(bottomRight);
        }
    }
}
