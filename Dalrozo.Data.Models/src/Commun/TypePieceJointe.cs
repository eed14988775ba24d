/*
 * Attachment kinds as int; Devis is 0, which makes it the default value.
 */
namespace Dalrozo.Data.Models.Commun
{
    public enum TypePieceJointe
    {
        Devis = 0,
        Commande = 1,
        Facture = 2
    }
}
