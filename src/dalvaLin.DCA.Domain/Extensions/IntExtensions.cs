/*
 * Converts a non-negative hour count to minutes, e.g. 3 becomes 180; a negative count throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace dalvaLin.DCA.Domain.Extensions;

public static class IntExtensions
{
    public static int ToMinutes(this int hours)
    {
        if (hours < 0)
        {
            throw new ArgumentOutOfRangeException(nameof(hours), "Valor não pode ser menor que zero.");
        }
        return hours * 60;
    }
}
