/*
 * Nature DTO whose two complete texts are computed from Id and Libelle.
 */
using Dalrozo.Data.DTOs;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    [AutoMapper(typeof(NaturePatrimoine))]
    public class NaturePatrimoineDTO : DTO
    {
        public string Libelle { get; set; }
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// For Id 42 this yields ".42.". The private setter discards its value, so the getter's
        /// result always wins.
        /// </summary>
        public string CodeComplet { get { return "." + Id.ToString() + "."; } private set { } }

        public string LibelleComplet { get { return Libelle; } private set { } }

        public int? NaturePatrimoinePereId { get; set; }
    }
}
