/*
 * Resource kinds as short, with fixed, sparse codes 10, 13, 111 and 124.
 */
namespace Dalrozo.Data.Models.Commun
{
    public enum TypeRessource : short
    {
        Intervention = 10,
        OrdreDeReparation = 13,
        Tache = 111,
        BonDeTravaux = 124
    }
}
