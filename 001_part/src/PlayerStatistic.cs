/*
 * Holds one finished game's record: both sides' settings and per-end scores, with unplayed ends
 * kept as -1. SaveToStream and LoadFromStream use the same field order, and GetRecordSize gives
 * the byte length of that binary form.
 */
using System;
using System.IO;

[System.Serializable]
public class PlayerStatistic {

	
	public DateTime finishTime;

	
	
	public DifficultyLevel level;
	
	public TeamCountry firstCountry;
	
	public TeamCountry secondCountry;
	
	public StoneColor firstColor;
	
	public StoneColor secondColor;
	
	public PlayerType firstType;
	
	public PlayerType secondType;
	
	public sbyte[] firstScore;
	
	public sbyte[] secondScore;	
	
	/// <summary>
	/// Score array length, fixed at construction as Global.maxEndCount + 1.
	/// </summary>
	private int count;	
	
	public bool isTournamentGame;
	
	public PlayerStatistic(){
		count = Global.maxEndCount + 1;
		firstScore = new sbyte[count];
		secondScore = new sbyte[count];
		ResetStatistic();
	}
	
	/// <summary>
	/// Leaves the countries, player types and tournament flag unchanged.
	/// </summary>
	public virtual void ResetStatistic(){
		
		// Zero ticks, the smallest DateTime.
		finishTime = new DateTime(0);
		
		level = DifficultyLevel.Easy;
		
		firstColor = StoneColor.None;
		
		secondColor = StoneColor.None;
		
		
		
		for(var i = 0; i < count; i++)
			firstScore[i] = secondScore[i] = -1;
	 
		
	}
	
	/// <summary>
	/// 8 bytes for the time, 7 ints, 1 bool and two sbytes per end; e.g. if maxEndCount were 10,
	/// 8+28+1+22 = 59.
	/// </summary>
	public static int GetRecordSize(){
		return 8+	// finishTime = 
					4+	//level = 
					4+	//firstCountry = 
					4+	//secondCountry = 
					4+	//firstColor = 
					4+	//secondColor = 
					4+	//firstType = 
					4+	//secondType = 
					1+	//isTournamentGame = 
						(Global.maxEndCount+1)*2;
	}
	
	public virtual void SaveToStream(BinaryWriter writer){
		
		// ToBinary packs ticks and DateTime.Kind into one Int64 that FromBinary restores.
		writer.Write(finishTime.ToBinary());
		
		writer.Write((int)level);
		writer.Write((int)firstCountry);
		writer.Write((int)secondCountry);
		writer.Write((int)firstColor);
		writer.Write((int)secondColor);
		writer.Write((int)firstType);
		writer.Write((int)secondType);
		
		// Scores are interleaved, first then second for each end, and LoadFromStream reads them in
		// that order.
		for(var i = 0; i < count; i++){
			writer.Write(firstScore[i]);
			writer.Write(secondScore[i]);
		}
		
		writer.Write(isTournamentGame);
	}
	
	public virtual void LoadFromStream(BinaryReader reader){
		
		finishTime = DateTime.FromBinary(reader.ReadInt64());
		level = (DifficultyLevel)reader.ReadInt32();
		firstCountry = (TeamCountry)reader.ReadInt32();
		secondCountry = (TeamCountry)reader.ReadInt32();
		firstColor = (StoneColor)reader.ReadInt32();
		secondColor = (StoneColor)reader.ReadInt32();
		firstType = (PlayerType)reader.ReadInt32();
		secondType =  (PlayerType)reader.ReadInt32();
		for(var i = 0; i < count; i++){
			firstScore[i] = reader.ReadSByte();
			secondScore[i] = reader.ReadSByte();
		}
		
		isTournamentGame = reader.ReadBoolean();
		
	}
	
	/// <summary>
	/// A null src leaves this object unchanged. Scores are copied into this object's own arrays, so
	/// src must have at least count entries.
	/// </summary>
	public virtual void CopyStatistic(PlayerStatistic src){
		if(src != null){
			finishTime = src.finishTime;
			
			 
			
			
			level = src.level;
			firstCountry = src.firstCountry;
			secondCountry =  src.secondCountry;
			firstColor =  src.firstColor;
			secondColor =  src.secondColor;
			firstType =  src.firstType;
			secondType =  src.secondType;
			
			
			for(var i = 0; i < count; i++){
				firstScore[i] = src.firstScore[i];
				secondScore[i] = src.secondScore[i];
				
			}
			isTournamentGame = src.isTournamentGame;
		}
		
		
	}
	
}
