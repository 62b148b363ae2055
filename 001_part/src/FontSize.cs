/// <summary>
/// Font sizes served by the font manager; the statistics list uses Small and Middle.
/// </summary>
[System.Serializable]
public enum FontSize 
{ 
    Big = 0, 
    Middle = 1, 
    Small = 2, 
}
