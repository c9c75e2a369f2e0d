/*
 * Difficulty levels 1 to 5, with 0 unset; Choose equals Easy.
 */
using System;

namespace GALLANEX.Models
{
    public enum GALLANEXLevelChoose
    {
        NotChooseYet = 0,
        Easy = 1,
        Basic,
        Intermediate,
        Difficult,
        Expert = 5,
        Choose = Easy
    }
}
