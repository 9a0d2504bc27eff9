/*
 * Checks the purchase gates through the menus. An unpaid player with the mexico flag is offered
 * the game for that tournament and for the second dojang opponent, and a failed purchase leaves
 * them unpaid. A player with a recorded unlock keeps a second avatar across a restart and reaches
 * both without an offer. The recorded unlock is reset to 0 in finally.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests
{
    [Fact]
    public void AnUnpaidPlayerIsOfferedTheGameForMexicoAndAHarderDojangOpponentAndBuyingItFails()
    {
        Menus.Home(Game.Boot(Menus.Kim + @",""mexico"":true}"));
        Menus.Tap("ButtonSolo");
        // 120 frames let tournament selection finish appearing before its button is tapped.
        Engine.Frames(120);
        Menus.Tap("ViewSelectTournament/Button2");
        Assert.Equal(new[] { "Unlock the tournament", "2.99 USD", "Buy the full game to fight in every tournament." }, Menus.Texts<ViewBuyGamePopup>());
        Menus.Tap("ButtonBuy");
        Assert.Equal("Purchase failed", Menus.Texts<ViewBoughtTheGame>()[0]);
        Menus.Tap("ViewBoughtTheGame/Board/ButtonOk");
        Assert.False(Menus.Session.hasPremium || Menus.Session.playerInfo.isPayingUser);

        Menus.Tap("ViewSelectTournament/Button4");
        // The failed purchase does not stop the player from entering the dojang; only the harder
        // opponent is gated.
        Menus.Until<StateSelectDojanOpponent>();
        Menus.Tap("ButtonOpponent2");
        Assert.Equal("Unlock the dojang", Menus.Texts<ViewBuyGamePopup>()[0]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void APlayerWhoBoughtTheGameKeepsASecondAvatarAndGoesStraightToMexicoAndAHarderDojangOpponent()
    {
        // Recording the unlock with count 1 before the boot makes the run start as a paying
        // player.
        Unibiller.RecordPurchaseForTest(Store.UnlockId, 1);
        try
        {
            Menus.Home(Game.Boot(Menus.Kim + @",""mexico"":true}"));
            Menus.Tap("ButtonSelectCharacter");
            Menus.Tap("ViewSelectCharacter/Button3");
            Menus.Tap("ViewSelectCharacter/ButtonBack");
            Assert.IsType<StateHome>(Menus.State);

            Menus.Home(Game.Restart());
            // Unlike the unpaid run in MenuTests, avatar 2 survives the restart, and its Body2
            // mesh shows on home.
            Assert.Equal(2, Menus.Session.playerInfo.avatar);
            Assert.Contains(Menus.Views.OfType<ViewHome3d>().Single().GetComponentsInChildren<SkinnedMeshRenderer>(false), m => m.name == "Body2");
            Menus.Tap("ButtonSolo");
            Engine.Frames(120);
            Menus.Tap("ViewSelectTournament/Button2");
            Menus.Until<StateTournamentProgression>();
            // Back leaves tournament progression for tournament selection.
            Menus.Back();
            Menus.Until<StateSelectTournament>();
            Menus.Tap("ViewSelectTournament/Button4");
            Menus.Until<StateSelectDojanOpponent>();
            Menus.Tap("ButtonOpponent2");
            Assert.DoesNotContain(Menus.Views, v => v is ViewBuyGamePopup);
        }
        finally
        {
            Unibiller.RecordPurchaseForTest(Store.UnlockId, 0);
        }
    }
}
