/*
 * Fills the two player cards on the pre-game screen with names, countries and flavour text.
 * UpdateView takes each card's name from the runner and the rest from the game session's
 * definitions for me and the opponent.
 */
using tkd;
using UnityEngine;
using Hello.Animations.Sequences;

public class ViewPreGame : View
{
   Transform vsGroup;
   tk2dTextMesh[] textNames;
   tk2dTextMesh[] textCountries;
   tk2dTextMesh[] textFlavour;

   protected override void OnValidateGUIElement (Hello.Validation.ValidationResultHandler pResultHandler)
   {
      vsGroup = GetElement<Transform> ("*/VSGroup");
      int count = 2;
      textNames = new tk2dTextMesh[count];
      textCountries = new tk2dTextMesh[count];
      textFlavour = new tk2dTextMesh[count];
      for (int i = 0; i < count; i++)
      {
         textNames [i] = GetElement<tk2dTextMesh> ("*/Card" + i + "/Name");
         textCountries [i] = GetElement<tk2dTextMesh> ("*/Card" + i + "/Country");
         textFlavour [i] = GetElement<tk2dTextMesh> ("*/Card" + i + "/Flavour");
      }
   }

   public void UpdateView (ApplicationSession session, TkdGameRunner runner)
   {
      vsGroup.gameObject.SetActive (true);
      SetOpponentCard (0, session.gameSession.me, runner.PlayerName (0));
      SetOpponentCard (1, session.gameSession.opponent, runner.PlayerName (1));
   }

   /// <summary>
   /// Name precedence: the passed name, then the definition's firstName, then "UNKNOWN". With no
   /// definition, only the name is shown and the country and flavour lines are hidden.
   /// </summary>
   void SetOpponentCard (int index, OpponentDefinition opponent, string name = null)
   {
      if (opponent != null)
      {
         if (string.IsNullOrEmpty (name))
         {
            name = opponent.firstName;
         }
            
         textFlavour[index].text = opponent.flavour == null ? string.Empty : opponent.flavour;
         // A missing country shows "?" and missing flavour shows empty text.
         textCountries[index].text = opponent.country == null ? "?" : opponent.country;
      }

      if (string.IsNullOrEmpty (name))
      {
         name = "UNKNOWN";
      }

      textNames[index].text = name;
      textNames [index].gameObject.SetActive (true);

      textFlavour [index].gameObject.SetActive (opponent != null);
      textCountries [index].gameObject.SetActive (opponent != null);
   }

   protected override void OnViewEnabled ()
   {
   }

   protected override void OnViewDisabled ()
   {
   }
}
