/*
 * Groups control states under one label and patrimony type; ModeleControle and EtatControle both
 * point at a category through CategorieEtatsId.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class CategorieEtatControle : Entity
    {
        public string Libelle { get; set; }
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// Left out of JSON and data-contract output, so serializing a category never serializes
        /// its states.
        /// </summary>
        [IgnoreDataMember, JsonIgnore]
        public ICollection<EtatControle> Etats { get; set; }
    }

}
