/*
 * Combinable side flags with one bit per side; InSide (zero) means no bit set.
 */
using System;

namespace DragonBones
{
    [Flags]
    enum OutCode
    {
        InSide = 0,
        Left = 1,
        Right = 2,
        Top = 4,
        Bottom = 8
    }
}
