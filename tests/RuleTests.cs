/*
 * Checks three rules apart from the frame loop: how EntityList defers changes made inside ForEach,
 * that running out of health decides the winner before points can, and how Locale looks up and
 * formats texts. Only the health test needs the shared GameFixture and a match.
 */
using System;
using System.Collections.Generic;
using KinectArtillery.Main;
using KinectArtillery.Main.States.Play.Entities;
using Xunit;

namespace Tests
{
    public class RuleTests
    {
        /// <summary>
        /// An Entity that only counts Update calls and draws nothing, so the test can tell which
        /// entities a ForEach pass reached.
        /// </summary>
        private class Counter : Entity
        {
            public int Updates;

            public Counter() : base(null)
            { }

            public override void Update(float elapsedTime)
            {
                Updates++;
            }

            public override void Draw(SFML.Graphics.RenderTarget renderTarget)
            { }
        }

        /// <summary>
        /// During ForEach an added entity waits for the next pass, a removed one finishes this
        /// pass marked, and one added and removed in the same pass never stays.
        /// </summary>
        [Fact]
        public void EntityListDefersAddAndRemoveDuringForEach()
        {
            var list = new EntityList<Entity>();
            var old = new Counter();
            var added = new Counter();
            var passing = new Counter();
            list.Add(old);

            // The body runs once, for old alone, and queues two adds and two removes while the
            // pass is still going.
            list.ForEach(entity =>
            {
                entity.Update(0);
                list.Add(added);
                list.Add(passing);
                list.Remove(passing);
                list.Remove(old);
            });

            Assert.Equal(1, old.Updates);
            Assert.True(old.MarkedForRemoval);
            Assert.Equal(0, added.Updates);
            Assert.Equal(new List<Entity> { added }, list.CreateCopy());

            // Outside ForEach a removal takes effect at once and leaves the entity unmarked.
            list.Remove(added);
            Assert.Empty(list.CreateCopy());
            Assert.False(added.MarkedForRemoval);
        }

        /// <summary>
        /// Losing the last health point makes the other pawn win, even with ten points.
        /// </summary>
        [Fact]
        public void LosingAllHealthLetsTheOtherWinBeforePoints()
        {
            var fixture = GameFixture.Instance;
            var state = fixture.NewMatch();
            var players = (Player[])GameFixture.Get(fixture.Controller, "players");
            PlayerPawn left = players[0].PlayerPawn;
            // One health point and nine points: Hit ends the match for the other pawn first, and
            // the tenth point after it does not change the winner.
            left.Health = 1;
            left.Points = 9;

            left.Hit();
            left.AddScorePoint();

            Assert.Same(players[1].PlayerPawn, GameFixture.Get(state, "winningPlayerPawn"));
        }

        /// <summary>
        /// Texts in the current language, arguments formatted in, "[KEY]" for unknown keys.
        /// </summary>
        [Fact]
        public void LocaleGivesTheLanguagesTextsWithArguments()
        {
            // The finally block restores English, which other tests expect; the start test asserts
            // Locale.Language.En.
            Locale.Initialize(Locale.Language.En);
            try
            {
                Assert.Equal("Waiting for player", Locale.Get(Locale.WAITING_FOR_A_PLAYER));
                Assert.Equal("Score: 42", Locale.Get(Locale.GAME_OVER_SCORE, 42));
                Locale.SwitchLanguage(Locale.Language.De);
                Assert.Equal("Warte auf Spieler", Locale.Get(Locale.WAITING_FOR_A_PLAYER));
                Assert.Equal("Breite (6 - 20)", Locale.Get(Locale.MENU_FIELD_WIDTH, 6, 20));
                // An unknown key comes back in brackets, with or without arguments.
                Assert.Equal("[NO_SUCH_KEY]", Locale.Get("NO_SUCH_KEY"));
                Assert.Equal("[NO_SUCH_KEY]", Locale.Get("NO_SUCH_KEY", 1));
                // A text with two placeholders given one argument throws FormatException instead
                // of leaving a gap.
                Assert.Throws<FormatException>(() => Locale.Get(Locale.MENU_FIELD_WIDTH, 6));
            }
            finally
            {
                Locale.SwitchLanguage(Locale.Language.En);
            }
        }
    }
}
