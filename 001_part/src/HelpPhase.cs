using UnityEngine;

/// <summary>
/// Steps of the help tutorial, listed in sequence from Init to End2.
/// </summary>
[System.Serializable]
public enum HelpPhase 
{ 
    Init = 0, 
    AngA1 = 1, 
    AngA2 = 2, 
    AngA3 = 3, 
    AngA4 = 4, 
    AngA5 = 5, 
    AngA6 = 6, 
    AngA7 = 7, 
    AngA8 = 8, 
    ToStoneA1 = 9, 
    ForceA1 = 10, 
    ForceA2 = 11, 
    ForceA3 = 12, 
    ForceA4 = 13, 
    ForceA5 = 14, 
    ToOutA1 = 15, 
    ToStoneA2 = 16, 
    Sweeping = 17, 
    ToOutA2 = 18, 
    End = 19, 
    End2 = 20, 
}
