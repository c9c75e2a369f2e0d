/*
 * Lucky-point outcomes, numbered 0 to 12 in declaration order because none has an explicit value.
 */
using System;

namespace GALLANEX.Models
{
    public enum GALLANEXLuckyPoint
    {
        _1Points,
        _5Points,
        _9Points,
        _50Points,
        _99Points,
        _200Points,
        _500Points,
        _999Points,
        _5000Points,
        _9999Points,
        Devideby2,
        Double,
        _1DoLa
    }
}
