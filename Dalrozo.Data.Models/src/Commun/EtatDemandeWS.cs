/*
 * Timestamped entity with a 16-bit Id and a label.
 */
using System;

namespace Dalrozo.Data.Models.Commun
{
    public class EtatDemandeWS : TimeStampedEntity
    {
        public Int16 Id { get; set; }
        public string Libelle { get; set; }
    }
}
