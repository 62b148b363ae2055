using UnityEngine;

[System.Serializable]
public class Player
{
    public PlayerName name;
    public StoneColor color;
    public PlayerType type;

    public float totalPlayedTime = 0.0f;
    public float timeToShoot = 0.0f;

    public int stoneUsed = 0;
    public int win = 0;
    public int currentScore = 0;
    public int[] score;

    public Player()
    {
        // Allocated before ResetInfo runs, because ResetInfo writes every slot; indices run 0
        // through maxEndCount inclusive.
        score = new int[Global.maxEndCount + 1];
        ResetInfo();
    }

    /// <summary>
    /// Sets every score slot to -1 and clears the counters, but leaves totalPlayedTime and
    /// timeToShoot unchanged.
    /// </summary>
    public virtual void ResetInfo()
    {
        name = PlayerName.None;
        color = StoneColor.None;
        type = PlayerType.Human;

        stoneUsed = 0;
        win = 0;
        currentScore = 0;

        for (int i = 0; i <= Global.maxEndCount; i++)
            score[i] = -1;
    }
    /// <summary>
    /// Writes name, color, type, totalPlayedTime, the three counters, then maxEndCount + 1 score
    /// ints; timeToShoot is not written.
    /// </summary>
    public virtual void SaveToStream(System.IO.BinaryWriter writer)
    {
        writer.Write((int)name);
        writer.Write((int)color);        
        writer.Write((int)type);
        writer.Write((float)totalPlayedTime);

        writer.Write((int)stoneUsed);
        writer.Write((int)win);
        writer.Write((int)currentScore);         
        
        for (int i = 0; i < Global.maxEndCount + 1; i++)
            writer.Write((int)score[i]);
    }
    /// <summary>
    /// Must read fields in exactly the order SaveToStream writes them, or later fields get the
    /// wrong bytes.
    /// </summary>
    public virtual void LoadFromStream(System.IO.BinaryReader reader)
    {
        name = (PlayerName) reader.ReadInt32();
        color = (StoneColor)reader.ReadInt32();
        type = (PlayerType)reader.ReadInt32();
        totalPlayedTime = reader.ReadSingle();

        stoneUsed = reader.ReadInt32();
        win = reader.ReadInt32();
        currentScore = reader.ReadInt32();

        // Fills the existing array, so the same maxEndCount must hold when saving and loading.
        for (int i = 0; i < Global.maxEndCount + 1; i++)
            score[i] = reader.ReadInt32();
    }
}
