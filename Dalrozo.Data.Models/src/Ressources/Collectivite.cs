/*
 * A Tiers subtype that adds SIREN, treasury and SIRET numbers and a required UpsizeTs timestamp.
 * Tiers lists it as a KnownType for data-contract serialization.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    public class Collectivite : Tiers
    {
        public string NumeroSiren { get; set; }

        public string NumeroTresorerie { get; set; }

        public string NumeroSiret { get; set; }

        /// <summary>
        /// Date de la dernière comparaison client / serveur
        /// </summary>
        [Required]
        public DateTime UpsizeTs { get; set; }
    }
}
