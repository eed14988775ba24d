/*
 * Accounting states stored as short, numbered 0 to 2 in order.
 */
namespace Dalrozo.Data.Models.Commun
{
    public enum EtatComptableDalrozo : short
    {
        NonEngage = 0,
        Engage = 1,
        Solde = 2
    }
}
