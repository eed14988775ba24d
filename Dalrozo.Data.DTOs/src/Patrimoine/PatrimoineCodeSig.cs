/*
 * Pairs an asset id with its CodeSIG, outside the DTO hierarchy.
 */
namespace Dalrozo.Data.DTOs.Patrimoine
{
    public class PatrimoineCodeSig
    {
        public int PatrimoineId { get; set; }
        public string CodeSIG { get; set; }
    }
}
