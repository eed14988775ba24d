/*
 * Root of keyed DTOs: an int Id, zero until assigned, on top of TimeStampedDTO.
 */
namespace Dalrozo.Data.DTOs
{
    public abstract class DTO : TimeStampedDTO, IKey
    {
        public virtual int Id { get; set; }

        protected DTO() : base() { }
    }
}
