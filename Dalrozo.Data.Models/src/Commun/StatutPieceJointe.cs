/*
 * Attachment status with a single member, Acceptee = 1; the default value 0 has no name.
 */
namespace Dalrozo.Data.Models.Commun
{
    public enum StatutPieceJointe
    {
        Acceptee = 1
    }
}
