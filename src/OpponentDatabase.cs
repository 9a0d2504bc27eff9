/*
 * Defines opponent data assets and a database that keeps one roster per arena and hands out random
 * picks. The database checks each roster for duplicate ids and for user entries placed in it. The
 * single User entry is filled from saved PlayerInfo whenever GetUser is called. Instance loads the
 * asset named OpponentDatabase from Resources on first access and caches it in the static field.
 */
using UnityEngine;
using System.Collections.Generic;
using Hello;
using Hello.Validation;


public class OpponentDefinition : ScriptableObject
{
	public enum Voice
	{
		Female1,
		Female2,
		Female3,
		Male1,
		Male2,
	}
	
	public string firstName;
	public float difficulty;
	public TextAsset specificAiBehavior;
	public float difficultyRandomChange;
	public int avatar;
	public string country;
	public string flavour;
	public string[] idles;
	public Voice voice;
	public bool isInDojan;
	
	public bool isUser = false;
	
	/// <summary>
	/// The user entry always has the id "user"; any other entry uses its first name, so two
	/// opponents with the same first name count as duplicates.
	/// </summary>
	public string id
	{
		get
		{
			return isUser ? "user": firstName;
		}
	}
	
	public void SetUserNameAndAvatar(PlayerInfo playerInfo)
	{
		// Only the entry flagged isUser is rewritten; on any other entry this call does nothing.
		if (!isUser) return;
		
		firstName = playerInfo.name;
		avatar = playerInfo.avatar;
		voice = GetPlayerVoiceFromID(playerInfo.avatar);
	}
	
	/// <summary>
	/// Avatar ids 0 to 3 map to voices, for example 2 gives Female2; any other id, negatives
	/// included, falls back to Male1, and Female3 is never returned.
	/// </summary>
	public static OpponentDefinition.Voice GetPlayerVoiceFromID(int id)
	{
		switch (id)
		{
		case 0://Female1
			return Voice.Female1;    
		case 1://Male1
			return Voice.Male1;        
		case 2://Female2
			return Voice.Female2;        
		case 3://Male2
			return Voice.Male2;        
		default:
			return Voice.Male1;        
		}
	}
};

public class OpponentDatabase : ValidatableScriptableObject 
{
	public OpponentDifficulty difficultySetting;
	
	public OpponentDefinition User;
	public OpponentDefinition[] Opponents;
	public OpponentDefinition[] OpponentsIran;
	public OpponentDefinition[] OpponentsMexico;
	public OpponentDefinition[] OpponentsKorea;
	
	private OpponentDefinition[] AllOpponents;
	public static OpponentDatabase _instance;

	public override void OnValidateObject(ValidationResultHandler pResultHandler)
	{
		isValid();
	}
	
	/// <summary>
	/// Each arena key maps to one roster, so these four calls cover the Dojang, Iran, Korea and
	/// Mexico arrays. The set keeps an entry found in several rosters only once, and adds the user
	/// once. The array order follows set enumeration, not roster order, and AllOpponents is
	/// overwritten on each call.
	/// </summary>
	public OpponentDefinition[] GetAllOpponents()
	{
		HashSet<OpponentDefinition> opponentHashSet = new HashSet<OpponentDefinition>();
		
		opponentHashSet.UnionWith(GetOpponentsInArena(Arena.Dojang));
		opponentHashSet.UnionWith(GetOpponentsInArena(Arena.Iran));
		opponentHashSet.UnionWith(GetOpponentsInArena(Arena.Korea));
		opponentHashSet.UnionWith(GetOpponentsInArena(Arena.Mexico_Night));
		
		opponentHashSet.Add(User);
		AllOpponents = new OpponentDefinition[opponentHashSet.Count];
		
		opponentHashSet.CopyTo(AllOpponents);
		return AllOpponents;
	}
	
	public bool isValid()
	{
		// The |= operator still runs every check after one fails, so every duplicate in every
		// roster is logged.
		bool hasDuplicates = !ValidateOpponentArray(Opponents);
		hasDuplicates |= !ValidateOpponentArray(OpponentsIran);
		hasDuplicates |= !ValidateOpponentArray(OpponentsMexico);
		hasDuplicates |= !ValidateOpponentArray(OpponentsKorea);
		
		// A missing user is logged but does not change the returned result.
		if (User == null)
		{
			Debug.LogError("No user opponent is set: ", this);
		}
		
		return !hasDuplicates;
	}
	
	private bool ValidateOpponentArray(OpponentDefinition[] opponents)
	{
		HashSet<string> set = new HashSet<string>();
		bool isValid = true;
		foreach (OpponentDefinition o in opponents)
		{
			// Empty slots in a roster are skipped rather than reported.
			if (o == null) continue;
			if (set.Contains(o.id))
			{
				Debug.LogError("Duplicate opponents with id: " + o.id, this);
				isValid = false;
			}
			set.Add(o.id);
			// A user placed in a roster is logged, but this does not make the roster invalid.
			if (o.isUser)
			{
				Debug.LogError("There is a user in " + opponents, this);
			}
		}
		return isValid;
	}
	
	/// <summary>
	/// Night arenas share the roster of their day arena; any arena without a case falls back to the
	/// Dojang list.
	/// </summary>
	private OpponentDefinition[] GetOpponentsInArena(Arena arena)
	{
		OpponentDefinition[] opponents = null;
		switch (arena)
		{
		case Arena.Dojang:
			opponents = Opponents;
			break;
		case Arena.Iran:
		case Arena.Iran_Night:
			opponents = OpponentsIran;
			break;
		case Arena.Mexico:
		case Arena.Mexico_Night:
			opponents = OpponentsMexico;
			break;
		case Arena.Korea:
		case Arena.Korea_Night:
			opponents = OpponentsKorea;
			break;
		default:
			opponents = Opponents;
			break;
		}
		return opponents;
	}
	
	/// <summary>
	/// Slot 0 is always the user, followed by count-1 distinct random picks. The length check
	/// compares against count, so count 3 needs at least 3 roster entries, of which 2 are picked.
	/// </summary>
	public OpponentDefinition[] GetRandomAndUser(Arena arena, int count)
	{
		OpponentDefinition[] oppArray = GetOpponentsInArena(arena);
		
		if (oppArray.Length < count)
		{
			UnityEngine.Debug.LogError("Not enough opponents");
			return null;
		}
		
		OpponentDefinition[] opps = new OpponentDefinition[count];
		List<OpponentDefinition> remaining = new List<OpponentDefinition>(oppArray);
		opps[0] = User;
		
		for (int i=1; i<count; i++)
		{
			OpponentDefinition picked = remaining.Random();
			// Removing each pick from the working list keeps the picks distinct within one call.
			remaining.Remove(picked);
			opps[i] = picked;
		}
		
		return opps;
	}
	
	public OpponentDefinition GetRandomNonUser(Arena arena)
	{
		OpponentDefinition[] oppArray = GetOpponentsInArena(arena);
		if (oppArray.Length < 1)
		{
			Debug.LogError("Not enough opponents");
			return null;
		}
		return oppArray.Random();
	}
	
	public OpponentDefinition GetUser()
	{
		// PlayerInfo is reloaded on every call, so the name, avatar and voice follow the latest
		// saved profile.
		User.SetUserNameAndAvatar(PlayerInfo.Load());
		return User;
	}

	public static OpponentDatabase Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load("OpponentDatabase", typeof(OpponentDatabase)) as OpponentDatabase;
			}
			return _instance;
		}
	}
}
