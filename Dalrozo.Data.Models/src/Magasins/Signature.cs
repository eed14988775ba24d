/*
 * Stores captured signature data as raw bytes with its date.
 */
using System;

namespace Dalrozo.Data.Models.Magasins
{
    public class Signature : Entity
    {
        #region Proprietes

        public byte[] Data { get; set; }
        public DateTime Date { get; set; }


        #endregion
    }
}
