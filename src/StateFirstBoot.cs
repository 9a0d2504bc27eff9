/*
 * Runs the first-boot demo fight in the Dojang arena, with the GUI and that arena loaded as
 * dependencies. It sets up a local game session between the player and a fixed Dojang opponent,
 * gives both sides the same three powers, and drives the game runner every frame. When the runner
 * confirms the PreGame phase, it marks first boot as done and hands the same runner to
 * StatePreGame.
 */
using UnityEngine;
using System.Collections;
using tkd;
using tkd_game;

public class StateFirstBoot : BaseState
{
	private TkdPlayerOptions playerOptions;
	private TkdPlayerOptions aiOptions;
	
	private TkdGameRunner runner;

	public StateFirstBoot ()
	{
	}	

	public override void Begin()
	{
		GotoFirstBoot();
	}

	void GotoFirstBoot()
	{
		Arena arena = Arena.Dojang;
		// The roster is indexed directly, so the Dojang list needs at least two entries.
		OpponentDefinition ai = OpponentDatabase.Instance.Opponents[1];
		
		playerOptions = new TkdPlayerOptions();
		playerOptions.Name = session.playerInfo.name;
		// Avatar, power and arena values are narrowed to bytes for the game options.
		playerOptions.Avatar = (byte)(session.playerInfo.avatar);
		playerOptions.Powers = new byte[3]{ (byte)Power.jab , (byte)Power.roundhouse_kick, (byte)Power.turning_kick };
		playerOptions.Arena = (byte)arena;
		playerOptions.ArenaSet = true;
		
		aiOptions = new TkdPlayerOptions();
		aiOptions.Name = ai.firstName;
		aiOptions.Avatar = (byte)(ai.avatar);
		aiOptions.Arena = (byte)arena;
		aiOptions.ArenaSet = true;
		
		aiOptions.Powers = new byte[3]{ (byte)Power.jab , (byte)Power.roundhouse_kick, (byte)Power.turning_kick };
		
		// Voice slot 0 is the player and slot 1 is the AI; GetUser also refreshes the User entry
		// from saved PlayerInfo.
		AudioInterface.GenericAction("SetVoice", 0, OpponentDatabase.Instance.GetUser().voice);
		AudioInterface.GenericAction("SetVoice", 1, ai.voice);
		
		session.gameSession = new GameSession();
		session.gameSession.isNetworked = false;
		session.gameSession.SetMe(session.playerInfo);
		
		runner = session.CreateTkdGameRunner(GameMode.FirstBoot);
		// The device name is "TKD" plus the hash of a new GUID, so it differs on each run. The
		// float difficulty is truncated before the lookup: 2.7 becomes 2, which selects easy.name.
		runner.Setup(new tkd_game.GameConfig()
        	{
	            repository = new TkdUnityRepository(),
	            deviceName = "TKD" + System.Guid.NewGuid().GetHashCode(),
	            aiConfigFile = OpponentDatabase.Instance.difficultySetting.GetDifficultyName((int)ai.difficulty)
	        }
        );
	}

	public override void Update()
	{
		base.Update();

		if (runner != null)
		{
			// Both sides' options are passed on every frame, since the runner plays both the
			// player and the AI.
			runner.Update(playerOptions, aiOptions);
			// The flag is saved before the demo fight, so it is not replayed on the next run.
			if (runner.confirmedPhase == SimulationPhase.PreGame)
			{
				session.playerInfo.hasPlayerFirstBoot = true;
				session.playerInfo.Save();
			
				// The running runner is passed on, so StatePreGame continues the same simulation
				// instead of starting a new one.
				session.GotoState(new StatePreGame(runner), true);
			}
			return;
		}
	}

	public override System.Collections.Generic.IList<Hello.Dependency.IDependency> GetDependencies()
	{
		System.Collections.Generic.List<Hello.Dependency.IDependency> dependencies = new System.Collections.Generic.List<Hello.Dependency.IDependency>();
		dependencies.Add(new DependencyGUI(session));
		dependencies.Add(new DependencyArena(session, Arena.Dojang));
		return dependencies;
	}
}
