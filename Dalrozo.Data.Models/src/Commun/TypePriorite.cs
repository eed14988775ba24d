/*
 * Priority types as short values 1 to 4; under [Flags], ORV (3) equals Travaux |
 * DemandeDeFournitures.
 */
using System;

namespace Dalrozo.Data.Models.Commun
{
    [Flags]
    public enum TypePriorite : short
    {
        Travaux = 1,
        DemandeDeFournitures = 2,
        ORV = 3,
        PPA = 4
    }
}
