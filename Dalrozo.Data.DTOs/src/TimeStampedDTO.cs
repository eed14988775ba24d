/*
 * Root of the DTO chain; TimeStamp stays null until set.
 */
using System;

namespace Dalrozo.Data.DTOs
{
    public class TimeStampedDTO
    {
        public DateTime? TimeStamp { get; set; }
    }
}
