/*
 * Gives each derived entity an integer Id, marked as the [Key], on top of the TimeStamp it
 * inherits.
 */
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models
{
    public abstract class Entity : TimeStampedEntity, IKey
    {
        [Key]
        public virtual int Id { get; set; }


    }
}
