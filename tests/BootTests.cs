/*
 * Boots the game from a first run and follows it through the loading texts, the demo fight and its
 * story popup into Home. It then checks that a restart boots straight into Home.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void AFirstRunBootsIntoTheDemoFightAndItsStoryPopupLeadsHome()
    {
        var status = new System.Collections.Generic.List<string>();
        System.Action<tk2dTextMesh> shown = text => status.Add(text.text);
        tk2dTextMesh.textChanged += shown;
        var runner = Game.Boot();
        Game.Until<StateFirstBoot>(runner, 30);
        // The handler is removed once the first-boot state is reached, so status holds only the
        // texts shown up to then.
        tk2dTextMesh.textChanged -= shown;
        Assert.Equal(new[] { "Startup", "Loading 0%" }, status.GetRange(0, 2));
        Assert.Contains("Loading 100%", status);

        Game.Until<StatePreGame>(runner);
        Assert.True(runner.session.playerInfo.hasPlayerFirstBoot);
        var game = Game.Until<StateGame>(runner);
        Assert.Equal(GameMode.FirstBoot, runner.session.gameSession.mode);

        for (int n = 0; n < 3000 && runner.session.viewManager.GetView<ViewStoryPopup>().state != View.State.SHOWING; n++)
        {
            Engine.Frame();
        }
        Game.Click("ViewStoryPopup/Board/ButtonOk");
        Game.Until<StateHome>(runner, 300);
        Assert.Empty(Engine.exceptions);

        Game.Until<StateHome>(Game.Restart(), 30);
    }
}
