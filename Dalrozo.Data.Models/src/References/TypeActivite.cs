using System;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Type d'activité.<br />
    /// </summary>
    public class TypeActivite : Entity 
    {
        /// <summary>
        /// Archive and ParcAuto are plain flags; filtering on them is left to callers.
        /// </summary>
        public string Libelle { get; set; }

        public string LibelleComplet { get; set; }

        /// <summary>
        /// True si le type d'activité concerne un véhicule, false sinon.
        /// </summary>
        public bool ParcAuto { get; set; }

        /// <summary>
        /// True si le type d'activité est archivée, false sinon.
        /// </summary>                 
        public bool Archive { get; set; }

        /// <summary>
        /// Ce qui est saisit pour exprimer le travail réalisé lorsque le temps d'activité est consaré comme une unité physique réalisé, du type : km, m, etc...
        /// </summary>
        public string UniteTravaux { get; set; }
    }
}
