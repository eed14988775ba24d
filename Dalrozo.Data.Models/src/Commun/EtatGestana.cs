/*
 * Short-based states declared out of numeric order: ATransferer is 1, Transferer is 2.
 */
namespace Dalrozo.Data.Models.Commun
{
    public enum EtatGestana : short
    {
        ANePasTransferer = 0, Transferer = 2, ATransferer = 1, AReTransferer = 3
    };
}
