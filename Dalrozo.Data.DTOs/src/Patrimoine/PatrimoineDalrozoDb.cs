using Dalrozo.Data.Models.Commun;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    /// <summary>
    /// Flat storage shape of a Patrimoine; TypePatrimoine is stored as an int, not the enum.
    /// </summary>
    public class PatrimoineDalrozoDb : DTO, Dalrozo.Data.Models.Ressources.Extendeds.PatrimoineProxy
    {
        public string Text { get; set; }
        public string Libelle { get; set; }
        public string CompleteText { get; set; }
        public int TypePatrimoine { get; set; }
        public int? PatrimoinePereId { get; set; }
        public string NumeroPatrimoine1 { get; set; }
        public string NumeroPatrimoine2 { get; set; }
        public string NumeroPatrimoine3 { get; set; }
        public string CodeAnalytique { get; set; }
        public bool Autorise { get; set; }
        public bool Affiche { get; set; }
        /// <summary>
        /// Defaults to 1 so a record created without a quantity counts as a single item.
        /// </summary>
        public decimal Quantite { get; set; } = 1m;
        public int? NaturePatrimoineId { get; set; }
        public int? EtatPatrimoineId { get; set; }
        public int? TiersId { get; set; }
        /// <summary>
        /// Third party of the first current assignment read for the asset; null when it has none.
        /// </summary>
        public int? CollPere { get; set; }
        /// <summary>
        /// Dotted path of ids ending with the asset's own id, e.g. ".7.42.".
        /// </summary>
        public string Code { get; set; }

        public virtual ICollection<PieceJointe> PiecesJointes { get; set; }
    }
}
