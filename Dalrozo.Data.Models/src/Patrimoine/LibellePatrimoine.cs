using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Libellé de type d'adresse qui peut être saisit.  Le patrimoine externe est en cours de préfiguration.
    /// </summary>
    public class LibellePatrimoineDetail : Entity 
    {
        /// <summary>
        /// One segment of a composed label; segments are joined in Ordre order.
        /// </summary>
        public int LibellePatrimoineId { get; set; }
        /// <summary>
        /// Ignored in JSON and XML to avoid a cycle back to the parent label.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public virtual LibellePatrimoine LibellePatrimoine { get; set; }

        /// <summary>
        /// Texte, Caractéristique, Caractéristique.Calculé P.O.I conforme.<br />
        /// </summary>
        public LibellePatrimoineDetailType Type { get; set; }

        /// <summary>
        /// Caractéristique.Calculé P.O.I conforme.<br />
        /// </summary>
        public int? CaracteristiqueId { get; set; }

        /// <summary>
        /// CaracteristiqueId.<br />
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public virtual Commun.Caracteristique Caracteristique { get; set; }

        /// <summary>
        /// Type = Texte.<br />
        /// </summary>
        public string Texte { get; set; }

        /// <summary>
        /// Ordre dans le libellé.<br />
        /// </summary>
        public int Ordre { get; set; }
    }
    /// <summary>
    /// Libellé de type d'adresse qui peut être saisit.  Le patrimoine externe est en cours de préfiguration.
    /// </summary>
    public class LibellePatrimoineNature 
    {
        /// <summary>
        /// Has no Id, so it does not derive from Entity; the key is expected to be formed from its
        /// two Id fields.
        /// </summary>
        public int LibellePatrimoineId { get; set; }
        /// <summary>
        /// Ignored in JSON and XML to avoid a cycle back to the parent label.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public virtual LibellePatrimoine LibellePatrimoine { get; set; }

        /// <summary>
        /// Nature du type d'équipement.<br />
        /// </summary>
        public int NaturePatrimoineId { get; set; }
    }
    /// <summary>
    /// Libellé de type d'adresse qui peut être saisit.  Le patrimoine externe est en cours de préfiguration.
    /// </summary>
    public class LibellePatrimoine : Entity 
    {


        /// <summary>
        /// TypePatrimoine
        /// </summary>
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// Only Details is attached as a navigation here; LibellePatrimoineNature rows point here
        /// by id alone.
        /// </summary>
        public bool Actif { get; set; }

        public string Libelle { get; set; }

        /// <summary>
        /// Details
        /// </summary>
        public virtual ICollection<LibellePatrimoineDetail> Details { get; set; }
    }
}
