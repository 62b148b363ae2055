/*
 * Runs a single-elimination tournament stored as a binary tree in a flat array of fifteen pairs:
 * index 0 is the final and indexes 7 to 14 are the first round. The player's slot is filled by
 * SetPlayerCountry and the other first-round slots by SetRandomCountry. StartPlayCurrentLevel then
 * either launches the human's match through the Global settings and the GameManager, or simulates
 * the round. OnEndPlayerGame copies the match winner into the parent slot, and
 * FinishPlayCurrentLevel resolves the computer matches by coin flip and steps currentPairLevel
 * down toward 0. Save and Load persist the whole bracket in one fixed binary order.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class TournamentManager
{
	/// <summary>
	/// Fifteen slots make a full bracket of four levels (1, 2, 4 and 8 pairs). currentPairLevel
	/// starts at 3, the first round, and counts down to 0, the final; playerStartPairId 7 is the
	/// first first-round slot.
	/// </summary>
	private int pairCount = 15;
	public int currentPairLevel = 3;
	private int playerStartPairId = 7;
	public TournamentPair[] pairs;
	public TournamentPair playingPair;
	public bool playingLevel;
	private string saveFile;
	public TournamentLayerScript tournamentLayer;
	
	public TournamentManager()
	{
		pairs = new TournamentPair[pairCount];
		for(int i = 0; i < pairCount; i++)
			pairs[i] = new TournamentPair();
		Init();
	}
	public virtual void  Init () 
	{
		// Levels are assigned breadth first: count resets and max doubles at the end of each
		// level, so index 0 gets level 0, indexes 1–2 level 1, 3–6 level 2 and 7–14 level 3.
		int lvl = 0;
		int count = 0;
		int max = 1;
		for(int i = 0; i < pairCount; i++)
		{
			pairs[i].id = i;
			pairs[i].level = lvl;
			count++;
			if(count == max)
			{
				lvl++;
				count = 0;
				max *= 2;
			}
		}
		// Links each pair to its two children level by level: pair 0 gets 1 and 2, pair 1 gets 3
		// and 4, and so on, so the parent of k is (k - 1) / 2. First-round pairs keep child ids 0.
		// The counter steps by two from 1, so pairs[curCounter + 1] stays in range only while
		// pairCount is odd, as 15 is.
		ArrayList curLevelPairs = new ArrayList();
		ArrayList nextLevelPairs = new ArrayList();
		curLevelPairs.Add(pairs[0]);
		int curCounter = 1;		
		while(curCounter < pairCount)
		{
			for(int i = 0; i < curLevelPairs.Count; i++)
			{
				if(curCounter >= pairCount)
					break;
				TournamentPair curPair = curLevelPairs[i] as TournamentPair;
				TournamentPair pair1 = pairs[curCounter];
				TournamentPair pair2 = pairs[curCounter + 1];
				curPair.subPair1Id = pair1.id;
				curPair.subPair2Id = pair2.id;
				nextLevelPairs.Add(pair1);
				nextLevelPairs.Add(pair2);
				curCounter += 2;
			}
			curLevelPairs.Clear();
			curLevelPairs.AddRange(nextLevelPairs);
			nextLevelPairs.Clear();
		}
	}
	public virtual TournamentPair GetPairById (int pairId)
	{
		for(int i = 0; i < pairCount; i++)
			if(pairs[i].id == pairId)
				return pairs[i];
		return null;
	}
	/// <summary>
	/// The human advances by being copied into the parent pair, so this finds the slot that carries
	/// the human in a given round.
	/// </summary>
	public virtual TournamentPair GetPlayerPairByLevel (int level)
	{
		for(int i = 0; i < pairCount; i++)
			if(pairs[i].playerType == PlayerType.Human && pairs[i].level == level)
				return pairs[i];		
		return null;
	}
	public virtual TournamentPair GetParentPair (int subPairId)
	{
		for(int i = 0; i < pairCount; i++)
			if(pairs[i].subPair1Id == subPairId || pairs[i].subPair2Id == subPairId)
				return pairs[i];
		return null;
	}
	public virtual void  SetPlayerCountry ( TeamCountry country ) 
	{
		TournamentPair firstPair = GetPairById(playerStartPairId);
		firstPair.country = country;
		firstPair.playerType = PlayerType.Human;
		firstPair.setData = true;
	}
	public virtual void  SetRandomCountry () {
		int countryCount = 12;
		ArrayList countryRow = new ArrayList();
		TournamentPair firstPair = GetPairById(playerStartPairId);
		
		for (int x = 0; x < countryCount; x++)
			countryRow.Add(x);
		// The list still holds 0..11 in order here, so removing at the player's country index
		// removes that country value.
		countryRow.RemoveAt((int)firstPair.country);
		for(int i = 0; i < pairCount; i++)
			{
				if(pairs[i] == firstPair)
					continue;
				// Each of the seven other first-round slots takes a distinct random country from
				// the remaining eleven; Random.Range with ints excludes the upper bound.
				if(pairs[i].level == 3)
				{
					int randomIndex = UnityEngine.Random.Range(0, countryRow.Count);
					int randomCountry = (int) countryRow[randomIndex];
					randomCountry = (int)(countryRow[randomIndex]);
					countryRow.RemoveAt(randomIndex);
					pairs[i].country = (TeamCountry) randomCountry;
					pairs[i].setData = true;
				}
			}
	} // SetRandomCountry
	public virtual void UpdatePlayerTitle()
	{
		if(tournamentLayer)
		{
			// The opponent is the sibling under the same parent; the last argument flags the
			// final.
			TournamentPair pair = GetPlayerPairByLevel(currentPairLevel);
			if(pair != null)
			{
				TournamentPair parentPair = GetParentPair(pair.id);
				TournamentPair anotherPair = GetPairById(parentPair.GetAnotherSubPair(pair.id));
				tournamentLayer.SetPlayerCountries( pair.country, anotherPair.country,  (currentPairLevel == 0));
			}
			else
			if(currentPairLevel == 0)
					tournamentLayer.SetPlayerCountries(pairs[0].country,  pairs[0].country,  true);
		}
	} // UpdatePlayerTitle
	public virtual void StartPlayCurrentLevel()
	{
		playingPair = null;
		playingLevel = true;
		SoundManager.GetInstance().StopSources(AudioSourceType.Sound);
		if(currentPairLevel > 0)
		{
			TournamentPair curPair = GetPlayerPairByLevel(currentPairLevel);
			if(curPair != null)
			{
				playingPair = GetParentPair(curPair.id);
				TournamentPair secondPair = GetPairById(playingPair.GetAnotherSubPair(curPair.id));
				// Difficulty rises each round: level 3 gives 0 and level 1 gives 2.
				Global.difficultyLevel = (DifficultyLevel)(3 - currentPairLevel);
				Global.gameMode = GameMode.Single;
				Global.gameAction = LoadGameAction.StartNewGame;
				Global.firstCountry = (TeamCountry) curPair.country;
				Global.secondCountry = (TeamCountry) secondPair.country;
				((GameManagerScript)GameObject.Find("GameManager").GetComponent(typeof(GameManagerScript))).StartGame();		
			}
			else 
			{
				// No human pair at this level, so the round is shown and simulated instead of
				// played.
				tournamentLayer.SetGUIVisible(true);
				tournamentLayer.isNeedUseAppearMechanism = true;
				FinishPlayCurrentLevel();
			}
		}
		else
		{
			// Level 0 means the final is decided, so the save is removed and the main menu loaded.
			Global.DeleteSave();
			Application.LoadLevel(ScenesList.MainMenuScene);
		}
	}
	public virtual void SetPairData(TournamentPair pair, TeamCountry playerCountry, PlayerType playerType)
	{
		if(pair != null)
		{
			pair.setData = true;
			pair.country = playerCountry;
			pair.playerType = playerType;
		}
	}
	public virtual void OnEndPlayerGame(TeamCountry playerCountry, PlayerType playerType)
	{
		// playingPair is the parent of the human's match, so the winner passed in fills the next
		// round's slot.
		SetPairData(playingPair, playerCountry, playerType);	
		FinishPlayCurrentLevel();
	}
	public virtual void FinishPlayCurrentLevel()
	{
		// Nothing is resolved in the final or when no round is in progress; tournamentLayer must
		// be set, since the loop condition reads it.
		if(currentPairLevel == 0 || !playingLevel)
			return;
		do
		{
			// Each computer pair whose parent is still empty settles its match with its sibling by
			// a coin flip, since Range(0, 2) yields 0 or 1. The human's match is skipped once
			// OnEndPlayerGame has filled its parent.
			foreach(TournamentPair pair in pairs)
			if(pair.level == currentPairLevel && pair.playerType == PlayerType.Computer)
			{
				TournamentPair parentPair = GetParentPair(pair.id);
				if(!parentPair.setData)
				{
					TournamentPair anotherPair = GetPairById(parentPair.GetAnotherSubPair(pair.id));
					TournamentPair firstRandomPair = pair;
					if(UnityEngine.Random.Range(0, 2) == 0)
						firstRandomPair = anotherPair;
					SetPairData(parentPair, firstRandomPair.country, firstRandomPair.playerType);
				}
			}	
			currentPairLevel--;
		}
		while(GetPlayerPairByLevel(currentPairLevel) == null && currentPairLevel != 0 && !tournamentLayer.isPlayerLose);
		playingLevel = false;
	}
	public virtual void Save()
	{
		// The file holds the current level, playingLevel, the playing pair id or -1, then the 15
		// pairs; Load reads the same order, and FileMode.Create overwrites any earlier file.
		saveFile = Global.GetDocumentsPath() + Global.tournamentFile;
		FileStream fileStream = new FileStream(saveFile, FileMode.Create);
		if(fileStream != null)
		{
			BinaryWriter writer = new BinaryWriter(fileStream);
			writer.Write(currentPairLevel);
			writer.Write(playingLevel);
			if(playingPair != null)
				writer.Write(playingPair.id);
			else
				writer.Write((int) -1);
			for(int i = 0; i < pairCount; i++)
				pairs[i].SaveToStream(writer);
			writer.Close();
			fileStream.Close();
		}
	}
	public virtual void Load()
	{
		saveFile = Global.GetDocumentsPath() + Global.tournamentFile;
		// A missing or empty file leaves the state built by the constructor; a stored -1 matches
		// no id, so playingPair becomes null.
		if(!System.IO.File.Exists(saveFile))
			return;
		using FileStream fileStream = new FileStream(saveFile, FileMode.Open);
		if(fileStream != null &&  fileStream.Length > 0)
		{
			BinaryReader reader = new BinaryReader(fileStream);
			currentPairLevel = reader.ReadInt32();
			playingLevel = reader.ReadBoolean();
			playingPair = GetPairById(reader.ReadInt32());
			for(int i = 0; i < pairCount; i++)
				pairs[i].LoadFromStream(reader);
			reader.Close();
			fileStream.Close();
		}		
	}
}

[System.Serializable]
public class TournamentPair
{
	public int id;
	public int level;
	public bool setData = false;
	public TeamCountry country;
	public PlayerType playerType;
	public int subPair1Id;
	public int subPair2Id;
	/// <summary>
	/// Returns the sibling of the given child; an id that matches neither child yields subPair1Id.
	/// </summary>
	public virtual int GetAnotherSubPair (int thisPairId)
	{
		return (thisPairId == subPair1Id)? subPair2Id : subPair1Id;
	}
	/// <summary>
	/// Writes seven fields in the fixed order that LoadFromStream mirrors, so changing one side
	/// requires changing the other and makes older save files unreadable.
	/// </summary>
	public virtual void SaveToStream(BinaryWriter writer)
	{
		writer.Write((int)id);
		writer.Write((int)level);
		writer.Write((bool)setData);
		writer.Write((int)country);
		writer.Write((int)playerType);
		writer.Write((int)subPair1Id);
		writer.Write((int)subPair2Id);
	}
	public virtual void LoadFromStream(BinaryReader reader)
	{
		id = reader.ReadInt32();
		level = reader.ReadInt32();
		setData = reader.ReadBoolean();
		country = (TeamCountry)reader.ReadInt32();
		playerType = (PlayerType)reader.ReadInt32();
		subPair1Id = reader.ReadInt32();
		subPair2Id = reader.ReadInt32();
	}
}
