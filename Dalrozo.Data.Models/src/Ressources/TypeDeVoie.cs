using System;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Type de voie.
    /// </summary>
    public class TypeDeVoie : Entity
    {
        /// <summary>
        /// Lookup label only, with no constraints.
        /// </summary>
        public string Libelle { get; set; }
    }
}
