/*
 * Runs a local two-player test game from one keyboard. Start keeps this object across scene loads
 * and starts an asynchronous scene load. Each Update waits for that load, enables the main and FX
 * cameras, and creates the game runner on the first ready frame. After that it feeds the runner
 * input for both players according to the runner's confirmed phase. Outside a match both sides get
 * the same scripted input; in a match each side reads its own keys.
 */
using UnityEngine;
using tkd;
using tkd_data;
using tkd_game;



public class TkdDevSplitScreen : MonoBehaviour
{
	TkdGameRunner game;
	AsyncOperation load;

	bool paused = false;

	void Start()
	{
		DontDestroyOnLoad(this.gameObject);
		load = Application.LoadLevelAsync("Mexico");
	}

	void EnableCams()
	{
		TransformExtensions.FindRecursive(GameObject.Find("Camera_GROUP").transform, "Camera_MAIN").gameObject.SetActive(true);
		TransformExtensions.FindRecursive(GameObject.Find("Camera_GROUP").transform, "Camera_FX").gameObject.SetActive(true);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Pause)) paused = !paused;
		if (!load.isDone) { return; }
		// This runs on every loaded frame and finds both cameras by name each time.
		EnableCams();

		if (game == null)
		{
			InitGame();
			// The frame that creates the runner sends it no input.
			return;
		}

		switch (game.confirmedPhase)
		{
			case SimulationPhase.Lobby:
				game.Update(GetLobbyInput(), GetLobbyInput());
				break;

			case SimulationPhase.SelectCharacters:
				game.Update(GetSelectInput(), GetSelectInput());
				break;

			case SimulationPhase.LoadingToBattle:
				game.Update(GetLoadingInput(), GetLoadingInput());
				break;

			case SimulationPhase.InGame:
			case SimulationPhase.GameOver:
				game.Update(TkdInput.Get(0, KeyCode.W, KeyCode.Q, KeyCode.E, KeyCode.U, KeyCode.I, KeyCode.Y),
					TkdInput.Get(1, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.N, KeyCode.M, KeyCode.B));
				break;
		}
	}

	Input2 GetLobbyInput()
	{
		return new Input2()
		{
			Action = tkd.Action.LoadingDone
		};
	}

	Input2 GetLoadingInput()
	{
		return new Input2()
		{
			Action = tkd.Action.PreGameStep,
		};
	}

	TkdPlayerOptions GetSelectInput()
	{
		// Both players submit the same name and the same three powers.
		return new TkdPlayerOptions()
		{
			ArenaSet = true,
			Name = "PLAYER",
			Powers = new byte[] { (byte)Power.jab, (byte)Power.roundhouse_kick, (byte)Power.turning_kick }
		};
	}

	void InitGame()
	{
		// Default arena frames are set before the runner is created and set up in test mode.
		ArenaSim.SetDefaultArenaFrames();
		game = new TkdGameRunner();
		game.Setup(new tkd_game.GameConfig()
		{
			mode = tkd_game.GameConfig.Mode.Test
		});
	}
}
