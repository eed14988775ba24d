namespace Dalrozo.Data.Models.Mobilier
{
    /// <summary>
    /// Kind of an expense type (TypeFrais.Type); only the working-time kind is named in the code.
    /// </summary>
    public enum TypeFraisEnum
    {
        TempsTravail = 1
    }
}
