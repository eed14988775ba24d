using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Valeurs des caractéristiques possibles pour un élément patrimonial.<br />
    /// Vue l'UNION ALL de [WS_CaracteristiqueElementPatrimoniaux] et de [WS_CaracteristiqueElementPatrimoniauxWS]
    /// </summary>
    public class EquipementValeurCaracteristiqueWS
    {
        /// <summary>
        /// L'Id de la ligne dans la vue WS.<br />
        /// </summary>
        public int Fid { get; set; }

        /// <summary>
        /// Id détaillant la caractéristique pour un equipement.
        /// </summary>
        public int CategorieId { get; set; }

        /// <summary>
        /// Libelle détaillant la caractéristique pour un equipement.
        /// </summary>
        public string LibelleCategorie { get; set; }

        /// <summary>
        /// Id de la caractéristique pour un équipement.
        /// </summary>
        public int CaracteristiqueId { get; set; }

        /// <summary>
        /// Libelle de la caractéristique pour un équipement.
        /// </summary>
        public string LibelleCaracteristique { get; set; }

        /// <summary>
        /// Value is held as text whatever the characteristic's type, with its unit kept separately.
        /// </summary>
        public string Valeur { get; set; }

        /// <summary>
        /// Null or empty when the characteristic has no unit.
        /// </summary>
        public string Unite { get; set; }
    }
}
