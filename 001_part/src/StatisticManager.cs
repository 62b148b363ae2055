/*
 * Persists a small history of finished matches across scenes as a singleton MonoBehaviour. Awake
 * keeps only the first instance and allocates a fixed pool of record objects, and Start builds the
 * file path and loads any saved history. AddNewRecord picks a slot, fills it through UpdateRecord,
 * sorts newest first and rewrites the file, so memory and disk stay in step after each match. The
 * file holds one count byte followed by that many fixed-size records, and a file whose length does
 * not match that layout is ignored.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[Serializable]
public class StatisticManager : MonoBehaviour
{
    /// <summary>
    /// Only the first statCount entries hold real records; the rest are blank placeholders that are
    /// overwritten in place, never replaced.
    /// </summary>
    public PlayerStatistic[] stats;
    public int statCount;
    /// <summary>
    /// Fixed at 20 in Awake; because AddNewRecord appends only while statCount is below
    /// statCapacity - 1, at most 19 slots are ever filled.
    /// </summary>
    private int statCapacity;
    /// <summary>
    /// Set only in Start, so loading or saving needs Start to have run first.
    /// </summary>
    private string fileName;
    
    [NonSerialized]
    private static StatisticManager instance;

    public static StatisticManager GetInstance()
    {
        return instance;
    }
    /// <summary>
    /// A later duplicate destroys its own GameObject and returns before touching any state; the
    /// surviving instance preallocates every slot and is kept alive across scene loads.
    /// </summary>
    public virtual void Awake() 
    {
        if ((instance != null) && (instance != this))
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        
        statCount = 0;
        statCapacity = 20;
        stats = new PlayerStatistic[statCapacity];
        int i = 0;
        for (; i < statCapacity; i++)
            stats[i] = new PlayerStatistic();
        
        DontDestroyOnLoad(gameObject);
   }
    public virtual void Start() 
    {
        fileName = Global.GetDocumentsPath() + Global.statisticsFile;
        LoadStatistics();
   }
    /// <summary>
    /// FileMode.Create truncates any existing file, so the whole history is rewritten: one byte for
    /// statCount, then each used record in array order.
    /// </summary>
    public virtual void SaveStatistics() 
    {
        FileStream fs = new FileStream(fileName, FileMode.Create);
        if (fs != null)
        {
            BinaryWriter bw = new BinaryWriter(fs);
            byte bStatCount = (byte)this.statCount;
            //serialize the data
            bw.Write(bStatCount);
            int i = 0;
            for (; i < statCount; i++)
                stats[i].SaveToStream(bw);
            bw.Close();
            fs.Close();
        }
    }
    /// <summary>
    /// Reads the count byte and accepts the records only when the file is exactly one byte plus
    /// count whole records; with 3 records of R bytes it must be 3R + 1 bytes. On any other length
    /// statCount is set to 0, while a missing or empty file leaves the in-memory state untouched.
    /// </summary>
    public virtual void LoadStatistics() 
    {
    
        if (!File.Exists(fileName))
            return;

        FileStream fs = new FileStream(fileName, FileMode.Open);
        if ((fs != null) && (fs.Length > 0))
        {
                BinaryReader br = new BinaryReader(fs);
                //deserialize the data
                statCount = br.ReadByte();
                if (PlayerStatistic.GetRecordSize() * statCount == fs.Length - 1)
                {
                    int i = 0;
                    for (; i < statCount; i++)
                        stats[i].LoadFromStream(br);
                }
                else
                    statCount = 0;
                br.Close();
                fs.Close();
        }
        else if (fs != null)
            fs.Close();
   }
    /// <summary>
    /// Resets the chosen slot, stamps it with local time and copies both players' colour, type and
    /// country. Each player's score array must hold at least maxEndCount + 1 entries, which are
    /// stored as sbyte.
    /// </summary>
    public virtual void UpdateRecord(int recordId, DifficultyLevel level, Player firstPlayer, TeamCountry firstCountry, Player secondPlayer, TeamCountry secondCountry, bool isTournament) 
    {
        PlayerStatistic stat = stats[recordId];
        stat.ResetStatistic();

        stat.finishTime = System.DateTime.Now;
        stat.level = level;
        
        stat.firstCountry = firstCountry;
        stat.secondCountry = secondCountry;

        stat.firstColor = firstPlayer.color;
        stat.secondColor = secondPlayer.color;

        stat.firstType = firstPlayer.type;
        stat.secondType = secondPlayer.type;

        int i;
        
        int j = Global.maxEndCount + 1;
        for (i = 0; i < j; i++)
            stat.firstScore[i] = (sbyte)firstPlayer.score[i];
        for (i = 0; i < j; i++)
            stat.secondScore[i] = (sbyte)secondPlayer.score[i];

        stat.isTournamentGame = isTournament;
   }
    /// <summary>
    /// Does a linear scan for the earliest finishTime among the used slots. On a tie the lower
    /// index wins because the comparison is strict, and an empty list yields 0.
    /// </summary>
    public virtual int GetOldestRecordId() 
    {
        int resultInt = 0;
        if (statCount > 0)
        {
            DateTime Date = stats[0].finishTime;
            for (int i = 1; i < statCount; i++)
            {
                if (Date.CompareTo(stats[i].finishTime) > 0)
                {
                    Date = stats[i].finishTime;
                    resultInt = i;
                }
            }
        }
        return resultInt;
   }
    /// <summary>
    /// Swaps the contents through a temporary copy rather than swapping references, so each array
    /// slot keeps the same object.
    /// </summary>
    private void SwapRecords(int id1, int id2) 
    {
        PlayerStatistic tmp = new PlayerStatistic();
        PlayerStatistic stat1 = stats[id1];
        PlayerStatistic stat2 = stats[id2];

        tmp.CopyStatistic(stat1);
        stat1.CopyStatistic(stat2);
        stat2.CopyStatistic(tmp);
   }
    /// <summary>
    /// Bubble sort with statCount passes; neighbours swap when the left one finished earlier,
    /// leaving the newest record at index 0.
    /// </summary>
    public virtual void SortByDate() 
    {
      for (int n = 0; n < statCount; n++) 
      {
         for (int i = 0; i < statCount-1; i++) 
         {
         	if (stats[i].finishTime.CompareTo(stats[i+1].finishTime) < 0)
                SwapRecords(i, i+1);
         }
     }
   }
    /// <summary>
    /// Appends while statCount &lt; statCapacity - 1, so statCount 18 takes slot 18 and becomes 19;
    /// after that the oldest record is overwritten. The record is then sorted into place and saved
    /// immediately.
    /// </summary>
    public virtual void AddNewRecord(DifficultyLevel level, Player firstPlayer, TeamCountry firstCountry, Player secondPlayer, TeamCountry secondCountry, bool isTournament) 
    {
        int resultId;
        if (statCount < statCapacity - 1)
        {
            resultId = statCount;
            statCount++;
        }
        else
            resultId = GetOldestRecordId();
            
        UpdateRecord(resultId, level, firstPlayer, firstCountry, secondPlayer, secondCountry, isTournament);
        SortByDate();
        SaveStatistics();
   }
}
