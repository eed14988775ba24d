/*
 * Describes which columns a control model shows and in what order. Each ModelControlColumnMsg row
 * ties one column id, with an optional custom label, to a ModeleControle. ModelControlColumns maps
 * every column id it knows to a default label from the Strings resources.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class ModelControlColumnMsg : Entity
    {
        [Required]

        public int ModeleControleId { get; set; }

        /// <summary>
        /// Excluded from JSON and data-contract output, so serializing a column emits only
        /// ModeleControleId and not the parent model.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]

        public virtual ModeleControle ModeleControle { get; set; }

        [Required]

        public eModelControlColumnId ColumnId { get; set; }


        /// <summary>
        /// Not required; the default label comes from ModelControlColumns.ColumLabels.
        /// </summary>
        public string ColumnLabel { get; set; }

        /// <summary>
        /// Required display position of the column, stored as a short.
        /// </summary>
        [Required]
        public short Ordre { get; set; }

    }

    ///<summary>
    ///Id des colonnes à afficher dans l'interface du paramétrage des modèles de contrôles
    /// (libellé contrôle, libellé du ptrimoine, Identifiant, Date du dernier contrôle, Date du prochain contrôle)
    /// doivent reprendre ceux de la nomenclature des objets Liste</summary>
    public static class ModelControlColumns
    {
        /// <summary>
        /// A new dictionary is built on each read, so a caller that changes it does not affect
        /// other callers.
        /// </summary>
        public static Dictionary<eModelControlColumnId, string> ColumLabels
        {
            get
            {
                // Ten column ids are mapped here. Indexing with any other id throws
                // KeyNotFoundException, so each new column id needs its own entry.
                return new Dictionary<eModelControlColumnId, string>
                {
                    [eModelControlColumnId.LibelleControle] = Strings.LibelleControle,
                    [eModelControlColumnId.LibelleEquipement] = Strings.LibelleEquipement,
                    [eModelControlColumnId.IdentifiantEquipement] = Strings.IdentifiantEquipement,
                    [eModelControlColumnId.DateDernierControle] = Strings.DateDernierControle,
                    [eModelControlColumnId.DateProchainControle] = Strings.DateProchainControle,
                    [eModelControlColumnId.CompteurActuel] = Strings.CompteurActuel,
                    [eModelControlColumnId.CompteurProchainControle] = Strings.CompteurProchainControle,
                    [eModelControlColumnId.Observations] = Strings.Observations,
                    [eModelControlColumnId.Immatriculation] = Strings.Immatriculation,
                    [eModelControlColumnId.ServiceAffectation] = Strings.ServiceAffectation,
                };
            }
        }
    }
}
