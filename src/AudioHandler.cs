/*
 * Plays sound effects, music and voice lines by looking up named audio settings in an
 * AudioDatabase and sending them to named channels of an AudioMixer. Callers mostly reach it
 * through two string-keyed dispatchers, PlayDefinedSound and GenericAction. Each branches first on
 * the number of arguments and then on a definition name in the first argument. Music goes through
 * a single AudioInstanceHandler with a cross-fade, while one-shot sounds play straight on a
 * channel. The last music channel and setting name are remembered so the track can be restarted
 * when the application resumes, and StopMusic clears them.
 */
using UnityEngine;
using UdpKit;

public class AudioHandler : MonoBehaviour 
{
	/// <summary>
	/// Cross-fade durations passed as crossFadeDuration to PlayMusic, the larger one for ambience
	/// and the smaller one for menu music.
	/// </summary>
	public const int VALUE_AMBIENCE_FADE = 2;
	public const int VALUE_MUSIC_MENU_FADE = 1;

	/// <summary>
	/// Definition names matched against the first argument of PlayDefinedSound and GenericAction; a
	/// name that no case handles for the given argument count does nothing.
	/// </summary>
	public const string DEFINITION_STOP_MUSIC  					= "StopMusic";
	public const string DEFINITION_PLAY_INTRO_MUSIC 			= "PlayIntroMusic";
	public const string DEFINITION_PLAY_MENU_MUSIC 				= "PlayMenuMusic";
	public const string DEFINITION_PLAY_AMBIENCE				= "PlayAmbience";
	public const string DEFINITION_SET_VOICE					= "SetVoice";
	public const string DEFINITION_PLAY_VOICE					= "PlayVoice";
	public const string DEFINITION_SET_ARENA_AMBIENCE			= "SetArenaAmbience";
	public const string DEFINITION_SET_AUDIO_EFFECTS			= "SetAudioEffects";
	public const string DEFINITION_AMBIENCE_VOLUME				= "SetAmbienceVolume";
	public const string DEFINITION_SET_AMBIENCE_TO_ARENA  		= "SetAmbienceToArena";
	public const string DEFINITION_SET_AMBIENCE_TO_TOURNAMENT  	= "SetAmbienceToTournament";
	public const string DEFINITION_RESET_CHANNEL				= "ResetChannel";
	public const string DEFINITION_SET_CHANNEL_MUTE_VALUE		= "SetChannelMuteValue";
	public const string DEFINITION_SET_BUS_MUTE_VALUE			= "SetBusMuteValue";

	/// <summary>
	/// Passed as the second argument of SetAudioEffects to route the effect channels back to the
	/// plain SFX bus.
	/// </summary>
	public const string DEFINITION_NONE							= "None";

	// Audio setting names /////////////////////////////////////////////////////
	public const string CHANNEL_MUSIC		  = "Music";
	public const string CHANNEL_MENU_MUSIC    = "MenuMusic";
	public const string CHANNEL_FX 			  = "FX";
	public const string CHANNEL_VO  		  = "VO";
	public const string CHANNEL_NARRATOR      = "Narrator";
	public const string CHANNEL_GUI 		  = "GUI";
	public const string CHANNEL_FX_SWING  	  = "SwingFX";
	public const string CHANNEL_AMBIENCE	  = "Ambience";
	public const string CHANNEL_FOCUS_FX	  = "FocusFX";
	/////////////////////////////////////////////////////////////////////////////
	public const string BUS_MUSIC   		  = "Music";
	/// <summary>
	/// The bus that SetAudioEffects with None restores the four effect channels to.
	/// </summary>
	public const string BUS_SFX 		 	  = "SFX"; 
	/////////////////////////////////////////////////////////////////////////////
	public const string GUI_GENERAL_BUTTON    = "gui_Button";
	public const string GUI_CONFIRM    		  = "gui_ButtonConfirm";
	public const string GUI_SWISH     		  = "gui_Swish";
	public const string GUI_MATCH_END         = "gui_MatchEnd";
	public const string GUI_ROUND_END         = "gui_RoundEnd";
	public const string GUI_TOURNAMENT_LOCKED = "gui_TournamentLocked";
	public const string GUI_TOURNAMENT_PROGRESSION = "gui_TournamentProgression";
	public const string GUI_ROUND_END_COUNTDOWN    = "gui_RoundEndCountdown";
	public const string GUI_ROUND_RESULT_FANFARE   = "gui_RoundResultFanfare";
	public const string GUI_TUTORIAL_TRY_IT   	   = "gui_TutorialTryIt";
	public const string GUI_TUTORIAL_GREAT		   = "gui_TutorialGreat";
	/////////////////////////////////////////////////////////////////////////////
	public const string FX_ATK_HIGH           = "fx_AttackHitHigh";
	public const string FX_ATK_LOW            = "fx_AttackHitLow";
	public const string FX_BLOCK  			  = "fx_Block";
	public const string FX_SWING			  = "fx_Swing";
	public const string FX_FOCUS_CHARGE		  = "fx_FocusCharge";
	public const string FX_FOCUS_SWING		  = "fx_FocusSwing";
	public const string FX_FOCUS_ACTIVATE	  = "fx_FocusActivate";
	public const string FX_BLOCK_FAIL		  = "fx_BlockFail";
	public const string FX_BLOCK_SUCCESS	  = "fx_BlockSuccess";
	/////////////////////////////////////////////////////////////////////////////
	public const string AMBIENCE_IRAN_DAY      = "amb_IranDay";
	public const string AMBIENCE_IRAN_NIGHT    = "amb_IranNight";
	public const string AMBIENCE_MEXICO_DAY    = "amb_MexicoDay";
	public const string AMBIENCE_MEXICO_NIGHT  = "amb_MexicoNight";
	public const string AMBIENCE_KOREA_DAY     = "amb_KoreaDay";
	public const string AMBIENCE_KOREA_NIGHT   = "amb_KoreaNight";
	public const string AMBIENCE_DOJANG        = "";			// Not used for now
	/////////////////////////////////////////////////////////////////////////////
	public const string MUSIC_KOREA_INTRO      = "music_KoreaIntro";
	public const string MUSIC_IRAN_INTRO       = "music_IranIntro";
	public const string MUSIC_MEXICO_INTRO     = "music_MexicoIntro";
	public const string MUSIC_DOJANG_INTRO     = "music_DojangIntro";
	public const string MUSIC_MENU			   = "music_Menu";
	/////////////////////////////////////////////////////////////////////////////
	public const string NAR_CHONG			   = "nar_Chong";
	public const string NAR_HONG			   = "nar_Hong";
	public const string NAR_JUNBI			   = "nar_Junbi";
	public const string NAR_KOOMAN			   = "nar_Kooman";
	public const string NAR_SIJAK			   = "nar_Sijak";
	////////////////////////////////////////////////////////////////////////////

	public OpponentDefinition.Voice Player0Voice {get; set;}
	public OpponentDefinition.Voice Player1Voice {get; set;}
	
	/// <summary>
	/// Set either by the constructor or by Awake; every playback path reads these.
	/// </summary>
	private AudioMixer audioMixer;
	private AudioInstanceHandler musicHandler;
	private AudioDatabase audioDatabase;

	/// <summary>
	/// Written by the string overload of PlayMusic, even when its lookups fail, and cleared by
	/// StopMusic; OnApplicationPause replays them on resume.
	/// </summary>
	private string lastMusicChannel;
	private string lastMusicAudioSettingName;

	/// <summary>
	/// Runs the same setup steps as Awake, but with a given mixer and database instead of the
	/// singletons and without DontDestroyOnLoad.
	/// </summary>
	public AudioHandler(AudioMixer mixer, AudioDatabase database)
	{
		audioMixer = mixer;
		audioMixer.Init();
		audioMixer.handler = this;
		audioDatabase = database;
		audioDatabase.InGameInit();
		musicHandler = new AudioInstanceHandler();
		AudioInterface.Setup(this);
	}

	private void Awake()
	{
		// Kept alive across scene loads so the remembered music and the player voices carry over.
		DontDestroyOnLoad(gameObject);
		
		// The mixer is initialised before it is given this handler, and AudioInterface is set up
		// last, once the mixer, database and music handler all exist.
		audioMixer = AudioMixer.Instance;
		audioMixer.Init();
		
		audioMixer.handler = this;
		audioDatabase = AudioDatabase.Instance;
		audioDatabase.InGameInit();
		
		musicHandler = new AudioInstanceHandler();
		
		AudioInterface.Setup(this);
	}

	/// <summary>
	/// Acts only on resume: the remembered track restarts with the menu fade whatever fade it first
	/// used, so ambience started with fade 2 comes back with fade 1.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused)
			return;
		
		if(!string.IsNullOrEmpty(lastMusicChannel) && !string.IsNullOrEmpty(lastMusicAudioSettingName))
		{
			PlayMusic(lastMusicChannel, lastMusicAudioSettingName, VALUE_MUSIC_MENU_FADE);
		}
	}
	
	/// <summary>
	/// Shared by all instances; PlayVoice draws from it to decide whether a voice line plays.
	/// </summary>
	static private System.Random random = new System.Random();

	/// <summary>
	/// Maps the setting's channel enum to a channel name through GetChannel; a null setting plays
	/// nothing.
	/// </summary>
	public void PlaySound(AudioSetting setting)
	{
		if(null!= setting)
			PlaySound(GetChannel(setting.channel), setting);
	}
	public void PlaySound(string audioSettingName)
	{
		// Looks the setting up by name and passes it on to AudioInterface rather than to a channel
		// directly.
		AudioSetting audioSetting = audioDatabase.GetAudioSetting(audioSettingName);

		AudioInterface.PlaySound(audioSetting);
	}

	public void PlaySound(string channelName, string audioSettingName)
	{
		PlaySound(channelName, audioDatabase.GetAudioSetting(audioSettingName));
	}

	public void PlaySound(string channelName, AudioSetting setting)
	{
		// Plays one randomly chosen clip of the setting; nothing happens if either the channel or
		// the setting cannot be found.
		AudioChannel channel = audioMixer.GetChannel(channelName);
		if(null != channel && null != setting)
		{
			channel.Play(setting.GetRandomClip(), 0);
		}
	}

	public void PlayDefinedSound(string channel, params object[] args)
	{
		// Dispatches on argument count first, then on the definition name in args[0]; an unmatched
		// name or a later argument of the wrong type does nothing.
		if (!ValidateArguments(args))
			return;
		
		switch(args.Length)
		{
			// Menu music on its own uses the menu fade.
			case 1: // (def)
				switch((string)args[0])
				{
					case DEFINITION_PLAY_MENU_MUSIC:
						PlayMusic(channel, MUSIC_MENU, VALUE_MUSIC_MENU_FADE);
						break;
				}
				break;
			case 2: // (def, arena)
				// With an arena, menu music starts without a fade and ambience uses the ambience
				// fade; intro music goes through PlaySound, so it plays on the channel directly
				// and is not remembered for resume.
				if (args[1] is Arena)
				{
					switch((string)args[0])
					{
						case DEFINITION_PLAY_MENU_MUSIC:
							PlayMusic(channel, MUSIC_MENU, 0);
							break;
						case DEFINITION_PLAY_INTRO_MUSIC:
							PlaySound(channel, GetIntroMusic((Arena)args[1]));
							break;
						case DEFINITION_PLAY_AMBIENCE:
							PlayMusic(channel, GetAmbienceSound((Arena)args[1]), VALUE_AMBIENCE_FADE);
							break;
						default:
							return;
					}
				}
				break;
			// args[1] is the player id and args[2] a format string whose {0} is filled with that
			// player's voice.
			case 3: // (def, playerId, format)
				switch((string)args[0])
				{
					case DEFINITION_PLAY_VOICE:
						if (args[1] is int && args[2] is string)
							PlayVoice((int)args[1], (string)args[2]);
						break;
				}
				break;
			// args[3] is the percent chance, 0 to 100, that the line plays at all.
			case 4: // (def, playerId, format, odds)
				switch((string)args[0])
				{
					case DEFINITION_PLAY_VOICE:
						if (args[1] is int && args[2] is string && args[3] is int)
							PlayVoice((int)args[1], (string)args[2], (int)args[3]);
						break;
				}
				break;
		}
	}
	
	// odds: % chance to play (0-100)
	private void PlayVoice(int playerId, string format, int chance = 100)
	{
		// Next(100) gives 0 to 99 and the line plays when the roll is below chance: with chance 30
		// the rolls 0 to 29 play, 30 in 100; 100 always plays and 0 never does.
		int rand = random.Next(100);
		
		if (rand >= chance)
			return;
		
		// Player id 0 uses Player0Voice and any other id uses Player1Voice; the voice replaces {0}
		// in format to build the setting name.
		if (playerId == 0)
		{
			PlaySound(string.Format(format, Player0Voice));
		}
		else
		{
			PlaySound(string.Format(format, Player1Voice));
		}
	}
	
	public void PlayMusic(string channelName, string audioSettingName, float crossFadeDuration = 0)
	{
		// Stored before the lookups, so a name that finds no channel or setting is still what
		// resume will retry.
		lastMusicChannel = channelName;
		lastMusicAudioSettingName = audioSettingName;
		PlayMusic(audioMixer.GetChannel(channelName), audioDatabase.GetAudioSetting(audioSettingName), crossFadeDuration);
	}
	
	public void PlayMusic(AudioChannel channel, AudioSetting audioSetting, float crossFadeDuration = 0)
	{
		// Plays only when the channel, the setting and the music handler are all present.
		if (null != channel && null != audioSetting && null != musicHandler)
			musicHandler.Play(channel, audioSetting, true, crossFadeDuration);
	}
	
	public void SetBus(string channel, string bus)
	{
		// Resolves both names in the mixer and reroutes the channel's output; an unknown name on
		// either side leaves the routing unchanged.
		SetBus( audioMixer.GetChannel(channel), audioMixer.GetBus(bus));
	}
	
	public void SetBus(AudioChannel channel, AudioBus bus)
	{
		if(null != channel && null != bus)
			channel.OutputBus = bus;
	}

	public void SetChannelVolume(AudioChannel channel, float volume)
	{
		if(null != channel)
			channel.Volume = volume;
	}
	
	public void FadeOutChannel(string name)
	{
		// Fades the named channel out over 1 and resets it; unknown names are ignored.
		AudioChannel channel = audioMixer.GetChannel(name);
		if(null != channel)
		{
			channel.FadeOutAndReset(1f);
		}
	}

	public void StopMusic()
	{
		// Clearing the remembered track first keeps OnApplicationPause from restarting music after
		// it was stopped.
		lastMusicChannel = null;
		lastMusicAudioSettingName = null;
		musicHandler.Stop(1f);
	}
	
	public void GenericAction(params object[] args)
	{
		// Same dispatch scheme as PlayDefinedSound, for actions that change routing, muting or
		// voices rather than play a sound.
		if (!ValidateArguments(args))
			return;
		
		switch(args.Length)
		{
			case 1: // (def)
				switch((string)args[0])
				{
					case DEFINITION_STOP_MUSIC:
						StopMusic();
						break;
					// These two switch the ambience channel between the arena and tournament
					// ambience buses.
					case DEFINITION_SET_AMBIENCE_TO_ARENA:
						SetBus(CHANNEL_AMBIENCE, "ArenaAmbience");
						break;
					case DEFINITION_SET_AMBIENCE_TO_TOURNAMENT:
						SetBus(CHANNEL_AMBIENCE, "TournamentAmbience");
						break;
				}
				break;
			case 2: // (def, other)
				switch((string)args[0])
				{
					case DEFINITION_SET_AUDIO_EFFECTS:
						// The four effect channels FX, VO, SwingFX and FocusFX move together:
						// Dojang routes them to the Dojang bus, any other arena to the outdoor
						// bus, and None back to SFX.
						if (args[1] is Arena)
						{
							if ((Arena)args[1] == Arena.Dojang)
							{
								SetBus(CHANNEL_FX, 		 "FXDojang");
								SetBus(CHANNEL_VO, 	     "FXDojang");
								SetBus(CHANNEL_FX_SWING, "FXDojang");
								SetBus(CHANNEL_FOCUS_FX, "FXDojang");
							}
							else
							{
								SetBus(CHANNEL_FX, 		 "FXOutdoor");
								SetBus(CHANNEL_VO, 		 "FXOutdoor");
								SetBus(CHANNEL_FX_SWING, "FXOutdoor");
								SetBus(CHANNEL_FOCUS_FX, "FXOutdoor");
							}
						}
						else if (args[1] is string && (string)args[1]== DEFINITION_NONE)
						{
							SetBus(CHANNEL_FX, 		 BUS_SFX);
							SetBus(CHANNEL_VO, 		 BUS_SFX);
							SetBus(CHANNEL_FX_SWING, BUS_SFX);
							SetBus(CHANNEL_FOCUS_FX, BUS_SFX);
						}
						break;
					// Resets the named channel with a 0.5 fade, shorter than the 1 used by
					// FadeOutChannel.
					case DEFINITION_RESET_CHANNEL:
						if (args[1] is string)
						{
							AudioChannel channel = audioMixer.GetChannel((string)args[1]);
							if (channel != null)
							{
								channel.FadeOutAndReset(0.5f);
							}
						}
						break;
				}
				break;
			case 3: // (def, val1, val2)
				switch((string)args[0])
				{
					case DEFINITION_SET_VOICE:
						// Only player ids 0 and 1 set a voice; other ids are ignored.
						if (args[1] is int && args[2] is OpponentDefinition.Voice)
						{
							if ((int)args[1] == 0)
								Player0Voice = (OpponentDefinition.Voice)args[2];
							else if ((int)args[1] == 1)
								Player1Voice = (OpponentDefinition.Voice)args[2];
						}
						break;
					// Both mute cases take a name and a bool and ignore names the mixer does not
					// know.
					case DEFINITION_SET_BUS_MUTE_VALUE:
						if (args[1] is string && args[2] is bool)
						{
							AudioBus bus = audioMixer.GetBus((string)args[1]);
							if (null != bus)
							{
								bus.Mute = (bool)args[2];
							}
						}
						break;
					case DEFINITION_SET_CHANNEL_MUTE_VALUE:
						if (args[1] is string && args[2] is bool)
						{
							AudioChannel channel = audioMixer.GetChannel((string)args[1]);
							if (null != channel)
							{
								channel.Mute = (bool)args[2];
							}
						}
						break;
				}
				break;
		}
	}
	
	private bool ValidateArguments (params object[] args)
	{
		// Checks only that the first argument is a string, since the switches cast it; the other
		// arguments are type-checked in each case.
		return args[0] is string;
	}
	
	private string GetChannel(AudioChannelDefinitions.AudioChannels channel)
	{
		// Translates the setting's channel enum into the mixer channel name; any other value
		// returns null.
		switch(channel)
		{
			case AudioChannelDefinitions.AudioChannels.Ambience:
				return CHANNEL_AMBIENCE;
			case AudioChannelDefinitions.AudioChannels.FX:
				return CHANNEL_FX;
			case AudioChannelDefinitions.AudioChannels.FXSwing:
				return CHANNEL_FX_SWING;
			case AudioChannelDefinitions.AudioChannels.GUI:
				return CHANNEL_GUI;
			case AudioChannelDefinitions.AudioChannels.MenuMusic:
				return CHANNEL_MENU_MUSIC;
			case AudioChannelDefinitions.AudioChannels.Music:
				return CHANNEL_MUSIC;
			case AudioChannelDefinitions.AudioChannels.Narrator:
				return CHANNEL_NARRATOR;
			case AudioChannelDefinitions.AudioChannels.VO:
				return CHANNEL_VO;
			case AudioChannelDefinitions.AudioChannels.FocusFx:
				return CHANNEL_FOCUS_FX;
		}
			
		return null;
	}
	
	private string GetIntroMusic(Arena arena)
	{
		// Day and night versions of an arena share one intro, and any unlisted arena falls back to
		// the Dojang intro.
		switch(arena)
		{
			case Arena.Dojang:
				return MUSIC_DOJANG_INTRO;
			case Arena.Iran:
				return MUSIC_IRAN_INTRO;
			case Arena.Iran_Night:
				return MUSIC_IRAN_INTRO;
			case Arena.Korea:
				return MUSIC_KOREA_INTRO;
			case Arena.Korea_Night:
				return MUSIC_KOREA_INTRO;
			case Arena.Mexico:
				return MUSIC_MEXICO_INTRO;
			case Arena.Mexico_Night:
				return MUSIC_MEXICO_INTRO;
		}

		return MUSIC_DOJANG_INTRO;
	}
	
	private string GetAmbienceSound(Arena arena)
	{
		// Each outdoor arena has separate day and night ambience.
		switch(arena)
		{
			case Arena.Iran:
				return AMBIENCE_IRAN_DAY;
			case Arena.Iran_Night:
				return AMBIENCE_IRAN_NIGHT;
			case Arena.Mexico:
				return AMBIENCE_MEXICO_DAY;
			case Arena.Mexico_Night:
				return AMBIENCE_MEXICO_NIGHT;
			case Arena.Korea:
				return AMBIENCE_KOREA_DAY;
			case Arena.Korea_Night:
				return AMBIENCE_KOREA_NIGHT;
			case Arena.Dojang:
				return string.Empty; // Currently unused
		}
		
		return string.Empty; // Should not play any sounds
	}
}
