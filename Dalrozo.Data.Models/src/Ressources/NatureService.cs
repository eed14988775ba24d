using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Nature du service comptable, extrait du PARAM comptable. En général, 'Affectation', 'Ordre' ou 'Regroupement'.
    /// </summary>
    public class NatureService : Entity
    {
        /// <summary>
        /// The only required field; Niveau and CodeIcone may be null, leaving defaults to the
        /// consumer.
        /// </summary>
        [Required]
        public string Libelle { get; set; }

        /// <summary>
        /// Niveau par défaut des services de cette nature
        /// </summary>
        public short? Niveau { get; set; }

        /// <summary>
        /// Code de l'icône par défaut pour les services appartenant à cette nature de service (extrait de l'enum de constantes "BPM.Enumeration.Enumeration.NatureTiers"))
        /// </summary>
        public int? CodeIcone { get; set; }
    }
}
