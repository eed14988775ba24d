/*
 * Root base class that gives entities, including Entity, a TimeStamp DateTime.
 */
using System;

namespace Dalrozo.Data.Models
{
    public class TimeStampedEntity
    {
        public DateTime TimeStamp { get; set; }
    }


}
