/*
 * Player platform kinds; each value is a bit position in SpriteSet.lowResPlayers.
 */
using UnityEngine;

public enum PlayerType
{
    Default         = 0,
    HiRes           = 1,
    iPhoneRetina    = 2,
    iPhone          = 3,
    iPad            = 4,
    Android         = 5   
}
