/*
 * Concrete DTO that adds a string Numero. BonDTO builds on it.
 */
namespace Dalrozo.Data.DTOs
{
    public class NumberDTO : DTO
    {
        public string Numero { get; set; }

        public NumberDTO() : base() { }
    }
}
