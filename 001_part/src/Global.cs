/*
 * Keeps game settings in static fields and stores them in files under the app's persistent data
 * folder. GetDocumentsPath builds that folder path once, and every file call prefixes it to a file
 * name. SaveGameSetting and LoadGameSetting write and read the same field order, so the two must
 * change together. ExistSave and DeleteSave treat the single-game file and the tournament file as
 * one saved game.
 */
using System;
using System.IO;
using UnityEngine;

[System.Serializable]
public class Global : MonoBehaviour{
	
	
	//type of game
	static public GameMode gameMode = GameMode.Single;
	static public LoadGameAction  gameAction =  LoadGameAction.StartNewGame;
	
	//team
	static public TeamSexType teamSexType = TeamSexType.Male;
	
	//count of stone
	static public int stoneCount = 8;
	
	//count of end
	static public int endCount = 10;
	
	//country of first cam
	static public TeamCountry  firstCountry = TeamCountry.USA;
	
	//country of second team
	static public TeamCountry  secondCountry = TeamCountry.Canada;
	
	// color of first team
	static public StoneColor firstColor = StoneColor.Red;
	
	// color of second team
	static public StoneColor secondColor = StoneColor.Green;
	
	// level of AI
	static public DifficultyLevel difficultyLevel = DifficultyLevel.Easy;
	
		
	//gain music
	static public float musicGain = 0.5f;
	
	//gain sfx
	static public float sfxGain = 0.5f;

    //show demonstration shoot
    static public bool showDemonstrationShoot = true;
    static public bool showFirstDemonstrationShoot = false;

    static public int maxStoneCount = 8;
    static public int maxEndCount = 10;
    static public bool playTournament = false;

    static public bool showedLogo = true;

    static private string documentsPath;
    /// <summary>
    /// Set on the first GetDocumentsPath call, so the path is built only once.
    /// </summary>
    static private bool getLocation = false;
    static public string gameFile = "game.bin";
    static public string settingFile = "setting.bin";
    static public string statisticsFile = "score.bin";
    static public string tournamentFile = "tournament.bin";

    static public bool isGameRated = false;
    /// <summary>
    /// RateDialogCounter lowers this on a RateCancel message and sets isGameRated on RateOk, saving
    /// settings each time.
    /// </summary>
    static public int needShowRateDialogCount=3;

  
    static public void SetRandomSecondColor()
    {
        while(true)
        {
            // Range with ints excludes the upper bound, so only enum values 1 to 4 are drawn; the
            // loop redraws until the color differs from firstColor.
            StoneColor randColor = (StoneColor) UnityEngine.Random.Range(1, 5); 

            if (randColor != firstColor)
            {
                secondColor = randColor;
                break;
            }

            
        }
    }
	
	

    static public bool ExistSave()
    {
       // A save counts as present if either file exists.
       bool isExist =  System.IO.File.Exists(GetDocumentsPath() + gameFile);

       if (!isExist)
       {
           isExist = System.IO.File.Exists(GetDocumentsPath() + tournamentFile);
       }

       return isExist;
    }

    static public void DeleteSave() {

        if (System.IO.File.Exists(GetDocumentsPath() + gameFile))
            System.IO.File.Delete(GetDocumentsPath() + gameFile);

        if (System.IO.File.Exists(GetDocumentsPath() + tournamentFile))
            System.IO.File.Delete(GetDocumentsPath() + tournamentFile);
            
    }

    static public string GetDocumentsPath()
    {
        if (getLocation == false)
        {
            // The trailing slash lets file names be appended directly.
            documentsPath = Application.persistentDataPath + "/";
            getLocation = true;
        }

        return documentsPath;
    }

    static public void SaveGameSetting()
    {
        // FileMode.Create replaces any previous settings file.
        FileStream fileStream = new FileStream(GetDocumentsPath() + settingFile, FileMode.Create);
        BinaryWriter writer = new BinaryWriter(fileStream);

        // Layout: five Int32 values, two Single gains, three Booleans, then the Int32 rate count.
        // gameMode, teamSexType, the countries and the other fields are not stored.
        writer.Write(Convert.ToInt32(stoneCount));
        writer.Write(Convert.ToInt32(endCount));

        writer.Write(Convert.ToInt32(firstColor));
        writer.Write(Convert.ToInt32(secondColor));
        writer.Write(Convert.ToInt32(difficultyLevel));
        writer.Write(musicGain);
        writer.Write(sfxGain);
        writer.Write(showDemonstrationShoot);
        writer.Write(showFirstDemonstrationShoot);
        writer.Write(isGameRated);
        writer.Write(needShowRateDialogCount);

        writer.Close();
        fileStream.Close();
    }

    static public bool GlobalReadBoolean(BinaryReader reader, FileStream fileStream)  { 

        // At end of stream this returns false without reading, which lets shorter settings files
        // load.
        if (fileStream.Position >= fileStream.Length)
            return false;

        return reader.ReadBoolean();
        
    }

    /// <summary>
    /// A file that ends before the three booleans or needShowRateDialogCount still loads: missing
    /// booleans read false and a missing count keeps its value.
    /// </summary>
    static public void LoadGameSetting()
    {
        if (System.IO.File.Exists(GetDocumentsPath() + settingFile))
        {
            using FileStream fileStream = new FileStream(GetDocumentsPath() + settingFile, FileMode.Open);
            BinaryReader reader = new BinaryReader(fileStream);

            // The first seven values are read without a length check, so the file must hold at
            // least those.
            stoneCount = reader.ReadInt32();
            endCount = reader.ReadInt32();

            firstColor = (StoneColor)reader.ReadInt32();
            secondColor = (StoneColor)reader.ReadInt32();
            difficultyLevel = (DifficultyLevel)reader.ReadInt32();
            musicGain = reader.ReadSingle();
            sfxGain = reader.ReadSingle();          
            showDemonstrationShoot = GlobalReadBoolean(reader, fileStream);
            showFirstDemonstrationShoot = GlobalReadBoolean(reader, fileStream);
            isGameRated = GlobalReadBoolean(reader, fileStream);
            if (fileStream.Position < fileStream.Length)
                needShowRateDialogCount = reader.ReadInt32();
        
            reader.Close();
            fileStream.Close();
        }
    }
	
	public void Main() {
		
		
	}
	
}
