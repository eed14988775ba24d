using AutoMapper;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.DTOs.Magasins
{
    /// <summary>
    /// Converts a delivery slip's return line for the barcode terminal.
    /// </summary>
    public interface IBordereauLivLigneRetourCBTypeConverter : ITypeConverter<BordereauLivLigneRetour, BordereauLivLigneRetourCB>
    {
    }
}
